// Stand-in for the Shell32 COM interop (Microsoft Shell Controls And Automation, Interop.Shell32):
// only the members WELTEVIA.FilePlayer calls. The real library reads Explorer's detail columns;
// this one knows the file system only, so a detail column gives the item's name (column 0) or "".
using System.IO;

namespace Shell32
{
    public class ShellClass
    {
        /// <summary>
        /// The folder at the given path, or null when there is none.
        /// </summary>
        public Folder NameSpace(object vDir)
        {
            var path = vDir as string;
            return Directory.Exists(path) ? new Folder(path) : null;
        }
    }

    public class Folder
    {
        private readonly string _path;

        public Folder(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The item of that name in this folder, or null when there is none.
        /// </summary>
        public FolderItem ParseName(string bName)
        {
            var full = Path.Combine(_path, bName);
            return File.Exists(full) || Directory.Exists(full) ? new FolderItem(full) : null;
        }

        public string GetDetailsOf(object vItem, int iColumn)
        {
            var item = vItem as FolderItem;
            if (item == null || iColumn != 0)
                return "";
            return item.Name;
        }
    }

    public class FolderItem
    {
        public FolderItem(string path)
        {
            Name = System.IO.Path.GetFileName(path);
        }

        public string Name { get; }
    }
}
