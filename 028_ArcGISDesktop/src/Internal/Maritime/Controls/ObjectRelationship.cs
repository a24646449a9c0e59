/*
 * Holds the tree model for a relationship window. A root node keeps up to three groups
 * (structures, aggregations, associations), and each group's Relationships collection holds S57
 * objects. A master object keeps its own two groups: equipment and candidate equipment. Every add
 * and remove call finds its group by concrete type with OfType().FirstOrDefault(), so once a
 * Disable method has removed a group, later calls for that group throw. Expanding a master starts
 * an asynchronous filter that drops candidates whose compilation scale or geometry does not fit
 * the master.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.Internal.Maritime.Controls.RelationshipGroup;

namespace ArcGIS.Desktop.Internal.Maritime.Controls {

	// Root of the treeview in the relationship window
	internal partial class S57GdbRelationships : TreeViewItemBase {

		/// <summary>
		/// The constructor fills this in the order masters, aggregations, associations; the Disable
		/// methods can only shrink it.
		/// </summary>
		private ObservableCollection<RelationshipGroup> _relationshipGroups;
		private string _connectionString = "";
		public S57GdbRelationships() {
			_relationshipGroups = new ObservableCollection<RelationshipGroup>();
			// Each root group starts expanded and gets a back reference to this root.
			_relationshipGroups.Add(new MastersRelationshipGroup() { IsExpanded = true, ParentS57GdbRelationships = this });
			_relationshipGroups.Add(new AggregationsRelationshipGroup() { IsExpanded = true, ParentS57GdbRelationships = this });
			_relationshipGroups.Add(new AssociationsRelationshipGroup() { IsExpanded = true, ParentS57GdbRelationships =this });
		}
		public string ConnectionString {
			get => _connectionString;
			set => SetProperty(ref _connectionString, value);
		}

		/// <summary>
		/// The setter does nothing, so the collection instance is fixed and only its contents
		/// change.
		/// </summary>
		public ObservableCollection<RelationshipGroup> RelationshipGroups {
			get => _relationshipGroups;
			private set { }
		}

		//
		// Remove collections based on workspace type
		//
		public void DisableMasterSlave() {
			// Removes only the first group of this type; if it is already gone, the call does
			// nothing.
			var masters = RelationshipGroups.OfType<MastersRelationshipGroup>().FirstOrDefault();
			if (masters != null)
				RelationshipGroups.Remove(masters);
		}

		public void DisableAggregations() {
			var members = RelationshipGroups.OfType<AggregationsRelationshipGroup>().FirstOrDefault();
			if (members != null)
				RelationshipGroups.Remove(members);
		}

		public void DisableAssociations() {
			var members = RelationshipGroups.OfType<AssociationsRelationshipGroup>().FirstOrDefault();
			if (members != null)
				RelationshipGroups.Remove(members);
		}

		//
		//  Add/remove from the collections
		//
		public void AddMaster(S57Master master) {
			// Throws if the structures group was removed; the Contains check keeps the same entry
			// from being added twice.
			var structs = _relationshipGroups.OfType<MastersRelationshipGroup>().FirstOrDefault();
			if (structs == null)
				throw new InvalidOperationException("Add structure called on a workspace that doesn't support structure/equipment relationships.");

			if (!structs.Relationships.Contains(master))
				structs.Relationships.Add(master);
		}

		public void RemoveMaster(S57Master master) {
			var structs = _relationshipGroups.OfType<MastersRelationshipGroup>().FirstOrDefault();
			if (structs == null)
				throw new InvalidOperationException("Remove structure called on a workspace that doesn't support structure/equipment relationships.");

			// Removing a master that is not in the group returns quietly.
			structs.Relationships.Remove(master);
		}

		public void AddCollection(S57Collection collection) {
			// A collection whose type is eInvalid matches neither branch and is silently ignored.
			if (collection.S57CollectionType == S57Collection.CollectionType.eAggregation) {
				var structs = _relationshipGroups.OfType<AggregationsRelationshipGroup>().FirstOrDefault();
				if (structs == null)
					throw new InvalidOperationException("Add aggregation called on a workspace that doesn't support aggregations.");

				if (!structs.Relationships.Contains(collection))
					structs.Relationships.Add(collection);
			} else if (collection.S57CollectionType == S57Collection.CollectionType.eAssociation) {
				var structs = _relationshipGroups.OfType<AssociationsRelationshipGroup>().FirstOrDefault();
				if (structs == null)
					throw new InvalidOperationException("Add association called on a workspace that doesn't support associations.");

				if (!structs.Relationships.Contains(collection))
					structs.Relationships.Add(collection);
			}
		}

		/// <summary>
		/// Returns true only when the collection was found and removed; eInvalid returns false,
		/// while a missing group throws.
		/// </summary>
		public bool RemoveCollection(S57Collection collection) {
			if (collection.S57CollectionType == S57Collection.CollectionType.eAggregation) {
				var structs = _relationshipGroups.OfType<AggregationsRelationshipGroup>().FirstOrDefault();
				if (structs == null)
					throw new InvalidOperationException("Remove aggregation called on a workspace that doesn't support aggregations.");

				return structs.Relationships.Remove(collection);
			} else if (collection.S57CollectionType == S57Collection.CollectionType.eAssociation) {
				var structs = _relationshipGroups.OfType<AssociationsRelationshipGroup>().FirstOrDefault();
				if (structs == null)
					throw new InvalidOperationException("Remove association called on a workspace that doesn't support associations.");

				return structs.Relationships.Remove(collection);
			} else
				return false;
		}

		public IEnumerable<S57Collection> Aggregations {
			// The null-conditional chain yields an empty sequence once the group has been removed;
			// Cast is deferred, so enumeration reads the live collection and throws if an entry is
			// not an S57Collection.
			get => _relationshipGroups.OfType<AggregationsRelationshipGroup>().FirstOrDefault()?.Relationships?.Cast<S57Collection>() ?? Enumerable.Empty<S57Collection>();
			private set { }
		}

		public IEnumerable<S57Collection> Associations {
			get => _relationshipGroups.OfType<AssociationsRelationshipGroup>().FirstOrDefault()?.Relationships?.Cast<S57Collection>() ?? Enumerable.Empty<S57Collection>();
			private set { }
		}

		public IEnumerable<S57Master> Masters {
			// Same pattern as Aggregations, but the entries must be S57Master.
			get => _relationshipGroups.OfType<MastersRelationshipGroup>().FirstOrDefault()?.Relationships?.Cast<S57Master>() ?? Enumerable.Empty<S57Master>();
			private set { }
		}
	}

	// Displayed as a collection of tree nodes in the treeview
	internal class RelationshipGroup : TreeViewItemBase {
		public enum GroupType {
			eUnknown,
			eMastersGroup,
			eSlavesGroup,
			eCandidateSlavesGroup,
			eAggregationsGroup,
			eAssociationsGroup
		}

		private string _groupName = "";
		private GroupType _groupType;
		private ObservableCollection<S57ObjectBase> _relationships = new ObservableCollection<S57ObjectBase>();
		private S57GdbRelationships _parentS57GdbRelationships;
		public string GroupName {
			get => _groupName;
			set => SetProperty(ref _groupName, value);
		}

		/// <summary>
		/// The setter can swap in a new collection, and code holding the old reference keeps the
		/// old contents.
		/// </summary>
		public ObservableCollection<S57ObjectBase> Relationships {
			get => _relationships;
			set => SetProperty(ref _relationships, value);
		}

		public GroupType MemberType {
			get => _groupType;
			set {
				if (value == _groupType) return;
				SetProperty(ref _groupType, value);
			}
		}

		/// <summary>
		/// Set for the root groups by the S57GdbRelationships constructor; the equipment groups a
		/// master creates leave it null.
		/// </summary>
		public S57GdbRelationships ParentS57GdbRelationships {
			get => _parentS57GdbRelationships;
			set => SetProperty(ref _parentS57GdbRelationships, value);
		}
	}

	internal class MastersRelationshipGroup : RelationshipGroup {
		public MastersRelationshipGroup() {
			GroupName = "Structures";
			MemberType = GroupType.eMastersGroup;
		}
	}
	internal class SlavesRelationshipGroup : RelationshipGroup {
		public SlavesRelationshipGroup() {
			GroupName = "Equipment";
			MemberType = GroupType.eSlavesGroup;
		}
	}

	internal class CandidateSlavesRelationshipGroup : RelationshipGroup {
		public CandidateSlavesRelationshipGroup() {
			GroupName = "Candidate Equipment";
			MemberType = GroupType.eCandidateSlavesGroup;
		}
	}
	internal class AggregationsRelationshipGroup : RelationshipGroup {
		public AggregationsRelationshipGroup() {
			GroupName = "Aggregations";
			MemberType = GroupType.eAggregationsGroup;
		}
	}
	internal class AssociationsRelationshipGroup : RelationshipGroup {
		public AssociationsRelationshipGroup() {
			GroupName = "Associations";
			MemberType = GroupType.eAssociationsGroup;
		}
	}
	// Object that can have relationships
	internal partial class S57ObjectBase : TreeViewItemBase {
		private string _LNAM = "";
		private string _tableName = "";
		private Geometry _geometry;
		private string _subtype = "";
	
		/// <summary>
		/// Starts at -1 and is copied unchanged by the copy constructor.
		/// </summary>
		private int _FCSubtype = -1;
		private uint _compilationScale;
		private bool _isConflate;
		private uint _NISProductType = 1;

		private MapMember _featureMapMember;
		private Guid _guid = Guid.Empty;
		private long _oid = -1;
		private bool _allowedSlave;

		private S57GdbRelationships _parentS57GdbRelationships;
		

		public S57ObjectBase() { }

		/// <summary>
		/// Copies field by field and shares the Geometry and MapMember references; _allowedSlave is
		/// not copied, so a copy starts with AllowedSlave false.
		/// </summary>
		public S57ObjectBase(S57ObjectBase other) {
			_LNAM = other._LNAM;
			_tableName = other._tableName;

			_geometry = other._geometry;
			_subtype = other._subtype;
			_FCSubtype = other._FCSubtype;
			_compilationScale = other._compilationScale;
			_isConflate = other._isConflate;
			_NISProductType = other._NISProductType;

			_featureMapMember = other._featureMapMember;
			_guid = other._guid;
			_oid = other._oid;
			
			_parentS57GdbRelationships = other._parentS57GdbRelationships;
		}

		public string LNAM {
			get => _LNAM;
			set => SetProperty(ref _LNAM, value);
		}

		public string TableName {
			get => _tableName;
			set => SetProperty(ref _tableName, value);
		}

		public Geometry Geometry {
			get { return _geometry; }
			set { SetProperty(ref _geometry, value); }
		}
		public string Subtype {
			get { return _subtype; }
			set { SetProperty(ref _subtype, value); }
		}

		public int FCSubtype {
			get { return _FCSubtype; }
			set { SetProperty(ref _FCSubtype, value); }
		}

		public uint CompilationScale {
			get { return _compilationScale; }
			set { SetProperty(ref _compilationScale, value); }
		}

		public bool IsConflate {
			get { return _isConflate; }
			set { SetProperty(ref _isConflate, value); }
		}

		public uint NISProductType {
			get => _NISProductType;
			set => SetProperty(ref _NISProductType, value);
		}

		public MapMember FeatureMapMember {
			get => _featureMapMember;
			set => SetProperty(ref _featureMapMember, value);
		}

		public Guid GUID {
			get => _guid;
			set => SetProperty(ref _guid, value);
		}

		public long OID {
			get => _oid;
			set => SetProperty(ref _oid, value);
		}

		public bool AllowedSlave {
			get => _allowedSlave;
			set => SetProperty(ref _allowedSlave, value);
		}

		public S57GdbRelationships ParentS57GdbRelationships {
			get => _parentS57GdbRelationships;
			set => SetProperty(ref _parentS57GdbRelationships, value);
		}
	}

	// Object that can be a member of an aggregation/association
	internal partial class S57RelationshipChild : S57ObjectBase {

		private bool _hasRelationship;
		private S57ObjectBase _parent;
		/// <summary>
		/// -1 means no relationship row; the setter derives HasRelationship from it.
		/// </summary>
		private long _relationshipRowOID = -1;
		public S57RelationshipChild() { }

		/// <summary>
		/// Copies the row OID and parent fields directly, so HasRelationship is not derived and
		/// stays false in the copy.
		/// </summary>
		public S57RelationshipChild(S57RelationshipChild other) : base(other) {
			_relationshipRowOID = other._relationshipRowOID;
			_parent = other._parent;
		}

		/// <summary>
		/// Built from a plain object, so the row OID stays -1 and Parent stays null.
		/// </summary>
		public S57RelationshipChild(S57ObjectBase other) : base(other) { }

		public long RelationshipRowOID {
			get => _relationshipRowOID;
			set {
				// HasRelationship is recomputed only when the value actually changed. For example,
				// setting 42 gives true and setting -1 afterwards gives false, but setting -1 when
				// it is already -1 leaves HasRelationship as it was.
				if (SetProperty(ref _relationshipRowOID, value)) { 
					HasRelationship = _relationshipRowOID >= 0; 
				}
			}
		}

		public bool HasRelationship {
			get => _hasRelationship;
			set => SetProperty(ref _hasRelationship, value);
		}

		public S57ObjectBase Parent {
			get => _parent;
			set => SetProperty(ref _parent, value);
		}
	}

	internal partial class S57Master : S57ObjectBase {
		private ObservableCollection<RelationshipGroup> _slavesAndCandidates;

		/// <summary>
		/// Indexes into _slavesAndCandidates; they match the order the constructor adds the two
		/// groups, and every slave and candidate accessor depends on that order.
		/// </summary>
		private const int eSlavesIndex = 0;
#pragma warning disable IDE1006
		private const int eCandidatesIndex = 1;
#pragma warning restore IDE1006

		public ObservableCollection<RelationshipGroup> SlavesAndCandidates {
			get => _slavesAndCandidates; 
			set => SetProperty(ref _slavesAndCandidates, value); 
		}

		public S57Master() {
			_slavesAndCandidates = new ObservableCollection<RelationshipGroup>();
			_slavesAndCandidates.Add(new SlavesRelationshipGroup());
			_slavesAndCandidates.Add(new CandidateSlavesRelationshipGroup());
		}
		public IEnumerable<S57RelationshipChild> Slaves {
			// Deferred Cast over the live group, so callers see later changes and an entry of
			// another type throws on enumeration.
			get => _slavesAndCandidates[eSlavesIndex].Relationships.Cast<S57RelationshipChild>();
			private set {}
		}

		public IEnumerable<S57RelationshipChild> CandidateSlaves {
			get => _slavesAndCandidates[eCandidatesIndex].Relationships.Cast<S57RelationshipChild>(); 
			private set {}
		}

		/// <summary>
		/// Moves the child out of the candidates and makes this master its Parent; if it is already
		/// a slave, nothing changes, Parent included.
		/// </summary>
		public void AddSlave(S57RelationshipChild slave) {
			if (!_slavesAndCandidates[eSlavesIndex].Relationships.Contains(slave)) {
				_slavesAndCandidates[eCandidatesIndex].Relationships.Remove(slave);
				_slavesAndCandidates[eSlavesIndex].Relationships.Add(slave);
				slave.Parent = this;
			}
		}

		public void RemoveSlave(S57RelationshipChild slave) {
			// Only a successful removal resets Parent and the row OID, and resetting the row OID
			// also clears HasRelationship through its setter.
			if (_slavesAndCandidates[eSlavesIndex].Relationships.Remove(slave)) { 
				slave.Parent = null;
				slave.RelationshipRowOID = -1;
			}

		}

		public void ClearSlaves() {
			// Despite its name, this is the live slave collection; each entry is expected to be an
			// S57RelationshipChild, because the as cast is dereferenced.
			var OIDs = _slavesAndCandidates[eSlavesIndex].Relationships;
			foreach (var item in OIDs) {
				var child = item as S57RelationshipChild;
				child.Parent = null;
				child.RelationshipRowOID = -1;
			}
			// Cleared only after the loop, because changing the collection inside the foreach
			// would throw.
			OIDs.Clear();
		}

		public void AddCandidateSlave(S57RelationshipChild candidate) {
			// Unlike AddSlave, there is no duplicate check, so the same candidate can be listed
			// twice.
			_slavesAndCandidates[eCandidatesIndex].Relationships.Add(candidate);
		}

		public void RemoveCandidateSlave(S57RelationshipChild candidate) {
			_slavesAndCandidates[eCandidatesIndex].Relationships.Remove(candidate);
		}

		public override bool IsExpanded {
			get => _isExpanded;
			set {
				if (value) {
					// Runs on every set to true, even if the node is already expanded; it is not
					// awaited, and faults are only written to debug output.
					FilterCandidateSlavesAsync().ContinueWith(t => System.Diagnostics.Debug.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
				}
				
				SetProperty(ref _isExpanded, value);
			}
		}

		/// <summary>
		/// Removes the candidates that fail the scale or geometry test, then reassigns the groups
		/// collection.
		/// </summary>
		public async Task FilterCandidateSlavesAsync() {
			var listInvalidCandidateSlaves = new List<S57RelationshipChild>();

			// Snapshots the candidates so the queued loop does not enumerate the live collection.
			var candidateSlaves = CandidateSlaves.ToList();
			await QueuedTask.Run(async () => {
				var compilationScale = await S57CompilationScale.GetInstanceAsync();	
				foreach (var candidate in candidateSlaves) {
					// If AreSameScaleBand reports different bands, a candidate survives the scale
					// test only when it is conflated with a smaller scale than the master, or the
					// master is conflated with a smaller scale than the candidate. For example,
					// master 22000 and candidate 90000, neither conflated: every clause is true,
					// so the candidate is dropped. A conflated candidate at 12000 makes the second
					// clause false, so it goes on to the geometry test.
					if (!compilationScale.AreSameScaleBand(candidate.CompilationScale, CompilationScale) && (!candidate.IsConflate || candidate.CompilationScale >= CompilationScale) && (!IsConflate || CompilationScale >= candidate.CompilationScale)) {
						listInvalidCandidateSlaves.Add(candidate);
					} else {
						// Candidates that pass the scale test are still dropped if they have no
						// geometry or do not intersect the master's geometry.
						if (candidate.Geometry == null)
							listInvalidCandidateSlaves.Add(candidate);
						else if (!GeometryEngine.Instance.Intersects(Geometry, candidate.Geometry)) {
							listInvalidCandidateSlaves.Add(candidate);
						}
					}

				}
			});

			// Removal happens after the queued work returns, so the queued task never modifies the
			// collection.
			foreach (var candidate in listInvalidCandidateSlaves) {
				RemoveCandidateSlave(candidate);
			}

			// Builds a new collection from the same groups and assigns it through the setter,
			// which therefore sees a different instance.
			SlavesAndCandidates = new ObservableCollection<RelationshipGroup>(_slavesAndCandidates.Distinct());
		}
	}

	// collection
	internal partial class S57Collection : S57ObjectBase {
		public enum CollectionType {
			eInvalid,
			eAggregation,
			eAssociation
		}

		/// <summary>
		/// Defaults to eInvalid, the first enum member, so AddCollection ignores a new collection
		/// until its type is set.
		/// </summary>
		private CollectionType _collectionType;
		private ObservableCollection<S57RelationshipChild> _members = new ObservableCollection<S57RelationshipChild>();

		public S57Collection() {
			// Every collection starts with this fixed table name.
			TableName = "PLTS_COLLECTIONS";
		}

		public ObservableCollection<S57RelationshipChild> Members {
			get => _members;
			set => SetProperty(ref _members, value);
		}

		public CollectionType S57CollectionType {
			get => _collectionType;
			set => SetProperty(ref _collectionType, value);
		}
	}
}
