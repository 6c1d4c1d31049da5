// Stand-in for FPMXLClient.Common.EPMWordAndPpt, part of a library of the product that the repository does not hold.
// A Word document or a PowerPoint presentation is a container of connections and reports, as a worksheet is
// (OfficeConnectionContainer), with a persist helper for its document; its connection is the active one until it is given one. Data and context members go into the document at
// its selection as tokens: <members> with the value the server keeps for them (the context member stands for each
// dimension not chosen; a favourite's members for a favourite), <members[comment]> for a comment, [#dimension:member]
// with the member's caption (or the property chosen) for a context member.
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

        // A document that was given no connection of its own works with the active connection.
        public override dynamic GetDefaultConnectionDescriptor() => (object)base.GetDefaultConnectionDescriptor() ?? ConnectionManager.GetActiveConnection()?.GetConnectionDescriptor();

        // Puts the token (its code) and the text it shows at the selection of the document (PutToken), and logs it.
        private void InsertToken(string code, string text)
        {
            PutToken(code, text);
            LogTraceHelper.Info(LoggingCategory.AnalyzerOne, string.Format("Inserted into {0}: {1} = {2}", GetName(), code, text));
        }

        protected virtual void PutToken(string code, string text) { }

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
            return member ?? dimension.GetCurrentViewMember(CurrentViewLevel.Selected, application) as Member;
        }

        // members: the elements chosen, or the name of a favourite; a text is a message about members that were not found.
        public void InsertDataOrComment(object members, bool comment)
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
            var tuple = application.GetDimensionList()
                .Select(d => chosen.FirstOrDefault(m => ReferenceEquals(m.Dimension, d)) ?? FavoriteOrContextMember(d, favoriteName, application))
                .Where(m => m != null).ToList();
            var ids = tuple.Where(m => m.Dimension != null).ToDictionary(m => (string)((Dimension)m.Dimension).ID, m => (string)m.Code, StringComparer.OrdinalIgnoreCase);
            var value = comment ? null : LocalServer.Instance.GetValue((string)connection.GetAppSetName(), application.ApplicationName, ids);
            string code = "<" + string.Join(";", (favoriteName != null ? tuple : chosen).Select(m => m.ID)) + (comment ? "[comment]" : string.Empty) + ">";
            InsertToken(code, value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
        }

        public void InsertContextMemberDisplayPropertyValue(object selectedDimension, object selectedProperty, object selectedFavorite, object app)
        {
            var dimension = selectedDimension as Dimension;
            var application = app as OlapApplication;
            var member = dimension == null || application == null ? null : FavoriteOrContextMember(dimension, selectedFavorite as string, application);
            if (member == null)
                return;
            var property = selectedProperty as Property;
            string text = property == null || property.Name == ((string)Property.CaptionPropertyGUID ?? "Caption") ? (string)member.Caption
                : property.IsTheIdProperty() || property.Name == (Property.IdPropertyName ?? "ID") ? (string)member.Code
                : Convert.ToString(member.GetPropertyValue(property, application), CultureInfo.InvariantCulture);
            InsertToken("[#" + dimension.ID + ":" + member.Code + "]", text);
        }

        public void ChangeContextMember(object selectedDimension, object selectedProperty, object selectedFavorite, object app) =>
            InsertContextMemberDisplayPropertyValue(selectedDimension, selectedProperty, selectedFavorite, app);

        public dynamic ChangeDataOrComment(object currentFavorite)
        {
            InsertDataOrComment(currentFavorite, false);
            return true;
        }

        public ConnectionDescriptor ConnectionDescrForSelectedComment() => GetDefaultConnectionDescriptor() as ConnectionDescriptor;
        public dynamic ConnectionDescrForSelectedContext() => GetDefaultConnectionDescriptor();
        public dynamic ConnectionDescrForSelectedData() => GetDefaultConnectionDescriptor();
    }
}
