using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Xml.XPath;
using dalraRa.ReportingCoreBase;

namespace HTMLext.Base
{
    /// <summary>
    /// These are file, process and template-list helpers shared across the exporter.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// To the external process run the given command line
        /// </summary>
        /// <param name="pathToProcess">The path to run the process</param>
        /// <param name="attributes">Command line process</param>
        /// <returns>Completion code of the external process</returns>
        public static bool ExecuteProcess(string pathToProcess,string attributes)
        {
            using (var proc = new Process())
            {  // To run an external process. The second parameter should include the text of your template contiguous, if it has spaces
                // Shell execution is disabled so FileName is started directly, and no window is
                // shown.
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.FileName = pathToProcess;
                proc.StartInfo.Arguments = attributes;
                proc.Start();
                // This waits with no timeout, so a process that never exits blocks the caller
                // indefinitely.
                proc.WaitForExit();
                // Only exit code 0 counts as success.
                return proc.ExitCode == 0;
            }
        }
        /// <summary>
        /// Name of supported templates
        /// </summary>
        /// <param name="xmlFileName">Name of the XML file containing a complete list of templates</param>
        /// <returns>Separate templates names</returns>
        public static string[] GetSupportedTemplates(string xmlFileName)
        {
            var templates = new ArrayList();
            var doc = new XPathDocument(xmlFileName);
            // Every project element anywhere in the document is scanned. Only group children of a
            // project, and template children of a group, are collected.
            var projects = doc.CreateNavigator().Select("//project");
            while (projects.MoveNext())
            {
                var prj = projects.Current;
                //Search through all groups of templates
                var groups = prj.SelectChildren("group", "");
                while (groups.MoveNext())
                {
                    var grp = groups.Current;
                    //For each group separately process its templates
                    var tmpls = grp.SelectChildren("template", "");
                    while (tmpls.MoveNext())
                    {
                        var tmpl = tmpls.Current;
                        // Forming transfer 
                        var pr = prj.GetAttribute("name", "");
                        var gr = grp.GetAttribute("name", "");
                        var te = tmpl.GetAttribute("name", "");
                        // The result uses the platform path separator, while the console line
                        // always uses slashes.
                        var str = Path.Combine(pr,Path.Combine(gr,te));
                        templates.Add(str);
                        Console.WriteLine("{0}/{1}/{2}", pr, gr, te);
                    }
                }
            }
            var templatesStr = new string[templates.Count];
            templates.CopyTo(templatesStr);
            return templatesStr;
        }
        /// <summary>
        /// Read the file into a byte array
        /// </summary>
        /// <param name="filename">File name</param>
        /// <returns>Byte array containing file</returns>
        public static byte[] FileToBytes(string filename)
        {
            return File.ReadAllBytes(filename);
        }
        /// <summary>
        /// Write the file from the byte array
        /// </summary>
        /// <param name="result">Array of bytes</param>
        /// <param name="filename">Name of the recorded file</param>
        public static void BytesToFile(byte[] result, string filename)
        {
            // Write the file from the byte array
            using (var fi = new FileStream(filename, FileMode.Create))
            {
                // Disposing the FileStream flushes it, because BinaryWriter.Write(byte[]) writes
                // straight to the underlying stream without buffering.
                var reader = new BinaryWriter(fi);
                reader.Write(result);
            }
        }
        /// <summary>
        /// Write the file from a row of characters
        /// </summary>
        /// <param name="result">Source data</param>
        /// <param name="filename">Name of the recorded file</param>
        public static void TextToFile(string result, string filename)
        {
            // Write the file from the byte array
            using (var writer = new StreamWriter(filename))
            {
                // StreamWriter writes UTF-8 without a byte order mark and overwrites any existing
                // file.
                writer.Write(result);
            }
        }
        /// <summary>
        /// Read the file into memory and stream gives the result for further work
        /// </summary>
        /// <param name="filename">Read File</param>
        /// <returns>Data stream with the file content</returns>
        public static MemoryStream FileToMemoryStream(string filename)
        {
            var ms = new MemoryStream(FileToBytes(filename));
            // The stream already starts at position zero; this seek only makes that explicit.
            ms.Seek(0, SeekOrigin.Begin);
            return ms;
        }
        /// <summary>
        /// Saving a stream of data to the drive
        /// </summary>
        /// <param name="stream">Data for the recording</param>
        /// <param name="filename">Target file name</param>
        public static void MemoryStreamToFile(Stream stream,string filename)
        {
            // The whole stream is written from the start regardless of its current position, which
            // requires a seekable stream.
            stream.Seek(0,SeekOrigin.Begin);
            var result = new byte[stream.Length];
            // A single Read call may return fewer bytes than requested, and its return value is
            // not checked.
            stream.Read(result,0,result.Length);
            BytesToFile(result,filename);
        }
    }
}
