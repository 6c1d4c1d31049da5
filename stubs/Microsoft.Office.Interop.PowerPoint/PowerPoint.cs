// Stand-in for the PowerPoint type library (Microsoft.Office.Interop.PowerPoint): a plain in-memory PowerPoint
// application with presentations, slides, shapes, tables and a selection, for the calls src/ makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAlertLevel { ppAlertsNone = 1, ppAlertsAll = 2 }
    public enum PpSlideLayout { ppLayoutTitle = 1, ppLayoutText = 2, ppLayoutTitleOnly = 11, ppLayoutBlank = 12 }

    public class _Application
    {
        internal _Application() { Presentations = new Presentations((Application)this); }
        public Presentations Presentations { get; }
        public Presentation ActivePresentation => Presentations.Active;
        public DocumentWindow ActiveWindow => ActivePresentation?.Window;
        public PpAlertLevel DisplayAlerts { get; set; } = PpAlertLevel.ppAlertsAll;
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
        public COMAddIns COMAddIns { get; } = new COMAddIns();
        public CommandBars CommandBars { get; } = new CommandBars();
        public void Quit() { foreach (var p in Presentations.Cast<Presentation>().ToList()) p.Close(); }
    }

    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_NewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void EApplication_WindowBeforeDoubleClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);

    // The application events, fired when what they report happens through the stand-in.
    public interface EApplication_Event
    {
        event EApplication_WindowActivateEventHandler WindowActivate;
        event EApplication_NewPresentationEventHandler NewPresentation;
        event EApplication_PresentationOpenEventHandler PresentationOpen;
        event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        event EApplication_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        event EApplication_PresentationCloseEventHandler PresentationClose;
    }

    public class Application : _Application, EApplication_Event
    {
        public Application() { }
        public event EApplication_WindowActivateEventHandler WindowActivate;
        public event EApplication_NewPresentationEventHandler NewPresentation;
        public event EApplication_PresentationOpenEventHandler PresentationOpen;
        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event EApplication_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        internal void OnNewPresentation(Presentation p) { Raise(nameof(NewPresentation), NewPresentation, p); Raise(nameof(WindowActivate), WindowActivate, p, p.Window); }
        internal void OnPresentationOpen(Presentation p) { Raise(nameof(PresentationOpen), PresentationOpen, p); Raise(nameof(WindowActivate), WindowActivate, p, p.Window); }
        internal void OnPresentationClose(Presentation p) => Raise(nameof(PresentationClose), PresentationClose, p);
        internal void OnWindowActivate(Presentation p) => Raise(nameof(WindowActivate), WindowActivate, p, p.Window);
        internal bool OnPresentationBeforeSave(Presentation p) => Raise(nameof(PresentationBeforeSave), PresentationBeforeSave, p, false);
        internal void OnWindowSelectionChange(Selection s) => Raise(nameof(WindowSelectionChange), WindowSelectionChange, s);

        // Answers the Cancel flag (the last argument, when it is one) as the handlers left it.
        static bool Raise(string name, Delegate handlers, params object[] args)
        {
            Microsoft.Office.Interop.Excel.OfficeEvents.Raise("PowerPoint", name, handlers, args);
            return args.Length > 0 && args[args.Length - 1] is bool cancel && cancel;
        }
    }

    public class Presentations : IEnumerable
    {
        readonly Application _app;
        readonly List<Presentation> _items = new List<Presentation>();
        internal Presentation Active;
        int _created;
        internal Presentations(Application app) { _app = app; }
        public int Count => _items.Count;
        /// <summary>
        /// A name that no presentation has makes First throw an InvalidOperationException here,
        /// where PowerPoint raises a COMException.
        /// </summary>
        public Presentation this[object Index] => Index is string s ? _items.First(p => string.Equals(p.Name, s, StringComparison.OrdinalIgnoreCase)) : _items[Convert.ToInt32(Index) - 1];
        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();

        /// <summary>
        /// WithWindow is ignored, so every presentation gets a window; PowerPoint with msoFalse
        /// opens one without.
        /// </summary>
        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var p = new Presentation(_app, "Presentation" + (++_created), "");
            _items.Add(p); Active = p;
            _app.OnNewPresentation(p);
            return p;
        }

        // Open keeps the file's name and reads the presentation's tags, slides and text boxes from the file.
        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            // Untitled and WithWindow are ignored here, where PowerPoint with Untitled set to
            // msoTrue opens the file as a new, untitled presentation.
            string full = System.IO.Path.GetFullPath(FileName);
            if (!System.IO.File.Exists(full)) throw new System.Runtime.InteropServices.COMException("PowerPoint could not open the file.", unchecked((int)0x80004005));
            var p = new Presentation(_app, System.IO.Path.GetFileName(full), System.IO.Path.GetDirectoryName(full)) { ReadOnly = ReadOnly == MsoTriState.msoTrue ? MsoTriState.msoTrue : MsoTriState.msoFalse };
            PptxFile.Load(p, full);
            _items.Add(p); Active = p;
            _app.OnPresentationOpen(p);
            return p;
        }
        // Closing the active presentation activates the window of the one left, as PowerPoint does (WindowActivate).
        internal void Remove(Presentation p)
        {
            _items.Remove(p);
            if (Active != p) return;
            Active = _items.LastOrDefault();
            if (Active != null) _app.OnWindowActivate(Active);
        }
    }

    public class _Presentation
    {
        internal _Presentation(Application app, string name, string path)
        {
            Application = app; Name = name; Path = path;
            Window = new DocumentWindow((Presentation)this);
            Slides = new Slides((Presentation)this);
        }
        public Application Application { get; }
        public string Name { get; private set; }
        public string Path { get; private set; }
        public string FullName => Path.Length == 0 ? Name : System.IO.Path.Combine(Path, Name);
        public MsoTriState ReadOnly { get; internal set; }
        public MsoTriState Saved { get; set; } = MsoTriState.msoTrue;

        // SaveAs writes the presentation's tags, slides and text boxes into the file, which Open reads back.
        public void SaveAs(string FileName)
        {
            if (Application.OnPresentationBeforeSave((Presentation)this)) return;
            string full = System.IO.Path.GetFullPath(FileName);
            PptxFile.Save(this, full);
            Name = System.IO.Path.GetFileName(full); Path = System.IO.Path.GetDirectoryName(full);
            Saved = MsoTriState.msoTrue;
        }
        public Slides Slides { get; }
        public Tags Tags { get; } = new Tags();
        internal DocumentWindow Window;
        public void Close() { Application.OnPresentationClose((Presentation)this); Application.Presentations.Remove((Presentation)this); }
    }

    public class Presentation : _Presentation
    {
        internal Presentation(Application app, string name, string path) : base(app, name, path) { }
    }

    public class DocumentWindow
    {
        internal DocumentWindow(Presentation p) { Presentation = p; Selection = new Selection(); }
        public Presentation Presentation { get; }
        public Selection Selection { get; }
        /// <summary>
        /// The empty body does nothing and raises no WindowActivate, unlike PowerPoint, whose
        /// Activate makes this window the active one.
        /// </summary>
        public void Activate() { }
    }

    public class Selection
    {
        public ShapeRange ShapeRange { get; } = new ShapeRange();
    }

    public class Slides : IEnumerable
    {
        readonly List<Slide> _items = new List<Slide>();
        readonly Presentation _presentation;
        internal Slides(Presentation presentation) { _presentation = presentation; }
        public int Count => _items.Count;
        public Slide this[object Index] => _items[Convert.ToInt32(Index) - 1];
        public Slide Add(int Index, PpSlideLayout Layout)
        {
            var slide = new Slide(_presentation) { Layout = Layout, SlideID = _items.Count == 0 ? 256 : _items.Max(s => s.SlideID) + 1 };
            _items.Insert(Math.Max(0, Math.Min(_items.Count, Index - 1)), slide);
            return slide;
        }
        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class Slide
    {
        internal Slide(Presentation presentation) { Shapes = new Shapes(presentation); }
        public int SlideID { get; internal set; }
        public PpSlideLayout Layout { get; set; }
        public Shapes Shapes { get; }
    }

    public class Shapes : IEnumerable
    {
        internal readonly List<Shape> Items = new List<Shape>();
        readonly Presentation _presentation;
        internal Shapes(Presentation presentation = null) { _presentation = presentation; }
        public int Count => Items.Count;
        public Shape this[object Index] => Index is string s ? Items.First(x => x.Name == s) : Items[Convert.ToInt32(Index) - 1];
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

        // A text box at the end of the slide's shapes, with an empty text.
        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            // Orientation, place and size are ignored, and the shape keeps none of them, unlike
            // PowerPoint, which makes the box at that place and size.
            var shape = new Shape { Presentation = _presentation, Name = "TextBox " + (Items.Count + 1) };
            Items.Add(shape);
            return shape;
        }
    }

    public class ShapeRange : Shapes { }

    public class Shape
    {
        public string Name { get; set; } = "";
        public MsoTriState HasTable { get; set; } = MsoTriState.msoFalse;
        public Table Table { get; set; }
        public TextFrame TextFrame { get; } = new TextFrame();
        internal Presentation Presentation;

        // Becomes the selection of its presentation's window (in place of what was selected), which raises WindowSelectionChange.
        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            // Replace is ignored: msoFalse, which in PowerPoint adds the shape to the current
            // selection, here replaces the selection as well.
            var selection = Presentation.Window.Selection;
            selection.ShapeRange.Items.Clear();
            selection.ShapeRange.Items.Add(this);
            Presentation.Application.OnWindowSelectionChange(selection);
        }
    }

    public class TextFrame
    {
        public TextRange TextRange { get; } = new TextRange();
    }

    public class TextRange
    {
        public string Text { get; set; } = "";
    }

    public class Table
    {
        /// <summary>
        /// Each call gives a new Cell, so Select only sets Selected on that object and changes
        /// neither the window's selection nor raises any event, unlike PowerPoint, where it selects
        /// the cell in the table.
        /// </summary>
        public Cell Cell(int Row, int Column) => new Cell(Row, Column);
    }

    public class Cell
    {
        internal Cell(int row, int column) { Row = row; Column = column; }
        internal int Row, Column;
        public bool Selected { get; private set; }
        public void Select() { Selected = true; }
    }

    // The presentation's tags (name, in capitals as PowerPoint keeps it, and text), kept in its file (PptxFile).
    public class Tags
    {
        readonly List<KeyValuePair<string, string>> _items = new List<KeyValuePair<string, string>>();
        public int Count => _items.Count;
        public string Name(int Index) => _items[Index - 1].Key;
        public string Value(int Index) => _items[Index - 1].Value;
        public string this[string Name] => _items.FirstOrDefault(t => t.Key == Name.ToUpperInvariant()).Value ?? string.Empty;
        public void Add(string Name, string Value)
        {
            Delete(Name);
            _items.Add(new KeyValuePair<string, string>(Name.ToUpperInvariant(), Value ?? string.Empty));
        }
        public void Delete(string Name) => _items.RemoveAll(t => t.Key == Name.ToUpperInvariant());
    }
}
