using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Maritime.Controls {

	// The members that the relationship manager's FREL pass, its adding to a collection and its
	// matching of selected equipment to structures read from the relationship tree's objects.

	internal partial class S57GdbRelationships {
		private string _datasetPath = "";
		private string _datasetName = "";
		private string _fullConnectionPath = "";
		private readonly Dictionary<string, Dictionary<string, Guid>> _masterGUIDs = new Dictionary<string, Dictionary<string, Guid>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>One root per workspace, named by its connection, the geodatabase path and the dataset that holds the S-57 classes.</summary>
		public S57GdbRelationships(string connectionString, string datasetPath, string datasetName, string fullConnectionPath) : this() {
			ConnectionString = connectionString;
			_datasetPath = datasetPath ?? "";
			_datasetName = datasetName ?? "";
			_fullConnectionPath = fullConnectionPath ?? "";
		}

		public string DatasetPath => _datasetPath;

		public string DatasetName => _datasetName;

		public string FullConnectionPath => _fullConnectionPath;

		/// <summary>
		/// Records the GUID of a related object under its class name, keyed by the object's name and,
		/// when given, its subtype name ("name subtype").
		/// </summary>
		public void UpdateMasterGUIDs(string className, string name, string subtypeName, Guid guid) {
			if (!_masterGUIDs.TryGetValue(className ?? "", out Dictionary<string, Guid> guids)) {
				guids = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
				_masterGUIDs[className ?? ""] = guids;
			}
			string key = String.IsNullOrEmpty(subtypeName) ? (name ?? "") : (name ?? "") + " " + subtypeName;
			guids[key] = guid;
		}

		/// <summary>As above, for a GUID read as text; text that is no GUID records nothing.</summary>
		public void UpdateMasterGUIDs(string className, string name, string subtypeName, string guid) {
			if (Guid.TryParse(guid, out Guid value))
				UpdateMasterGUIDs(className, name, subtypeName, value);
		}

		/// <summary>The GUIDs recorded under a class name, by object name.</summary>
		public IReadOnlyDictionary<string, Guid> GetMasterGUIDs(string className) =>
			_masterGUIDs.TryGetValue(className ?? "", out Dictionary<string, Guid> guids) ? guids : new Dictionary<string, Guid>();

		/// <summary>The geodatabase at the full connection path: a .sde file is a database connection, anything else a file geodatabase.</summary>
		internal Geodatabase OpenGeodatabase() {
			string path = String.IsNullOrEmpty(_fullConnectionPath) ? _datasetPath : _fullConnectionPath;
			if (String.IsNullOrEmpty(path))
				return null;
			if (path.EndsWith(".sde", StringComparison.OrdinalIgnoreCase))
				return new Geodatabase(new DatabaseConnectionFile(new Uri(path)));
			return new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(path)));
		}
	}

	internal partial class S57ObjectBase {
		private string _name = "";

		/// <summary>The object's class or relationship type name, as the tree shows it.</summary>
		public string Name {
			get => _name;
			set => SetProperty(ref _name, value);
		}

		/// <summary>The object's field values that the geometry tests read: its shape under "SHAPE".</summary>
		public Dictionary<string, object> gdbFields {
			get {
				var fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
				if (Geometry != null)
					fields["SHAPE"] = Geometry;
				return fields;
			}
		}
	}

	internal partial class S57RelationshipChild {
		private string _originClassName = "";
		private List<Feature> _selectedFeatureData;

		/// <summary>A member made from a new FREL row: its origin and destination class names, the row's OID and the related feature.</summary>
		public S57RelationshipChild(S57GdbRelationships parentS57GdbRelationships, string originClassName, string destClassName, long relationshipRowOID, Feature feature) {
			ParentS57GdbRelationships = parentS57GdbRelationships;
			_originClassName = originClassName ?? "";
			Name = destClassName ?? "";
			RelationshipRowOID = relationshipRowOID;
			if (feature != null) {
				_selectedFeatureData = new List<Feature> { feature };
				OID = feature.GetObjectID();
				GUID = feature.GetGlobalID();
				Geometry = feature.GetShape();
				TableName = feature.GetTable()?.GetName() ?? "";
			}
		}

		public string OriginClassName => _originClassName;

		/// <summary>
		/// The features this member stands for: the one it was made from, else its own feature read
		/// from its layer by OID.
		/// </summary>
		public IEnumerable<Feature> SelectedFeatureData {
			get {
				if (_selectedFeatureData != null)
					return _selectedFeatureData;
				var features = new List<Feature>();
				if (FeatureMapMember is FeatureLayer layer && OID >= 0) {
					using (RowCursor cursor = layer.GetTable()?.Search(new QueryFilter { ObjectIDs = new List<long> { OID } }, false)) {
						while (cursor != null && cursor.MoveNext()) {
							if (cursor.Current is Feature feature)
								features.Add(feature);
						}
					}
				}
				return features;
			}
			set => _selectedFeatureData = value?.ToList();
		}

		/// <summary>
		/// The paths by which this member's layer is related in its workspace: for each structure that
		/// lists a member of the same layer (as equipment or candidate), the connection string, the
		/// structure's GUID, the member's OID and its layer.
		/// </summary>
		public IEnumerable<Tuple<string, Guid, long, MapMember>> AllRelationshipFullPaths {
			get {
				S57GdbRelationships gdbRelationships = ParentS57GdbRelationships ?? Parent?.ParentS57GdbRelationships;
				if (gdbRelationships == null)
					yield break;
				foreach (S57Master master in gdbRelationships.Masters) {
					foreach (S57RelationshipChild child in master.Slaves.Concat(master.CandidateSlaves)) {
						if (child.FeatureMapMember == FeatureMapMember)
							yield return Tuple.Create(gdbRelationships.ConnectionString, master.GUID, child.OID, child.FeatureMapMember);
					}
				}
			}
		}
	}

	internal partial class S57Master {
		private string _objectClassName = "";
		private string _mapLayerName = "";
		private string _originSubtypeName = "";
		private string _relatedSubtypeName = "";

		/// <summary>A structure of a relationship type: the type's name, its class, the layer that shows it, and its subtype.</summary>
		public S57Master(string relationshipTypeName, string objectClassName, string mapLayerName, string subtypeName, int subtypeCode) : this() {
			Name = relationshipTypeName ?? "";
			_objectClassName = objectClassName ?? "";
			TableName = objectClassName ?? "";
			_mapLayerName = mapLayerName ?? "";
			_originSubtypeName = subtypeName ?? "";
			Subtype = subtypeName ?? "";
			FCSubtype = subtypeCode;
		}

		public string ObjectClassName => _objectClassName;

		public string MapLayerName => _mapLayerName;

		public string Origin_SubtypeName {
			get => _originSubtypeName;
			set => SetProperty(ref _originSubtypeName, value);
		}

		public string Related_SubtypeName {
			get => _relatedSubtypeName;
			set => SetProperty(ref _relatedSubtypeName, value);
		}

		/// <summary>The candidate equipment by OID (the first of each OID).</summary>
		public Dictionary<long, S57RelationshipChild> MapCandidateSlaves {
			get {
				var map = new Dictionary<long, S57RelationshipChild>();
				foreach (S57RelationshipChild candidate in CandidateSlaves)
					map.TryAdd(candidate.OID, candidate);
				return map;
			}
		}

		/// <summary>Whether the feature already stands in the workspace's relationship objects (by its GlobalID).</summary>
		public bool IsRelationshipPresent(Feature feature, Dictionary<Guid, S57ObjectBase> relationshipObjectLookup) {
			if (feature == null || relationshipObjectLookup == null)
				return false;
			return relationshipObjectLookup.ContainsKey(feature.GetGlobalID());
		}

		public void AddSlaves(IEnumerable<S57RelationshipChild> slaves) {
			foreach (S57RelationshipChild slave in slaves.ToList())
				AddSlave(slave);
		}

		/// <summary>
		/// Adds as equipment the features of the type's equipment class that the structure's shape
		/// intersects; each structure/equipment pair once (distinctSlavePairs), each shown feature
		/// recorded by its GUID and OID.
		/// </summary>
		public void AddSlavesFromSpatialFilter(featureID masterFeatureId, Geometry masterGeometry, S57GdbRelationships gdbRelationship,
																					 HashSet<Tuple<Guid, Guid>> distinctSlavePairs, Dictionary<Guid, Tuple<FeatureLayer, long>> mapFeaturesToDisplay,
																					 featureID slaveFeatureId, S57RelationshipTypeInfo relTypeInfo) {
			if (masterGeometry == null || relTypeInfo == null)
				return;
			GUID = masterFeatureId.s57GUID;
			OID = masterFeatureId.oid;
			Geometry = masterGeometry;
			ParentS57GdbRelationships = gdbRelationship;

			using (Table slaveTable = relTypeInfo.Slave_ObjectClassTable) {
				if (slaveTable == null)
					return;
				var filter = new SpatialQueryFilter { FilterGeometry = masterGeometry, SpatialRelationship = SpatialRelationship.Intersects };
				using (RowCursor cursor = slaveTable.Search(filter, false)) {
					while (cursor.MoveNext()) {
						if (!(cursor.Current is Feature slaveFeature))
							continue;
						slaveFeatureId.oid = slaveFeature.GetObjectID();
						slaveFeatureId.s57GUID = slaveFeature.GetGlobalID();
						if (!distinctSlavePairs.Add(Tuple.Create(masterFeatureId.s57GUID, (Guid)slaveFeatureId.s57GUID)))
							continue;
						var slave = new S57RelationshipChild(gdbRelationship, Name, relTypeInfo.Slave_ObjectClassName, -1, slaveFeature);
						AddSlave(slave);
						if (!mapFeaturesToDisplay.ContainsKey(slaveFeatureId.s57GUID))
							mapFeaturesToDisplay[slaveFeatureId.s57GUID] = Tuple.Create<FeatureLayer, long>(null, slaveFeatureId.oid);
					}
				}
			}
		}
	}

	internal partial class S57Collection {
		private readonly Dictionary<string, long> _rowsByConnection = new Dictionary<string, long>();

		public bool IsAssociation() => S57CollectionType == CollectionType.eAssociation;

		/// <summary>The collections table in the collection's workspace.</summary>
		public Table GetCollectionTable() => ParentS57GdbRelationships?.OpenGeodatabase()?.OpenDataset<Table>(TableName);

		/// <summary>The values of a row of this collection: its subtype, compilation scale and products.</summary>
		public Dictionary<string, object> GetRowDictionary() {
			var attributes = new Dictionary<string, object>();
			using (Table table = GetCollectionTable()) {
				string subtypeField = table?.GetDefinition().GetSubtypeField();
				if (!String.IsNullOrEmpty(subtypeField))
					attributes[subtypeField] = FCSubtype;
			}
			attributes["PLTS_COMP_SCALE"] = CompilationScale;
			attributes["NIS_PRODUCTS"] = NISProductType;
			return attributes;
		}

		/// <summary>Records the collection's row in another workspace (-1 while its OID is not known).</summary>
		public void AddRowToDictionary(long oid, string connectionString) {
			_rowsByConnection[connectionString ?? ""] = oid;
		}

		/// <summary>Whether the collection has a row in the workspace: its own, or one added to it.</summary>
		public bool ContainsConnectionString(string connectionString) =>
			_rowsByConnection.ContainsKey(connectionString ?? "") || (ParentS57GdbRelationships != null && ParentS57GdbRelationships.ConnectionString == connectionString);
	}

	/// <summary>A feature's OID and S-57 GUID, as the FREL pass fills them in.</summary>
	internal class featureID {
		public long oid = -1;
		public Guid s57GUID = Guid.Empty;
	}

	/// <summary>The structures of a workspace, looked up by GUID or name, and added to it.</summary>
	internal static class S57MasterEnumerableExtensions {
		public static bool TryGetValue(this IEnumerable<S57Master> masters, Guid guid, out S57Master master) {
			master = masters.FirstOrDefault(m => m.GUID == guid);
			return master != null;
		}

		public static bool TryGetValue(this IEnumerable<S57Master> masters, string name, out S57Master master) {
			master = masters.FirstOrDefault(m => String.Equals(m.Name, name, StringComparison.Ordinal));
			return master != null;
		}

		/// <summary>The sequence is a view of its workspace's structures group, so the structure goes into its workspace.</summary>
		public static void Add(this IEnumerable<S57Master> masters, S57Master master) {
			master.ParentS57GdbRelationships?.AddMaster(master);
		}

		extension(IEnumerable<S57RelationshipChild> children) {
			/// <summary>The number of equipment items.</summary>
			public int Count => Enumerable.Count(children);
		}
	}

	/// <summary>The names of the feature relationship (FREL) table and of the roles its rows give the related classes.</summary>
	internal static class RelationshipCollectionConstants {
		public const string s_strFeatureRelationshipTableName = Constants.FRELTable;
		public const string s_strOriginGUIDFieldName = Constants.FRELSrcUIDField;
		public const string s_strDestGUIDFieldName = Constants.FRELDestUIDField;
		public const string s_strMasterClassName = "Master";
		public const string s_strRelatedClassName = "Related";
		public const string s_strAssemblyClassName = "Assembly";
		public const string s_strPartClassName = "Part";

		/// <summary>
		/// A filter for the rows holding all the given values. Only fields of the table take part;
		/// values go in as GUIDs or numbers (text must read as a GUID, else nothing matches).
		/// </summary>
		public static QueryFilter GetQueryFilter(Dictionary<string, object> attributes, TableDefinition definition) {
			var clauses = new List<string>();
			foreach (KeyValuePair<string, object> attribute in attributes) {
				if (String.IsNullOrEmpty(attribute.Key) || definition.FindField(attribute.Key) < 0)
					continue;
				object value = attribute.Value;
				if (value is string text) {
					if (!Guid.TryParse(text, out Guid parsed))
						return new QueryFilter { WhereClause = "1 = 0" };
					value = parsed;
				}
				if (value == null)
					clauses.Add(attribute.Key + " IS NULL");
				else if (value is Guid guid)
					clauses.Add(attribute.Key + " = '" + guid.ToString("B").ToUpperInvariant() + "'");
				else if (value is IConvertible convertible && MaritimeUtilities.IsNumeric(value.GetType()))
					clauses.Add(attribute.Key + " = " + convertible.ToString(CultureInfo.InvariantCulture));
				else
					return new QueryFilter { WhereClause = "1 = 0" };
			}
			return new QueryFilter { WhereClause = String.Join(" AND ", clauses) };
		}
	}

	/// <summary>Rows of a standalone table or feature class read as relationship objects.</summary>
	internal static class StandaloneTableConversions {
		public static S57ObjectBase AsObject(Feature feature) {
			if (feature == null)
				return null;
			string className = feature.GetTable()?.GetName() ?? "";
			var obj = new S57ObjectBase {
				Name = className,
				TableName = className,
				OID = feature.GetObjectID(),
				GUID = feature.GetGlobalID(),
				Geometry = feature.GetShape()
			};
			int lnam = feature.FindField("LNAM");
			if (lnam >= 0)
				obj.LNAM = feature["LNAM"]?.ToString() ?? "";
			return obj;
		}
	}

	/// <summary>Which layers hold S-57 features.</summary>
	internal static class S57Definitions {
		/// <summary>A feature table of S-57 objects: among its fields stands the LNAM that names S-57 objects.</summary>
		public static bool IsS57Layer(ArcGIS.Core.CIM.CIMFeatureTable featureTable) {
			return featureTable?.FieldDescriptions != null
				&& featureTable.FieldDescriptions.Any(field => String.Equals(field?.FieldName, "LNAM", StringComparison.OrdinalIgnoreCase));
		}
	}
}
