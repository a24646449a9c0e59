/*
 * A gallery item that carries an enabled flag. The flag defaults to true and can be changed
 * through a settable property. Nothing else is added to the base item.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.UI.Gallery
    {
    internal class EnabledGalleryItem : GalleryItem
        {
        private bool _isEnabled;

        internal EnabledGalleryItem(string text, string imagePath = "", string tooltip = "", string group = "", bool isEnabled = true)
            : base(text, imagePath, tooltip, group)
            {
            _isEnabled = isEnabled;
            }

        public bool IsEnabled
            {
            get { return _isEnabled; }
            set { _isEnabled = value; }
            }
        }
    }
