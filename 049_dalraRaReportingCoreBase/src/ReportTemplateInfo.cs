using System;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Represents information about a template file used to create report pages.
    /// </summary>
    [Serializable]
    public class ReportTemplateInfo
    {
        public ReportTemplateInfo()
        {
            // Defaults to the "Screen" view style.
            Style = ReportStyles.Default;
        }

        /// <summary>
        /// The directory that contains the data.
        /// </summary>
        public FileContainer DataDirectory { get; set; }

        /// <summary>
        /// Gets or sets whether the template has to be included into the table
        /// of contents.
        /// </summary>
        public bool IncludeIntoToc { get; set; }

        /// <summary>
        /// Gets or sets whether the template contains the table of contents.
        /// </summary>
        public bool IsToc { get; set; }

        /// <summary>
        /// Gets or sets the name of the style that should be used for the template.
        /// </summary>
        public string Style { get; set; }

        /// <summary>
        /// Gets or sets the title that should be used for the template in the table
        /// of contents.
        /// </summary>
        public string TocTitle { get; set; }

        public virtual ReportDataSource GetData()
        {
            ReportDataSource data = new ReportDataSource();
            // Both the data and the template are read from the same DataDirectory.
            data.Load(DataDirectory);
            return data;
        }

        public virtual ReportTemplate GetTemplate()
        {
            // The view style is set before Load, so the loaded template keeps this style unless
            // the file sets its own.
            ReportTemplate template = new ReportTemplate() { ViewStyle = Style };
            template.Load(DataDirectory);
            return template;
        }
    }
}
