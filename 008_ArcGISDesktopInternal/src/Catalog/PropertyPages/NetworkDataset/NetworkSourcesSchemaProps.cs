/*
 * Builds the network source settings data for the property page and decides, for each candidate
 * class, whether it is an active source, must stay one, or may not become one. The
 * NetworkSourceSettingsSchemaProps constructor reads the current dataset properties from
 * NetworkDatasetSchemaPropertiesUpdateManager. It flattens the edge, junction, system junction and
 * turn sources into SourceModelArray and keeps the schemas in SourceSchemaArray. It then wraps
 * each schema in a NetworkSourceSchemaPackage. Each package constructor calls back into
 * QueryExistingOrCreateNewIfValidCandidateNetworkSourceModel, which reads both arrays and may
 * append a new model to SourceModelArray, so both arrays must be set before any package is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class NetworkSourceSchemaPackage
	{
		#region Properties 
		public NetworkSource SourceModel { get; }
		public NetworkSourceDirections SourceDirectionsModel { get; }
		public NDSourceSchema SourceSchema { get; }
		public GroupConnectivityNetworkSource GroupConnectivitySourceSchema { get; }
		internal NetworkSourceSettingsSchemaProps SchemaProps { get; }
		public bool IsActive { get; set; }
		public ClassUseAsNetworkSourceRequiredReasonEnum ClassUseAsNetworkSourceRequiredReason { get; set; }
		public ClassUseAsNetworkSourceProhibitedReasonEnumFlag ClassUseAsNetworkSourceProhibitedReasons { get; set; }
		#endregion


		internal NetworkSourceSchemaPackage(
			NDSourceSchema sourceSchema, NetworkSourceSettingsSchemaProps schemaProps)
		{
			this.SchemaProps = schemaProps;
			// The lookup fills every out value, and SourceModel stays null when any prohibited
			// reason is raised.
			schemaProps.QueryExistingOrCreateNewIfValidCandidateNetworkSourceModel(
				sourceSchema,
				out var networkSourceModel,
				out var alreadyExisted,
				out var classUseAsNetworkSourceRequiredReason,
				out var classUseAsNetworkSourceProhibitedReasons);
			this.SourceSchema = sourceSchema;
			this.SourceModel = networkSourceModel;
			this.SourceDirectionsModel = NetworkDirectionsSchemaProps.QuerySourceDirections(
				networkSourceModel, SourceDirectionsQueryType.ForceExists);
			// A class counts as active only when a matching model of the same element type was
			// already in SourceModelArray; a model created by this call starts inactive.
			this.IsActive = alreadyExisted;
			this.ClassUseAsNetworkSourceRequiredReason = classUseAsNetworkSourceRequiredReason;
			this.ClassUseAsNetworkSourceProhibitedReasons = classUseAsNetworkSourceProhibitedReasons;
			this.GroupConnectivitySourceSchema = GroupConnectivityNetworkSourceSchemaPackageManager.
					ConvertPropertySetToGroupConnectivitySourceSchema(networkSourceModel, schemaProps);
		}
	}

	
	internal class NetworkSourceSettingsSchemaPropsBase : DENetworkDatasetSchemaPropsBase
	{
		#region Properties

		internal NetworkVerticalConnectivityMode VerticalConnectivityMode { get; set; }

		internal NetworkSource[] SourceModelArray { get; set; }

		internal NDSourceSchema[] SourceSchemaArray { get; set; }

		#endregion


		internal NetworkSourceSettingsSchemaPropsBase(
						DENetworkDatasetSchemaPropsBase otherBase) : base(otherBase) { }

		/// <summary>
		/// Returns the position of the first schema whose element type matches exactly and whose
		/// table name matches ignoring case, or -1. A negative type, a blank name, or a null or
		/// empty array returns -1 before the loop.
		/// </summary>
		internal int FindSourceSchema(string searchNetworkSourceName,
									  esriNetworkElementType searchNetworkElementType)
		{
			if (searchNetworkElementType < 0 ||
				string.IsNullOrWhiteSpace(searchNetworkSourceName) ||
				this.SourceSchemaArray == null || this.SourceSchemaArray.Length == 0)
			{
				return -1;
			}
			int result = -1;

			var searchableRefArray = this.SourceSchemaArray;
			var index = -1;
			for (var i = 0; i < searchableRefArray.Length; i++)
			{
				// index advances in step with i, so the returned value is the array position.
				index++;
				var cursorItemSubject = searchableRefArray[i];
				if (searchNetworkElementType == (esriNetworkElementType)cursorItemSubject.NetworkElementType &&
					string.Equals(searchNetworkSourceName,
								  cursorItemSubject.TableName, 
								  StringComparison.OrdinalIgnoreCase))
				{
					result = index;
					break;
				}
			}
			return result;
		}
		
		internal int FindSourceSchema(NetworkSource searchNetworkSource)
		{
			if (searchNetworkSource == null)
			{
				return -1;
			}
			// Delegates with the model's Name and ElementType, so both must match a schema.
			return FindSourceSchema(searchNetworkSource.Name,
									searchNetworkSource.ElementType);
		}
		
		/// <summary>
		/// Matches on name alone, ignoring case, and returns the first hit. If two sources share a
		/// name, the one earlier in the constructor's order of edges, junctions, system junctions,
		/// then turns wins.
		/// </summary>
		internal int FindSourceModel(string searchNetworkSourceName)
		{
			if (string.IsNullOrWhiteSpace(searchNetworkSourceName))
			{
				return -1;
			}
			int result = -1;

			var searchableRefArray = this.SourceModelArray;
			var index = -1;
			for (var i = 0; i < searchableRefArray.Length; i++)
			{
				index++;
				var cursorItemSubject = searchableRefArray[i];
				if (string.Equals(searchNetworkSourceName,
								  cursorItemSubject.Name,
								  StringComparison.OrdinalIgnoreCase))
				{
					result = index;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Decides in a fixed order. Prohibited reasons gather as bit flags. An existing model is
		/// kept only if its element type matches. The stored schema is then checked for
		/// disqualifying traits. Required reasons are set for existing models. Otherwise a new
		/// model is created and appended, but only when no flag is set.
		/// </summary>
		internal void QueryExistingOrCreateNewIfValidCandidateNetworkSourceModel(
						NDSourceSchema sourceSchema,
						out NetworkSource networkSourceModel,
						out bool alreadyExisted, 
						out ClassUseAsNetworkSourceRequiredReasonEnum classUseAsNetworkSourceRequiredReason,
						out ClassUseAsNetworkSourceProhibitedReasonEnumFlag classUseAsNetworkSourceProhibitedReasons)
		{
			networkSourceModel = null;
			alreadyExisted = false;
			classUseAsNetworkSourceRequiredReason = 
					ClassUseAsNetworkSourceRequiredReasonEnum.None;
			classUseAsNetworkSourceProhibitedReasons = ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None;

			var networkSourceName = sourceSchema.TableName;
			var networkElementType = (esriNetworkElementType)sourceSchema.NetworkElementType;
			// A blank name sets PartialProperties, and the nonzero flags then skip the model
			// lookup below.
			if (string.IsNullOrWhiteSpace(networkSourceName))
			{
				classUseAsNetworkSourceProhibitedReasons |= 
						ClassUseAsNetworkSourceProhibitedReasonEnumFlag.PartialProperties;
			}

			var findingModelPos = -1;
			if (classUseAsNetworkSourceProhibitedReasons == 0)
			{
				findingModelPos = FindSourceModel(networkSourceName);
			}
			if (findingModelPos >= 0)
			{
				networkSourceModel = this.SourceModelArray[findingModelPos];

				// A same-named model of another element type is rejected and dropped. For example,
				// a junction schema named like an existing edge source gets UnsupportedElementType
				// and alreadyExisted false.
				if (networkElementType != networkSourceModel.ElementType)
				{
					classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedElementType;

					findingModelPos = -1;
					networkSourceModel = null;
				}
			}
			alreadyExisted = (networkSourceModel != null);
			// The lookup uses the props' own SourceSchemaArray. A name and type with no stored
			// schema is marked PartialProperties and skips the trait checks.
			int findingSchemaPos = FindSourceSchema(networkSourceName, networkElementType);
			if (findingSchemaPos < 0)
			{
				classUseAsNetworkSourceProhibitedReasons |=
						ClassUseAsNetworkSourceProhibitedReasonEnumFlag.PartialProperties;
			}
			else
			{
				// Replaces the passed schema with the stored one, so the checks below and the new
				// model's Name come from the stored entry.
				sourceSchema = this.SourceSchemaArray[findingSchemaPos];
				if (!string.IsNullOrWhiteSpace(sourceSchema.OtherControllerNetworkName))
				{
					classUseAsNetworkSourceProhibitedReasons |=
							ClassUseAsNetworkSourceProhibitedReasonEnumFlag.OtherControllerNetwork;
				}
				if (!SupportedElementTypes.Contains(networkElementType))
				{
					classUseAsNetworkSourceProhibitedReasons |=
							ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedElementType;
				}
				if (!sourceSchema.IsSimpleFeatureType)
				{
					classUseAsNetworkSourceProhibitedReasons |=
							ClassUseAsNetworkSourceProhibitedReasonEnumFlag.NotSimpleFeature;
				}
				if (!sourceSchema.IsSupportedZAwarenessStatus)
				{
					classUseAsNetworkSourceProhibitedReasons |=
							ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedZAwarenessStatus;
				}
				// In a shapefile-based network, any class other than a turn class that is not
				// already a source is barred from being added.
				if (IsShapefileBasedNetwork && !alreadyExisted &&
					networkElementType != esriNetworkElementType.esriNETTurn)
				{
					classUseAsNetworkSourceProhibitedReasons |=
							ClassUseAsNetworkSourceProhibitedReasonEnumFlag.NotClassOfExclusiveEdgeSource;
				}

				var stagedDirFNames = NetworkDatasetSchemaPropertiesUpdateManager.StagedDirectionsFeatureClassNames;
				// A class whose name appears, ignoring case, among the staged directions feature
				// class names is barred.
				if (stagedDirFNames != null && stagedDirFNames.Any() &&
					Array.FindIndex(stagedDirFNames, 
									n => networkSourceName?.Equals(n, StringComparison.OrdinalIgnoreCase) ?? false) >= 0)
				{
					classUseAsNetworkSourceProhibitedReasons |=
							ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UsedByDirectionsConfiguration;
				}
			}
			if (alreadyExisted)
			{
				// A system junction source is always required. An edge source is required only in
				// a shapefile-based network.
				if (networkSourceModel is SystemJunctionSource)
				{
					classUseAsNetworkSourceRequiredReason =
							ClassUseAsNetworkSourceRequiredReasonEnum.SystemJunctionSource;
				}
				else if (IsShapefileBasedNetwork && networkSourceModel is EdgeFeatureSource)
				{
					classUseAsNetworkSourceRequiredReason =
							ClassUseAsNetworkSourceRequiredReasonEnum.ExclusiveEdgeSource;
				}
			}
			else
			{
				// Only an edge, junction or turn type yields a new model, and any other type adds
				// UnsupportedElementType instead. New models carry ID and ClassID -1.
				if (!alreadyExisted && classUseAsNetworkSourceProhibitedReasons == 0)
				{
					switch (networkElementType)
					{
						case esriNetworkElementType.esriNETEdge:
							networkSourceModel = new EdgeFeatureSource { ID = -1 };
							break;
						case esriNetworkElementType.esriNETJunction:
							networkSourceModel = new JunctionFeatureSource { ID = -1 };
							break;
						case esriNetworkElementType.esriNETTurn:
							networkSourceModel = new TurnFeatureSource { ID = -1 };
							break;
						default:
							classUseAsNetworkSourceProhibitedReasons |=
								ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedElementType;
							break;
					}
					if (networkSourceModel != null)
					{
						networkSourceModel.Name = sourceSchema.TableName;
						networkSourceModel.ElementType = networkElementType;
						networkSourceModel.ID = -1;
						networkSourceModel.ClassID = -1;
						networkSourceModel.NetworkSourceDirections = null;
						networkSourceModel.Properties = null;
						switch (networkSourceModel)
						{
							case EdgeFeatureSource edge:
								// Edge and junction models get an empty connectivity property set,
								// while turn models get none.
								edge.Connectivity = new PropertySet { PropertyArray = new PropertySetProperty[0]};
								break;
							case JunctionFeatureSource junction:
								junction.Connectivity = new PropertySet { PropertyArray = new PropertySetProperty[0] };
								break;
						}

						// Appending makes the new model visible to later FindSourceModel calls on
						// this instance.
						var srcModelList = this.SourceModelArray.ToList();
						srcModelList.Add(networkSourceModel);
						this.SourceModelArray = srcModelList.ToArray();
					}
				}
			}
		}
	}
	
	internal sealed class NetworkSourceSettingsSchemaProps : NetworkSourceSettingsSchemaPropsBase
	{
		#region Properties
		/// <summary>
		/// Highest group position in use among the active packages' group connectivity settings,
		/// after ValidateGroupPos.
		/// </summary>
		internal int MaxUsedGroupPos { get; set; }
		internal NetworkSourceSchemaPackage[] SourceSchemaPackageArray { get; set; }
		#endregion


		internal NetworkSourceSettingsSchemaProps(
						DENetworkDatasetSchemaPropsBase otherBase) : base(otherBase)
		{
			var otherNdProp = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps;
			// When DENDS is null, the mode stays None and every source list below is empty.
			var otherDends = otherNdProp.DENDS;

			var verticalConnectivityMode = NetworkVerticalConnectivityMode.None;
			if (otherDends != null)
			{
				verticalConnectivityMode = (NetworkVerticalConnectivityMode)otherDends.NetworkElevationModel;
			}

			var edges = otherDends?.EdgeFeatureSources?.Cast<NetworkSource>().ToArray() ?? 
						new NetworkSource[0];
			var junctions = otherDends?.JunctionFeatureSources?.Cast<NetworkSource>().ToArray() ?? 
						new NetworkSource[0];
			var systemJunctions = otherDends?.SystemJunctionSources?.Cast<NetworkSource>().ToArray() ?? 
						new NetworkSource[0];
			var turns = otherDends?.TurnFeatureSources?.Cast<NetworkSource>().ToArray() ?? 
						new NetworkSource[0];

			// This concatenation order fixes the search order of FindSourceModel.
			var tempModelList = new List<NetworkSource>();
			tempModelList.AddRange(edges);
			tempModelList.AddRange(junctions);
			tempModelList.AddRange(systemJunctions);
			tempModelList.AddRange(turns);
			var tempModelArray = tempModelList.ToArray();

			this.VerticalConnectivityMode = verticalConnectivityMode;
			this.SourceModelArray = tempModelArray;

			var sourceSchemas = otherNdProp.NDSourceSchemas;
			// Schemas with a negative element type are dropped here, so FindSourceSchema never
			// sees them.
			var tempSchemaArray = sourceSchemas?.Where(s => s.NetworkElementType >= 0).ToArray() ?? 
								  new NDSourceSchema[0];
			this.SourceSchemaArray = tempSchemaArray;

			// ToList runs every package constructor now, and some may append to SourceModelArray,
			// before MaxUsedGroupPos is computed from the active packages.
			var tempSsPackages = this.SourceSchemaArray.Select(this.Func_creSourceSchemaPkg).ToList();
			var maxUsedGroupPos = GroupConnectivityNetworkSourceViewModel.ValidateGroupPos(
				GroupConnectivityNetworkSource.
					GetSourcesMaxUsedGroupPos(
						tempSsPackages.
							Where(pkg => pkg.IsActive).ToArray().
							Where(package => package.GroupConnectivitySourceSchema != null).
							Select(package => package.GroupConnectivitySourceSchema).ToArray()));

			this.MaxUsedGroupPos = maxUsedGroupPos;
			this.SourceSchemaPackageArray = tempSsPackages.ToArray();

		}

		/// <summary>
		/// Matches on the package schema's TableName alone, ignoring case, and returns the first
		/// position or -1.
		/// </summary>
		internal int FindSourceSchemaPackage(string searchNetworkSourceName)
		{
			if (string.IsNullOrWhiteSpace(searchNetworkSourceName))
			{
				return -1;
			}
			int result = -1;

			var searchableRefArray = this.SourceSchemaPackageArray;
			var index = -1;
			for (var i = 0; i < searchableRefArray.Length; i++)
			{
				index++;
				var cursorItemSubject = searchableRefArray[i];
				if (string.Equals(cursorItemSubject.SourceSchema.TableName,
								  searchNetworkSourceName,
								  StringComparison.OrdinalIgnoreCase))
				{
					result = index;
					break;
				}
			}
			return result;
		}

		private NetworkSourceSchemaPackage Func_creSourceSchemaPkg(NDSourceSchema sourceSchema)
		{
			return new NetworkSourceSchemaPackage(sourceSchema, this);
		}
	}
}
