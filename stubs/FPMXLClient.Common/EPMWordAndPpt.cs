// Stand-in for FPMXLClient.Common.EPMWordAndPpt, part of a library of the product that the repository does not hold.
// A Word document or a PowerPoint presentation is a container of connections and reports, as a worksheet is
// (OfficeConnectionContainer), with a persist helper for its document; its connection is the active one until it is given one (or reads data through one), and while that one is closed and another is active. Data and context members go into the document at
// its selection as tokens: <members> with the value the server keeps for them (the context member stands for each
// dimension not chosen; a favourite's members for a favourite), <members[comment]> for a comment, [#dimension:member]
// with the member's caption for a context member ([#dimension:member:property:favourite] when another property or a
// favourite was chosen). A refresh computes each token again from its code; the token at the selection tells its kind,
// members and context, and a change (from the task pane) puts other members in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;

namespace FPMXLClient.Common
{
    public partial class EPMWordAndPpt : OfficeConnectionContainer, IWordAndPptContainer
    {
        public IPersistHelper GetPersistHelper() => GetPersistHelper(null);

        // A document that was given no connection of its own, or whose connection is closed while another is active, works
        // with the active connection.
        public override dynamic GetDefaultConnectionDescriptor()
        {
            object own = base.GetDefaultConnectionDescriptor();
            return ConnectionManager.IsConnectionOpened(own) ? own : ConnectionManager.GetActiveConnection()?.GetConnectionDescriptor() ?? own;
        }

        // Puts the token (its code) and the text it shows at the selection of the document (PutToken), and logs it.
        private void InsertToken(string code, string text)
        {
            PutToken(code, text);
            LogTraceHelper.Info(LoggingCategory.AnalyzerOne, string.Format("Inserted into {0}: {1} = {2}", GetName(), code, text));
        }

        protected virtual void PutToken(string code, string text) { }

        // The code of the token at the selection (none: null), and the change of that token into another.
        protected virtual string SelectedCode => null;
        protected virtual void ReplaceSelected(string code, string text) { }

        private IConnection Connection
        {
            get
            {
                var descriptor = GetDefaultConnectionDescriptor() as ConnectionDescriptor;
                return descriptor == null ? ConnectionManager.GetActiveConnection() : ConnectionManager.GetConnection(descriptor);
            }
        }

        private static Member FavoriteOrContextMember(Dimension dimension, string favoriteName, OlapApplication application)
        {
            EpmCurrentViewFavorite favorite;
            Member member = null;
            if (!string.IsNullOrEmpty(favoriteName) && application.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favoriteName, out favorite))
                member = favorite.GetDimensionMember(dimension);
            return member ?? dimension.GetCurrentViewMember(CurrentViewLevel.Complete, application) as Member;
        }

        // members: the elements chosen, or the name of a favourite; a text is a message about members that were not found.
        public void InsertDataOrComment(object members, bool comment) => PutDataOrComment(members, comment, InsertToken);

