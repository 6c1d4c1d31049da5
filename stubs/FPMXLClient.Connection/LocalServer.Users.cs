// Stand-in for the servers behind the connections (see LocalServer.cs). This part answers what the server keeps of a user
// beyond the password: the tasks it grants (<Task Id="..."/> under the user), whether the password has expired
// (PasswordExpired="true": the logon then asks for a new one), the change of the password and how long its session may stay
// idle (SessionTimeout, in seconds; none when not set).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        private XElement FindUser(string user) => _root.Element("Users")?.Elements("User")
            .FirstOrDefault(u => string.Equals((string)u.Attribute("Name"), user, StringComparison.OrdinalIgnoreCase));

        public IList<string> GetUserTasks(string user) =>
            FindUser(user)?.Elements("Task").Select(t => (string)t.Attribute("Id")).ToList() ?? new List<string>();

        public bool IsPasswordExpired(string user) => (bool?)FindUser(user)?.Attribute("PasswordExpired") == true;

        public TimeSpan? GetSessionTimeout(string user)
        {
            var seconds = (double?)FindUser(user)?.Attribute("SessionTimeout");
            return seconds.HasValue ? TimeSpan.FromSeconds(seconds.Value) : (TimeSpan?)null;
        }

        // Checks the old password and keeps the new one (for as long as the server runs); the password is then valid again.
        public void ChangePassword(string user, string oldPassword, string newPassword)
        {
            Logon(user, oldPassword);
            if (string.IsNullOrEmpty(newPassword))
                throw new UnauthorizedException("The new password is empty.");
            var element = FindUser(user);
            element.SetAttributeValue("PasswordSha256", HashPassword(user, newPassword));
            element.SetAttributeValue("PasswordExpired", null);
        }
    }
}
