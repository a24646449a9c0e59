using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using dalraRa.ReportingCoreBase;
using HTMLext.Converters.Base;

namespace HTMLext.Base
{
    /// <summary>
    /// Catalogs of an unknown number of files with unknown file names
    /// </summary>
    public class DictionaryFileByte: ISourceBytes, IEnumerable
    {
        /// <summary>
        /// System security component
        /// </summary>
        static readonly object ObjLock = new object();
        /// <summary>
        ///Directory of files
        /// </summary>
        private readonly IDictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        /// <summary>
        ///Report ID
        /// </summary>
        private readonly string reportFileName = "";
        /// <summary>
        ///Error message
        /// </summary>
        private string errorMessage = "";
        /// <summary>
        /// Initializing an empty object that matches the protocol
        /// </summary>
        public DictionaryFileByte()
        {
        }
        /// <summary>
        /// Designer - fills out the directory with all the files from the specified directory.
        /// </summary>
        /// <param name="fileDirectory">The name of the directory from which you want to get the data</param>
        public DictionaryFileByte(string fileDirectory)
        {
            // Files directly in the directory are loaded first, then the Img subfolder. On
            // duplicate lowercase names the first one wins.
            try
            {
                reportFileName = Path.GetFileName(fileDirectory);
                AddFiles((new FileBasedFileContainer(fileDirectory)));
                AddFiles(new FileBasedFileContainer(Path.Combine(fileDirectory, "Img")));
            }
            catch (Exception ex)
            {
                // OutLog is empty, so the exception is rethrown unchanged.
                OutLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Collection of files - designer
        /// </summary>
        /// <param name="templateDirectory">The template files</param>
        /// <param name="dataDirectory">Data files</param>
        public DictionaryFileByte(FileContainer templateDirectory, FileContainer dataDirectory)
        {
            try
            {
                // data.xml is taken from the data container before the template files. Since
                // AddFiles skips keys that already exist, the template's own data.xml never
                // replaces it.
                DataDirectory = dataDirectory;
                reportFileName = templateDirectory.Name;
                if (dataDirectory.Contains("data.xml"))
                    files.Add("data.xml", dataDirectory.ReadAllBytes("data.xml"));
                AddFiles(templateDirectory);
            }
            catch (Exception ex)
            {
                OutLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Access to a directory with data files
        /// </summary>
        public FileContainer DataDirectory { get; set; }
        /// <summary>
        /// Report ID.
        /// </summary>
        public string ReportFileName { get { return reportFileName; } }
        /// <summary>
        /// Check for a particular file.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>There file?</returns>
        public bool ContainsFile(string fileName)
        {
            return files.ContainsKey(fileName);
        }
        /// <summary>
        /// Imports the file collection of files specified directory
        /// </summary>
        /// <param name="fileDirectory">Directory with files</param>
        private void AddFiles(FileContainer fileDirectory)
        {
            try
            {
                // Now in the list of all the files are reviewed 
                foreach (var nf in fileDirectory.Names)
                {
                    // Keys are stored in lower case, so lookups through GetBytes and Add are
                    // case-insensitive.
                    var f = nf.ToLower(); // filename...
                    var ext = Path.GetExtension(f); // extension
                    // Files named metadata.xml, files with the .rpt, .bds, .pdf or .lock
                    // extensions, and names already in the catalog are skipped.
                    if (f != "metadata.xml" && ext != ".rpt" && ext != ".bds" && ext != ".pdf" && ext != ".lock" && !files.ContainsKey(f)) // Insert these extensions have no sense for now
                    {
                        // The file is read by its lowercased name, which assumes the container
                        // resolves names regardless of case.
                        var fc = fileDirectory.ReadAllBytes(f); // Bytes
                        files.Add(f, fc); 
                    }
                }
            }
            catch(Exception ex)
            {
                OutLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Output to the log info about the state of it. Well, good luck
        /// </summary>
        /// <param name="ex">Object Description abnormality</param>
        private static void OutLog(Exception ex){}

        /// <summary>
        /// Out - Adding file (text)
        /// </summary>
        /// <param name="name">File name</param>
        /// <param name="data">File content (text)</param>
        public void Add(string name,string data)
        {
            // This overwrites any existing entry with the same lowercase name, unlike AddFiles,
            // which keeps the first.
            string lowerName = name.ToLower();
            files[lowerName] = UStrings.GetBytes(data);
        }
        /// <summary>
        /// Out - add a file (byte)
        /// </summary>
        /// <param name="name">File name</param>
        /// <param name="data">File content (bytes)</param>
        public void Add(string name,byte []data)
        {
            string lowerName = name.ToLower();
            files[lowerName] = data;
        }
        /// <summary>
        /// Out - Select file by name
        /// </summary>
        /// <param name="name">File name</param>
        /// <returns>Your byte array (null - the file did not exist)</returns>
        public byte[] GetBytes(string name)
        {
            string lowerName = name.ToLower();
            // An unknown name gives null, never an empty array.
            if (files.ContainsKey(lowerName))
                return files[lowerName];
            return null;
        }
        /// <summary>
        /// Out - Save addressbook to disk
        /// </summary>
        /// <param name="dir">Target Directory</param>
        public void Save(string dir)
        {
            foreach (var f in files.Keys)
            {
                string lowerName = f.ToLower();
                // report.xml, data.xml and calc_summs.bds stay in memory and are never written to
                // disk.
                if (lowerName != "report.xml" && lowerName!="data.xml" && lowerName!="calc_summs.bds") // Drop REPORT.XML
                    Utilities.BytesToFile(files[lowerName], Path.Combine(dir, lowerName));
            }
        }
        /// <summary>
        /// Out - Select an enumerator
        /// </summary>
        /// <returns>Enumerator</returns>
        public IEnumerator GetEnumerator()
        {
            return files.GetEnumerator();
        }
        /// <summary>
        /// Out - Add an error message
        /// </summary>
        /// <param name="message">Error message</param>
        /// <returns>Updated error</returns>
        public string AddError(string message)
        {
            // Newer messages are put in front, so the latest error appears first.
            errorMessage = message + "\n" + errorMessage;
            return errorMessage;
        }
        /// <summary>
        /// Out - to get Error
        /// </summary>
        /// <returns>Error message</returns>
        public string GetError()
        {
            return errorMessage;
        }
    }
}
