using System.IO;
using System.Collections;
using System.Collections.Generic;
using dalraRa.ReportingCoreBase;

namespace HTMLext.Base
{
    /// <summary>
    /// Many catalogs of an unknown number of files with unknown file names
    /// </summary>
    public class FileSet
    {
        /// <summary>
        /// List of catalogs
        /// </summary>
        private readonly IDictionary<string, DictionaryFileByte> filesSet = new Dictionary<string, DictionaryFileByte>();
        /// <summary>
        /// Create a catalog
        /// </summary>
        /// <param name="key">Access Key</param>
        /// <returns>Completion code - success</returns>
        public bool CreateSession(string key)
        {
            // One lock on this instance guards all catalogs. The catalogs themselves are used
            // without it once returned.
            lock (this)
            {
                if (filesSet.ContainsKey(key))
                    return false;

                // An existing key returns false and keeps its catalog.
                filesSet[key] = new DictionaryFileByte();
                return true;
            }
        }
        /// <summary>
        /// Close the directory
        /// </summary>
        /// <param name="key">Access Key</param>
        public void CloseSession(string key)
        {
            lock (this)
                filesSet.Remove(key); 
        }
        /// <summary>
        /// add to the file catalog
        /// </summary>
        /// <param name="key">Access Key</param>
        /// <param name="name">File name</param>
        /// <param name="content">File content (as byte array)</param>
        /// <returns>Completion code - success</returns>
        public bool AddFile(string key,string name, byte[] content)
        {
            lock (this)
            {
                // Adding to a missing key creates the catalog implicitly, so this always returns
                // true.
                if (!filesSet.ContainsKey(key))
                    filesSet[key] = new DictionaryFileByte();
                filesSet[key].Add(name, content);
                return true;
            }
        }
        /// <summary>
        /// Get catalog
        /// </summary>
        /// <param name="key">Access Key</param>
        /// <returns>Compliant catalog of file - or NULL if there is no such key directory</returns>
        public DictionaryFileByte GetFiles(string key)
        {
            // Null for an unknown key; the returned catalog is shared, not copied.
            lock (this)
                return filesSet.ContainsKey(key) ? (filesSet[key]) : null;
        }
        /// <summary>
        /// We read the error message and at the same time catalog is deleted.
        /// </summary>
        /// <param name="key">Access Key</param>
        /// <returns>Message in the catalog of the described key</returns>
        public string GetMessage(string key) // Here provides for reading of the error message
        {
            lock (this)// It is assumed that the key to read nowhere but here
            {
                // An unknown key returns a fixed error text, so the caller cannot tell it apart
                // from a stored message.
                if (!filesSet.ContainsKey(key))
                    return "Error 0008. ReportID key is not valid!";
                var message = filesSet[key].GetError();
                // Reading the message also removes the catalog, so a second call gets the
                // invalid-key text.
                filesSet.Remove(key);
                return message;
            }
        }
        /// <summary>
        /// Clear our directory of directories
        /// </summary>
        public void Clean()
        {
            lock (this) // Not intended to read by way of GetMessage
            {
                // All catalogs are dropped, including those whose messages were never read.
                filesSet.Clear();
            }
        }
    }
}
