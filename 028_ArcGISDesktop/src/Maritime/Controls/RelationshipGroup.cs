/*
 * Models the group nodes of a relationship tree. Each group has a display name, a group type and
 * an observable list of S57 objects, and may point back to the S57GdbRelationships that owns it.
 * The subclasses only preset name and type; for example, MastersRelationshipGroup is "Structures"
 * with eMastersGroup. S57GdbRelationships and S57Master create these groups and find them by
 * position, or by MemberType for masters.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class RelationshipGroup : TreeViewItemBase
	{
		/// <summary>
		/// A new group reports eUnknown (0) until a subclass constructor sets MemberType.
		/// </summary>
		public enum GroupType
		{
			eUnknown = 0,
			eMastersGroup,
			eCollectionsGroup,
			eSlavesGroup,
			eCandidateSlavesGroup,
			eAggregationsGroup,
			eAssociationsGroup
		};

		private string _groupName = "";
		public string GroupName
		{
			get { return _groupName; }
			set
			{
				SetProperty(ref _groupName, value);
			}
		}

		/// <summary>
		/// Created empty, never null, so owners can add members straight after construction.
		/// </summary>
		private ObservableCollection<S57ObjectBase> _relationships = new ObservableCollection<S57ObjectBase>();
		public ObservableCollection<S57ObjectBase> Relationships
		{
			get { return _relationships; }
			set { SetProperty(ref _relationships, value); }
		}

		private RelationshipGroup.GroupType _groupType;
		public RelationshipGroup.GroupType MemberType
		{
			get { return _groupType; }
			set
			{
				if(value == this._groupType)
					return;
				SetProperty(ref _groupType, value);
			}
		}


		/// <summary>
		/// S57GdbRelationships sets this on its three top-level groups. Groups built by S57Master
		/// leave it null.
		/// </summary>
		private S57GdbRelationships _parentS57GdbRelationships;
		public S57GdbRelationships ParentS57GdbRelationships
		{
			get => _parentS57GdbRelationships;
			set { SetProperty(ref _parentS57GdbRelationships, value); }
		}

	}

	internal class MastersRelationshipGroup : RelationshipGroup
	{
		public MastersRelationshipGroup() : base()
		{
			GroupName = "Structures";
			MemberType = GroupType.eMastersGroup;
		}
	}

	internal class SlavesRelationshipGroup : RelationshipGroup
	{
		public SlavesRelationshipGroup() : base()
		{
			GroupName = "Equipment";
			MemberType = GroupType.eSlavesGroup;
		}
	}

	internal class CandidateSlavesRelationshipGroup : RelationshipGroup
	{
		public CandidateSlavesRelationshipGroup() : base()
		{
			GroupName = "Candidate Equipment";
			MemberType = GroupType.eCandidateSlavesGroup;
		}
	}

	internal class AggregationsRelationshipGroup : RelationshipGroup
	{
		public AggregationsRelationshipGroup() : base()
		{
			GroupName = "Aggregations";
			MemberType = GroupType.eAggregationsGroup;
		}
	}

	internal class AssociationsRelationshipGroup : RelationshipGroup
	{
		public AssociationsRelationshipGroup() : base()
		{
			GroupName = "Associations";
			MemberType = GroupType.eAssociationsGroup;
		}
	}
}
