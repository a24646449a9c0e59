/*
 * Turns task assistant content into TaskAssistantFile objects from three sources: an XML string
 * queried from the project by GUID, a local task file, or a task file that may be local or online.
 * The reader methods check the file name and then call an Impl method. The Impl method uses
 * TaskFileHelper to get a config XDocument and a task XDocument. The readers may then also load a
 * metadata xml file stored beside the task file. Results come back as tuples whose first item is
 * the success flag; the readers turn load exceptions into a formatted error message, while the
 * Impl methods let them propagate.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.IO.Compression;
using ArcGIS.Desktop.Framework.Dialogs;
using System.IO;
using System.Xml;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using Exceptions = ArcGIS.Desktop.TaskAssistant.Exceptions;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
	static class TaskFileUtils
	{
        #region Read task file
        /// <summary>
        /// Does its work inside QueuedTask.Run and returns (success, file, error message). A null
        /// or empty query result gives (false, null, "") with no message. A parse or query
        /// exception gives (false, null, message), where the message names the GUID and adds the
        /// exception text.
        /// </summary>
        internal static System.Threading.Tasks.Task<Tuple<bool, TaskAssistantFile, string>> ReadTaskFileFromProject(string taskGuid)
        {
            return QueuedTask.Run(async () =>
            {
                string errorMsg = "";
                bool taskFileSuccess = false;
                TaskAssistantFile taskFile = null;
                try
                {
                    string xml = await TaskAssistantModule.QueryTask(taskGuid);

                    if (!string.IsNullOrEmpty(xml))
                    {
                        Tuple<bool, TaskAssistantFile> taskLoad = LoadXmlImpl(xml);

                        if (taskLoad.Item1)
                        {
                            taskFile = taskLoad.Item2;
                        }
                    }
                }
                catch (Exception e)
                {
                    errorMsg = string.Format(TaskAssistantRes.LoadingFileDlgErrorMsg, taskGuid) + "\r\n" + e.Message;
                }

                // Success depends only on taskFile being set, and it is set only when LoadXmlImpl
                // reported true.
                if (taskFile != null)
                {
                    taskFileSuccess = true;
                }

                return Tuple.Create<bool, TaskAssistantFile, string>(taskFileSuccess, taskFile, errorMsg);
            });
        }
        /// <summary>
        /// Reads a local or online task file and, when requested, the metadata xml stored beside it.
        /// The metadata file is optional, so it may not exist.
        /// </summary>
        internal static async System.Threading.Tasks.Task<Tuple<bool, TaskAssistantFile, string, string>> ReadLocalOrOnlineTaskFile(string fileName, bool readMetadata = true)
        {
            // These argument checks sit outside the try, so a bad name reaches the caller as an
            // OpenTaskException instead of becoming errorMsg.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new Exceptions.OpenTaskException(TaskAssistantViewRes.OpenTaskFileError_NoFile);
            }

            // The extension check ignores case, because both sides are lowercased. An empty name
            // and a wrong extension raise the same exception.
            if (!fileName.ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
            {
                throw new Exceptions.OpenTaskException(TaskAssistantViewRes.OpenTaskFileError_NoFile);
            }

            Tuple<bool, TaskAssistantFile> load = null;

            string errorMsg = "";
            string metadataXml = "";
            try
            {
                load = await ReadLocalOrOnlineTaskFileImpl(fileName);

                // read metadata
                if ((load?.Item1 ?? false) && readMetadata)
                {
                    // The metadata path is the whole task file name with ".xml" added, so for a
                    // file X the metadata file is X.xml. When that file is absent, metadataXml
                    // stays "".
                    string tafFile = fileName + ".xml";

                    if (System.IO.File.Exists(tafFile))
                    {
                        using (StreamReader sr = new StreamReader(tafFile))
                        {
                            // The empty catch means an unreadable or malformed metadata file never
                            // fails the task load; metadataXml simply stays "".
                            try
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(sr);

                                // must contain <metadata>
                                if (doc.SelectSingleNode("/metadata") != null)
                                {
                                    metadataXml = doc.InnerXml;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = string.Format(TaskAssistantRes.LoadingFileDlgErrorMsg, fileName) + "\r\n" + e.Message;
            }

            // load stays null when the Impl call threw. In that case the metadata item is null
            // rather than "", and errorMsg holds the formatted failure.
            if (load == null)
            {
                return Tuple.Create<bool, TaskAssistantFile, string, string>(false, null, null, errorMsg);
            }

            return Tuple.Create<bool, TaskAssistantFile, string, string>(load.Item1, load.Item2, metadataXml, errorMsg);
        }

        /// <summary>
        /// A synchronous version of ReadLocalOrOnlineTaskFile that reads only through
        /// ReadLocalFileImpl. It has the same argument exceptions, the same metadata rules and the
        /// same tuple shape.
        /// </summary>
        internal static Tuple<bool, TaskAssistantFile, string, string> ReadLocalTaskFile(string fileName, bool readMetadata = true)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new Exceptions.OpenTaskException(TaskAssistantViewRes.OpenTaskFileError_NoFile);
            }

            if (!fileName.ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
            {
                throw new Exceptions.OpenTaskException(TaskAssistantViewRes.OpenTaskFileError_NoFile);
            }

            Tuple<bool, TaskAssistantFile> load = null;

            string errorMsg = "";
            string metadataXml = "";
            try
            {
                load = ReadLocalFileImpl(fileName);

                // read metadata
                if (load.Item1 && readMetadata)
                {
                    string tafFile = fileName + ".xml";

                    if (System.IO.File.Exists(tafFile))
                    {
                        using (StreamReader sr = new StreamReader(tafFile))
                        {
                            try
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(sr);

                                // must contain <metadata>
                                if (doc.SelectSingleNode("/metadata") != null)
                                {
                                    metadataXml = doc.InnerXml;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = string.Format(TaskAssistantRes.LoadingFileDlgErrorMsg, fileName) + "\r\n" + e.Message;
            }

            if (load == null)
            {
                return Tuple.Create<bool, TaskAssistantFile, string, string>(false, null, null, errorMsg);
            }

            return Tuple.Create<bool, TaskAssistantFile, string, string>(load.Item1, load.Item2, metadataXml, errorMsg);
        }

        /// <summary>
        /// Repeats the name checks because it can be called on its own. It then asks TaskFileHelper
        /// to read the local file.
        /// </summary>
        private static Tuple<bool, TaskAssistantFile> ReadLocalFileImpl(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new Exceptions.OpenTaskException(TaskAssistantViewRes.OpenTaskFileError_NoFile);
            }

            if (!fileName.ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
            {
                throw new Exceptions.OpenTaskException(TaskAssistantViewRes.OpenTaskFileError_NoFile);
            }

            XDocument taskXDoc = null;
            XDocument configXDoc = null;

            try
            {
                TaskFileHelper taskFileHelper = new TaskFileHelper(fileName);
                if (taskFileHelper.ReadLocalTaskFile())
                {
                    configXDoc = taskFileHelper.ConfigXDocument;
                    taskXDoc = taskFileHelper.TaskXDocument;
                }
                else
                {
                    // A helper failure is turned into an exception carrying the helper's
                    // ErrorMessage, so callers see the reason in e.Message.
                    throw new Exception(taskFileHelper.ErrorMessage);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }

            // Both documents are needed to build a TaskAssistantFile. If the helper reports
            // success but either document is missing, the result is (false, null) and nothing is
            // thrown.
            if (taskXDoc == null || configXDoc == null)
            {
                return new Tuple<bool, TaskAssistantFile>(false, null);
            }

            TaskAssistantFile taskFile = new TaskAssistantFile(configXDoc, taskXDoc);

            return Tuple.Create<bool, TaskAssistantFile>(true, taskFile);
        }        

        /// <summary>
        /// Async version of ReadLocalFileImpl that awaits the helper's local-or-online read.
        /// Checks, exceptions and result rules are the same.
        /// </summary>
        internal static async System.Threading.Tasks.Task<Tuple<bool, TaskAssistantFile>> ReadLocalOrOnlineTaskFileImpl(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new Exceptions.OpenTaskException(TaskAssistantViewRes.OpenTaskFileError_NoFile);
            }

            if (!fileName.ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
            {
                throw new Exceptions.OpenTaskException(TaskAssistantViewRes.OpenTaskFileError_NoFile);
            }

            XDocument taskXDoc = null;
            XDocument configXDoc = null;

            try
            {
                TaskFileHelper taskFileHelper = new TaskFileHelper(fileName);
                if (await taskFileHelper.ReadLocalOrOnlineTaskFile())
                {
                    configXDoc = taskFileHelper.ConfigXDocument;
                    taskXDoc = taskFileHelper.TaskXDocument;
                }
                else
                {
                    throw new Exception(taskFileHelper.ErrorMessage);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }

            if (taskXDoc == null || configXDoc == null)
            {
                return new Tuple<bool, TaskAssistantFile>(false, null);
            }

            TaskAssistantFile taskFile = new TaskAssistantFile(configXDoc, taskXDoc);

            return Tuple.Create<bool, TaskAssistantFile>(true, taskFile);
        }

        /// <summary>
        /// Load from xml string, such as querying from server
        /// </summary>
        internal static Tuple<bool, TaskAssistantFile> LoadXmlImpl(string xml)
        {
            XDocument taskXDoc = null;

            try
            {
                taskXDoc = XDocument.Parse(xml);
            }
            catch (Exception e)
            {
                throw e;
            }

            if (taskXDoc == null)
            {
                return new Tuple<bool, TaskAssistantFile>(false, null);
            }

            // An XML string carries only the task document, so the TaskAssistantFile is built with
            // a null config document.
            TaskAssistantFile taskFile = new TaskAssistantFile(null, taskXDoc);

            return Tuple.Create<bool, TaskAssistantFile>(true, taskFile);
        }
        #endregion
    }
}
