using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// The coordinate system picker window's model: the picker properties it opens on and fills in;
    /// the caller reads the chosen spatial reference from them once DialogResult is true.
    /// </summary>
    internal class CoordSysPickerViewModel : OKDialogViewModelBase
    {
        public CoordSysPickerViewModel(CoordinateSystemPickerProperties properties)
        {
            Properties = properties;
        }

        public CoordinateSystemPickerProperties Properties { get; }

        /// <summary>OK is allowed once a coordinate system is chosen.</summary>
        public override bool CanOnOK() => Properties?.CoordinateSystemPickerPropertiesValidationResult.IsValid ?? false;
    }
}
