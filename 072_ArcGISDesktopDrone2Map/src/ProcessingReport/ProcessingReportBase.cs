using System.Text;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// The base of the processing report's text template: the text that the template writes.
    /// </summary>
    public class ProcessingReportBase
    {
        private StringBuilder _generationEnvironment;

        /// <summary>
        /// The text written so far.
        /// </summary>
        protected StringBuilder GenerationEnvironment
        {
            get => _generationEnvironment ??= new StringBuilder();
            set => _generationEnvironment = value;
        }

        public void Write(string textToAppend)
        {
            GenerationEnvironment.Append(textToAppend);
        }

        public void WriteLine(string textToAppend)
        {
            GenerationEnvironment.AppendLine(textToAppend);
        }
    }
}
