// Stand-in for FPMXLClient.XLServices.Files.FilesBusinessContext, part of a library of the product that the repository does not hold:
// the file calls of the planning server that src/ makes through FilesManagementBusinessContext and the Data Manager. They go
// through the connection the context is made with to the server's document store (LocalServer.Stores.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient.XLServices.Files
{
    public partial class FilesBusinessContext
    {
        /// <summary>The connection the files are reached through.</summary>
        public object Connection { get; set; }

        protected virtual LocalServer.Store Server => LocalServer.Through(Connection);

        /// <summary>Files of the store can be replaced.</summary>
        public virtual bool CanUpdateFile
        {
            get { return true; }
        }

        public virtual bool FileExists(BPC10FilePath filePath, object application)
        {
            return filePath != null && Server.GetFiles(filePath.SubModule.ToString(), filePath.TeamId, filePath.SubFolder)
                .Any(f => string.Equals(f.Value, filePath.FileName, StringComparison.OrdinalIgnoreCase) || (!string.IsNullOrEmpty(filePath.ResourceID) && f.Key == filePath.ResourceID));
        }

        public virtual void CreateFile(BPC10FilePath filePath, string localFileName, object application)
        {
            byte[] content = File.ReadAllBytes(localFileName);
            CreateFile(filePath, ref content, application);
        }

        public virtual void CreateFile(BPC10FilePath filePath, ref byte[] file, object application)
        {
            filePath.ResourceID = Server.WriteFile(filePath.Module.ToString(), filePath.SubModule.ToString(), filePath.TeamId, filePath.SubFolder, filePath.FileName, file);
        }

        public virtual void UpdateFile(BPC10FilePath filePath, string localFileName, object application)
        {
            CreateFile(filePath, localFileName, application);
        }

        public virtual FileInfoContent GetFile(BPC10FilePath filePath, object application)
        {
            return new FileInfoContent { FilesBytes = Server.ReadFile(filePath.ResourceID, filePath.SubModule.ToString(), filePath.TeamId, filePath.SubFolder, filePath.FileName) };
        }

        /// <summary>The sub-folders of a folder of the store (the folder itself is "").</summary>
        public virtual List<string> GetFolders(BPC10FolderPath folderPath)
        {
            return Server.GetFolders(folderPath.SubModule.ToString(), folderPath.TeamId).ToList();
        }

        /// <summary>The files of a folder of the store.</summary>
        public virtual List<global::FPMXLClient.XLServices.Data.Files.Model.FileInfo> GetFiles(BPC10FolderPath folderPath)
        {
            return Server.GetFiles(folderPath.SubModule.ToString(), folderPath.TeamId, folderPath.SubFolder)
                .Select(f => new global::FPMXLClient.XLServices.Data.Files.Model.FileInfo { ResourceID = f.Key, Name = f.Value }).ToList();
        }

        /// <summary>The user's own (local) team, which has no id.</summary>
        public virtual BPC10Team GetLocalTeam()
        {
            return new BPC10Team { Id = string.Empty, Description = string.Empty };
        }

        /// <summary>The user's own team, then the teams of the server.</summary>
        public virtual List<BPC10Team> GetCurrentTeams(bool arg0, bool arg1, bool arg2, bool arg3)
        {
            var teams = new List<BPC10Team> { GetLocalTeam() };
            teams.AddRange(Server.GetTeams().Select(t => new BPC10Team { Id = t.Key, Description = t.Value }));
            return teams;
        }

        public virtual BPC10Team GetTeamFromId(string teamId, bool arg1, bool arg2, bool arg3)
        {
            return GetCurrentTeams(arg1, arg2, arg3, false).FirstOrDefault(t => string.Equals(t.Id ?? string.Empty, teamId ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }
    }
}
