/*
 * Combo box item that carries a travel mode and shows that mode's name as its text.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class TravelModeComboBoxItem : ComboBoxItem
    {
        /// <summary>
        /// The initializer first sets a factory-made default, which the constructor then replaces
        /// with the given mode. Passing null throws when Name is read for the base constructor.
        /// </summary>
        internal NDXNativeBasedTravelMode Model { get; private set; } =
            NAStructFactory.NDXNativeBasedTravelModeFactory();

        internal TravelModeComboBoxItem(NDXNativeBasedTravelMode ndxNativeBasedTravelMode) :
            base(ndxNativeBasedTravelMode.Name)
        {
            Model = ndxNativeBasedTravelMode;
        }
    }
}
