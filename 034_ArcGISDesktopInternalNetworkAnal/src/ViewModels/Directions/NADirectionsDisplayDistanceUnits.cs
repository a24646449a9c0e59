/*
 * Reports whether route directions show distances in kilometers or miles, based on the
 * application's default map linear unit. The constructor subscribes to default-unit changes and
 * the finalizer unsubscribes. When a linear unit change arrives, bound views are told to re-read
 * the value.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions
{
    internal sealed class NADirectionsDisplayDistanceUnits : ViewModelBase
    {
        public NADirectionsDisplayDistanceUnits()
        {
            DefaultMapLinearUnitChangedEvent.Subscribe(DefaultDistanceUnitsChanged, false);
        }

        ~NADirectionsDisplayDistanceUnits()
        {
            DefaultMapLinearUnitChangedEvent.Unsubscribe(DefaultDistanceUnitsChanged);
        }

        /// <summary>
        /// Recomputed on every read from the current default unit, so no cached state can go stale.
        /// A code found in the fixed list gives kilometers, and any other code gives miles.
        /// </summary>
        public esriNetworkAttributeUnits DisplayDistanceUnits => IsMetricPECode(DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit.PECode) ? esriNetworkAttributeUnits.esriNAUKilometers : esriNetworkAttributeUnits.esriNAUMiles;

        private void DefaultDistanceUnitsChanged(UnitChangedEventArgs args)
        {
            // Unit changes that are not linear display units are ignored, so bindings refresh only
            // when the distance basis can change.
            if (args.NewUnit is LinearDisplayUnit)
                NotifyPropertyChanged(() => DisplayDistanceUnits);
        }

        private bool IsMetricPECode(int peCode) => (peCode is 109031 or 109030 or 1033 or 109005 or 9036 or 9001 or 9031 or 1025 or 109018 or 109017);
    }
}
