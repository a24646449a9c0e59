/*
 * Loads an oriented imagery dataset's properties from the selected project item, splits them into
 * five display groups, and writes edited values back by running a geoprocessing tool.
 * InitializeAsync reads the property set into a static field. GetDisplayProperties then filters
 * that set against each group's key-to-label table, and CreateNameValuePair wraps each kept value
 * and hooks its change event. A change raised by any of those wrappers sets IsModified, which
 * CommitAsync checks before GetToolExecuteParameters gathers the groups back into one positional
 * argument list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Realtime;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.OrientedImageryDataset;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;

using ArcGIS.Desktop.Core.Geoprocessing;
using System.Threading;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.OrientedImageryDataset
{
	/// <summary>
	/// Property page view model; the project item, connection, CanShowProperties and IsModified
	/// members it uses come from the ProjectItemPropertyPage base.
	/// </summary>
	internal class OrientedImageryViewModel : ProjectItemPropertyPage
	{
        /// <summary>
        /// Static, so every instance of this page shares the last property set read; each
        /// InitializeAsync overwrites it, and DatasetProperties exposes it without an instance.
        /// </summary>
        private static INativePropertySet _datasetProperties = null;

        #region Constructor

        public OrientedImageryViewModel() { }
        #endregion

        #region Display Name Dictionary

        /// <summary>
        /// Maps property-set keys to the labels shown in the primary group. Only keys present here
        /// are displayed in that group, in the order the property set yields them, not the order
        /// listed. The same shape and rule hold for the four tables below.
        /// </summary>
        public static Dictionary<string, string> PrimaryDisplayNames = new Dictionary<string, string>()
		{
			{ OrientedImageryUtil.MaximumDistanceKey, OrientedImageryLayerRes.MaximumDistance },
			{ OrientedImageryUtil.VerticalSearchRangeKey, OrientedImageryLayerRes.VerticalSearchRange },
			{ OrientedImageryUtil.FootprintItemKey, OrientedImageryLayerRes.FootprintItem },
			{ OrientedImageryUtil.ElevationSourceKey, OrientedImageryLayerRes.ElevationSource },
			{ OrientedImageryUtil.CoveragePercentKey, OrientedImageryLayerRes.CoveragePercent },
			{ OrientedImageryUtil.HorizontalMeasurementUnitKey, OrientedImageryLayerRes.HorizontalMeasurementUnit },
			{ OrientedImageryUtil.VerticalMeasurementUnitKey, OrientedImageryLayerRes.VerticalMeasurementUnit },
			{ OrientedImageryUtil.TimeIntervalUnitKey, OrientedImageryLayerRes.TimeIntervalUnit }
		};

        /// <summary>
        /// Camera orientation keys; on commit the type and orientation accuracy entries are sent as
        /// text and the other nine as numbers.
        /// </summary>
        public static Dictionary<string, string> OrientationDisplayNames = new Dictionary<string, string>()
		{
			{ OrientedImageryUtil.OrientedImageryTypeKey, OrientedImageryLayerRes.OrientedImageryType },
			{ OrientedImageryUtil.CameraHeadingKey, OrientedImageryLayerRes.CameraHeading },
			{ OrientedImageryUtil.CameraPitchKey, OrientedImageryLayerRes.CameraPitch },
			{ OrientedImageryUtil.CameraRollKey, OrientedImageryLayerRes.CameraRoll },
			{ OrientedImageryUtil.CameraHeightKey, OrientedImageryLayerRes.CameraHeight },
			{ OrientedImageryUtil.HFOVKey, OrientedImageryLayerRes.HorizontalFieldOfView },
			{ OrientedImageryUtil.VFOVKey, OrientedImageryLayerRes.VerticalFieldOfView },
			{ OrientedImageryUtil.NearDistanceKey, OrientedImageryLayerRes.NearDistance },
			{ OrientedImageryUtil.FarDistanceKey, OrientedImageryLayerRes.FarDistance },
			{ OrientedImageryUtil.ImageRotationKey, OrientedImageryLayerRes.ImageRotation },
			{ OrientedImageryUtil.OrientationAccuracyKey, OrientedImageryLayerRes.OrientationAccuracy }
		};

		/// <summary>
		/// Path prefix and suffix keys; on commit an empty value for any of these is sent as the
		/// text None.
		/// </summary>
		public static Dictionary<string, string> AffixDisplayNames = new Dictionary<string, string>()
		{
			{ OrientedImageryUtil.ImagePathPrefixKey, OrientedImageryLayerRes.ImagePathPrefix },
			{ OrientedImageryUtil.ImagePathSuffixKey, OrientedImageryLayerRes.ImagePathSuffix },
			{ OrientedImageryUtil.DepthImagePathPrefixKey, OrientedImageryLayerRes.DepthImagePathPrefix },
			{ OrientedImageryUtil.DepthImagePathSuffixKey, OrientedImageryLayerRes.DepthImagePathSuffix },
			{ OrientedImageryUtil.DemPathPrefixKey, OrientedImageryLayerRes.DemPathPrefix },
			{ OrientedImageryUtil.DemPathSuffixKey, OrientedImageryLayerRes.DemPathSuffix }
		};

		/// <summary>
		/// Field-name keys; on commit an empty value here is sent as an empty string rather than
		/// None.
		/// </summary>
		public static Dictionary<string, string> OverlaysDisplayNames = new Dictionary<string, string>()
		{
			{ OrientedImageryUtil.ImageGeometryFieldKey, OrientedImageryLayerRes.ImageGeometryField },
			{ OrientedImageryUtil.ImageReferenceFieldKey, OrientedImageryLayerRes.ImageReferenceField },
			{ OrientedImageryUtil.ReferenceIDFieldKey, OrientedImageryLayerRes.ReferenceIDField }
		};

        /// <summary>
        /// Single-entry table, so the navigation group holds only sequence order field pairs.
        /// </summary>
        public static Dictionary<string, string> NavigationDisplayNames = new Dictionary<string, string>()
		{
			{ OrientedImageryUtil.SequenceOrderFieldKey, OrientedImageryLayerRes.SequenceOrderField }
		};

		#endregion

		#region Bindable Properties

		/// <summary>
		/// Each group's status starts as the loading message and is changed only to the error
		/// message when that group's load fails; a successful load leaves it as it was.
		/// </summary>
		private string _primaryPropertyStatus = Resources.LoadingMessage;
        private string _orientationPropertyStatus = Resources.LoadingMessage;
        private string _affixPropertyStatus = Resources.LoadingMessage;
        private string _overlaysPropertyStatus = Resources.LoadingMessage;
        private string _navigationPropertyStatus = Resources.LoadingMessage;

        /// <summary>
        /// One collection per group, each replaced whole by InitializeAsync and set through
        /// SetProperty so bindings are notified of the new collection.
        /// </summary>
        public ObservableCollection<NameValuePairCustom> PrimaryProperties
		{
			get => _primaryProperties;
			set => SetProperty(ref _primaryProperties, value, nameof(PrimaryProperties));
		}

		public ObservableCollection<NameValuePairCustom> OrientationProperties
		{
			get => _orientationProperties;
			set => SetProperty(ref _orientationProperties, value, nameof(OrientationProperties));
		}

		public ObservableCollection<NameValuePairCustom> AffixProperties
		{
			get => _affixProperties;
			set => SetProperty(ref _affixProperties, value, nameof(AffixProperties));
		}

		public ObservableCollection<NameValuePairCustom> OverlaysProperties
		{
			get => _overlaysProperties;
			set => SetProperty(ref _overlaysProperties, value, nameof(OverlaysProperties));
		}

		public ObservableCollection<NameValuePairCustom> NavigationProperties
		{
			get => _navigationProperties;
			set => SetProperty(ref _navigationProperties, value, nameof(NavigationProperties));
		}

        /// <summary>
        /// True only after the matching group was built with at least one pair; the flags are set
        /// in group order, primary first.
        /// </summary>
        public bool PrimaryIsLoaded
		{
			get => _primaryIsLoaded;
			set => SetProperty(ref _primaryIsLoaded, value, nameof(PrimaryIsLoaded));
		}

		public bool OrientationIsLoaded
		{
			get => _orientationIsLoaded;
			set => SetProperty(ref _orientationIsLoaded, value, nameof(OrientationIsLoaded));
		}

		public bool AffixIsLoaded
		{
			get => _affixIsLoaded;
			set => SetProperty(ref _affixIsLoaded, value, nameof(AffixIsLoaded));
		}

		public bool OverlaysIsLoaded
		{
			get => _overlaysIsLoaded;
			set => SetProperty(ref _overlaysIsLoaded, value, nameof(OverlaysIsLoaded));
		}

		public bool NavigationIsLoaded
		{
			get => _navigationIsLoaded;
			set => SetProperty(ref _navigationIsLoaded, value, nameof(NavigationIsLoaded));
		}

		public string PrimaryPropStatus
		{
			get => _primaryPropertyStatus;
			set => SetProperty(ref _primaryPropertyStatus, value, nameof(PrimaryPropStatus));
		}

		public string OrientationPropStatus
		{
			get => _orientationPropertyStatus;
			set => SetProperty(ref _orientationPropertyStatus, value, nameof(OrientationPropStatus));
		}

		public string AffixPropStatus
		{
			get => _affixPropertyStatus;
			set => SetProperty(ref _affixPropertyStatus, value, nameof(AffixPropStatus));
		}

		public string OverlaysPropStatus
		{
			get => _overlaysPropertyStatus;
			set => SetProperty(ref _overlaysPropertyStatus, value, nameof(OverlaysPropStatus));
		}

		public string NavigationPropStatus
		{
			get => _navigationPropertyStatus;
			set => SetProperty(ref _navigationPropertyStatus, value, nameof(NavigationPropStatus));
		}

		/// <summary>
		/// Static read-only view of the shared set; null until a read succeeds, and a read that
		/// throws leaves the previous set in place.
		/// </summary>
		public static INativePropertySet DatasetProperties => _datasetProperties;

		#endregion

		/// <summary>
		/// Backing fields for the IsLoaded properties; false until InitializeAsync builds the
		/// matching group.
		/// </summary>
		private bool _primaryIsLoaded = false;
		private bool _orientationIsLoaded = false;
		private bool _affixIsLoaded = false;
		private bool _overlaysIsLoaded = false;
		private bool _navigationIsLoaded = false;

        private string _selectedSplitModel;

		private ObservableCollection<NameValuePairCustom> _primaryProperties;
		private ObservableCollection<NameValuePairCustom> _orientationProperties;
		private ObservableCollection<NameValuePairCustom> _affixProperties;
		private ObservableCollection<NameValuePairCustom> _overlaysProperties;
		private ObservableCollection<NameValuePairCustom> _navigationProperties;

		/// <summary>
		/// Runs its checks in order and stops at the first that fails: base initialization,
		/// permission to show properties, a data connection, exactly one selected item, then the
		/// metadata read. The groups are then built one after another, and a group that comes back
		/// null stops the rest, so a failed orientation group also leaves the affix, overlays and
		/// navigation groups unloaded.
		/// </summary>
		protected async override System.Threading.Tasks.Task InitializeAsync()
		{
			try
			{
				// Base initialization runs before the checks below read its members.
				await base.InitializeAsync();
				if (!CanShowProperties) return;

				// A missing connection is the one early exit that pushes a visible error; the
				// selection checks below only write to the trace.
				if (DataConnection == null)
				{
					PushErrorMessage(Resources.Error_CannotConnectToDatabase, true);
					return;
				}

				// Get selected item
				if (ProjectItemManager is null || !IsSingleProjectItem)
				{
					Trace.WriteLine("--------> OrientedImageryViewModel : Initialize failed, select one item only");
					return;
				}

				// Only the first project item is inspected, which matches the single-item
				// requirement checked above.
				if (ProjectItemManager.ProjectItems is null || !IsProjectItemSelected)
				{
					Trace.WriteLine("--------> OrientedImageryViewModel : Initialize failed, nothing is selected");
					return;
				}

				if (ProjectItemManager.ProjectItems[0] is null)
				{
					Trace.WriteLine("--------> OrientedImageryViewModel : Initialize failed, selected item is null");
					return;
				}

                // Get metadata

                try
                {
                    // A failed read is traced, and every group shows the error message in place
                    // of its loading message.
                    _datasetProperties = await ItemInfoHelper.GetOrientedImageryPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);
                }
 
                catch (Exception ex)
                {
                    // The trace gets the full exception text, and returning here means no group is
                    // built, so every IsLoaded flag stays false.
                    Trace.WriteLine($"--------> OrientedImageryViewModel : Initialize failed, exception while retrieving oriented imagery properties: \n{ex}");
                    PrimaryPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    OrientationPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    AffixPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    OverlaysPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    NavigationPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    return;
                }

                // A null set clears only the primary flag and returns, so all five status texts
                // keep their loading message.
                if (_datasetProperties is null)
                {
                    PrimaryIsLoaded = false;
                    return;
                }

                // Display metadata
                PrimaryProperties = GetDisplayProperties(ref _datasetProperties, ref PrimaryDisplayNames);
                // GetDisplayProperties returns null both for a missing set and for a set with no
                // key in this group's table, so an empty group is handled the same way as a failed
                // one.
                if (PrimaryProperties == null)
                {
                    PrimaryPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    PrimaryIsLoaded = false;
                    return;
                }
                PrimaryIsLoaded = true;

                // Each later group repeats the same build, check and flag steps; a null group
                // stops every group after it.
                OrientationProperties = GetDisplayProperties(ref _datasetProperties, ref OrientationDisplayNames);
                if (OrientationProperties == null)
                {
                    OrientationPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    OrientationIsLoaded = false;
                    return;
                }
                OrientationIsLoaded = true;

                AffixProperties = GetDisplayProperties(ref _datasetProperties, ref AffixDisplayNames);
                if (AffixProperties == null)
                {
                    AffixPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    AffixIsLoaded = false;
                    return;
                }
                AffixIsLoaded = true;

                OverlaysProperties = GetDisplayProperties(ref _datasetProperties, ref OverlaysDisplayNames);
                if (OverlaysProperties == null)
                {
                    OverlaysPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    OverlaysIsLoaded = false;
                    return;
                }
                OverlaysIsLoaded = true;

                NavigationProperties = GetDisplayProperties(ref _datasetProperties, ref NavigationDisplayNames);
                if (NavigationProperties == null)
                {
                    NavigationPropStatus = Resources.Error_DataSourceInfoNotAvailable;
                    NavigationIsLoaded = false;
                    return;
                }
                NavigationIsLoaded = true;
            }
            catch (Exception ex)
			{
				// Catches anything thrown outside the metadata read, such as from base
				// initialization or from building a group. Only the primary status and flag are
				// updated, and only the exception message, without its stack trace, goes to the
				// trace.
				PrimaryPropStatus = Resources.Error_DataSourceInfoNotAvailable;
				PrimaryIsLoaded = false;
				Trace.WriteLine("--- OrientedImageryViewModel : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- OrientedImageryViewModel : end ---");
			}
		}

		/// <summary>
		/// The base commit always runs first; the tool runs only when a pair has raised a change
		/// since the page was built.
		/// </summary>
		protected async override System.Threading.Tasks.Task CommitAsync()
		{
			await base.CommitAsync();
			if (IsModified)
			{
				// A null list means at least one displayed value has an input error; the commit
				// then ends without running the tool or showing any message.
				List<string> arguments = GetToolExecuteParameters();
				if (arguments == null)
					return;
				// Runs the update tool with the positional arguments, no environment settings and
				// no cancellation token.
				var result = await Geoprocessing.ExecuteToolAsync("UpdateOrientedImageryDatasetProperties_oi", arguments.ToArray(), null,
					CancellationToken.None);
				// Failure is detected by either the failed flag or a positive error code; a
				// successful run shows nothing.
				if (result.IsFailed || result.ErrorCode > 0)
					Geoprocessing.ShowMessageBox(result.ErrorMessages, Resources.Error, GPMessageBoxStyle.Error, Resources.Error);

			}
		}

		/// <summary>
		/// Builds one group by walking the property set by index and keeping each entry whose key
		/// is in the given table, labelled with that table's display name. Example: a set holding a
		/// table key with value 10, a key not in the table, and a table key with a null value gives
		/// one pair. Returns null for a null set or when nothing matched; neither ref argument is
		/// reassigned here.
		/// </summary>
		private ObservableCollection<NameValuePairCustom> GetDisplayProperties(
			ref INativePropertySet propertySet,
			ref Dictionary<string, string> propertiesDisplayNames)
		{
			if (propertySet == null)
				return null;
			var properties = new ObservableCollection<NameValuePairCustom>();
			// Count() is called again on each pass; pairs keep the property set's index order, and
			// a key that appears twice yields two pairs.
			for (int k = 0; k < propertySet.Count(); k++)
			{
				var key = string.Empty;
				object propValue;
				propertySet.GetKeyValue(k, out key, out propValue);
				// Entries with no key or a null value are skipped, so a property that is present
				// but null appears in no group.
				if (string.IsNullOrEmpty(key) || propValue == null) continue;

				// The table decides both membership and label; the ContainsKey check ensures the
				// lookup below always finds a display name.
				if (propertiesDisplayNames.ContainsKey(key))
				{
					propertiesDisplayNames.TryGetValue(key, out string value);
					NameValuePairCustom obj = CreateNameValuePair(value, propValue, key);
					properties.Add(obj);
				}
			}
			if (properties.Count == 0)
				return null;
			return properties;
		}

		private NameValuePairCustom CreateNameValuePair(string displayName, object value, string key)
		{
			NameValuePairCustom nameValuePair;
			// Only int, long, float and double become numeric pairs, converted to double; for
			// example a long 500 becomes 500.0. Any other type, such as decimal, short or bool, is
			// shown as its string form.
			if (value is int || value is long || value is float || value is double)
				nameValuePair = new NameValuePairCustom(displayName, Convert.ToDouble(value), key, isNumeric: true);
			else
				nameValuePair = new NameValuePairCustom(displayName, Convert.ToString(value), key, false);
			// Hooking every pair to OnPropertyChanged is what lets an edit mark the page modified;
			// without it CommitAsync would skip writing.
			nameValuePair.PropertyChanged += OnPropertyChanged;
			return nameValuePair;
		}

		/// <summary>
		/// Collects the values from all five groups into the update tool's arguments, whose meaning
		/// is fixed by position. Returns null at the first pair with an input error, checked in
		/// group order. Keys missing from a group keep their defaults, and if one key appears
		/// twice, the later pair wins.
		/// </summary>
		private List<string> GetToolExecuteParameters()
		{
            var parameterList = new List<string>();

            // Numeric and text defaults for values not found in any group; an empty string is
            // passed to the tool unchanged.
            string maxDist = "";
            string verticalSearchRange = "";
            string coveragePercentage = "";
            string cameraHeading = "";
            string cameraPitch = "";
            string cameraRoll = "";
            string cameraHeight = "";
            string horizontalFov = "";
            string verticalFov = "";
            string nearDistance = "";
            string farDistance = "";
            string imageRotation = "";
            string footprintLayer = "";
            string verticalMeasurementUnit = "";
            string timeIntervalUnit = "";

            // These start as None and stay None when the matching pair's value is empty, so an
            // emptied entry is sent as None rather than an empty string.
            string oiType = "None";
            string orientAccuracy = "None";
            string imgPathPref = "None";
            string imgPathSuff = "None";
            string depPathPref = "None";
            string depPathSuff = "None";
            string dem_pathPref = "None";
            string dem_pathSuff = "None";

            // Field names default to empty strings and stay empty when their pair's value is
            // empty.
            string geometryField = "";
            string refField = "";
            string referenceIDField = "";
            string sequenceOrderField = "";

            // The primary collection is read without a null fallback. The other groups can only be
            // built after it, so any pair that could have set IsModified implies it exists.
            foreach (var p in PrimaryProperties)
			{
				if (p.HasInputError) return null;

                // Numeric keys read PropertyNumericValue and text keys read PropertyValue, each
                // turned into a string with ToString; for example a maximum distance of 50 yields
                // "50".
                if (p.PropertyKey.Equals(OrientedImageryUtil.MaximumDistanceKey))
                    maxDist = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.VerticalSearchRangeKey))
                    verticalSearchRange = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.CoveragePercentKey))
                    coveragePercentage = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.FootprintItemKey))
                    footprintLayer = p.PropertyValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.VerticalMeasurementUnitKey))
                    verticalMeasurementUnit = p.PropertyValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.TimeIntervalUnitKey))
                    timeIntervalUnit = p.PropertyValue.ToString();
            }

            // Groups that were never built fall back to an empty collection, so their values stay
            // at the defaults.
            foreach (var p in OrientationProperties ?? new ObservableCollection<NameValuePairCustom>())
			{
				if (p.HasInputError) return null;

                if (p.PropertyKey.Equals(OrientedImageryUtil.CameraHeadingKey))
                    cameraHeading = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.CameraPitchKey))
                    cameraPitch = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.CameraRollKey))
                    cameraRoll = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.CameraHeightKey))
                    cameraHeight = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.HFOVKey))
                    horizontalFov = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.VFOVKey))
                    verticalFov = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.NearDistanceKey))
                    nearDistance = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.FarDistanceKey))
                    farDistance = p.PropertyNumericValue.ToString();
                if (p.PropertyKey.Equals(OrientedImageryUtil.ImageRotationKey))
                    imageRotation = p.PropertyNumericValue.ToString();

                // The value object is compared to an empty string, so only an empty text value
                // keeps the None default; any other value, whitespace included, replaces it.
                if (p.PropertyKey.Equals(OrientedImageryUtil.OrientedImageryTypeKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        oiType = p.PropertyValue.ToString();
                    }
                        
                }
                if (p.PropertyKey.Equals(OrientedImageryUtil.OrientationAccuracyKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        orientAccuracy = p.PropertyValue.ToString();
                    }
                }
            }

			// Each of the six affix values replaces its None default only when it is not empty.
			foreach (var p in AffixProperties ?? new ObservableCollection<NameValuePairCustom>())
			{
				if (p.HasInputError) return null;

                if (p.PropertyKey.Equals(OrientedImageryUtil.ImagePathPrefixKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        imgPathPref = p.PropertyValue.ToString();
                    }
                        
                }
                if (p.PropertyKey.Equals(OrientedImageryUtil.ImagePathSuffixKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        imgPathSuff = p.PropertyValue.ToString();
                    }
                
                }
                if (p.PropertyKey.Equals(OrientedImageryUtil.DepthImagePathPrefixKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        depPathPref = p.PropertyValue.ToString();
                    }
                       
                }
                if (p.PropertyKey.Equals(OrientedImageryUtil.DepthImagePathSuffixKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        depPathSuff = p.PropertyValue.ToString();
                    }
                        
                }
                if (p.PropertyKey.Equals(OrientedImageryUtil.DemPathPrefixKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        dem_pathPref = p.PropertyValue.ToString();
                    }
                        
                }
                if (p.PropertyKey.Equals(OrientedImageryUtil.DemPathSuffixKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        dem_pathSuff = p.PropertyValue.ToString();
                    }
                        
                }
                continue;
			}

			// Overlay field names keep their empty-string default when the pair's value is empty.
			foreach (var p in OverlaysProperties ?? new ObservableCollection<NameValuePairCustom>())
			{
				if (p.HasInputError) return null;

				if (p.PropertyKey.Equals(OrientedImageryUtil.ImageGeometryFieldKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        geometryField = p.PropertyValue.ToString();
                    }
                        
                }
                if (p.PropertyKey.Equals(OrientedImageryUtil.ImageReferenceFieldKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        refField = p.PropertyValue.ToString();
                    }
                           
                }
                if (p.PropertyKey.Equals(OrientedImageryUtil.ReferenceIDFieldKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        referenceIDField = p.PropertyValue.ToString();
                    }
                        
                }
                continue;
			}

			// The navigation group contributes only the sequence order field, again kept empty
			// when its value is empty.
			foreach (var p in NavigationProperties ?? new ObservableCollection<NameValuePairCustom>())
			{
				if (p.HasInputError) return null;

				if (p.PropertyKey.Equals(OrientedImageryUtil.SequenceOrderFieldKey))
                {
                    if (!p.PropertyValue.Equals(""))
                    {
                        sequenceOrderField = p.PropertyValue.ToString();
                    }
                     
                }
                continue;
			}

            // The project item path comes first, then 32 values in the tool's parameter order, 33
            // entries in all.
            parameterList.Add(ProjectItem.Path);
			parameterList.Add(maxDist);
			parameterList.Add(verticalSearchRange);
			parameterList.Add(coveragePercentage);
			parameterList.Add(footprintLayer);
			// Positions five through nine, counting the path as zero, are fixed values passed
			// unchanged: an empty string, two nulls, then two empty strings.
			parameterList.Add("");
			parameterList.Add(null);
			parameterList.Add(null);
			parameterList.Add("");
			parameterList.Add("");
			parameterList.Add(verticalMeasurementUnit);
			parameterList.Add(timeIntervalUnit);
			// The orientation values follow here: the type, then the nine numeric values from
			// heading to rotation, then the accuracy.
			parameterList.Add(oiType);
			parameterList.Add(cameraHeading);
			parameterList.Add(cameraPitch);
			parameterList.Add(cameraRoll);
			parameterList.Add(cameraHeight);
			parameterList.Add(horizontalFov);
			parameterList.Add(verticalFov);
			parameterList.Add(nearDistance);
			parameterList.Add(farDistance);
			parameterList.Add(imageRotation);
			parameterList.Add(orientAccuracy);
            parameterList.Add(imgPathPref); // Image Path Prefix
            parameterList.Add(imgPathSuff); // Image Path Suffix
            parameterList.Add(depPathPref); // Depth Path Prefix
            parameterList.Add(depPathSuff); // Depth Path Suffix
            parameterList.Add(dem_pathPref); // DEM Path Prefix
            parameterList.Add(dem_pathSuff); // DEM Path Suffix
            parameterList.Add(geometryField); // Image Geometry Field
            parameterList.Add(refField); // Reference Image Field
            parameterList.Add(referenceIDField); // Reference Key Field
			// The navigation value is last; inserting or reordering any entry above would shift
			// every later argument.
			parameterList.Add(sequenceOrderField);
			return parameterList;
		}

		/// <summary>
		/// Any change notification from any pair sets the flag, whatever property changed; nothing
		/// in this class clears it.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			IsModified = true;
		}
	}
}
