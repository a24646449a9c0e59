/*
 * Property page identifiers for a composite locator; AboutTheLocator is 0 and the default page
 * value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
    internal enum CompositePropPageEnum
    {
        AboutTheLocator,
        CompInputMapping,
        CompSelectionCriteria,
        InputAddressFields,
        Outputs,
        GeocodingOptions,
        Performance,
        ResultOrder
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
