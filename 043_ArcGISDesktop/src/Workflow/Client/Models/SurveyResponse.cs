namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Says where a survey lives and how it is opened.
    /// </summary>
    public class SurveyResponse
    {
        /// <summary>
        /// Gets or sets the type of portal the survey belongs to.
        /// </summary>
        /// <value>
        /// The portal type.
        /// </value>
        public PortalType PortalType { get; set; }

        /// <summary>
        /// Gets or sets the URL to the portal where the survey is hosted.
        /// </summary>
        /// <value>
        /// The portal URL.
        /// </value>
        public string PortalUrl { get; set; }

        /// <summary>
        /// Gets or sets the ID of the survey.
        /// </summary>
        /// <value>
        /// The survey ID.
        /// </value>
        public string SurveyId { get; set; }

        /// <summary>
        /// Gets or sets the survey mode.
        /// </summary>
        /// <value>
        /// The survey mode.
        /// </value>
        public SurveyMode SurveyMode { get; set; }

        /// <summary>
        /// Gets or sets the global ID of the survey.
        /// </summary>
        /// <value>
        /// The global ID of the survey.
        /// </value>
        internal SurveyMode GlobalId { get; set; }
    }
}
