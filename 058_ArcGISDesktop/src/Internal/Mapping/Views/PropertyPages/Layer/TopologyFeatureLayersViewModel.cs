using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	/// <summary>
	/// Represents a line in the Topology FL's table
	/// </summary>
	internal class TopologyFeatureLayerModel : ViewModelBase
	{
		#region private datamembers
		private string _featureLayerName;
		private string _shapeType;
		private ImageSource _shapeTypeIconPackUri;
		private int _xyRank;
		private bool _zAware;
		private int _zRank;
		#endregion

		#region public properties
		public string FeatureLayerName
		{
			get
			{
				return _featureLayerName;
			}
			set
			{
				SetProperty(ref _featureLayerName, value, () => FeatureLayerName);
			}
		}
		public string ShapeType
		{
			get
			{
				return _shapeType;
			}
			set
			{
				SetProperty(ref _shapeType, value, () => ShapeType);
			}
		}
		public ImageSource ShapeTypeIconPackUri
		{
			get
			{
				return _shapeTypeIconPackUri;
			}
			set
			{
				SetProperty(ref _shapeTypeIconPackUri, value, () => ShapeTypeIconPackUri);
			}
		}
		public int XYRank
		{
			get { return _xyRank; }
			set
			{
				SetProperty(ref _xyRank, value, () => XYRank);
			}
		}
		public bool IsZAware
		{
			get
			{
				return _zAware;
			}
			set
			{
				SetProperty(ref _zAware, value, () => IsZAware);
			}
		}
		public int ZRank
		{
			get { return _zRank; }
			set
			{
				SetProperty(ref _zRank, value, () => ZRank);
			}
		}
		#endregion

	}

	/// <summary>
	/// Data Model for the "Feature Layers" Tab in the Topology Layer Properties UI.
	/// </summary>
	internal class TopologyFeatureLayersViewModel : LayerPropertyPage
	{
		// The layer whose properties are shown
		private ArcGIS.Desktop.Mapping.Layer _layer;

		// mini MVVM data members
		private ObservableCollection<TopologyFeatureLayerModel> _featureLayers;		// Topology Feature Layers
		private bool _showStatus;
		private bool _showLayers;
		private int _numXYRanks;
		private int _numZRanks;
		private bool _isZAWare;
		private string _status = "";
		private double _zRanksRowHeight;
		private string _xyClusterTolerance;
		private string _zClusterTolerance;
		private string _xyUnit;
		private string _zUnit;


		/// <summary>
		/// Topology Feature Layers model
		/// </summary>
		public ObservableCollection<TopologyFeatureLayerModel> FeatureLayers => _featureLayers;

		/// <summary>
		/// Status to be shown if there are no feature layers in this topology
		/// </summary>
		public string Status => _status;

		/// <summary>
		/// If we should be showing layers
		/// </summary>
		public bool ShowLayers
		{
			get
			{
				return _showLayers;
			}
			set
			{
				SetProperty(ref _showLayers, value, () => ShowLayers);
			}
		}

		/// <summary>
		/// If we should be showing a status message
		/// </summary>
		public bool ShowStatus
		{
			get
			{
				return _showStatus;
			}
			set
			{
				SetProperty(ref _showStatus, value, () => ShowStatus);
			}
		}

		/// <summary>
		/// Determines the Vertical Extent display
		/// </summary>
		public bool IsZAware
		{
			get
			{
				return _isZAWare;
			}
			set
			{
				SetProperty(ref _isZAWare, value, () => IsZAware);
			}
		}

		/// <summary>
		/// Allows setting the bound element's RowHeight
		/// </summary>
		public double ZRanksRowHeight
		{
			get
			{
				return _zRanksRowHeight;
			}
			set
			{
				SetProperty(ref _zRanksRowHeight, value, () => ZRanksRowHeight);
			}
		}

		/// <summary>
		/// how many XY ranks there are
		/// </summary>
		public int NumXYRanks
		{
			get
			{
				return _numXYRanks;
			}
			set
			{
				SetProperty(ref _numXYRanks, value, () => NumXYRanks);
			}
		}

		/// <summary>
		/// how many Z ranks there are
		/// </summary>
		public int NumZRanks
		{
			get
			{
				return _numZRanks;
			}
			set
			{
				SetProperty(ref _numZRanks, value, () => NumZRanks);
			}
		}

		/// <summary>
		/// the XY cluster tolerance, used to populate the XYRanks summary
		/// </summary>
		public string XYClusterTolerance
		{
			get
			{
				return _xyClusterTolerance;
			}
			set
			{
				SetProperty(ref _xyClusterTolerance, value, () => XYClusterTolerance);
			}
		}

		/// <summary>
		/// the Z cluster tolerance, used to populate the ZRanks summary
		/// </summary>
		public string ZClusterTolerance
		{
			get
			{
				return _zClusterTolerance;
			}
			set
			{
				SetProperty(ref _zClusterTolerance, value, () => ZClusterTolerance);
			}
		}

		/// <summary>
		/// the XY units, used to populate the XY Ranks summary, as in "meter"
		/// </summary>
		public string Unit
		{
			get
			{
				return _xyUnit;
			}
			set
			{
				SetProperty(ref _xyUnit, value, () => Unit);
			}
		}

		/// <summary>
		/// the z units, used to populate the Z Ranks summary, as in "meter"
		/// </summary>
		public string ZUnit
		{
			get
			{
				return _zUnit;
			}
			set
			{
				SetProperty(ref _zUnit, value, () => ZUnit);
			}
		}

		//*******************mini mvvm below ********************

		protected override async Task InitializeAsync()
		{
			try
			{
				await base.InitializeAsync();

				// these 3 are critical and should not fail
				IsInitialized = false; //disable UI while we reset properties.

				// check for what should be impossible failures
				if (LayerPropertiesManager == null || !IsSingleLayer)
					throw new Exception("TopologyFeatureLayersViewModel - Initialize failed");
				if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
					throw new Exception("TopologyFeatureLayersViewModel - Initialize failed");

				_layer = LayerPropertiesManager.Layers[0];
				if (_layer == null)
					throw new Exception("TopologyFeatureLayersViewModel - Initialize failed");

				//Set pane's data model values
				_featureLayers = new ObservableCollection<TopologyFeatureLayerModel>();
				ArcGIS.Desktop.Internal.DesktopService.INativePropertySet topologyFLDetails;

				try
				{
					// the summary topology feature layer details are "result" properties (calculated on UI thread)
					topologyFLDetails = await ArcGIS.Desktop.Mapping.MappingModule.GetTopologyFeatureLayersPropertiesAsync(
						_layer.ProjectID, _layer.Map.URI, _layer.URI);
				}
				catch (Exception e)
				{
					Trace.WriteLine("--------> TopologyFeatureLayersViewModel : Initialize failed, exception while retrieving topology feature layers properties: \n" + e);

					// A retrieval failure leaves the page uninitialized, with an empty
					// FeatureLayers collection and no status message.
					return;
				}

				if (topologyFLDetails == null)
				{
					IsInitialized = false;
					return;
				}

				// These reset before the loop, because the loop only ever raises NumXYRanks,
				// NumZRanks and IsZAware.
				ShowStatus = false;
				ShowLayers = false;
				IsZAware = false;
				ZRanksRowHeight = 0;
				NumXYRanks = 0;
				NumZRanks = 0;

				object value = topologyFLDetails.GetValue("XY_CLUSTER_TOLERANCE");
				// "N10" gives ten decimals with the current culture's separators, for example
				// 0.001 becomes "0.0010000000" and 1000 becomes "1,000.0000000000" under en-US. A
				// missing value gives an empty string.
				XYClusterTolerance = value != null ? Convert.ToDouble(value).ToString("N10") : "";

				value = topologyFLDetails.GetValue("Z_CLUSTER_TOLERANCE");
				ZClusterTolerance = value != null ? Convert.ToDouble(value).ToString("N10") : "";

				value = topologyFLDetails.GetValue("XY_UNIT");
				Unit = value != null ? Convert.ToString(value) : "";
				// Only the XY unit maps "UNKNOWN" to the localized text. ZUnit is shown as
				// delivered.
				if (Unit == "UNKNOWN")
					Unit = TopologyLayerRes.UnknownUnit;

				value = topologyFLDetails.GetValue("Z_UNIT");
				ZUnit = value != null ? Convert.ToString(value) : "";

				// for iterating thru the dict of all the FL's in this topology
				for (int i = 0; i < topologyFLDetails.Count(); i++)
				{
					string key_FLName;
					object value_FLDetails;
					// we only want to iterate keyValues other than the tolerance values
					topologyFLDetails.GetKeyValue(i, out key_FLName, out value_FLDetails);
					if (String.IsNullOrEmpty(key_FLName) || value_FLDetails == null)
						continue;

					// "value" here is another Propset containing the detailed info about this FL
					if (!(value_FLDetails is ArcGIS.Desktop.Internal.DesktopService.INativePropertySet FLDetails))
						continue;

					// save information about this layer
					TopologyFeatureLayerModel featureLayerInfo = new TopologyFeatureLayerModel();
					// The dictionary key is used as the layer name, so names are unique only as
					// far as the keys are.
					featureLayerInfo.FeatureLayerName = key_FLName;

					value = FLDetails.GetValue("SHAPE_TYPE");
					if (value != null)
					{
						String shapeType = Convert.ToString(value);
						// use a global ResourceDictionary's defined DrawingImage to tell the 'type of shape' to the user
						switch (shapeType)
						{
							case "POINT": featureLayerInfo.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassPoint16"] as ImageSource; break;
							case "LINE": featureLayerInfo.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassLine16"] as ImageSource; break;
							case "POLYGON": featureLayerInfo.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassPolygon16"] as ImageSource; break;
							case "MULTIPOINT": featureLayerInfo.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassMultipoint16"] as ImageSource; break;
							case "MULTIPATCH": featureLayerInfo.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassMultipatch16"] as ImageSource; break;
							// Unrecognized shape types fall back to the unknown icon. The "as"
							// cast yields null if a resource is missing or is not an ImageSource.
							default: featureLayerInfo.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassUnknown16"] as ImageSource; break;
						}
					}
					else
					{
						featureLayerInfo.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassUnknown16"] as ImageSource;
					}

					value = FLDetails.GetValue("XY_RANK");
					// A missing rank defaults to 1. NumXYRanks ends as the highest rank seen, for
					// example ranks 1, 3 and 2 give 3, and 0 when there are no layers.
					featureLayerInfo.XYRank = value != null ? Convert.ToInt32(value) : 1;
					if (NumXYRanks < featureLayerInfo.XYRank)
						NumXYRanks = featureLayerInfo.XYRank;

					value = FLDetails.GetValue("HAS_Z");
					featureLayerInfo.IsZAware = value != null ? Convert.ToBoolean(value) : false;
					// if any FL 'has Z', then we should make sure to show the 'Z Extent' info
					if (featureLayerInfo.IsZAware && !IsZAware)
					{
						IsZAware = true;
						ZRanksRowHeight = 32.0;
					}

					value = FLDetails.GetValue("Z_RANK");
					// Z_RANK is read and folded into NumZRanks even for layers without Z,
					// defaulting to 1.
					featureLayerInfo.ZRank = value != null ? Convert.ToInt32(value) : 1;
					if (NumZRanks < featureLayerInfo.ZRank)
						NumZRanks = featureLayerInfo.ZRank;

					_featureLayers.Add(featureLayerInfo);
				}

				// Exactly one of ShowStatus and ShowLayers ends true.
				if (_featureLayers.Count == 0)
				{
					_status = TopologyLayerRes.NoFeatureLayers;
					ShowStatus = true;
				}
				else
					ShowLayers = true;

				// FeatureLayers and Status have no setters, so they need these explicit
				// notifications. The others repeat what SetProperty already raised.
				NotifyPropertyChanged("FeatureLayers");
				NotifyPropertyChanged("Status");
				NotifyPropertyChanged("NumXYRanks");
				NotifyPropertyChanged("NumZRanks");
				NotifyPropertyChanged("XYClusterTolerance");
				NotifyPropertyChanged("ZClusterTolerance");
				NotifyPropertyChanged("ShowStatus");
				NotifyPropertyChanged("ShowLayers");

				IsInitialized = true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- TopologyFeatureLayersViewModel : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- TopologyFeatureLayersViewModel : end ---");
			}
		}

		protected override void Uninitialize()
		{
			base.Uninitialize();

			IsInitialized = false;
		}
	}

	/// <summary>
	/// A Converter class to be used for the "Z Ranks" summary datagrid
	/// </summary>
	class GridLengthConverter : System.Windows.Data.IValueConverter
	{
		/// <summary>
		/// This turns a row height into a star-sized GridLength. A null value gives 1*, 0 gives
		/// 0.001*, and 32 gives 32*.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter,
			System.Globalization.CultureInfo culture)
		{
			double val = 1.0;			// 1 is an arbitrary number that just needs to be non-zero

			if (value != null)
				val = (double)value;

			// Just in case zero is passed in, set it to >0
			if (val < 0.001)
				val = 0.001;

			return new GridLength(val, GridUnitType.Star);
		}

		/// <summary>
		/// This is a one-way converter, so ConvertBack always returns null.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter,
			System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
