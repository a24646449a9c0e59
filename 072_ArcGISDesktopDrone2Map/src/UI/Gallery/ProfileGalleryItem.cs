/*
 * A gallery item tagged with a profile type. The profiles gallery reads this type on click to
 * choose between spectral and elevation handling. The enabled and selected flags are set at
 * construction, and only the enabled flag can change afterwards, through Enable. The type and the
 * selected flag stay fixed for the item's lifetime.
 */
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.UI.Gallery
    {
    internal class ProfileGalleryItem : GalleryItem
        {
        private ProfileTypeEnum _type;
        private bool _isEnabled;
        private bool _isSelected;

        public ProfileGalleryItem(ProfileTypeEnum type, string text, string imagePath = "", string tooltip = "", string group = "", bool isEnabled = true, bool isSelected = false)
            : base(text, imagePath, tooltip, group)
            {
            _type = type;
            _isEnabled = isEnabled;
            _isSelected = isSelected;
            }

        public ProfileTypeEnum Type => _type;

        public bool IsEnabled => _isEnabled;

        public bool IsSelected => _isSelected;

        public void Enable(bool enable)
            {
            _isEnabled = enable;
            }
        }
    }
