using System;
using System.IO;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// File container based on a directory
    /// </summary>
    [Serializable]
    public class FileBasedFileContainer : FileContainer, IDirectory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileBasedFileContainer"/> class.
        /// </summary>
        /// <param name="directory">The directory.</param>
        public FileBasedFileContainer(string directory)
        {
            // Both null and an empty string are rejected with the same exception type, so an empty
            // path never reaches the Path and Directory calls below.
            if (string.IsNullOrEmpty(directory))
            {
                throw new ArgumentNullException("directory");
            }

            Directory = directory;
        }

        /// <summary>
        /// Gets the directory.
        /// </summary>
        /// <value>The directory.</value>
        public string Directory { get; private set; }

        #region IFileContainer

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        /// <returns></returns>
        public override string Name
        {
            // The name is the last path segment, e.g. "C:\Reports\Sales" gives "Sales". A path
            // ending in a separator gives an empty name.
            get { return System.IO.Path.GetFileName(Directory); }
        }
        #endregion

        #region FileContainer

        /// <summary>
        /// Gets the file names.
        /// </summary>
        /// <returns></returns>
        public override string[] Names
        {
            get
            {
                // A missing folder reads as an empty container rather than an error, matching
                // Contains returning false.
                if (!System.IO.Directory.Exists(Directory))
                {
                    return new string[] { };
                }
                
                // Only files directly in the folder are listed. Subfolders and their contents are
                // not included.
                var fileds = System.IO.Directory.GetFiles(Directory);
                var names = new string[fileds.Length];
                for (var i = 0; i < fileds.Length; i++)
                {
                    // Full paths are cut down to bare file names, so each entry can be passed
                    // straight back to Contains or OpenRead.
                    names[i] = Path.GetFileName(fileds[i]);
                }

                return names;
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override FileContainer Clone()
        {
            // The container holds only a path, so the same instance is handed out instead of a
            // copy. Callers share one object.
            return this;
        }

        /// <summary>
        /// Does the resource contains specified file
        /// </summary>
        /// <param name="name">File name</param>
        /// <returns>Yes if the file exists</returns>
        public override bool Contains(string name)
        {
            // Checking the folder first gives false for a missing folder without building a
            // combined path into it.
            if (!System.IO.Directory.Exists(Directory))
            {
                return false;
            }

            return System.IO.File.Exists(Path.Combine(Directory, name));
        }

        /// <summary>
        /// Creates new file.
        /// </summary>
        /// <param name="name">File name</param>
        /// <returns>Writable stream</returns>
        public override Stream Create(string name)
        {
            // Create makes the folder on first use, so a container may point at a folder that does
            // not yet exist.
            if (!System.IO.Directory.Exists(Directory))
            {
                System.IO.Directory.CreateDirectory(Directory);
            }

            // File.Create overwrites an existing file of the same name.
            return System.IO.File.Create(Path.Combine(Directory, name));
        }

        /// <summary>
        /// Opens the read.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public override Stream OpenRead(string name)
        {
            // A missing file or folder surfaces as the exception File.OpenRead throws, not as a
            // null stream.
            return System.IO.File.OpenRead(Path.Combine(Directory, name));
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Case is ignored and trailing backslashes are dropped, so "C:\Reports\" and
            // "c:\reports" hash alike.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Directory.TrimEnd('\\'));
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as FileBasedFileContainer;
            if (other == null)
            {
                return false;
            }
           
            // Paths compare as text ignoring case. They are not resolved to full paths first.
            return StringComparer.OrdinalIgnoreCase.Equals(Directory, other.Directory);
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Directory;
        }
        #endregion
    }
}
