/*
 * Path-based project location that adds an IsTopItem flag, which raises property-change
 * notification when set, like Path.
 */
namespace ArcGIS.Desktop.Core
{
    internal class ProjectLocationPath : ProjectLocation
    {
        private bool _isTopItem;
        public bool IsTopItem
        {
            get { return _isTopItem; }
            set { SetProperty(ref _isTopItem, value, nameof(IsTopItem)); }
        }
    }
}
