using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System.Windows.Data;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
	internal static class NetworkDatasetLayerUtils
	{
		#region UI Display

		public static class RendererAssignmentType
		{
			public static string Edges_Simple = $"{NDSRendererTarget.Edges}_{nameof(CIMNetworkDatasetSimpleRenderer)}";
			public static string UserJunctions_Simple = $"{NDSRendererTarget.UserJunctions}_{nameof(CIMNetworkDatasetSimpleRenderer)}";
			public static string SystemJunctions_Simple = $"{NDSRendererTarget.SystemJunctions}_{nameof(CIMNetworkDatasetSimpleRenderer)}";
			public static string Turns_Simple = $"{NDSRendererTarget.Turns}_{nameof(CIMNetworkDatasetSimpleRenderer)}";
			public static string DirtyAreas_Simple = $"{NDSRendererTarget.DirtyAreas}_{nameof(CIMNetworkDatasetSimpleRenderer)}";
			public static string Edges_RestrictionStatus = $"{NDSRendererTarget.Edges}_{nameof(CIMRestrictionStatusRenderer)}";
			public static string UserJunctions_RestrictionStatus = $"{NDSRendererTarget.UserJunctions}_{nameof(CIMRestrictionStatusRenderer)}";
			public static string SystemJunctions_RestrictionStatus = $"{NDSRendererTarget.SystemJunctions}_{nameof(CIMRestrictionStatusRenderer)}";
			public static string Turns_RestrictionStatus = $"{NDSRendererTarget.Turns}_{nameof(CIMRestrictionStatusRenderer)}";
			public static string Traffic_ClassBreaksTraffic = $"{NDSRendererTarget.Traffic}_{nameof(CIMNetworkDatasetTrafficRenderer)}";
		}

		public static bool IsEdgesRendererTarget(string ndRendererAssignmentType)
		{
			return GetRendererTargetOfRendererAssignmentType(ndRendererAssignmentType) == NDSRendererTarget.Edges;
		}

		public static bool IsUserJunctionsRendererTarget(string ndRendererAssignmentType)
		{
			return GetRendererTargetOfRendererAssignmentType(ndRendererAssignmentType) == NDSRendererTarget.UserJunctions;
		}

		public static bool IsSystemJunctionsRendererTarget(string ndRendererAssignmentType)
		{
			return GetRendererTargetOfRendererAssignmentType(ndRendererAssignmentType) == NDSRendererTarget.SystemJunctions;
		}

		public static bool IsTurnsRendererTarget(string ndRendererAssignmentType)
		{
			return GetRendererTargetOfRendererAssignmentType(ndRendererAssignmentType) == NDSRendererTarget.Turns;
		}

		public static bool IsTrafficRendererTarget(string ndRendererAssignmentType)
		{
			return GetRendererTargetOfRendererAssignmentType(ndRendererAssignmentType) == NDSRendererTarget.Traffic;
		}

		public static bool IsDirtyAreasRendererTarget(string ndRendererAssignmentType)
		{
			return GetRendererTargetOfRendererAssignmentType(ndRendererAssignmentType) == NDSRendererTarget.DirtyAreas;
		}

		/// <summary>
		/// Any undefined value counts as the pseudo-enumeration, including the (-1) that the
		/// parsing helpers return on failure.
		/// </summary>
		internal static bool IsSymbologyOptionsEnum(ArcGIS.Core.CIM.NDSRendererTarget rendererTarget)
		{
			// If the enumeration constant is not defined, then it must be the "symbology options" pseudo-enumeration.
			return !Enum.IsDefined(rendererTarget);
		}

		internal static ArcGIS.Core.CIM.NDSRendererTarget SymbologyOptionsPseudoEnum
		{
			get
			{
				// Computed on first use and cached. The value equals the count of defined
				// NDSRendererTarget constants, which is one past the highest defined value only
				// while the constants run from 0 without gaps, so Enum.IsDefined fails for it.
				if (_symbologyOptionsPseudoEnum < 0)
				{
					_symbologyOptionsPseudoEnum = Enum.GetValues<ArcGIS.Core.CIM.NDSRendererTarget>().Length; // Count of number of defined enums;
				}
				return (NDSRendererTarget)_symbologyOptionsPseudoEnum;
			}
		}
		// not thread-safe
		private static int _symbologyOptionsPseudoEnum = -1;

		#endregion  // UI Display

		#region Renderer target capabilities

		// The rendererTarget parameter can also be the "symbology options" pseudo enumeration.
		internal static bool QueryIsSupported(NDLayerCapabilityFlag capabilities, ArcGIS.Core.CIM.NDSRendererTarget rendererTarget)
		{
			// Targets with no matching flag, including the symbology options pseudo-enumeration,
			// are reported as not supported.
			bool supported = false;

			if (rendererTarget == NDSRendererTarget.Edges)
				supported = capabilities.HasFlag(NDLayerCapabilityFlag.Edges);
			else if (rendererTarget == NDSRendererTarget.UserJunctions)
				supported = capabilities.HasFlag(NDLayerCapabilityFlag.UserJunctions);
			else if (rendererTarget == NDSRendererTarget.SystemJunctions)
				supported = capabilities.HasFlag(NDLayerCapabilityFlag.SystemJunctions);
			else if (rendererTarget == NDSRendererTarget.Turns)
				supported = capabilities.HasFlag(NDLayerCapabilityFlag.Turns);
			else if (rendererTarget == NDSRendererTarget.Traffic)
				supported = capabilities.HasFlag(NDLayerCapabilityFlag.BasicTraffic);
			else if (rendererTarget == NDSRendererTarget.DirtyAreas)
				supported = capabilities.HasFlag(NDLayerCapabilityFlag.DirtyArea);

			return supported;
		}

		#endregion  // Renderer target capabilities

		#region Renderer Type Name String Operations

		internal static ArcGIS.Core.CIM.NDSRendererTarget GetRendererTargetOfRendererAssignmentType(string ndRendererAssignmentType)
		{
			// (-1) is not a defined target and marks a failed parse; callers compare against
			// defined targets, so any failure makes the Is...RendererTarget checks false.
			var rendererTarget = (ArcGIS.Core.CIM.NDSRendererTarget)(-1);
			var len = ndRendererAssignmentType?.Length ?? 0;
			if (len <= 0)
				return rendererTarget;

			// Find the first underbar character ('_').
			var uBarIdx = ndRendererAssignmentType.IndexOf('_');
			// An underbar at the start or end leaves an empty target or empty type, so both are
			// rejected. For example, "Edges_" and "_X" fail, while
			// "Edges_CIMNetworkDatasetSimpleRenderer" gives Edges.
			if (uBarIdx <= 0 || uBarIdx >= len - 1)
				return rendererTarget;

			if (!Enum.TryParse<ArcGIS.Core.CIM.NDSRendererTarget>(ndRendererAssignmentType.Substring(0, uBarIdx), out ArcGIS.Core.CIM.NDSRendererTarget rndrTarget))
				return rendererTarget;

			return rndrTarget;
		}

		internal static string GetRendererTypeOfRendererAssignmentType(string ndRendererAssignmentType)
		{
			var len = ndRendererAssignmentType?.Length ?? 0;
			if (len <= 0)
				return null;

			// Find the first underbar character ('_').
			var uBarIdx = ndRendererAssignmentType.IndexOf('_');
			if (uBarIdx <= 0 || uBarIdx >= len - 1)
				return null;

			// The second part should be the engine renderer type.
			return ndRendererAssignmentType[(uBarIdx + 1)..];
		}

		internal static string GetRendererType(CIMNetworkDatasetRenderer ndRenderer, bool requireVisible = true)
		{
			// With requireVisible, a hidden or null renderer yields an empty string, the same as
			// having no renderer type.
			if (requireVisible)
			{
				// No-op if ndRenderer is null.
				if (ndRenderer?.Visible != true)
					return string.Empty;
			}

			return ndRenderer?.GetType()?.Name ?? string.Empty;
		}

		#endregion  // Renderer Type Name String Operations

		#region Default Renderer and Symbolizer CIM Construction

		// Some renderer targets that indicate a *non-traffic* ND renderer do not have 'default' renderer type names.
		// These have empty return values.
		// Do not include renderer types for the RestrictionStatus concept of status,
		// which usually provides for control of the view for multiple, diminished status categories.

		internal static string GetDefaultRendererType(ArcGIS.Core.CIM.NDSRendererTarget rendererTarget)
		{
			// One of the "default" ND renderer type names.
			string ndRendererType = rendererTarget switch
			{
				NDSRendererTarget.Edges or NDSRendererTarget.UserJunctions or NDSRendererTarget.SystemJunctions or NDSRendererTarget.Turns or NDSRendererTarget.DirtyAreas =>
					nameof(CIMNetworkDatasetSimpleRenderer),
				NDSRendererTarget.Traffic =>
					nameof(CIMNetworkDatasetTrafficRenderer),
				_ =>
					string.Empty
			};

			return ndRendererType;
		}

		// Some renderer targets that indicate a *non-traffic* ND renderer do not have 'default' renderer type names.
		// These have null return values.
		//
		// In this program, this function should not be called unless the renderer type indicates a renderer content provider
		// and not the "symbology options" content provider.
		//
		// Do not include renderer-assignment-type values for RestrictionStatus.

		internal static string GetDefaultRendererAssignmentType(ArcGIS.Core.CIM.NDSRendererTarget rendererTarget)
		{
			// One of the "default" ND renderer type names.
			string ndRendererType = GetDefaultRendererType(rendererTarget);
			return GetRendererAssignmentType(rendererTarget, ndRendererType);
		}

		// Most of these values are the same as the ND renderer type names, but some renderers can play two roles
		// that they have two renderer-assignment-types. So a couple of different types get added here.

		internal static string GetRendererAssignmentType(ArcGIS.Core.CIM.NDSRendererTarget rendererTarget, string ndRendererType)
		{
			// For this specific kind of renderer (combination of type and target), look up the specific combined value for
			// the ND assignment type, equal to <rendererTarget>_<rendererType>.

			string ndRendererAssignmentType;
			// The matching here ignores case, unlike CreateSymbolizerViewModel, which compares
			// type names exactly.
			if (string.Equals(ndRendererType, nameof(CIMNetworkDatasetSimpleRenderer), StringComparison.InvariantCultureIgnoreCase))
			{
				ndRendererAssignmentType = rendererTarget switch
				{
					NDSRendererTarget.Edges => RendererAssignmentType.Edges_Simple,
					NDSRendererTarget.UserJunctions => RendererAssignmentType.UserJunctions_Simple,
					NDSRendererTarget.SystemJunctions => RendererAssignmentType.SystemJunctions_Simple,
					NDSRendererTarget.Turns => RendererAssignmentType.Turns_Simple,
					NDSRendererTarget.DirtyAreas => RendererAssignmentType.DirtyAreas_Simple,
					_ => null
				};

				return ndRendererAssignmentType;
			}
			else if (string.Equals(ndRendererType, nameof(CIMNetworkDatasetTrafficRenderer), StringComparison.InvariantCultureIgnoreCase))
			{
				// Traffic returns an empty string for a mismatched target while the other branches
				// return null, so callers should test with string.IsNullOrEmpty.
				ndRendererAssignmentType = rendererTarget == NDSRendererTarget.Traffic
					? RendererAssignmentType.Traffic_ClassBreaksTraffic : string.Empty;
				return ndRendererAssignmentType;
			}
			else if (string.Equals(ndRendererType, nameof(CIMRestrictionStatusRenderer), StringComparison.InvariantCultureIgnoreCase))
			{
				ndRendererAssignmentType = rendererTarget switch
				{
					NDSRendererTarget.Edges => RendererAssignmentType.Edges_RestrictionStatus,
					NDSRendererTarget.UserJunctions => RendererAssignmentType.UserJunctions_RestrictionStatus,
					NDSRendererTarget.SystemJunctions => RendererAssignmentType.SystemJunctions_RestrictionStatus,
					NDSRendererTarget.Turns => RendererAssignmentType.Turns_RestrictionStatus,
					_ => null
				};

				return ndRendererAssignmentType;
			}

			return null;
		}

		internal static string GetRendererTargetDescription(ArcGIS.Core.CIM.NDSRendererTarget rendererTarget)
		{
			{
				string targetDesc = rendererTarget switch
				{
					NDSRendererTarget.Edges => NetworkDatasetLayerRendererRes.EdgesRendererTarget,
					NDSRendererTarget.UserJunctions => NetworkDatasetLayerRendererRes.UserJunctionsRendererTarget,
					NDSRendererTarget.SystemJunctions => NetworkDatasetLayerRendererRes.SystemJunctionsRendererTarget,
					NDSRendererTarget.Traffic => NetworkDatasetLayerRendererRes.TrafficRendererTarget,
					NDSRendererTarget.Turns => NetworkDatasetLayerRendererRes.TurnsRendererTarget,
					NDSRendererTarget.DirtyAreas => NetworkDatasetLayerRendererRes.DirtyAreasRendererTarget,
					_ => string.Empty
				};

				return targetDesc;
			}
		}

		#endregion  // Default Renderer and Symbolizer CIM Construction

		#region Find Group and Legend Class Index Values

		public static (int GroupLayerIndex, int GroupLegendClassStartIndex)[] FindGroupAndFirstLegendClassIndexesOfRenderers(
			NetworkDatasetLayer ndslayer, CIMNetworkDatasetRenderer[] ndRendererArray)
		{
			// This order sets the visiting order and so the numbering of groups and legend
			// classes; reordering it changes every returned index.
			var validRendererTargets = new NDSRendererTarget[]
			{
				NDSRendererTarget.DirtyAreas, NDSRendererTarget.UserJunctions, NDSRendererTarget.SystemJunctions,
				NDSRendererTarget.Turns, NDSRendererTarget.Traffic, NDSRendererTarget.Edges
			};
			var length = validRendererTargets.Length;
			var groupLayerNames = new (int GroupLayerIndex, int GroupLegendClassStartIndex)[length];
			for (int n = 0; n < length; n++)
			{
				groupLayerNames[n] = new(-1, -1);
			}

			var nrendererTargets = ndRendererArray?.Length ?? 0;
			// When the array length differs from the number of targets, every entry stays (-1, -1)
			// rather than risk reading from a differently shaped array.
			if (nrendererTargets != length)
				return groupLayerNames;

			var isGroup = false;
			var prevSimpleQualitative = false;
			int currGroupIndex = -1, currGroupLegendClassIndex = -1;
			for (int n = 0; n < length; n++)
			{
				var rendererTargetIdx = (int)validRendererTargets[n];
				// The lookup indexes the renderer array by the target's enum value, not by
				// position in validRendererTargets, so the array must be laid out in
				// NDSRendererTarget order; a target outside the array's range is treated as having
				// no renderer.
				var ndRenderer = (rendererTargetIdx >= 0 && rendererTargetIdx < nrendererTargets) ? ndRendererArray[rendererTargetIdx] : null;
				if (ndRenderer?.Visible != true)
					continue;

				// Only traffic and restriction-status are categorized as "qualitative," in that a "hierarchy" analysis is appropriate.
				bool isSimpleQualitative = false;
				if (ndRenderer is CIMNetworkDatasetSimpleRenderer)
				{
					isSimpleQualitative = false;
				}
				else if (ndRenderer is CIMNetworkDatasetTrafficRenderer ||
						 ndRenderer is CIMRestrictionStatusRenderer)
				{
					isSimpleQualitative = true;
				}
				else
				{
					continue;
				}

				// New group.
				if (isSimpleQualitative)
				{
					if (prevSimpleQualitative)
					{
						prevSimpleQualitative = false;
					}

					++currGroupIndex;
					currGroupLegendClassIndex = 0;
				}
				// First entry in the group.
				else if (!prevSimpleQualitative)
				{
					prevSimpleQualitative = true;

					++currGroupIndex;
					currGroupLegendClassIndex = 0;
				}
				// Inner one of the group or non-group.
				else
				{
					++currGroupLegendClassIndex;
				}

				// Results are stored by the target's enum value, so a caller reads the entry for a
				// target at (int)target. Targets that are hidden, missing or of another renderer
				// type keep (-1, -1).
				groupLayerNames[(int)validRendererTargets[n]] = new(currGroupIndex, currGroupLegendClassIndex);
			}

			return groupLayerNames;
		}

		#endregion

		#region Symbol Preview Display

		public static SymbolizerViewModelBase CreateSymbolizerViewModel(
			ArcGIS.Core.CIM.NDSRendererTarget rendererTarget, string rendererType, NetworkDatasetLayer networkDatasetLayer)
		{
			// An empty or blank type gives a view model that shows no active symbolizer; an
			// unknown type name returns null.
			if (string.IsNullOrWhiteSpace(rendererType))
			{
				return new NetworkDatasetLayerNoActiveSymbolizerViewModel(rendererTarget, networkDatasetLayer);
			}

			// Currently only types CIMNetworkDatasetSimpleRenderer, CIMNetworkDatasetTrafficRenderer, and CIMRestrictionStatusRenderer are supported.

			if (string.Compare(rendererType, nameof(CIMNetworkDatasetSimpleRenderer)) == 0)
			{
				return new NetworkDatasetLayerSimpleSymbolizerViewModel<CIMNetworkDatasetSimpleRenderer>(
					rendererTarget, networkDatasetLayer);
			}
			if (string.Compare(rendererType, nameof(CIMNetworkDatasetTrafficRenderer)) == 0)
			{
				return new NetworkDatasetLayerTrafficSymbolizerViewModel<CIMNetworkDatasetTrafficRenderer>(
					rendererTarget, networkDatasetLayer);
			}
			if (string.Compare(rendererType, nameof(CIMRestrictionStatusRenderer)) == 0)
			{
				return new NetworkDatasetLayerRestrictionStatusSymbolizerViewModel<CIMRestrictionStatusRenderer>(
					rendererTarget, networkDatasetLayer);
			}

			return null;
		}

		internal sealed class RestrictionStatusToLocalizedNameConverter : IValueConverter
		{
			// Expecting source of System.Int32, with target of System.String.
			// (Also may be called with null value or target.)
			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
			{
				// No-op.
				if (!ConverterHelper.HasValue(value))
					return System.Windows.DependencyProperty.UnsetValue;

				// Values that cannot be converted to Int32 give UnsetValue so the binding falls
				// back instead of throwing.
				int numValue = 0;
				if (value is int)
				{
					int v = (int)value;
					numValue = v;
				}
				else
				{
					try
					{
						numValue = System.Convert.ToInt32(value, cultureInfo);
					}
					catch
					{
						return System.Windows.DependencyProperty.UnsetValue;
					}
				}

				// The cast does not check range; statuses without a case map to an empty label.
				RestrictionStatus rStatus = (RestrictionStatus)numValue;

				bool isVerbose = false;
				if (ConverterHelper.HasValue(parameter))
				{
					object validParam = null;

					// A multi-binding style object array uses only its first element as the
					// verbose flag.
					object[] p = parameter as object[];
					if (p != null)
					{
						validParam = p.FirstOrDefault();
					}
					else
					{
						validParam = parameter;
					}

					if (ConverterHelper.HasValue(validParam))
					{
						if (validParam is bool)
						{
							bool b = (bool)validParam;
							isVerbose = b;
						}
						else
						{
							try
							{
								isVerbose = System.Convert.ToBoolean(validParam, cultureInfo);
							}
							catch
							{
								// An unconvertible parameter quietly means not verbose rather than
								// failing the binding.
								isVerbose = false;
							}
						}
					}
				}

				// Return the appropriate localized text string.
				return RestrictionStatusToLocalizedName(rStatus, isVerbose);
			}

			// Should not be called.
			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
			{
				return ConverterHelper.ThrowConvertBackNotSupported(this);
			}

			public static string RestrictionStatusToLocalizedName(RestrictionStatus rs, bool isVerbose = false)
			{
				string fComp = rs switch
				{
					RestrictionStatus.Prohibited => NetworkDatasetLayerRendererRes.RestrictionStatusProhibited,
					RestrictionStatus.Invalid => NetworkDatasetLayerRendererRes.RestrictionStatusInvalid,
					RestrictionStatus.GeneralTraversable => NetworkDatasetLayerRendererRes.RestrictionStatusGeneralTraversable,
					RestrictionStatus.NeutralPreferenceLevelTraversable => NetworkDatasetLayerRendererRes.RestrictionStatusNeutralPreferenceLevelTraversable,
					RestrictionStatus.AvoidPreferenceLevelTraversable => NetworkDatasetLayerRendererRes.RestrictionStatusAvoidPreferenceLevelTraversable,
					RestrictionStatus.PreferPreferenceLevelTraversable => NetworkDatasetLayerRendererRes.RestrictionStatusPreferPreferenceLevelTraversable,
					RestrictionStatus.MixedPreferenceLevelTraversable => NetworkDatasetLayerRendererRes.RestrictionStatusMixedPreferenceLevelTraversable,
					_ => string.Empty
				};

				if (!isVerbose)
					return fComp;

				int numValue = rs.GetEnumAsInt();
				// Verbose form appends the numeric value, for example a label followed by " (2)"
				// for a status whose value is 2; the punctuation is adorned so the parentheses
				// stay right in right-to-left text.
				return StringUtility.AdornBidirectionalPunctuation($"{fComp} ({numValue})", false);
			}
		}

		internal static async Task<System.Windows.Media.Imaging.BitmapSource> CreateSymbolPatchBMPAsync(
			IInternalMappingModule mappingInternal, ColorManagementSettings colorSettings, string symbolXml)
		{
			// The patch size comes from the symbol itself; note the preview call below takes
			// height before width.
			var (SizeX, SizeY) = await mappingInternal.QuerySymbolPatchSizeAsync(
				symbolXml, false, Progressor.None);
			int symbolWidth = SizeX;
			int symbolHeight = SizeY;

			var activeMapView = mappingInternal.ActiveMapView;

			MapSymbolizer mapSymbolizer = (activeMapView?.Map as IInternalMap)?.MapSymbolizer;

			// With no active map view the handle stays 0 and null is returned instead of a bitmap.
			int patchHandle = 0;
			if (mapSymbolizer is not null)
			{
				// Generates a bitmap based on the symbol XML and size (wid/ht values).
				patchHandle = await mapSymbolizer.GenerateSymbolPreviewAsync(
					symbolXml, symbolHeight, symbolWidth, colorSettings, rotation: 0, progressor: Progressor.None);
			}

			// Convert to a WPF-compatible BitmapSource.
			// Do not destroy here, as this preview bitmap handle is retained in xml form in the
			// ND renderer and will be queried as needed from the Pages / Renderer / Symbolizer logic.

			return patchHandle != 0 ? BitmapUtil.CreateBitmapFromPatchHandle(
				patchHandle, allowDestroy: false, streaming: true, cache: true, forceSize: 40) : null;
		}

		#endregion

		#region Operation / Undo-Redo Support

		internal static async Task DoUpdateTravelModeContextAsync(
			NetworkDatasetLayer networkDatasetLayer, string replaceTravelModeCtxtXml, string operationLabel)
		{
			if (networkDatasetLayer is null)
				return;

			// These descendants of NetworkDatasetLayerSymbologyContentProvider do not need any special handling.
			var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(networkDatasetLayer);

			// Need to perform initialization because this function is potentially called independently of the coresponding XTensible page(s).
			var niNDSLayer = networkDatasetLayer as IInternalNetworkDatasetLayer;
			// The cast assumes every NetworkDatasetLayer implements the internal interface;
			// otherwise this line throws.
			await niNDSLayer.InitializeSymbologyOptions();

			var oldTravelModeCtxt = niNDSLayer.SymbologyTravelModeContext;
			string oldTravelModeCtxtXml = string.Empty;
			if (oldTravelModeCtxt is not null)
			{
				oldTravelModeCtxtXml = await Util.SerializeCIMObjectAsync(oldTravelModeCtxt);
			}

			// Verify that anything changed.

			// Special handling for possibilities of replacement with null:
			// May be null or may be << string.Empty >>.
			bool isRplNull = string.IsNullOrWhiteSpace(oldTravelModeCtxtXml);
			bool isReplacementNull = string.IsNullOrWhiteSpace(replaceTravelModeCtxtXml);
			// True when both sides agree on being absent or present, not only when both are
			// absent.
			bool isNull = isRplNull == isReplacementNull;

			bool isTravelModeCtxtDifferent = false;
			if (ndsSymbologyContentProvider != null)
			{
				// If both are null, then no renderer xml was replaced, because no editable content provider existed.
				// Else, if either is non-null, then check to see if they are the same.
				if (!(isNull && isReplacementNull))
				{
					// In test mode no operation is recorded, so the context is left unchanged
					// here.
					if (!FrameworkApplication.TestMode)
					{
						// If there is an editable content provider and either xml is null or their contents don't match,
						// then this is a renderer replacement operation that has to be stored for undo and for adding to the
						// operation stack for edit and save.
						if (!isNull || !replaceTravelModeCtxtXml.Equals(oldTravelModeCtxtXml, StringComparison.InvariantCulture))
						{
							isTravelModeCtxtDifferent = true;
						}
					}
				}
			}

			if (isTravelModeCtxtDifferent)
			{
				// The old item's label is the old context's short display name, while the new item
				// uses the caller's operation label.
				var oldTMCUpdateItem = new NDSLTravelModeUpdateItem()
				{
					Label = NetworkQueryUtils.QueryTravelModeContextDisplayName(oldTravelModeCtxt, verbose: false),
					Xml = oldTravelModeCtxtXml
				};
				var newTMCUpdateItem = new NDSLTravelModeUpdateItem()
				{
					Label = operationLabel,
					Xml = replaceTravelModeCtxtXml
				};
				await NetworkDatasetLayerSymbologyContentProvider.DoOperation(new NetworkDatasetLayerUpdateRendererTravelModeContextOperation(
					networkDatasetLayer, oldTMCUpdateItem, newTMCUpdateItem));
			}
		}

		#endregion  // Operation / Undo-Redo Support

		#region Operation / Undo-Redo Support

		// Called when the user hits the check-box labeled as "Classify restriction status renderers by preference level"
		// on the Renderers Page, in order to change the current value and undo/redo it.
		internal static async Task DoUpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevelAsync(
			NetworkDatasetLayer networkDatasetLayer, bool updatedToggleValue)
		{
			if (networkDatasetLayer is null)
				return;

			// This derivative does not need any special handling.
			var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(networkDatasetLayer);

			// Need to perform initialization because this function is potentially called independently of the coresponding XTensible page(s).
			var niNDSLayer = networkDatasetLayer as IInternalNetworkDatasetLayer;
			await niNDSLayer.InitializeSymbologyOptions();

			bool oldAreRSRenderersClassifiedByPreferenceLevel = niNDSLayer.AreRestrictionStatusRenderersClassifiedByPreferenceLevel;

			// Verify that anything changed.

			if (updatedToggleValue != oldAreRSRenderersClassifiedByPreferenceLevel)
			{
				await NetworkDatasetLayerSymbologyContentProvider.DoOperation(new NetworkDatasetLayerUpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevelOperation(
					networkDatasetLayer, updatedToggleValue));
			}
		}

		// Called when the user toggles between setting a simple renderer with simple legend type and setting a restriction-
		// status renderer with hierarchy-oriented legend pages.
		// Have to support this this way because the restriction status renderer was not designed to be run-time switchable
		// with the simple renderer and a page with RestrictionStatusToLocalizedNameConverter combox that then switches
		// renderer type is not the way to accomplish this.

		internal static async Task DoUpdateRendererTypeForTargetIndexAsync(
			NetworkDatasetLayer networkDatasetLayer, int rendererTargetIndex, string oldRendererType, string newRendererType)
		{
			if (networkDatasetLayer is null)
				return;

			// This doesn't really get replaced...it just shows a different UI.
			if (NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(networkDatasetLayer) is not null &&
				!FrameworkApplication.TestMode)
			{
				// Null types are stored as empty strings so undo and redo never restore a null
				// type name.
				var oldNDRTUpdateItem = new NDSLRendererTypeUpdateItem() { RendererType = oldRendererType ?? string.Empty };
				var newNDRTUpdateItem = new NDSLRendererTypeUpdateItem() { RendererType = newRendererType ?? string.Empty };
				await NetworkDatasetLayerSymbologyContentProvider.DoOperation(new NetworkDatasetLayerRendererTypeUpdateOperation(
					networkDatasetLayer, (ArcGIS.Core.CIM.NDSRendererTarget)rendererTargetIndex, oldNDRTUpdateItem, newNDRTUpdateItem));
			}
		}

		internal static async Task DoReplaceRendererForTargetIndexAsync(
			NetworkDatasetLayer networkDatasetLayer, int rendererTargetIndex, CIMNetworkDatasetRenderer replaceRenderer,
			string additionalMsg, List<string> oldSymbols, List<string> newSymbols)
		{
			if (networkDatasetLayer is null)
				return;

			// Ensure the renderers are initialized (null will be in their array-evaluating index positions).
			var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(networkDatasetLayer);

			// Need to perform initialization because this function is potentially called independently of the coresponding XTensible page(s).
			var niNDSLayer = networkDatasetLayer as IInternalNetworkDatasetLayer;
			// Renderers must be initialized before reading the array, or the index below may find
			// no array.
			await niNDSLayer.InitializeRenderers(ndsSymbologyContentProvider?.QueryNextRendererTypeNames());

			// Can't use networkDatasetLayer.Renderers because that doesn't get initialized in this scenario.
			var ndRenderers = niNDSLayer.Renderers;

			bool canDoOperation = ndsSymbologyContentProvider != null && !FrameworkApplication.TestMode;

			// rendererTargetIndex is not range-checked; it must be a valid index of the renderer
			// array.
			var existingRenderer = ndRenderers[rendererTargetIndex];
			string existingRendererXml = string.Empty;
			if (existingRenderer is not null)
			{
				existingRendererXml = await Util.SerializeCIMObjectAsync(existingRenderer);
			}

			string replaceRendererXml = string.Empty;
			if (replaceRenderer is not null)
			{
				replaceRendererXml = await Util.SerializeCIMObjectAsync(replaceRenderer);
			}

			if (canDoOperation)
			{
				// First save a reset location for undo, then create the operation over in the binder for this content provider.

				var oldSymbolizerUpdateItem = new NDSLSymbolizerUpdateItem(symbologyDockPaneViewModelType: null)
				{
					SymbolizerXML = existingRendererXml,
					SymbolsXML = oldSymbols?.ToList()
				};

				// The dock pane kind is taken from the active symbolizer and copied into both
				// items, so undo and redo reopen the same pane kind.
				oldSymbolizerUpdateItem.SymbologyDockPaneViewModelType = ndsSymbologyContentProvider.ActiveSymbolizer is SymbolizerAdvancedViewModel
				? "Advanced" : "Basic";

				var newSymbolizerUpdateItem = new NDSLSymbolizerUpdateItem(symbologyDockPaneViewModelType: null)
				{
					SymbolizerXML = replaceRendererXml,
					SymbolsXML = newSymbols?.ToList(),
					SymbologyDockPaneViewModelType = oldSymbolizerUpdateItem.SymbologyDockPaneViewModelType
				};

				await NetworkDatasetLayerSymbologyContentProvider.DoOperation(new NetworkDatasetLayerSymbolizerUpdateOperation(
					networkDatasetLayer, (ArcGIS.Core.CIM.NDSRendererTarget)rendererTargetIndex, additionalMsg, oldSymbolizerUpdateItem, newSymbolizerUpdateItem));
			}
		}

		internal static CIMNetworkDatasetRenderer[] SafeGetRenderers(this IInternalNetworkDatasetLayer internalNetworkDatasetLayer)
		{
			var ndRenderers = internalNetworkDatasetLayer?.Renderers;
			// Never returns null; the fallback has one null slot per defined target, matching the
			// indexing used elsewhere.
			ndRenderers ??= CreateEmptyRenderersArray();
			return ndRenderers;
		}

		private static CIMNetworkDatasetRenderer[] CreateEmptyRenderersArray()
		{
			return new CIMNetworkDatasetRenderer[Enum.GetValues<ArcGIS.Core.CIM.NDSRendererTarget>().Length];
		}

		#endregion  // Operation / Undo-Redo Support
	}
}
