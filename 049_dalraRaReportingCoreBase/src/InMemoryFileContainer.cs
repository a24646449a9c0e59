using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// File container holding its files in memory
    /// </summary>
    public class InMemoryFileContainer : FileContainer
    {
        /// <summary>
        /// Once set, this flag stays true: AddFile refuses changes and Clone is allowed.
        /// </summary>
        private bool isFrozen;
        /// <summary>
        /// Keys ignore case, so "A.xml" and "a.xml" name the same file.
        /// </summary>
        private Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        #region FileContainer

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        /// <returns></returns>
        public override string Name
        {
            // The container has no backing location, so its name is empty.
            get { return ""; }
        }

        /// <summary>
        /// Gets the file names.
        /// </summary>
        /// <returns></returns>
        public override string[] Names
        {
            get { return files.Keys.ToArray(); }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override FileContainer Clone()
        {
            if (!isFrozen)
            {
                // Clone hands out this same instance, so the content must be frozen first to keep
                // every holder seeing the same files.
                throw new InvalidOperationException("Must freeze the object before clonning it");
            }

            return this;
        }

        /// <summary>
        /// Does the resource contains specified file
        /// </summary>
        /// <param name="name">File name</param>
        /// <returns>Yes if the file exists</returns>
        public override bool Contains(string name)
        {
            return files.ContainsKey(name);
        }

        /// <summary>
        /// Creates new file.
        /// </summary>
        /// <param name="name">File name</param>
        /// <returns>Writable stream</returns>
        public override Stream Create(string name)
        {
            // Content can only come in through AddFile, never through a writable stream.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Opens the read.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public override Stream OpenRead(string name)
        {
            byte[] buffer;
            if (!files.TryGetValue(name, out buffer))
            {
                throw new FileNotFoundException();
            }

            // The stream is read-only over the stored array without copying it. Exposing the
            // buffer lets callers reach it with GetBuffer.
            return new MemoryStream(buffer, 0, buffer.Length, false, true);
        }
        #endregion

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Equality is by reference, since Equals is not overridden here.
            return base.GetHashCode();
        }

        /// <summary>
        /// Adds the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="file">The file.</param>
        /// <exception cref="InvalidOperationException"></exception>
        public void AddFile(string fileName, byte[] file)
        {
            if (isFrozen)
            {
                throw new InvalidOperationException("Cannot modify frozen object");
            }

            // Dictionary.Add throws on a duplicate name, compared ignoring case.
            files.Add(fileName, file);
        }

        /// <summary>
        /// Freezes this instance.
        /// </summary>
        public void Freeze()
        {
            isFrozen = true;
        }
    }
}
