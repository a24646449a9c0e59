/*
 * Collects the names of the files a report run writes. CreateOutput opens a file named from the
 * folder, report name and format and records it, while AddOutputFile records files written
 * elsewhere. Instances come only from Create.
 */
using System;

using System.Collections.Generic;
using System.IO;

namespace dalraRa.ReportingCoreBase
{
    [Serializable]
    public class ReportFileOutput : IReportOutput, IFileOutput
    {
        private List<string> createdOutputs = new List<string>();

        private ReportFileOutput()
        { }

        public string Format { get; private set; }

        public string FolderPath { get; private set; }

        public string ReportName { get; private set; }

        public Stream CreateOutput()
        {
            // For example, folder "out", name "Sales" and format "pdf" give out/Sales.pdf.
            // File.Create overwrites an existing file, and the caller owns the returned stream.
            string fileName = Path.Combine(FolderPath, ReportName + "." + Format);
            var ret = File.Create(fileName);
            createdOutputs.Add(fileName);
            return ret;
        }

        public void AddOutputFile(string fileName)
        {
            createdOutputs.Add(fileName);
        }

        /// <summary>
        /// Returns the live list, so later additions show through it.
        /// </summary>
        public IEnumerable<string> GetAllOutputNames()
        {
            return createdOutputs;
        }

        public static ReportFileOutput Create(string folderPath, string reportName, string format)
        {
            return new ReportFileOutput() { FolderPath = folderPath, ReportName = reportName, Format = format };
        }
    }
}
