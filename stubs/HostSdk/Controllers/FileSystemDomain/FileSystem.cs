// Stand-in for the host program's SDK: the controller's file system, which is its local system folder.
using System.IO;

namespace DRAVEVIO.Robotics.Controllers.FileSystemDomain
{
    public class FileSystem
    {
        internal FileSystem(string systemPath)
        {
            RemoteDirectory = systemPath;
        }

        public string RemoteDirectory { get; private set; }

        public bool FileExists(string remoteFile)
        {
            return File.Exists(Path.Combine(RemoteDirectory, remoteFile));
        }

        public void PutFile(string localFile, string remoteFile)
        {
            string target = Path.Combine(RemoteDirectory, remoteFile);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(localFile, target, true);
        }

        public void GetFile(string remoteFile, string localFile)
        {
            File.Copy(Path.Combine(RemoteDirectory, remoteFile), localFile, true);
        }
    }
}
