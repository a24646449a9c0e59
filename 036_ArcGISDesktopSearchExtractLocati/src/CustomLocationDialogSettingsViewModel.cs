/*
 * Holds the three settings a custom location dialog edits as bindable properties: a spatial
 * reference, whether decimals use a comma, and whether longitude comes before latitude. The
 * constructor assigns each argument through its property setter, so each initial value goes
 * through SetProperty under its property name.
 */
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    internal class CustomLocationDialogSettingsViewModel : OKDialogViewModelBase
    {
        private bool _commaDecimal;
        private bool _preferLonLat;
        /// <summary>
        /// The constructor always assigns SpatRef, so this WGS84 default is replaced by whatever
        /// reference the caller passes.
        /// </summary>
        private ArcGIS.Core.Geometry.SpatialReference _spatRef = SpatialReferences.WGS84;

        public CustomLocationDialogSettingsViewModel(SpatialReference spatRef, bool commaDecimal, bool preferLonLat)
        {
            SpatRef = spatRef;
            CommaDecimal = commaDecimal;
            PreferLonLat = preferLonLat;
        }

        public SpatialReference SpatRef
        {
            get
            {
                return _spatRef;
            }
            set
            {
                SetProperty(ref _spatRef, value, "SpatRef");
            }
        }

        
        public bool CommaDecimal
        {
            get
            {
                return _commaDecimal;
            }
            set
            {
                SetProperty(ref _commaDecimal, value, "CommaDecimal");
            }
        }
        public bool PreferLonLat
        {
            get
            {
                return _preferLonLat;
            }
            set
            {
                SetProperty(ref _preferLonLat, value, "PreferLonLat");
            }
        }
    }
}
