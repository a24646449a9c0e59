namespace ArcGIS.Desktop.Core.Controls
{
    /// <summary>
    /// Represents an event when a template is selected in the Template selection pane.
    /// </summary>
    public sealed class SelectedTemplateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only, so every handler of the event sees
        /// the same template path.
        /// </summary>
        string _projectTemplatePath;

        /// <summary>
        /// Create a new instance of a SelectedTemplateChangedEventArgs object.
        /// </summary>
        /// <param name="projectTemplatePath">Full path to the project template selected.</param>
        internal SelectedTemplateChangedEventArgs(string projectTemplatePath)
        {
            // The path is stored exactly as passed. It is not validated, so it may be null or
            // empty if the caller supplies that.
            _projectTemplatePath = projectTemplatePath;
        }

        /// <summary>
        /// Gets the full path of the project template.
        /// </summary>
        /// <returns>The full path of the project template.</returns>
        public string ProjectTemplatePath
        {
            get { return _projectTemplatePath; }
        }
    }  
}
