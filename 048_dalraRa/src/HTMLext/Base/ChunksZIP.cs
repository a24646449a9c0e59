using System;
using System.IO;
using System.IO.Compression;

namespace HTMLext.Base
{
    /// <summary>
    /// Collection of data, splitting it into equal parts, with a port ZIP-packaging
    /// </summary>
    public sealed class ChunksZIP: ChunksRaw
    {
        /// <summary>
        /// System security component
        /// </summary>
        static readonly object Sync = new object();
        /// <summary>
        /// Filling with data from file
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>Completion code</returns>
        public override bool Form(string fileName)
        {
            try
            {
                //Check for file existence
                if (!File.Exists(fileName))
                    return false;
            }
            catch(Exception)
            {
                // Any exception from the existence check is replaced by a generic one, which drops
                // the original details.
                throw new Exception("Undefined1");
            }

            string prefFileName0 = null;
            string prefFileName = null;
            try
            {
                // - 5.2010 because of the specifics of its use ZIP divided by a common UID file and its contents ...
                lock (Sync)
                {
                    // Create the right file name with the name of the original
                    prefFileName0 = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    // The file is copied under its own name into a fresh directory. The whole
                    // directory is then zipped, so the archive holds exactly one entry, and
                    // GetData relies on that.
                    prefFileName = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), "FORZIP"));
                    Directory.CreateDirectory(prefFileName);
                    var prFile = Path.Combine(prefFileName, Path.GetFileName(fileName));
                    File.Copy(fileName, prFile);
                    ZipFile.CreateFromDirectory(prefFileName, prefFileName0);
                    // The base splits the archive bytes into 1 MB chunks. Its false result is
                    // ignored, so a read failure still ends in true.
                    base.Form(prefFileName0);
                    File.SetAttributes(prefFileName0, FileAttributes.Normal);
                    File.Delete(prefFileName0);
                    // The copied file's attributes are reset so the staging directory can be removed.
                    File.SetAttributes(prFile, FileAttributes.Normal);
                    Directory.Delete(prefFileName, true);
                    return true;
                }
            }
            // If the addition of absolute failures across the aggregated files 
            catch
            {
                // Every failure inside the block becomes the same generic message; temporary
                // files created before the failure are removed where possible.
                try
                {
                    if (prefFileName0 != null && File.Exists(prefFileName0))
                    {
                        File.SetAttributes(prefFileName0, FileAttributes.Normal);
                        File.Delete(prefFileName0);
                    }
                    if (prefFileName != null && Directory.Exists(prefFileName))
                    {
                        foreach (var f in Directory.GetFiles(prefFileName))
                            File.SetAttributes(f, FileAttributes.Normal);
                        Directory.Delete(prefFileName, true);
                    }
                }
                catch
                {
                }
                throw new Exception("Undefined");
            }
        }
        /// <summary>
        /// Get the aggregate data
        /// </summary>
        /// <returns>Single File Content byte array</returns>
        public override byte[] GetData()
        {
            // First, get all the original ZIP aggregate data
            var xx = base.GetData();
            // Create an original name, and upload it in the archive
            var prefFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The archive is rebuilt from the chunks, and its extracted content is what gets
            // returned.
            Utilities.BytesToFile(xx, prefFileName);
            // Unzip all content into a folder
            var prefFileName2 = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Only the first extracted file is read. An archive without files makes the index
            // below throw.
            ZipFile.ExtractToDirectory(prefFileName, prefFileName2);
            // Download the contents 
            var final = Utilities.FileToBytes(Directory.GetFiles(prefFileName2)[0]);
            // Delete explicit files and complete result return
            File.Delete(prefFileName);
            // Temporary files are removed only on success; an exception leaves them behind.
            Directory.Delete(prefFileName2, true);
            return final;
        }
    }
}
