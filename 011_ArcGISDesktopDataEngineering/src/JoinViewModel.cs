namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// View model for the Join page of Inspect tool.
    /// </summary>
    public class JoinViewModel : TabViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="JoinViewModel"/> class.
        /// </summary>
        public JoinViewModel()
        {
        }

        #endregion

        /// <summary>
        /// Gets the display name of the tab.
        /// </summary>
        public override string DisplayName => "Join and Relates";
    }
}
