/*
 * Supplies the satellite strength entry for location details: the constructor hands the content
 * provider to the base item and sets its automation ID, tooltip and icon.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
    public class SatelliteStrengthViewModel : LocationDetailsItem
    {
        public SatelliteStrengthViewModel(DeviceLocationContentProvider contentProvider)
            : base(contentProvider)
        {
            AutomationID = @"LocationDetails_SatelliteStrength_SharkFin";
            DisplayNameOrTooltip = DeviceLocationRes.SatelliteStrengthButtonTooltip;
            // The as cast yields null rather than throwing if the resource key is missing or not
            // an ImageSource.
            DisplayImage = Application.Current.Resources["SatelliteStrength32"] as System.Windows.Media.ImageSource;
        }

        /// <summary>
        /// The finalizer, Dispose and both lifecycle overrides have empty effect, so nothing is set
        /// up or released here.
        /// </summary>
        ~SatelliteStrengthViewModel()
        {
            Dispose(true);
        }

        public void Dispose(bool garbageCollector)
        {
        }

        internal override void Initialize()
        {
        }

        internal override void Uninitialize()
        {
        }
    }
}
