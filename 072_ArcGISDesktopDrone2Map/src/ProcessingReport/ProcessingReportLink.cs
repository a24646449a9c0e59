namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// A help link of the report: its page online, its local help topic and the text that the
    /// report shows for it.
    /// </summary>
    internal class ProcessingReportLink
    {
        public ReportLinkEnum LinkEnum { get; set; }

        public string LinkURL { get; set; }

        public string HelpTopicsID { get; set; }

        public string LinkText { get; set; }

        /// <summary>
        /// The link for the report's HTML, its text followed by the value where one is given.
        /// </summary>
        public string GetLocalizedHelpLink(string str)
        {
            string text = string.IsNullOrEmpty(str) ? LinkText : $"{LinkText} {str}";
            return $"<a href=\"{LinkURL}\">{System.Net.WebUtility.HtmlEncode(text)}</a>";
        }
    }
}
