namespace ArcGIS.Desktop.Core.Controls
{
    /// <summary>
    /// Represents an event when an item is selected in the Project Browser search results grid.
    /// </summary>
    public sealed class SelectedProjectChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only, so handlers all see the same path.
        /// </summary>
        string _projectPath;

        /// <summary>
        /// Create a new instance of a SelectedProjectChangedEventArgs object.
        /// </summary>
        /// <param name="projectPath">Full path to the project selected.</param>
        internal SelectedProjectChangedEventArgs(string projectPath)
        {
            // The path is stored exactly as passed. It is not validated, so it may be null or
            // empty if the caller passes that.
            _projectPath = projectPath;
        }

        /// <summary>
        /// Gets the full path of the project.
        /// </summary>
        /// <returns>The full path of the project.</returns>
        public string ProjectPath
        {
            get { return _projectPath; }
        }
        
    }  
}
