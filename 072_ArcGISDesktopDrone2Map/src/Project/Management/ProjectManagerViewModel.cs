using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Project.Management
{
    /// <summary>
    /// The project manager's view model as its view uses it: the view has its text scroll while it is
    /// narrower than 500 units and stop once it is wider.
    /// </summary>
    internal class ProjectManagerViewModel : PropertyChangedBase
    {
        private bool _isTextScrolling;

        /// <summary>True while the manager's text scrolls.</summary>
        public bool IsTextScrolling
        {
            get => _isTextScrolling;
            private set => SetProperty(ref _isTextScrolling, value, nameof(IsTextScrolling));
        }

        public void StartTextScroll() => IsTextScrolling = true;

        public void EndTextScroll() => IsTextScrolling = false;
    }
}
