// Stand-in for the client's file system SDK (Ixvevo.Bridge.Client.SDKs.FileSystemSDK): acts on
// this machine's files; paths are read as WindowsPath.ToLocal says.
namespace Ixvevo.Bridge.Client.SDKs.FileSystemSDK.JsonObjects
{
    using System.Collections.Generic;

    /// <summary>An item directly in an enumerated folder.</summary>
    public class FoundSubItem
    {
        public string Path { get; set; }

        public bool IsDirectory { get; set; }
    }

    /// <summary>A folder and the items directly in it.</summary>
    public class EnumerateDirectoryResult
    {
        public string Path { get; set; }

        public List<FoundSubItem> FoundSubItems { get; set; }
    }

    /// <summary>A file or folder.</summary>
    public class FileSystemObject
    {
        public string Path { get; set; }

        /// <summary>"MM/dd/yyyy HH:mm:ss" in the current culture.</summary>
        public string CreationDate { get; set; }
    }
}

namespace Ixvevo.Bridge.Client.SDKs.FileSystemSDK
{
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Ixvevo.Bridge.Client.SDKs.FileSystemSDK.JsonObjects;

    /// <summary>File system calls. The SDDL work-around matters only on Windows.</summary>
    public static class FileSystemHelper
    {
        /// <summary>Deletes a file, a link, or a folder with all it holds; true when it existed and is gone.</summary>
        public static Task<bool> DeleteFileSystemObjectAsync(string path, bool applySddlWorkaround = false)
        {
            string local = WindowsPath.ToLocal(path);
            if (File.Exists(local) || new FileInfo(local).LinkTarget != null)
            {
                File.Delete(local);
            }
            else if (Directory.Exists(local))
            {
                Directory.Delete(local, true);
            }
            else
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        /// <summary>The items directly in the folder; a missing folder throws.</summary>
        public static Task<EnumerateDirectoryResult> EnumerateDirectory(string path, bool applySddlWorkaround = true)
        {
            string local = WindowsPath.ToLocal(path);
            return Task.FromResult(new EnumerateDirectoryResult
            {
                Path = local,
                FoundSubItems = Directory.GetFileSystemEntries(local)
                    .Select(entry => new FoundSubItem { Path = entry, IsDirectory = Directory.Exists(entry) })
                    .ToList()
            });
        }

        public static Task<bool> CheckPathExistsAsync(string path)
        {
            string local = WindowsPath.ToLocal(path);
            return Task.FromResult(File.Exists(local) || Directory.Exists(local));
        }

        /// <summary>The file or folder; a missing one throws.</summary>
        public static Task<FileSystemObject> GetFileSystemObjectAsync(string path)
        {
            string local = WindowsPath.ToLocal(path);
            FileSystemInfo info = Directory.Exists(local) ? new DirectoryInfo(local) : new FileInfo(local);
            if (!info.Exists)
            {
                throw new FileNotFoundException("No such file or folder", local);
            }
            return Task.FromResult(new FileSystemObject
            {
                Path = local,
                CreationDate = info.CreationTime.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.CurrentCulture)
            });
        }
    }
}
