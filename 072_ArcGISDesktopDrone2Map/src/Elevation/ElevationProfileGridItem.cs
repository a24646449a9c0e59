/*
 * Wraps one ElevationProfile as a bindable grid row: the constructor stores the profile, copies
 * its name and builds a brush from its CIM colour. The Name, ProfileName and SelectedColor setters
 * write to the wrapped profile before raising change notification, while IsSelected and
 * ShowColorPickerPopup hold only view state. SelectedColor does not refresh SymbolImage, so
 * BuildSymbolImage must be called again after the profile's colour changes.
 */
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Elevation
{
    internal class ElevationProfileGridItem : PropertyChangedBase
    {
        private bool _isSelected;
        private string _name = string.Empty;
        private ElevationProfile _elevationProfile;
        private bool _showCP;
        private Brush? _symImg = null;
        /// <summary>
        /// Defaults to blue and is not read from the profile, so it can differ from ColorCIM until
        /// the setter runs.
        /// </summary>
        private CIMColor _selectedColor = ColorFactory.Instance.CreateRGBColor(0, 0, 255, 100);
        private string _profileName = string.Empty;
        internal ElevationProfileGridItem(ElevationProfile ep)
        {
           
            this.ElevationProfile = ep;
            Name = ep.Name;
            BuildSymbolImage();
        }
        public ElevationProfile ElevationProfile 
        {
            get { return _elevationProfile; }
            private set { SetProperty(ref _elevationProfile, value, () => ElevationProfile); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value, () => IsSelected); }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // Null or empty names are ignored, so the profile keeps its previous name.
                if (string.IsNullOrEmpty(value))
                    return;
                if (ElevationProfile != null)
                    ElevationProfile.Name = value;

                SetProperty(ref _name, value, () => Name);
            }
        }
        public bool ShowColorPickerPopup
        {
            get { return _showCP; }
            set { SetProperty(ref _showCP, value, () => ShowColorPickerPopup); }
        }
        public CIMColor SelectedColor
        {
            get { return _selectedColor; }
            set 
            {
                // Needs a non-null ElevationProfile, because the profile is updated before the
                // field.
                ElevationProfile.ColorCIM = value;
                SetProperty(ref _selectedColor, value, () => SelectedColor);
            }
        }
        public Brush? SymbolImage
        {
            get { return _symImg; }
            internal set { SetProperty(ref _symImg, value, () => SymbolImage); }
        }
        public string ProfileName
        {
            // Reads the profile's name instead of _profileName, so edits made through Name also
            // show here, though only this setter raises the ProfileName notification.
            get { return ElevationProfile!.Name; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                if(ElevationProfile != null)
                    ElevationProfile.Name = value;

                SetProperty(ref _profileName, value, () => ProfileName);
            }
        }
        internal void BuildSymbolImage()
        {
            // No brush is built when the profile has no symbol, and only RGB colours produce one;
            // any other colour model leaves SymbolImage unchanged.
            if (ElevationProfile?.Symbol?.Symbol == null)
                return;

            if(ElevationProfile?.ColorCIM != null)
            {                
                if(ElevationProfile?.ColorCIM is CIMRGBColor rgbColor)
                {
                    // FromRgb ignores the CIM alpha, so the brush is always fully opaque.
                    SymbolImage = new SolidColorBrush(System.Windows.Media.Color.FromRgb(
                        (byte)rgbColor.R, (byte)rgbColor.G, (byte)rgbColor.B));
                }
            }
        }
    }
}
