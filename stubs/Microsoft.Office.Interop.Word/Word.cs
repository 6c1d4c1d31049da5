// Stand-in for the Word type library (Microsoft.Office.Interop.Word): a plain in-memory Word application
// with documents, tables, bookmarks and a selection, for the calls src/ makes; a document's file is a .docx (DocxFile).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public enum WdAlertLevel { wdAlertsNone = 0, wdAlertsMessageBox = -2, wdAlertsAll = -1 }

    public class _Application
    {
        internal _Application() { Documents = new Documents((Application)this); }
        public Documents Documents { get; }
        public Document ActiveDocument => Documents.Active;
        public Selection Selection => ActiveDocument?.Selection;
        public Window ActiveWindow => ActiveDocument?.ActiveWindow;
        public WdAlertLevel DisplayAlerts { get; set; } = WdAlertLevel.wdAlertsAll;
        public bool Visible { get; set; }
        public bool ScreenUpdating { get; set; } = true;
        public string Caption { get; set; } = "Microsoft Word";
        public COMAddIns COMAddIns { get; } = new COMAddIns();
        public CommandBars CommandBars { get; } = new CommandBars();
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            object missing = System.Reflection.Missing.Value;
            foreach (var doc in Documents.Cast<Document>().ToList()) doc.Close(ref SaveChanges, ref missing, ref missing);
        }
    }

    public delegate void ApplicationEvents4_WindowActivateEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_NewDocumentEventHandler(Document Doc);
    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_WindowBeforeDoubleClickEventHandler(Selection Sel, ref bool Cancel);

    // The application events, fired when what they report happens through the stand-in.
    public interface ApplicationEvents4_Event
    {
        event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        event ApplicationEvents4_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
    }

    public class Application : _Application, ApplicationEvents4_Event
    {
        public Application() { }
        public event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        internal void OnNewDocument(Document doc) { Raise(nameof(NewDocument), NewDocument, doc); OnActivated(doc); }
        internal void OnDocumentOpen(Document doc) { Raise(nameof(DocumentOpen), DocumentOpen, doc); OnActivated(doc); }
        internal void OnActivated(Document doc) { Raise(nameof(DocumentChange), DocumentChange); Raise(nameof(WindowActivate), WindowActivate, doc, doc.ActiveWindow); }
        internal bool OnBeforeClose(Document doc) => Raise(nameof(DocumentBeforeClose), DocumentBeforeClose, doc, false);
        internal bool OnBeforeSave(Document doc) => Raise(nameof(DocumentBeforeSave), DocumentBeforeSave, doc, false, false);

        // Answers the Cancel flag (the last argument, when it is one) as the handlers left it.
        static bool Raise(string name, Delegate handlers, params object[] args)
        {
            Microsoft.Office.Interop.Excel.OfficeEvents.Raise("Word", name, handlers, args);
            return args.Length > 0 && args[args.Length - 1] is bool cancel && cancel;
        }
    }

    public class Documents : IEnumerable
    {
        readonly Application _app;
        readonly List<Document> _docs = new List<Document>();
        internal Document Active;
        int _created;
        internal Documents(Application app) { _app = app; }
        public int Count => _docs.Count;
        public Document this[object Index] => Index is string s ? _docs.First(d => string.Equals(d.Name, s, StringComparison.OrdinalIgnoreCase) || string.Equals(d.FullName, s, StringComparison.OrdinalIgnoreCase)) : _docs[Convert.ToInt32(Index) - 1];
        public IEnumerator GetEnumerator() => _docs.ToList().GetEnumerator();

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            // Template, NewTemplate, DocumentType and Visible are ignored, so every new document
            // starts empty, where Word bases a new document on the template it is given.
            var doc = new Document(_app, "Document" + (++_created), "");
            _docs.Add(doc); Active = doc;
            _app.OnNewDocument(doc);
            return doc;
        }

        // Open keeps the file's name and reads the document's fields and variables of the file (a .docx, DocxFile).
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument,
            ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format,
            ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            // Only FileName is used here: ReadOnly, the passwords, Format and the other arguments
            // have no effect, where Word honors them, for example by opening the document
            // read-only.
            string full = System.IO.Path.GetFullPath(Convert.ToString(FileName));
            if (!System.IO.File.Exists(full)) throw new System.Runtime.InteropServices.COMException("This file could not be found.", unchecked((int)0x800A1436));
            var open = _docs.FirstOrDefault(d => string.Equals(d.FullName, full, StringComparison.OrdinalIgnoreCase));
            if (open != null) { Active = open; return open; }
            var doc = new Document(_app, System.IO.Path.GetFileName(full), System.IO.Path.GetDirectoryName(full));
            DocxFile.Load(doc, full);
            _docs.Add(doc); Active = doc;
            _app.OnDocumentOpen(doc);
            return doc;
        }
        // Closing the active document activates the one left, as Word does (DocumentChange, WindowActivate).
        internal void Remove(Document doc)
        {
            _docs.Remove(doc);
            if (Active != doc) return;
            Active = _docs.LastOrDefault();
            if (Active != null) _app.OnActivated(Active);
        }
    }

    public class _Document
    {
        internal _Document(Application app, string name, string path)
        {
            Application = app; Name = name; Path = path;
            Selection = new Selection((Document)this);
            ActiveWindow = new Window((Document)this);
        }
        public Application Application { get; }
        public string Name { get; private set; }
        public string Path { get; private set; }
        public string FullName => Path.Length == 0 ? Name : System.IO.Path.Combine(Path, Name);
        public bool Saved { get; set; } = true;

        // SaveAs writes the document's fields and variables as a .docx (DocxFile), which Open reads back.
        public void SaveAs(ref object FileName)
        {
            if (Application.OnBeforeSave((Document)this)) return;
            string full = System.IO.Path.GetFullPath(Convert.ToString(FileName));
            // Only the fields and variables are written. Word would also save the document's text,
            // tables and bookmarks, which are lost here.
            DocxFile.Save((Document)this, full);
            Name = System.IO.Path.GetFileName(full); Path = System.IO.Path.GetDirectoryName(full);
            Saved = true;
        }
        public Tables Tables { get; } = new Tables();
        public Bookmarks Bookmarks { get; } = new Bookmarks();
        public Fields Fields { get; } = new Fields();
        public Variables Variables { get; } = new Variables();
        internal Selection Selection;
        public Window ActiveWindow { get; }
        public void Activate() { Application.Documents.Active = (Document)this; Application.OnActivated((Document)this); }
        /// <summary>
        /// SaveChanges is ignored, so a changed document is closed without saving, where Word saves
        /// it when given wdSaveChanges.
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { if (!Application.OnBeforeClose((Document)this)) Application.Documents.Remove((Document)this); }
    }

    public class Document : _Document
    {
        internal Document(Application app, string name, string path) : base(app, name, path) { }
    }

    public class Window
    {
        internal Window(Document doc) { Document = doc; }
        public Document Document { get; }
        public Selection Selection => Document.Selection;
        public string Caption => Document.Name;
    }

    public class Selection
    {
        internal Selection(Document doc) { Document = doc; }
        public Document Document { get; }
        public int Start { get; set; }
        public int End { get; set; }
        public Range Range => new Range(Document, Start, End);
    }

    public class Range
    {
        internal Range(Document doc, int start, int end) { Document = doc; Start = start; End = end; }
        public Document Document { get; }
        public int Start { get; set; }
        public int End { get; set; }
        /// <summary>
        /// Setting Text only stores the string; unlike Word, it changes no document text and moves
        /// no field or other range.
        /// </summary>
        public string Text { get; set; } = "";
        public void Select() { Document.Selection.Start = Start; Document.Selection.End = End; }
    }

    public class Tables : IEnumerable
    {
        internal readonly List<Table> Items = new List<Table>();
        public int Count => Items.Count;
        public Table this[int Index] => Items[Index - 1];
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class Table
    {
        readonly Document _doc;
        internal Table(Document doc) { _doc = doc; }
        public string ID { get; set; } = "";
        /// <summary>
        /// Every cell's Range is the empty one at 0, so selecting any cell moves the selection to
        /// position 0, unlike Word, which selects that cell.
        /// </summary>
        public Cell Cell(int Row, int Column) => new Cell(new Range(_doc, 0, 0), Row, Column);
    }

    public class Cell
    {
        internal Cell(Range range, int row, int column) { Range = range; RowIndex = row; ColumnIndex = column; }
        public Range Range { get; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public void Select() => Range.Select();
    }

    public class Bookmarks : IEnumerable
    {
        readonly Dictionary<string, Bookmark> _items = new Dictionary<string, Bookmark>(StringComparer.OrdinalIgnoreCase);
        public int Count => _items.Count;
        public bool Exists(string Name) => _items.ContainsKey(Name);
        public Bookmark Add(string Name, ref object Range)
        {
            var bookmark = new Bookmark(Name, Range as Range);
            _items[Name] = bookmark;
            return bookmark;
        }
        public IEnumerator GetEnumerator() => _items.Values.ToList().GetEnumerator();
    }

    public class Bookmark
    {
        internal Bookmark(string name, Range range) { Name = name; Range = range; }
        public string Name { get; }
        public Range Range { get; }
    }

    // A field takes its start character, its code, a separator, its result and its end character (the in-memory Word keeps
    // no other text); a field put before others, or a result that changes its length, moves the fields after it.
    public class Fields : IEnumerable
    {
        internal readonly List<Field> Items = new List<Field>();
        public int Count => Items.Count;
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

        // Puts a field at the position; answers the position after it.
        internal int Insert(Document doc, int at, string code, string result)
        {
            Shift(at, code.Length + result.Length + 3);
            var field = new Field { Code = new Range(doc, at + 1, at + 1 + code.Length) { Text = code } };
            field.Result = new Range(doc, field.Code.End + 1, field.Code.End + 1 + result.Length) { Text = result };
            Items.Add(field);
            return field.Result.End + 1;
        }

        internal void SetResult(Field field, string text)
        {
            Shift(field.Result.End + 1, text.Length - field.Result.Text.Length);
            field.Result.End = field.Result.Start + text.Length;
            field.Result.Text = text;
        }

        void Shift(int from, int by)
        {
            foreach (var range in Items.SelectMany(f => new[] { f.Code, f.Result }).Where(r => r.Start >= from))
            {
                range.Start += by;
                range.End += by;
            }
        }
    }

    public class Field
    {
        public Range Code { get; set; }
        public Range Result { get; set; }
    }

    // The document's variables (name and text), kept in its file.
    public class Variables : IEnumerable
    {
        internal readonly List<Variable> Items = new List<Variable>();
        public int Count => Items.Count;
        /// <summary>
        /// A name that is not there makes First throw an InvalidOperationException here, where Word
        /// raises a COMException.
        /// </summary>
        public Variable this[object Index] => Index is string s ? Items.First(v => string.Equals(v.Name, s, StringComparison.OrdinalIgnoreCase)) : Items[Convert.ToInt32(Index) - 1];
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

        public Variable Add(string Name, ref object Value)
        {
            if (Items.Any(v => string.Equals(v.Name, Name, StringComparison.OrdinalIgnoreCase)))
                throw new System.Runtime.InteropServices.COMException("This variable already exists.", unchecked((int)0x800A1793));
            var variable = new Variable(this, Name) { Value = Convert.ToString(Value) };
            Items.Add(variable);
            return variable;
        }
    }

    public class Variable
    {
        readonly Variables _variables;
        internal Variable(Variables variables, string name) { _variables = variables; Name = name; }
        public string Name { get; }
        public string Value { get; set; }
        public void Delete() => _variables.Items.Remove(this);
    }
}
