/*
 * Converts between absolute and relative file-system paths through Uri, and picks a free file name
 * by inserting " (n)" before the extension. Directory paths get a trailing separator first so that
 * Uri treats them as folders.
 */
using System;
using System.IO;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal static class PathUtilities
    {
        private static string GetFullName(FileSystemInfo path)
        {
            string fullName = path.FullName;
            // Without the trailing separator, Uri takes the last folder name as a file name.
            // Relative to C:\a, the file C:\a\b\c.txt would then become a/b/c.txt instead of
            // b/c.txt.
            if (path is DirectoryInfo && fullName[fullName.Length - 1] != Path.DirectorySeparatorChar)
            {
                fullName += Path.DirectorySeparatorChar;
            }

            return fullName;
        }

        public static string GetRelativePath(FileSystemInfo @from, FileSystemInfo relativeTo)
        {
            if (@from == null)
            {
                throw new ArgumentNullException("from");
            }
            else if (relativeTo == null)
            {
                throw new ArgumentNullException("relativeTo");
            }
            
            string from2 = GetFullName(from);
            string relativeTo2 = GetFullName(relativeTo);

            var fromUri = new Uri(from2);
            var relativeToUri = new Uri(relativeTo2);

            // MakeRelativeUri yields forward slashes and escapes such as %20; unescaping turns
            // these escapes back into spaces.
            return Uri.UnescapeDataString(relativeToUri.MakeRelativeUri(fromUri).OriginalString);
            
            
        }

        public static string MakeAbsolutePath(string relativePath, FileSystemInfo relativeTo)
        {
            if (relativeTo is FileInfo)
            {
                relativeTo = ((FileInfo) relativeTo).Directory;
            }

            // Example: the relative path "..\data\x.gdb" against the file C:\p\proj.aprx resolves
            // from C:\p\ to C:\data\x.gdb.
            return new FileInfo(Path.GetFullPath(Path.Combine(GetFullName(relativeTo), relativePath))).FullName;
        }

        public static string MakeUniqueName(string absoluteName)
        {
            string result = absoluteName;
            string directory = null;
            string file = null;
            string ext = null;
            const int MAX_VERSIONS = short.MaxValue;
            int version = 0;
            while (File.Exists(result) && version < MAX_VERSIONS)
            {
                if (directory == null)
                {
                    FileInfo file2 = new FileInfo(absoluteName);
                    directory = file2.DirectoryName;
                    file = Path.GetFileNameWithoutExtension(file2.Name);
                    ext = file2.Extension;
                }

                // Example: if C:\t\report.pdf exists, this tries report (1).pdf, then report
                // (2).pdf, and so on. After short.MaxValue tries, the last candidate is returned
                // even if it exists.
                result = Path.Combine(directory, string.Format("{0} ({1}){2}", file, (++version).ToString(), ext));
            }

            return result;
        }
    }
}