        private void PutDataOrComment(object members, bool comment, Action<string, string> put)
        {
            var connection = Connection;
            var application = connection?.GetActiveApplication() as OlapApplication;
            if (application == null)
                return;
            var chosen = (members as IEnumerable<Element>)?.OfType<Member>().ToList() ?? new List<Member>();
            string favoriteName = members is string name && application.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(name, out _) ? name : null;
            if (members is string && favoriteName == null)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, "Members not inserted: " + members);
                return;
            }
            string text = DataText(connection, application, chosen, favoriteName, comment, out string code);
            put(code, text);
        }

        // The value that the server keeps for the members chosen (the context member, or the favourite's, standing for each
        // dimension not chosen; for a comment, the last comment kept on them), and the token's code. Both are read through the
        // connection, as a report's data (ConnectionImpl.ForData: refused when it is not open or its session timed out); a
        // document without a connection of its own then takes that one, as a sheet takes its first report's.
        private string DataText(IConnection connection, OlapApplication application, List<Member> chosen, string favoriteName, bool comment, out string code)
        {
            var tuple = application.GetDimensionList()
                .Select(d => chosen.FirstOrDefault(m => ReferenceEquals(m.Dimension, d)) ?? FavoriteOrContextMember(d, favoriteName, application))
                .Where(m => m != null).ToList();
            var ids = tuple.Where(m => m.Dimension != null).ToDictionary(m => (string)((Dimension)m.Dimension).ID, m => (string)m.Code, StringComparer.OrdinalIgnoreCase);
            var descriptor = (ConnectionDescriptor)connection.GetConnectionDescriptor();
            decimal? value = null;
            if (comment)
                ConnectionImpl.ForData(descriptor);
            else
                value = LocalServer.ReadValue(descriptor, ids);
            if (GetStoredDefaultConnectionDescriptor() == null)
                SetDefaultConnectionDescriptor(descriptor, false);
            code = "<" + string.Join(";", (favoriteName != null ? tuple : chosen).Select(m => m.ID)) + (comment ? "[comment]" : string.Empty) + ">";
            if (comment)
                return (string)((global::FPMXLClient.EvdreManagement.Data.TupleDataValueCache)application.CommentCache).Store.FindComments(application.ApplicationName, ids, null).LastOrDefault()?.Element("Text") ?? string.Empty;
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        public void InsertContextMemberDisplayPropertyValue(object selectedDimension, object selectedProperty, object selectedFavorite, object app)
        {
            string text = ContextText(selectedDimension as Dimension, selectedProperty as Property, selectedFavorite as string, app as OlapApplication, out string code);
            if (code != null)
                InsertToken(code, text);
        }

        private static string CaptionName => (string)Property.CaptionPropertyGUID ?? "Caption";

        // The property of the context member (or of the favourite's) of the dimension, and the token's code; no code without a member.
        private static string ContextText(Dimension dimension, Property property, string favorite, OlapApplication application, out string code)
        {
            var member = dimension == null || application == null ? null : FavoriteOrContextMember(dimension, favorite, application);
            code = null;
            if (member == null)
                return null;
            string name = property == null || property.Name == CaptionName ? null : property.Name;
            code = ("[#" + dimension.ID + ":" + member.Code + ":" + name + ":" + favorite).TrimEnd(':') + "]";
            return name == null ? (string)member.Caption
                : property.IsTheIdProperty() || name == (Property.IdPropertyName ?? "ID") ? (string)member.Code
                : Convert.ToString(member.GetPropertyValue(property, application), CultureInfo.InvariantCulture);
        }

        // Whether the Word document or the presentation holds a token (so that a refresh has something to compute).
        public static bool HasTokens(object document) =>
            (document is global::Microsoft.Office.Interop.Word._Document doc ? doc.Fields.Cast<global::Microsoft.Office.Interop.Word.Field>().Select(f => f.Code.Text)
                : EPMPptPres.TokenShapes(document as global::Microsoft.Office.Interop.PowerPoint._Presentation).Select(s => s.Name))
            .Any(code => IsDataToken(code) || IsCommentToken(code) || IsContextToken(code));

        // The kinds of token, by their code.
        protected static bool IsCommentToken(string code) => code != null && code.StartsWith("<") && code.EndsWith("[comment]>");
        protected static bool IsDataToken(string code) => code != null && code.StartsWith("<") && code.EndsWith(">") && !IsCommentToken(code);
        protected static bool IsContextToken(string code) => code != null && code.StartsWith("[#") && code.EndsWith("]");

        // The members that a data or comment token names, in the application of the document's connection.
        protected List<Member> TokenMembers(string code, out OlapApplication application)
        {
            var found = application = Connection?.GetActiveApplication() as OlapApplication;
            return code.Substring(1, code.Length - 2).Replace("[comment]", string.Empty).Split(';')
                .Select(id => found?.TryGetMemberInfo(id, null)).Where(m => m != null).ToList();
        }

        // What a context token is about, as the task pane reads it: connection name, dimension id and caption, property, favourite.
        protected string[] TokenContext(string code)
        {
            var parts = code.Substring(2, code.Length - 3).Split(':').Concat(new[] { "", "", "" }).ToArray();
            var connection = Connection;
            var dimension = (connection?.GetActiveApplication() as OlapApplication)?.GetDimensionList().FirstOrDefault(d => d.ID == parts[0]);
            return new[] { (string)connection?.GetConnectionNameForActiveApplication(), parts[0], (string)dimension?.Caption ?? parts[0], parts[2].Length == 0 ? CaptionName : parts[2], parts[3] };
        }

        // Computes the token again (a data token from the server's values, a context token from the context or its favourite):
        // its new code and text; the text is null when the code is no token's or names what the model lacks. A data or comment
        // token of a document whose connection is not open is refused as a report's data is.
        protected string RefreshToken(ref string code)
        {
            var connection = Connection;
            var application = connection?.GetActiveApplication() as OlapApplication;
            if (application == null && (IsDataToken(code) || IsCommentToken(code)) && GetDefaultConnectionDescriptor() is ConnectionDescriptor descriptor)
                ConnectionImpl.ForData(descriptor);
            if (application == null || !(IsDataToken(code) || IsCommentToken(code) || IsContextToken(code)))
                return null;
            if (!IsContextToken(code))
            {
                var members = TokenMembers(code, out _);
                return members.Count == code.Split(';').Length ? DataText(connection, application, members, null, IsCommentToken(code), out code) : null;
            }
            var context = TokenContext(code);
            var dimension = application.GetDimensionList().FirstOrDefault(d => d.ID == context[1]);
            var property = dimension?.DisplayProperties.FirstOrDefault(p => p.Name == context[3]) ?? new Property { Name = context[3] };
            string text = ContextText(dimension, property, context[4].Length == 0 ? null : context[4], application, out string refreshed);
            code = refreshed ?? code;
            return text;
        }

        // The selected context token shows the new dimension, property or favourite (inserted when none is selected).
        public void ChangeContextMember(object selectedDimension, object selectedProperty, object selectedFavorite, object app)
        {
            string text = ContextText(selectedDimension as Dimension, selectedProperty as Property, selectedFavorite as string, app as OlapApplication, out string code);
            if (code != null)
                (IsContextToken(SelectedCode) ? ReplaceSelected : (Action<string, string>)InsertToken)(code, text);
        }

        // The selected data or comment token, of its kind, names the new members or favourite (inserted when none is selected);
        // answers its members.
        public dynamic ChangeDataOrComment(object currentFavorite)
        {
            string selected = SelectedCode;
            bool replace = IsDataToken(selected) || IsCommentToken(selected);
            PutDataOrComment(currentFavorite, IsCommentToken(selected), replace ? ReplaceSelected : (Action<string, string>)InsertToken);
            return replace ? TokenMembers(SelectedCode, out _) : new List<Member>();
        }

        public ConnectionDescriptor ConnectionDescrForSelectedComment() => GetDefaultConnectionDescriptor() as ConnectionDescriptor;
        public dynamic ConnectionDescrForSelectedContext() => GetDefaultConnectionDescriptor();
        public dynamic ConnectionDescrForSelectedData() => GetDefaultConnectionDescriptor();
    }
}
