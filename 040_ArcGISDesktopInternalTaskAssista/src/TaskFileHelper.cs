/*
 * Reads and writes task packages, which are zip archives holding a Config.xml of metadata and one
 * task XML entry whose name ends with the task extension plus ".xml". Each helper is bound to one
 * archive path when it is constructed. The read methods check the extension, load Config.xml, copy
 * its elements into properties through GetMetaData, then load the first matching task entry into
 * TaskXDocument. ReadLocalOrOnlineTaskFile also accepts an absolute URI, which it downloads to a
 * local file before reading. WriteTaskFile either builds a new archive or replaces both entries of
 * an existing one; failures return false with ErrorMessage set, though task XML parse errors are
 * rethrown.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using System.Net;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    /// <summary>
    /// Holds the state of one read or write of one archive; the metadata properties stay null until
    /// GetMetaData succeeds.
    /// </summary>
    internal class TaskFileHelper
    {
        internal string ID {
            get {
                return _id;
            }
        }
        internal string ArcGISVersion {
            get {
                return _ArcGISVersion;
            }
        }
        internal string TaskFileVersion {
            get {
                return _taskFileVersion;
            }
        }
        internal string Author {
            get {
                return _author;
            }
        }
        internal string Name {
            get {
                return _name;
            }
        }
        internal string Description {
            get {
                return _description;
            }
        }

        private string _ArcGISVersion;
        private string _taskFileVersion;
        private string _author;
        private string _name;
        private string _description;
        private string _id;
        /// <summary>
        /// Path of the archive; ReadLocalOrOnlineTaskFile replaces it with the downloaded local
        /// copy, so later steps and messages use that path.
        /// </summary>
        private string _zipFile;
        private XDocument _xConfigDoc;
        private XDocument _xTaskDoc;
        /// <summary>
        /// Set as soon as the path is recognised as an absolute URI, before the download is tried,
        /// so it stays true even when the download fails.
        /// </summary>
        private bool _isUri;
        /// <summary>
        /// Starts empty; TaskFileExists checks for emptiness to decide whether to supply its own
        /// message.
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// Suffix that identifies the task entry, compared case-insensitively against the full
        /// entry name, so the entry may sit in any folder of the archive.
        /// </summary>
        private string taskXmlFileExt = TaskConstants.TaskFileExt + ".xml";
        /// <summary>
        /// Unlike the task entry, Config.xml is looked up by this exact entry name rather than by
        /// suffix.
        /// </summary>
        private string TaskConfigFileName = "Config.xml";

        /// <summary>
        /// Only stores the path; no file or network access happens until a read or write method
        /// runs.
        /// </summary>
        public TaskFileHelper(string zipFile)
        {
            _zipFile = zipFile;
            _xConfigDoc = null;
            _xTaskDoc = null;
            _errorMessage = "";
            _isUri = false;
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        public XDocument TaskXDocument
        {
            get { return _xTaskDoc; }
        }

        public XDocument ConfigXDocument
        {
            get { return _xConfigDoc; }
        }

        public bool IsUri
        {
            get { return _isUri; }
        }

        /// <summary>
        /// Each check stops at the first failure and sets ErrorMessage. The order matters:
        /// GetMetaData needs _xConfigDoc loaded, and TaskFileExists runs before ReadTaskXml because
        /// ReadTaskXml returns null silently when no entry matches. The extension test ignores
        /// case, so an upper-case extension also passes.
        /// </summary>
        public bool ReadLocalTaskFile()
        {
            // verify the zip file path is valid
            if (!_zipFile.ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return false;
            }

            // verify the zip file exists
            if (!File.Exists(_zipFile))
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return false;
            }

            // ZipFile.OpenRead throws InvalidDataException when the file is not a valid zip
            // archive; that case is reported as a plain open failure, and other exceptions reach
            // the caller.
            try
            {
                _xConfigDoc = ReadConfigFile(_zipFile);
            }
            catch (InvalidDataException)
            {
                _xConfigDoc = null;
            }
            if (_xConfigDoc == null)
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return false;
            }

            // GetMetaData and TaskFileExists set their own more specific messages, so these lines
            // only return.
            if (!GetMetaData()) return false;
            if (!TaskFileExists(_zipFile)) return false;

            _xTaskDoc = ReadTaskXml(_zipFile);
            if (_xTaskDoc == null)
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same steps as ReadLocalTaskFile, except that a path with no local file is
        /// tried as an absolute URI and downloaded first.
        /// </summary>
        public async Task<bool> ReadLocalOrOnlineTaskFile()
        {

            // verify the zip file path is valid
            if (!_zipFile.ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return false;
            }

            // A local file with this path is preferred, so the URI branch is only reached when no
            // such file exists.
            bool isValid = File.Exists(_zipFile);
            if (!isValid)
            {
                // verify if the path is valid url
                isValid = Uri.IsWellFormedUriString(_zipFile, UriKind.Absolute);
                if (isValid)
                {
                    _isUri = true;
                    // The download target has a fixed name in the user's Documents folder, so each
                    // download overwrites the previous one.
                    string filePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    filePath += Path.DirectorySeparatorChar + "tmp " + TaskConstants.TaskFileExtWithDot;

                    try
                    {
                        // download from url to local file
                        await Task.Run(() =>
                        {

                            using (var client = new WebClient())
                            {
                                // Sends the current Windows user's credentials, which lets servers
                                // that need integrated authentication serve the file.
                                client.UseDefaultCredentials = true;
                                client.DownloadFile(_zipFile, filePath);
                            }
                        });

                        // Only reached after a successful download; from here every read uses the
                        // local copy.
                        _zipFile = filePath;
                    }
                    catch
                    {
                        // A failed download returns false with ErrorMessage naming the URL.
                        isValid = false;
                    }
                }
            }

            if (!isValid)
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return false;
            }

            try
            {
                _xConfigDoc = ReadConfigFile(_zipFile);
            }
            catch (InvalidDataException)
            {
                _xConfigDoc = null;
            }
            if (_xConfigDoc == null)
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return false;
            }

            if (!GetMetaData()) return false;
            if (!TaskFileExists(_zipFile)) return false;

            _xTaskDoc = ReadTaskXml(_zipFile);
            if (_xTaskDoc == null)
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return false;
            }

            return true;
        }

        /// <summary>
        /// TaskID, ArcgisVersion, taskFileVersion and Name are required and must be non-empty. The
        /// first one missing stops the method with its own message, and fields filled before it
        /// stay set. Author and Description are optional; when absent, their fields keep their
        /// previous values, which are null on a fresh instance.
        /// </summary>
        private bool GetMetaData()
        {
            // Elements are looked up in the root's default namespace, so a Config.xml written by
            // CreateNewTaskFile, whose elements all share one namespace, matches.
            XNamespace ns = _xConfigDoc.Root.GetDefaultNamespace();

            XElement el = _xConfigDoc.Root;
            if (el == null)
            {
                _errorMessage = TaskAssistantRes.Msg_MissingTaskInfo;
                return false;
            }

            el = el.Element(ns + "TaskID");
            if (el == null || string.IsNullOrEmpty(el.Value))
            {
                _errorMessage = TaskAssistantRes.Msg_MissingTaskId;
                return false;
            }
            _id = el.Value;

            el = _xConfigDoc.Root.Element(ns + "ArcgisVersion");
            if (el == null || string.IsNullOrEmpty(el.Value))
            {
                _errorMessage = TaskAssistantRes.Msg_MissingArcGISVersion;
                return false;
            }
            _ArcGISVersion = el.Value;

            el = _xConfigDoc.Root.Element(ns + "taskFileVersion");
            if (el == null || string.IsNullOrEmpty(el.Value))
            {
                _errorMessage = TaskAssistantRes.Msg_MissingTaskFileVersion;
                return false;
            }
            _taskFileVersion = el.Value;

            el = _xConfigDoc.Root.Element(ns + "Name");
            if (el == null || string.IsNullOrEmpty(el.Value))
            {
                _errorMessage = TaskAssistantRes.Msg_MissingName;
                return false;
            }
            _name = el.Value;

            el = _xConfigDoc.Root.Element(ns + "Author");
            if (el != null)
            {
                _author = el.Value;
            }

            el = _xConfigDoc.Root.Element(ns + "Description");
            if (el != null)
            {
                _description = el.Value;
            }

            return true;
        }

        /// <summary>
        /// Loads the first entry, in archive order, whose name ends with the task suffix. It
        /// returns null when none matches and rethrows parse errors to the caller.
        /// </summary>
        private XDocument ReadTaskXml(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;

            XDocument taskDoc = null;

            using (ZipArchive archive = ZipFile.OpenRead(fileName))
            {
                foreach (ZipArchiveEntry vtent in archive.Entries)
                {
                    if (vtent.FullName.ToLower().EndsWith(taskXmlFileExt.ToLower()))
                    {
                        using (StreamReader xfileOut = new StreamReader(vtent.Open()))
                        {
                            try
                            {
                                taskDoc = XDocument.Load(xfileOut);
                            }
                            catch (Exception er)
                            {
                                throw er;
                            }
                        }
                        // Stops after the first matching entry, so any later entries with the same
                        // suffix are ignored.
                        break;
                    }
                }
            }

            return taskDoc;
        }

        private XDocument ReadConfigFile(string path)
        {
            return ReadFile(path, this.TaskConfigFileName);
        }

        /// <summary>
        /// Returns null when the entry is missing or its XML does not parse. Zip format errors from
        /// OpenRead are not caught here and reach the read methods' InvalidDataException handlers.
        /// </summary>
        private XDocument ReadFile(string zipFile, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;

            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                ZipArchiveEntry ent = null;
                if (ent == null)
                    ent = archive.GetEntry(fileName);

                if (ent == null)
                    return null;

                using (StreamReader xfileOut = new StreamReader(ent.Open()))
                {
                    try
                    {
                        return XDocument.Load(xfileOut);
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the first matching task entry fully as a check, so a successful read parses the
        /// task XML twice. On a parse error it stores the invalid-task message joined to the
        /// parser's text, then rethrows. The caller therefore gets the exception, while
        /// ErrorMessage already describes it.
        /// </summary>
        private bool TaskFileExists(string zipFile)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                foreach (ZipArchiveEntry vtent in archive.Entries)
                {
                    if (vtent.FullName.ToLower().EndsWith(taskXmlFileExt.ToLower()))
                    {
                        using (StreamReader xfileOut = new StreamReader(vtent.Open()))
                        {
                            try
                            {
                                XDocument.Load(xfileOut);
                                return true;
                            }
                            catch (Exception er)
                            {
                                _errorMessage = TaskAssistantRes.Msg_InvalidTaskFile + "\r\n" + er.Message;
                                throw er;
                            }
                        }
                    }
                }
            }

            // Keeps a message left by an earlier call on this instance; otherwise it reports
            // missing task information.
            if (string.IsNullOrEmpty(_errorMessage))
                _errorMessage = TaskAssistantRes.Msg_MissingTaskInfo;
            
            return false;
        }

        /// <summary>
        /// All work runs synchronously, and the result is wrapped in a completed task. A path with
        /// no file creates a new archive. An existing archive must contain a readable Config.xml
        /// and a task entry; its metadata is updated, and then both entries are replaced.
        /// InvalidDataException from a non-zip file is not caught here.
        /// </summary>
        public Task<bool> WriteTaskFile(TaskAssistantFile f)
        {
            // verify the zip file path is valid
            if (!_zipFile.ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return Task.FromResult(false);
            }

            // if zip file does not exist create
            if (!File.Exists(_zipFile))
            {
                return Task.FromResult(CreateNewTaskFile(f));
            }

            // verify the zip file is valid
            _xConfigDoc = ReadConfigFile(_zipFile);
            if (_xConfigDoc == null)
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_OpenFailed, _zipFile);
                return Task.FromResult(false);
            }

            // The new task XML comes entirely from f and replaces whatever the archive held.
            _xTaskDoc = f.AsXDocument();

            // update meta data
            bool ret = UpdateMetaData(f);
            if (!ret) return Task.FromResult(false);

            // Reuses the existing task entry's full name, so the write replaces the same entry
            // that the read methods load.
            string taskFilename = GetTaskFileName(_zipFile);
            if (string.IsNullOrEmpty(taskFilename)) return Task.FromResult(false);

            // write task file
            // first delete the Config.xml and taskXmlFileExt and then re-add them
            ret = WriteToZip(_zipFile, TaskConfigFileName, _xConfigDoc);
            if (ret)
            {
                ret = WriteToZip(_zipFile, taskFilename, _xTaskDoc);
            }

            return Task.FromResult(ret);
        }

        /// <summary>
        /// Runs the same required-element checks as GetMetaData but leaves TaskID untouched, so an
        /// existing package keeps its ID. Name receives f.Title. Author and Description are
        /// overwritten only when they already exist; missing ones are not added.
        /// </summary>
        private bool UpdateMetaData(TaskAssistantFile f)
        {
            XNamespace ns = _xConfigDoc.Root.GetDefaultNamespace();

            XElement el = _xConfigDoc.Root;
            if (el == null)
            {
                _errorMessage = TaskAssistantRes.Msg_MissingTaskInfo;
                return false;
            }

            el = _xConfigDoc.Root.Element(ns + "ArcgisVersion");
            if (el == null || string.IsNullOrEmpty(el.Value))
            {
                _errorMessage = TaskAssistantRes.Msg_MissingArcGISVersion;
                return false;
            }

            el.Value = f.ArcGISVersion;

            el = _xConfigDoc.Root.Element(ns + "taskFileVersion");
            if (el == null || string.IsNullOrEmpty(el.Value))
            {
                _errorMessage = TaskAssistantRes.Msg_MissingTaskFileVersion;
                return false;
            }

            el.Value = f.TaskFileVersion;

            el = _xConfigDoc.Root.Element(ns + "Name");
            if (el == null || string.IsNullOrEmpty(el.Value))
            {
                _errorMessage = TaskAssistantRes.Msg_MissingName;
                return false;
            }

            el.Value = f.Title;

            el = _xConfigDoc.Root.Element(ns + "Author");
            if (el != null)
            {
                el.Value = f.Author;
            }

            el = _xConfigDoc.Root.Element(ns + "Description");
            if (el != null)
            {
                el.Value = f.Description;
            }

            return true;
        }

        /// <summary>
        /// Uses the same suffix and first-match rule as ReadTaskXml. It returns an empty string
        /// when no entry matches.
        /// </summary>
        private string GetTaskFileName(string zipFile)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                foreach (ZipArchiveEntry vtent in archive.Entries)
                {
                    if (vtent.FullName.ToLower().EndsWith(taskXmlFileExt.ToLower()))
                    {
                        return vtent.FullName;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Only replaces an entry that already exists. A missing entry or a null document returns
        /// false without setting ErrorMessage. Changes are committed when the archive is disposed,
        /// so errors raised while saving fall into the outer catches.
        /// </summary>
        private bool WriteToZip(string zipFile, string fileName, XDocument xDoc)
        {
            if (xDoc == null)
                return false;

            if (string.IsNullOrEmpty(fileName))
                return false;

            try
            {
                using (ZipArchive archive = ZipFile.Open(zipFile, ZipArchiveMode.Update))
                {
                    ZipArchiveEntry ent = null;
                    if (ent == null)
                        ent = archive.GetEntry(fileName);

                    if (ent == null)
                        return false;

                    // The old entry is deleted before a new one of the same name is created, so
                    // the archive never holds two entries with that name.
                    ent.Delete();

                    ent = archive.CreateEntry(fileName);
                    using (StreamWriter writer = new StreamWriter(ent.Open()))
                    {
                        try
                        {
                            // StreamWriter.Write(object) writes XDocument.ToString(), which is
                            // indented text without the XML declaration, encoded as UTF-8.
                            writer.Write(xDoc);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_UpdateFailed, _zipFile);
                return false;
            }
            catch
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_UpdateFailed, _zipFile);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds Config.xml from f with all six metadata elements. It writes the task entry first
        /// and Config.xml second into a new archive, then reports success only if both writes
        /// complete.
        /// </summary>
        private bool CreateNewTaskFile(TaskAssistantFile f)
        {
            XNamespace toolManifestNamspace = ("http://schemas.vendor.example/Desktop/AddIns");
            XNamespace schemaInstance = ("http://www.w3.org/2001/XMLSchema-instance");

            XDocument xConfigDoc = new XDocument();

            // The root and every child share one namespace, which is the default namespace that
            // GetMetaData and UpdateMetaData use for lookups.
            XElement root = new XElement(toolManifestNamspace + "ESRI.Configuration", new XAttribute(XNamespace.Xmlns + "xsi", schemaInstance),
                new XElement(toolManifestNamspace + "TaskID", f.Guid),
                new XElement(toolManifestNamspace + "Name", f.Title),
                new XElement(toolManifestNamspace + "Author", f.Author),
                new XElement(toolManifestNamspace + "Description", f.Description),
                new XElement(toolManifestNamspace + "ArcgisVersion", f.ArcGISVersion),
                new XElement(toolManifestNamspace + "taskFileVersion", f.TaskFileVersion));

            xConfigDoc.Add(root);

            try
            {
                string zipFile = _zipFile;
                // The task entry is named after the archive file plus ".xml": a path ending in
                // "Roads" and the extension gives an entry named "Roads", the extension, then
                // ".xml".
                string filenameInZip = Path.GetFileName(zipFile) + ".xml";
                // Creates any missing parent folders, so a save into a new folder succeeds.
                Directory.CreateDirectory(Path.GetDirectoryName(_zipFile));
                using (FileStream zipToOpen = new FileStream(zipFile, FileMode.OpenOrCreate))
                {
                    using (ZipArchive zipArchive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                    {
                        ZipArchiveEntry taskFileEntry = zipArchive.CreateEntry(filenameInZip);
                        using (StreamWriter writer = new StreamWriter(taskFileEntry.Open()))
                        {
                            try
                            {
                                writer.Write(f.AsXDocument());
                            }
                            catch
                            {
                                return false;
                            }
                        }

                        ZipArchiveEntry configFileEntry = zipArchive.CreateEntry(TaskConfigFileName);


                        using (StreamWriter writer = new StreamWriter(configFileEntry.Open()))
                        {
                            try
                            {
                                writer.Write(xConfigDoc);
                            }
                            catch
                            {
                                return false;
                            }
                        }

                    }
                }
            }
            catch (PathTooLongException)
            {
                _errorMessage = TaskAssistantRes.Msg_SaveFailedPathTooLong;
                return false;
            }
            catch (Exception)
            {
                _errorMessage = string.Format(TaskAssistantRes.Msg_UpdateFailed, _zipFile);
                return false;
            }
            return true;
        }
    }
}
