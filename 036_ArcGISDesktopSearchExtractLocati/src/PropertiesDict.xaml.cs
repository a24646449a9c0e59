/*
 * Holds the code-behind for a XAML resource dictionary and a dialog view model that lists the
 * coordinate units a spatial reference can use and enables OK once one is picked. A caller
 * constructs the model with the spatial reference and must then call init, which fills UnitsColl
 * on the QueuedTask thread. That list is shared with the WPF binding engine through one lock
 * object, and a default view sorts it by Name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.ComponentModel;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.CIM;
using Utils = ArcGIS.Desktop.Search.ExtractLocations.Utils;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
	/// <summary>
	/// Interaction logic for PropertiesDict.xaml
	/// </summary>
	internal partial class PropertiesDict : ResourceDictionary
	{
		public PropertiesDict()
		{
			InitializeComponent();
		}
	} //PropertiesDict

	internal class SelectUnitsViewModel : OKDialogViewModelBase
	{
		private SpatialReference _spatialRef;
		/// <summary>
		/// Held by init while it fills the list, by CanOnOK while it scans it, and by the binding
		/// engine through EnableCollectionSynchronization.
		/// </summary>
		private object _unitsColl_LOCK = new object();

		public BatchObservableCollection<XYUnits> UnitsColl { get; set; } = new BatchObservableCollection<XYUnits>();

		public SelectUnitsViewModel(SpatialReference sr) : base()
		{
			_spatialRef = sr;

            // Lets bound views read UnitsColl while init changes it off the UI thread.
            BindingOperations.EnableCollectionSynchronization(UnitsColl, _unitsColl_LOCK);
            // The view sorts by Name, so the display order does not follow the order in which
            // items are added.
            Utils.SortView(CollectionViewSource.GetDefaultView(UnitsColl), ListSortDirection.Ascending, "Name");
		}

		/// <summary>
		/// Clears and refills the list, so calling it again does not duplicate entries.
		/// </summary>
		public Task init()
		{
			return QueuedTask.Run(() => {
				lock(_unitsColl_LOCK) {
					UnitsColl.RunBatchJob(() =>
					{
						UnitsColl.Clear();

						// Projected references get linear units; all others get angular units,
						// even though the variable is named linUnits.
						var linUnits = _spatialRef.IsProjected ? GeodesyUtilities.QueryCoordinateSystemLinearUnits() : GeodesyUtilities.QueryCoordinateSystemAngularUnits();
						foreach(var u in linUnits)
						{
							var disUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(u.GetPECode());
							// Uses the display environment's abbreviation when one is registered
							// for the unit's PE code, else the unit's own abbreviation.
							string nm = disUnit?.AbbreviationName ?? u.GetAbbreviationName();

							// Every unit starts unselected and carries its meters-per-unit factor.
							UnitsColl.Add(new XYUnits(nm, false, u.GetMetersPerUnit()));
						}
					});
				}
			});
		}

		public string UseXY_wUnits_headerText
		{
			get {
				// Reads as (IsGeographic ?? true) ? radians : meters, so a null spatial reference
				// also yields the radians header.
				return _spatialRef?.IsGeographic ?? true ? ExtractLocationsRes.RadiansUnit : ExtractLocationsRes.MetersUnit;
			}
		}

		/// <summary>
		/// Returns false while the list is empty, for example before init has run.
		/// </summary>
		public override bool CanOnOK()
		{
			bool haveOne = false;
			lock(_unitsColl_LOCK) {
				foreach(var u in UnitsColl) {
					if(u.IsSelected) {
						haveOne = true;
						break;
					}
				}
			}

			return haveOne;
		}
	} //SelectUnitsViewModel
} //ArcGIS.Desktop.Search.ExtractLocations
