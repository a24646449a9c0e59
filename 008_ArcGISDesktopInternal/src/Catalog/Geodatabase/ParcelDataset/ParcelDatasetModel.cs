using ArcGIS.Desktop.Framework.Contracts;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using System;
using ExtentViewModel = ArcGIS.Desktop.Internal.Mapping.ExtentViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.ParcelDataset
{
    /// <summary>
    /// Shared state for the parcel dataset property pages. Section view models stay null until the
    /// matching key is found during initialization.
    /// </summary>
    internal class ParcelDatasetModel
    {
		private static ParcelDatasetModel _parcelDatasetModel;

		private PropertiesViewModel _dataSourceProperties;
		private PropertiesViewModelEx _parcelDatasetInfoViewModel;
		private ObservableCollection<ParcelTypePropertiesModel> _parcelTypeViewModel;
		private PropertiesViewModel _noParcelTypeViewModel;
		private ExtentViewModel _extentViewModel;
		private SpatialReferenceViewModel _spatialReferenceViewModel;
		private DomainResolutionToleranceViewModel _domainResolutionToleranceViewModel;

		private ObservableCollection<ParcelFeatureClassModel> _featureClasses;
		private ObservableCollection<ParcelRuleModel> _rules;
		private bool _featureClassesInitialized;

		// A dictionary with real (language locale-obfuscated) property names as keys and original names as values. 
		// Useful in a special case of displaying tooltip for obfuscated property MaximumParcelCountForRecordShape, which may not make
		// much sense to an end user that sees a number-based obfuscated property name. So, we will use the given dictionary
		// with two entries (one with MaxParcelCountForRecordShape key, the other with MaximumParcelCountForRecordShape key),
		// allowing us to show the tooltip derived from the original property name (MaxParcelCountForRecordShape), which is
		// more meaningful.
		private Dictionary<string, string> _propertyLocaleOriginalNamesDict;

		// Property set containing additional info on the parcel dataset, parcel type and feature classes, and extent, spatial reference and domain resolution tolerance info.
		// GetParcelDatasetDisplayProperties
		internal const string SourcePropertiesKey = "SOURCE_PROPERTIES";
		internal const string ParcelDatasetPropertiesKey = "PARCEL_DATASET_PROPERTIES";
		internal const string ParcelDatasetInfoKey = "ParcelDatasetInfo";
		internal const string ParcelTypesKey = "ParcelTypes";
		internal const string ExtentPropertiesKey = "EXTENT_PROPERTIES";
		internal const string SpatialReferencePropertiesKey = "SPATIAL_REFERENCE_PROPERTIES";
		internal const string DomainResolutionTolerancePropertiesKey = "DOMAIN_RESOLUTION_TOLERANCE_PROPERTIES";

		// Property names
		internal const string MaximumParcelCountForRecordShapePropertyName = "MaximumParcelCountForRecordShape";

		/// <summary>
		/// Lazily creates one shared instance. There is no locking, so concurrent first access
		/// could build two instances.
		/// </summary>
		internal static ParcelDatasetModel Instance
		{
			get
			{
				if (_parcelDatasetModel == null)
				{
					_parcelDatasetModel = new ParcelDatasetModel();
				}
				return _parcelDatasetModel;
			}
		}

		public bool HasParcelType
		{
			get
			{
				return _parcelTypeViewModel?.Count > 0;
			}
		}

		public bool HasParcelRules
		{
			get
			{
				return _rules?.Count > 0;
			}
		}

		internal PropertiesViewModel DataSourceProperties
		{
			get
			{
				return _dataSourceProperties;
			}
		}

		internal PropertiesViewModelEx ParcelDatasetInfoViewModel
		{
			get
			{
				return _parcelDatasetInfoViewModel;
			}
		}

		internal ObservableCollection<ParcelTypePropertiesModel> ParcelTypeViewModel
		{
			get
			{
				return _parcelTypeViewModel;
			}
		}

		internal ExtentViewModel ExtentViewModel
		{
			get
			{
				return _extentViewModel;
			}
		}

		internal SpatialReferenceViewModel SpatialReferenceViewModel
		{
			get
			{
				return _spatialReferenceViewModel;
			}
		}

		internal DomainResolutionToleranceViewModel DomainResolutionToleranceViewModel
		{
			get
			{
				return _domainResolutionToleranceViewModel;
			}
		}

		internal ObservableCollection<ParcelRuleModel> Rules
		{
			get
			{
				return _rules;
			}
		}

		internal ObservableCollection<ParcelFeatureClassModel> FeatureClasses
		{
			get
			{
				return _featureClasses;
			}
		}

		internal PropertiesViewModel NoParcelTypeViewModel
		{
			get
			{
				return _noParcelTypeViewModel;
			}
		}

		internal Dictionary<string, string> PropertyLocaleOriginalNamesDict
		{
			get
			{
				return _propertyLocaleOriginalNamesDict;
			}
		}

		/// <summary>
		/// Drops the shared instance so the next Instance access starts fresh, with no loaded
		/// sections and the feature-class flag cleared.
		/// </summary>
		internal static void Reset()
		{
			if (_parcelDatasetModel != null)
			{
				_parcelDatasetModel = null;
			}
		}
		
		/// <summary>
		/// Builds each page section from the returned property set. It returns false if retrieval
		/// throws or returns nothing, and also when the dataset section is not a property set.
		/// Sections whose keys are absent keep their previous view models.
		/// </summary>
		internal async Task<bool> InitializeGeneralPropertiesAsync(ItemInfoValue iiv)
		{
			Tuple<INativePropertySet, List<string>, List<string>, List<string>> props = null;
			try
			{
				// Not trying to get feature class info here since it may or may not exist at this point (we cannot generate one if it hasn't been created yet).
				props = await ItemInfoHelper.GetParcelDatasetDisplayPropertiesFromItemInfoAsync(iiv);
			}
			catch (Exception e)
			{
				Trace.WriteLine("--------> GeneralViewModel : Initialize failed, exception while retrieving parcel fabric properties: \n" + e);
				return false;
			}

			// Item1 is the property set itself. Item2 holds the editable property names, and Item3
			// and Item4 are paired lists of original and localized names.
			if (props == null || props.Item1 == null)
			{
				return false;
			}

			// Populate the language locale-obfuscated to original names dictionary.
			if (props.Item3 != null && props.Item4 != null)
			{
				_propertyLocaleOriginalNamesDict = new Dictionary<string, string>();
				// Pairs are matched by index and only up to the shorter list. If the lists are two
				// and three long, only two entries are added.
				int count = Math.Min(props.Item3.Count(), props.Item4.Count());
				for (int i = 0; i < count; i++)
				{
					// Keys are the localized names and values the original names. A duplicate
					// localized name makes Add throw.
					_propertyLocaleOriginalNamesDict.Add(props.Item4[i], props.Item3[i]);
				}
			}

			INativePropertySet propertySet = props.Item1;

			if (propertySet.ContainsKey(SourcePropertiesKey))
			{
				// GetParcelDatasetDisplayProperties service contract for source section returns one property named "SOURCE_PROPERTIES" 
				// storing all source properties. Returned property set therefore has only one element corresponding to source section.
				INativePropertySet sourcePropertySet = propertySet.GetValue(SourcePropertiesKey) as INativePropertySet;
				_dataSourceProperties = new PropertiesViewModel();
				DataSourceProperties.LoadDisplayProperties(sourcePropertySet);
			}

			if (propertySet.ContainsKey(ParcelDatasetPropertiesKey))
			{
				INativePropertySet viewPropertySet = propertySet.GetValue(ParcelDatasetPropertiesKey) as INativePropertySet;
				// When the dataset section exists but is not a property set, the method returns
				// false. Extent, spatial reference and tolerance are then left unloaded.
				if (viewPropertySet == null)
				{
					return false;
				}

				if(viewPropertySet.ContainsKey(ParcelDatasetInfoKey))
				{
					INativePropertySet datasetInfoSet = viewPropertySet.GetValue(ParcelDatasetInfoKey) as INativePropertySet;
					if (datasetInfoSet != null)
					{
						_parcelDatasetInfoViewModel = new PropertiesViewModelEx();
						ParcelDatasetInfoViewModel.LoadDisplayProperties(datasetInfoSet, props.Item2, PropertyLocaleOriginalNamesDict);
					}
				}

				// Recreated before reading ParcelTypes so that HasParcelType is false rather than
				// stale when the key is missing.
				_parcelTypeViewModel = new ObservableCollection<ParcelTypePropertiesModel>();
				if (viewPropertySet.ContainsKey(ParcelTypesKey))
				{
					INativePropertySet parcelTypes = viewPropertySet.GetValue(ParcelTypesKey) as INativePropertySet;
					InitializeParcelTypeViewMode(parcelTypes);
				}

				// The placeholder row uses the same resource text for both name and value.
				if (!HasParcelType)
				{
					_noParcelTypeViewModel = new PropertiesViewModel();
					_noParcelTypeViewModel.DisplayProperties.Add(new NameValuePairViewModel(Properties.Resources.NoParcelType, Properties.Resources.NoParcelType, true));
				}
			}

			if (propertySet.ContainsKey(ExtentPropertiesKey))
			{
				// GetParcelDatasetDisplayProperties service contract for extent section returns properties such as
				// MINIMUM_X, MINIMUM_Y, MAXIMUM_X, MAXIMUM_Y 
				// required by ExtentViewModel.
				INativePropertySet extentPropertySet = propertySet.GetValue(ExtentPropertiesKey) as INativePropertySet;
				// The extent view model is awaited here, while the tolerance view model below is
				// initialized synchronously.
				_extentViewModel = new ExtentViewModel(false, false);
				await ExtentViewModel.Initialize(extentPropertySet, false, false);
			}

			if (propertySet.ContainsKey(SpatialReferencePropertiesKey))
			{
				// GetParcelDatasetDisplayProperties service contract for spatial reference section returns properties such as
				// SPATIAL_REFERENCE_TYPE, SPATIAL_REFERENCE_NAME, SPATIAL_REFERENCE_UNITS, AZIMUTHAL_UNITS
				// required by SpatialReferenceViewModel.
				INativePropertySet spatialRefPropertySet = propertySet.GetValue(SpatialReferencePropertiesKey) as INativePropertySet;
				_spatialReferenceViewModel = new SpatialReferenceViewModel();
				await SpatialReferenceViewModel.Initialize(spatialRefPropertySet);
			}

			if (propertySet.ContainsKey(DomainResolutionTolerancePropertiesKey))
			{
				// GetParcelDatasetDisplayProperties service contract for resolution & tolerance section returns properties such as separationTolerance, rankTolerance, domainTolerance,
				// adjustmentResolution, labelResolution, representationResolution required by DomainResolutionToleranceViewModel.
				INativePropertySet toleranceResolutionPropertySet = propertySet.GetValue(DomainResolutionTolerancePropertiesKey) as INativePropertySet;
				_domainResolutionToleranceViewModel = new DomainResolutionToleranceViewModel();
				DomainResolutionToleranceViewModel.Initialize(toleranceResolutionPropertySet);
			}
			return true;
		}

        /// <summary>
        /// Entries with an empty name, or with a value that is not a string array of at least two
        /// items, are skipped. Item 0 is the type name and item 1 is the administrative-boundary
        /// flag.
        /// </summary>
        private void InitializeParcelTypeViewMode(INativePropertySet parcelTypePropertySet)
		{
			if (parcelTypePropertySet == null || _parcelTypeViewModel == null)
			{
				return;
			}

			for (int i = 0; i < parcelTypePropertySet.Count(); i++)
			{
				string name;
				object value;
				parcelTypePropertySet.GetKeyValue(i, out name, out value);
				if (!string.IsNullOrEmpty(name))
				{
					string[] properties = value as string[];
					if(properties != null && (properties.Count() >= 2))
					{
						this.ParcelTypeViewModel.Add(new ParcelTypePropertiesModel(name, properties[0], properties[1]));
					}
				}
			}
		}

		internal async Task<bool> InitializeFeatureClassesAsync(ItemInfoValue iiv)
		{
			// Feature classes are loaded only once per instance. After a successful load the same
			// data is reused until Reset.
			if(_featureClassesInitialized)
			{
				// Already initialized.
				return true;
			}

			//res is a collection of ParcelType property sets that contain parcel fabric type name and associated FL and Table names.
			INativePropertySet res = null;
			try
			{
				res = await ItemInfoHelper.GetParcelFeatureClassesPropertiesFromItemInfoAsync(iiv);
			}
			catch (Exception e)
			{
				Trace.WriteLine("--------> FeatureClassesViewModel : Initialize failed, exception while retrieving parcel fabric feature class rank properties: \n" + e);
				return false;
			}

			if (res == null)
			{
				return false;
			}

			// Replaced only after a successful fetch, so a failed call leaves any earlier list
			// untouched and the initialized flag unset.
			_featureClasses = new ObservableCollection<ParcelFeatureClassModel>();
			for (int i = 0; i < res.Count(); i++)
			{
				string name;
				object value;
				res.GetKeyValue(i, out name, out value);
				if ((!string.IsNullOrEmpty(name)) && (value != null))
				{
					INativePropertySet properties = value as INativePropertySet;
					if (properties != null)
					{
						var fc = new ParcelFeatureClassModel();
						fc.FeatureClassName = name;

						value = properties.GetValue("SHAPE_TYPE");
						if (value != null)
						{
							string shapeTypeProp = Convert.ToString(value);
							// Shape strings must match exactly and are case-sensitive. Anything
							// else gets the Unknown shape and its icon.
							switch (shapeTypeProp)
							{
								case "POINT":
									fc.ShapeType = ShapeType.Point;
									fc.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassPoint16"] as ImageSource;
									break;
								case "LINE":
									fc.ShapeType = ShapeType.Line;
									fc.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassLine16"] as ImageSource;
									break;
								case "POLYGON":
									fc.ShapeType = ShapeType.Polygon;
									fc.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassPolygon16"] as ImageSource;
									break;
								default:
									fc.ShapeType = ShapeType.Unknown;
									fc.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassUnknown16"] as ImageSource; ;
									break;
							}
						}
						else
						{
							// Don't expect to hit this case.
							fc.ShapeType = ShapeType.Unknown;
							fc.ShapeTypeIconPackUri = Application.Current.Resources["GeodatabaseFeatureClassUnknown16"] as ImageSource; ;
						}

						value = properties.GetValue("PARCEL_TYPE");
						// A missing parcel type becomes an empty string, so bindings never see
						// null.
						fc.ParcelType = (value != null) ? Convert.ToString(value) : string.Empty;
						this._featureClasses.Add(fc);
					}
				}
			}
			// Set only after every entry has been processed. An exception inside the loop leaves
			// the flag false, so the load can be retried.
			_featureClassesInitialized = true;
			return true; 
		}

	}
}
