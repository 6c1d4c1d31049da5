// Stand-in for FPMXLClient.XLServices.Files.FilesBusinessContext, part of a library of the product that the repository does not hold:
// the file calls of the planning server that src/ makes through FilesManagementBusinessContext. There is no server here:
// the files are kept in memory, by team, module, folder and name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.XLServices.Files
{
    public partial class FilesBusinessContext
    {
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The connection the files are reached through.</summary>
        public object Connection { get; set; }

        /// <summary>Files of the store can be replaced.</summary>
        public virtual bool CanUpdateFile
        {
            get { return true; }
        }

        public virtual bool FileExists(BPC10FilePath filePath, object application)
        {
            return filePath != null && _files.ContainsKey(FileKey(filePath));
        }

        public virtual void CreateFile(BPC10FilePath filePath, string localFileName, object application)
        {
            _files[FileKey(filePath)] = File.ReadAllBytes(localFileName);
        }

        public virtual void UpdateFile(BPC10FilePath filePath, string localFileName, object application)
        {
            CreateFile(filePath, localFileName, application);
        }

        /// <summary>The user's own (local) team, which has no id.</summary>
        public virtual BPC10Team GetLocalTeam()
        {
            return new BPC10Team { Id = string.Empty, Description = string.Empty };
        }

        public virtual BPC10Team GetTeamFromId(string teamId, bool arg1, bool arg2, bool arg3)
        {
            IEnumerable<BPC10Team> teams = GetCurrentTeams(arg1, arg2, arg3, false) as IEnumerable<BPC10Team>;
            return teams == null ? null : teams.FirstOrDefault(t => string.Equals(t.Id, teamId, StringComparison.OrdinalIgnoreCase));
        }

        private static string FileKey(BPC10FilePath filePath)
        {
            return string.Join("/", new object[] { filePath.TeamId, filePath.SubModule, filePath.SubFolder, filePath.FileName });
        }
    }
}
