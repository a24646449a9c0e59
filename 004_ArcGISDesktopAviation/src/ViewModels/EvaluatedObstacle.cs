/*
 * Holds the inputs for one obstacle under evaluation: elevation source, multipatch layer name,
 * candidate coordinate points, proposed height and display unit. It listens to its own
 * PropertyChanged. Selecting a point copies that point's Point into
 * AviationModule.EvaluateObstacleVM.Point1. Changing the unit converts the height from the old
 * unit to the new one and then refreshes every point. The SelectedUnit setter stores the outgoing
 * unit first, which is how the handler knows the unit to convert from.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
	internal sealed class EvaluatedObstacle : Framework.Contracts.ViewModelBase
	{
		private IAviationElevationSource _SelectedElevationSource;
		private CoordinatePoint _SelectedCoordinatePoint;
		private esriUnits _OldUnits;
		private esriUnits _SelectedUnit;
		private double _PropsedObstacleHeight;
		public bool IsInitialized { get; private set; }
		public string Key { get; private set; }

		public IAviationElevationSource SelectedElevationSource
		{
			get
			{
				return _SelectedElevationSource;
			}
			set
			{
				SetProperty(ref _SelectedElevationSource, value, () => SelectedElevationSource);
			}
		}

		public string SelectedMultiPatchLayer { get; private set; }

		public ObservableCollection<CoordinatePoint> CoordinatePoints { get; private set; }

		public CoordinatePoint SelectedCoordinatePoint
		{
			get
			{
				return _SelectedCoordinatePoint;
			}
			set
			{
				SetProperty(ref _SelectedCoordinatePoint, value, () => SelectedCoordinatePoint);
			}
		}

		public esriUnits SelectedUnit
		{
			get
			{
				return _SelectedUnit;
			}
			set
			{
				// This must run before SetProperty, because the handler SetProperty triggers reads
				// _OldUnits as the conversion source.
				_OldUnits = _SelectedUnit;
				SetProperty(ref _SelectedUnit, value, () => SelectedUnit);
			}
		}

		public double ProposedObstacleHeight
		{
			get
			{
				return _PropsedObstacleHeight;
			}
			set
			{
				SetProperty(ref _PropsedObstacleHeight, value, () => ProposedObstacleHeight);
			}
		}

		public string SelectedUnitString
		{
			get
			{
				return SelectedUnitAsString();
			}
		}

		private string SelectedUnitAsString()
		{
			return ConversionUtils.Convert(_SelectedUnit);
		}

		public EvaluatedObstacle(string k, IAviationElevationSource eSource, string mpLayer)
		{
			// The handler is attached before the properties are assigned, so these initial
			// assignments run through it as well. If setting meters changes the unit, the handler
			// converts the height of 0 set just above.
			PropertyChanged += EvaluatedObstacle_PropertyChanged;
			CoordinatePoints = new ObservableCollection<CoordinatePoint>();
			CoordinatePoints.CollectionChanged += CoordinatePoints_CollectionChanged;
			this.IsInitialized = true;
			this.Key = k;
			this.SelectedElevationSource = eSource;
			this.SelectedMultiPatchLayer = mpLayer;
			this.ProposedObstacleHeight = 0;
			this.SelectedUnit = esriUnits.esriMeters;
		}

		private void EvaluatedObstacle_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "SelectedCoordinatePoint":
					{
						// A null selection, such as a cleared selection, leaves Point1 at its last
						// value.
						if (SelectedCoordinatePoint != null)
							AviationModule.EvaluateObstacleVM.Point1 = SelectedCoordinatePoint.Point;
					}
					break;
				case "SelectedUnit":
					ConvertValueUnits(_OldUnits, _SelectedUnit);

					if (CoordinatePoints != null)
					{
						foreach (CoordinatePoint item in CoordinatePoints)
						{
							item.Refresh();
						}
					}
					break;
				default:
					break;
			}
		}

		private void CoordinatePoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			
		}

		private void ConvertValueUnits(esriUnits oldUnits, esriUnits newUnits)
		{
			// The result is assigned through the property, so the converted height raises its own
			// change notification.
			ProposedObstacleHeight = Utils.ConvertUnits(_PropsedObstacleHeight, oldUnits, newUnits);
		}
		public void UpdateSelectedElevationSource(IAviationElevationSource source)
		{
			SelectedElevationSource = source;
		}

		/// <summary>
		/// The layer name has a private setter, so after construction this method is the only way
		/// to change it.
		/// </summary>
		public void UpdateMultiPatchLayer(string mpLayer)
		{
			SelectedMultiPatchLayer = mpLayer;
		}
	}
}
