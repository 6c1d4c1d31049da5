// Stand-in for the BI platform (see LocalServer.cs), which cannot be had here: the local server plays it with a folder tree
// (<BIPlatform> in the data file) holding the documents published there, and the users' rights on each folder (Publish:
// whether the user may publish there; a folder's rights hold in its sub-folders unless these name the user). A user logs
// on to it with the server's users and passwords. What is published is kept in memory as long as the process runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        // The platform as the user sees it; a wrong user or password is refused with UnauthorizedException.
        public BIPlatform LogonToBIPlatform(string user, string password)
        {
            var name = Logon(user, password);
            var platform = _root.Element("BIPlatform");
            if (platform == null)
                _root.Add(platform = new XElement("BIPlatform"));
            return new BIPlatform(platform, name);
        }

        // Whether a BI platform answers at the server name (the one that the data file names it by).
        public bool HasBIPlatform(string serverName) =>
            !string.IsNullOrEmpty(serverName) && string.Equals((string)_root.Element("BIPlatform")?.Attribute("Name"), serverName.Trim(), StringComparison.OrdinalIgnoreCase);

        public sealed class BIPlatform
        {
            private readonly XElement _root;

            internal BIPlatform(XElement root, string user)
            {
                _root = root;
                User = user;
            }

            public string User { get; }

            private static bool Same(string a, string b) => string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.OrdinalIgnoreCase);

            // A folder by its path, its names from the top joined by '/'; null when there is none.
            private XElement Folder(string path)
            {
                XElement folder = _root;
                foreach (var name in (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    if ((folder = folder.Elements("Folder").FirstOrDefault(f => Same((string)f.Attribute("Name"), name))) == null)
                        return null;
                return folder == _root ? null : folder;
            }

            private static string PathOf(XElement folder) =>
                string.Join("/", folder.AncestorsAndSelf("Folder").Reverse().Select(f => (string)f.Attribute("Name")));

            public bool HasFolder(string path) => Folder(path) != null;

            public bool HasDocument(string path, string name) => Document(path, name) != null;

            private XElement Document(string path, string name) => Folder(path)?.Elements("Document").FirstOrDefault(d => Same((string)d.Attribute("Name"), name));

            // The user's right on the folder: its own, else the nearest folder above's.
            public bool CanPublish(string path) =>
                Folder(path)?.AncestorsAndSelf("Folder").SelectMany(f => f.Elements("Right")).FirstOrDefault(r => Same((string)r.Attribute("User"), User)) is XElement right
                && (bool?)right.Attribute("Publish") == true;

            // The folders the user may publish in, by path.
            public IList<string> GetPublishFolders() => _root.Descendants("Folder").Select(PathOf).Where(CanPublish).ToList();

            public IList<string> GetDocuments(string path) => Folder(path)?.Elements("Document").Select(d => (string)d.Attribute("Name")).ToList() ?? new List<string>();

            public byte[] ReadDocument(string path, string name)
            {
                var document = Document(path, name) ?? throw new FileNotFoundException("The platform has no document " + path + "/" + name + ".");
                return (string)document.Attribute("Encoding") == "base64" ? Convert.FromBase64String(document.Value) : Store.WorkbookOf(document);
            }

            // Publishes the document in the folder (replacing one of that name); refused where the user may not publish.
            public void Publish(string path, string name, byte[] content)
            {
                if (!CanPublish(path))
                    throw new UnauthorizedAccessException(User + " may not publish in " + path + ".");
                Document(path, name)?.Remove();
                Folder(path).Add(new XElement("Document", new XAttribute("Name", name), new XAttribute("PublishedBy", User), new XAttribute("Encoding", "base64"),
                    Convert.ToBase64String(content)));
            }
        }

        public sealed partial class Store
        {
            internal static byte[] WorkbookOf(XElement described) => BuildWorkbook(described);
        }
    }
}
