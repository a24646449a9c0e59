/*
 * Backs a dialog for choosing the plain XY units of a spatial reference: init fills a list of
 * candidate units on a QueuedTask, a list selection replaces the working unit, and OK is allowed
 * only while that unit reports valid values. The collection is shared with the UI thread through a
 * lock registered for collection synchronization.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using System.Threading.Tasks;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    internal class XYPlainUnitsViewModel : OKDialogViewModelBase, IItemSelectionBatch
    {
        private SpatialReference _spatialRef;
        private XYUnits _xyPlainUnit;

        /// <summary>
        /// Registered with BindingOperations in the constructor and taken in init, so the list can
        /// be filled off the UI thread while a view is bound to it.
        /// </summary>
        private object _unitsColl_LOCK = new object();
        public BatchObservableCollection<XYUnits> UnitsColl { get; set; } =
            new BatchObservableCollection<XYUnits>();

        public XYPlainUnitsViewModel(XYUnits xyUnits, SpatialReference sr)
        {
            _spatialRef = sr;

            // The dialog works on a new XYUnits built from the one passed in.
            XYPlainUnit = new XYUnits(xyUnits);

            BindingOperations.EnableCollectionSynchronization(UnitsColl, _unitsColl_LOCK);
            Utils.SortView(CollectionViewSource.GetDefaultView(UnitsColl), ListSortDirection.Ascending, "Name");
        }

        public Task init()
        {
            return QueuedTask.Run(() =>
            {
                lock (_unitsColl_LOCK)
                {
                    UnitsColl.RunBatchJob(() =>
                    {
                        UnitsColl.Clear();

                        // Projected references list linear units; any other reference lists
                        // angular units.
                        IEnumerable<IDisplayUnitInterop> displayUnits = _spatialRef.IsProjected ?
                                                                        GeodesyUtilities.QueryCoordinateSystemLinearUnits() :
                                                                        GeodesyUtilities.QueryCoordinateSystemAngularUnits();
                        foreach (IDisplayUnitInterop du in displayUnits)
                        {
                            // Prefers the display-unit environment's plural name for the unit's PE
                            // code, then the unit's own plural name, then its singular name when
                            // the result is empty.
                            string name = DisplayUnitEnvironment.GetEnvironment.
                                          GetDisplayUnit(du.GetPECode(), DisplayUnitType.Linear)?.
                                          DisplayNamePlural
                                          ?? du.GetDisplayNamePlural();

                            UnitsColl.Add(new XYUnits(string.IsNullOrEmpty(name) ? du.GetDisplayName() : name,
                                                      false, du.GetMetersPerUnit()));
                        }
                    });
                }
            });
        }

        public string StandardUnitsPerUnit_headerText
        {
            get
            {
                // A null spatial reference is treated as geographic and gets the radians header.
                if (_spatialRef?.IsGeographic ?? true)
                {
                    return ExtractLocationsRes.RadiansUnit;
                }
                else
                {
                    return ExtractLocationsRes.MetersUnit;
                }
            }
        }

        public XYUnits XYPlainUnit
        {
            get { return _xyPlainUnit; }
            set { SetProperty(ref _xyPlainUnit, value); }
        }

        public override bool CanOnOK()
        {
            return XYPlainUnit != null &&
                   XYPlainUnit.StandardUnitsPerUnitIsValid &&
                   XYPlainUnit.StandardUnitsPerUnit_asStringIsValid;
        }

        public void SelectionBatchStart() { }

        public void SetItemsSelection(IList list, bool selected)
        {
            // Only selections count; with several selected items the last becomes the working
            // unit, and deselections are ignored.
            foreach (XYUnits xyu in list)
            {
                if (selected)
                {
                    XYPlainUnit = new XYUnits(xyu);
                }
            }
        }

        public void SelectionBatchFinish() { }
    }
}
