// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// This part keeps the user's connection list in a file of the user's application-data folder
// (FPMXlConst.ApplicationDataBaseFolderPath + UserConnections.xml): one element a connection with its kind, id, name and
// the persisted name of its descriptor. The list is read on first use and written back on every add, update or delete.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient.Office
{
    public partial class UserConnectionManager
    {
        private readonly object _sync = new object();
        private bool _loaded;

        public static string UserConnectionsFilePath => Path.Combine(FPMXlConst.ApplicationDataBaseFolderPath, "UserConnections.xml");

        // The persisted connections, read from the file once.
        private List<IUserConnection> Persisted
        {
            get
            {
                lock (_sync)
                {
                    if (!_loaded)
                    {
                        _loaded = true;
                        _persistedUserConnections.Clear();
                        _persistedUserConnections.AddRange(ReadFile(UserConnectionsFilePath));
                    }
                    return _persistedUserConnections;
                }
            }
        }

        private static IEnumerable<IUserConnection> ReadFile(string path)
        {
            if (!File.Exists(path))
                yield break;
            foreach (var element in XDocument.Load(path).Root.Elements("UserConnection"))
            {
                var descriptor = ConnectionDescriptor.BuildFromName((string)element.Attribute("ConnectionDescriptor") ?? string.Empty);
                var type = typeof(UserConnection).Assembly.GetType(typeof(UserConnection).Namespace + "." + (string)element.Attribute("Type"));
                var userConnection = type != null && typeof(UserConnection).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
                    ? (UserConnection)Activator.CreateInstance(type)
                    : (UserConnection)CreateUserConnection(descriptor);
                ((IUserConnection)userConnection).ConnectionDescriptor = descriptor;
                userConnection.Id = (string)element.Attribute("Id") ?? Guid.NewGuid().ToString();
                userConnection.Name = (string)element.Attribute("Name");
                userConnection.IsPersisted = true;
                yield return userConnection;
            }
        }

        private void Save()
        {
            lock (_sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(UserConnectionsFilePath));
                var root = new XElement("UserConnections",
                    _persistedUserConnections.Select(uc => new XElement("UserConnection",
                        new XAttribute("Type", uc.GetType().Name),
                        new XAttribute("Id", uc.Id ?? string.Empty),
                        new XAttribute("Name", uc.Name ?? string.Empty),
                        new XAttribute("ConnectionDescriptor", (uc.ConnectionDescriptor as ConnectionDescriptor)?.GetPersistName() ?? string.Empty))));
                var temporary = UserConnectionsFilePath + ".tmp";
                new XDocument(root).Save(temporary);
                if (File.Exists(UserConnectionsFilePath))
                    File.Delete(UserConnectionsFilePath);
                File.Move(temporary, UserConnectionsFilePath);
            }
        }

        // The kind of user connection that a descriptor's class calls for (not persisted).
        public static IUserConnection CreateUserConnection(ConnectionDescriptor descriptor)
        {
            UserConnection userConnection;
            if (descriptor is LocalConnectionDescriptor)
                userConnection = new LocalUserConnection((LocalConnectionDescriptor)descriptor);
            else if (descriptor is FireflyConnectionDescriptor)
                userConnection = new FireflyUserConnection((FireflyConnectionDescriptor)descriptor);
            else if (descriptor is BOEConnectionDescriptor)
                userConnection = new BOEUserConnection((BOEConnectionDescriptor)descriptor);
            else if (descriptor != null && descriptor.IsBpc())
                userConnection = new BPC10UserConnection(descriptor);
            else
                userConnection = new UserConnection { ConnectionDescriptor = descriptor };
            userConnection.Name = descriptor?.GetDisplayName();
            return userConnection;
        }

        // Whether a saved connection other than this one (another id) has its name, in any case.
        internal bool IsNameTakenByAnother(IUserConnection userConnection)
        {
            lock (_sync)
                return !string.IsNullOrEmpty(userConnection.Name) && Persisted.Any(uc => uc.Id != userConnection.Id && string.Equals(uc.Name, userConnection.Name, StringComparison.OrdinalIgnoreCase));
        }

        private IUserConnection FindPersisted(ConnectionDescriptor descriptor)
        {
            if (descriptor == null)
                return null;
            var name = descriptor.GetProperty(ConnectionProperty.ConnectionName);
            lock (_sync)
            {
                return Persisted.FirstOrDefault(uc => descriptor.Equals(uc.ConnectionDescriptor as ConnectionDescriptor))
                    ?? (name == null ? null : Persisted.FirstOrDefault(uc => uc.Name == name));
            }
        }
    }
}
