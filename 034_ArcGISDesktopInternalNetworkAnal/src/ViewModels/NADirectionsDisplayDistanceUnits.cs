/*
 * Exposes the distance unit for directions, kilometers or miles, derived from the application's
 * default map linear unit. It raises a change notification when that default changes to a linear
 * unit.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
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

        public esriNetworkAttributeUnits DisplayDistanceUnits
        {
            get
            {
                // Computed on every read and never cached, so the notification below makes
                // bindings read the current default again; any PE code not listed in
                // IsMetricPECode yields miles.
                return IsMetricPECode(DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit.PECode) ? esriNetworkAttributeUnits.esriNAUKilometers : esriNetworkAttributeUnits.esriNAUMiles;
            }
        }

        private void DefaultDistanceUnitsChanged(UnitChangedEventArgs args)
        {
            // Changes of other kinds of display unit are ignored.
            if (args.NewUnit is LinearDisplayUnit)
            {
                NotifyPropertyChanged(() => DisplayDistanceUnits);
            }
        }

        /// <summary>
        /// A fixed set of ten PE codes counts as metric, and every other code counts as non-metric.
        /// </summary>
        private bool IsMetricPECode(int peCode)
        {
            return peCode == 109031 ||
                   peCode == 109030 ||
                   peCode == 1033 ||
                   peCode == 109005 ||
                   peCode == 9036 ||
                   peCode == 9001 ||
                   peCode == 9031 ||
                   peCode == 1025 ||
                   peCode == 109018 ||
                   peCode == 109017;
        }
    }
}
