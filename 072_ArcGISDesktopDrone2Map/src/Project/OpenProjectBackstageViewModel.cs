using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// <see cref="OpenProjectBackstageViewModel"/>
    /// </summary>
    internal class OpenProjectBackstageViewModel : BackstageTab
    {
        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="OpenProjectBackstageViewModel"/> class.
        /// </summary>
        public OpenProjectBackstageViewModel()
        {
            // The header is hidden because the backstage tab already gives this page its own
            // title.
            OpenProjectVM = new OpenProjectViewModel()
            {
                ShowHeader = false,
            };
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set once in the constructor, so the view binding never needs a change notification.
        /// </summary>
        public OpenProjectViewModel OpenProjectVM { get; private set; }
        #endregion
    }
}
