
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.ReportTemplates
{
  using ServiceContracts = global::ServiceContracts;
    /// <summary>
    /// Information about single report template
    /// </summary>
    public class ReportTemplate
    {
        /// <summary>
        /// Identifier of report template
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Name of report template
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// initializes internals from pair values
        /// </summary>
        /// <param name="key">Id of report template</param>
        /// <param name="value">Name of report template</param>
        public ReportTemplate(string key, string value)
        {
            // The key becomes Id and the value becomes Name as given. Nothing is checked, so null
            // or empty strings are stored unchanged.
            Id = key;
            Name = value;
        }

        /// <summary>
        /// initializes internals from ReportTemplate server info
        /// </summary>
        /// <param name="info">ReportTemplate server info</param>
        internal ReportTemplate(ServiceContracts.ReportTemplate info) : this(info.Id, info.Name)
        {
        }
    }
}
