/*
 * Root tree node for a geodatabase's relationships. It owns three fixed groups, masters,
 * aggregations and associations, at indexes 0, 1 and 2, and each group points back to this node.
 * The add methods skip objects already present, and collections are routed by their
 * CollectionType. Masters, Aggregations and Associations are cast views over those groups' lists.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class S57GdbRelationships : TreeViewItemBase
	{
		private ObservableCollection<RelationshipGroup> _relationshipGroups;
		/// <summary>
		/// These positions must match the order in which the constructor adds the groups;
		/// reordering either breaks every indexed lookup below.
		/// </summary>
		private const int eMastersIndex = 0;
		private const int eAggregationsIndex = 1;
		private const int eAssociationsIndex = 2;

		private string _connectionString = "";

		public S57GdbRelationships()
		{
			_relationshipGroups = new ObservableCollection<RelationshipGroup>();
			_relationshipGroups.Add(new MastersRelationshipGroup() { IsExpanded = true, ParentS57GdbRelationships = this });
			_relationshipGroups.Add(new AggregationsRelationshipGroup() { IsExpanded = true, ParentS57GdbRelationships = this });
			_relationshipGroups.Add(new AssociationsRelationshipGroup() { IsExpanded = true, ParentS57GdbRelationships = this });
		}

		public string ConnectionString
		{
			get { return _connectionString; }
			set
			{
				SetProperty(ref _connectionString, value);
			}
		}

		public ObservableCollection<RelationshipGroup> RelationshipGroups
		{
			get { return _relationshipGroups; }
			private set { }
		}

		public void AddMaster(S57Master master)
		{
			// Contains uses the objects' Equals, so adding the same master again changes nothing.
			if(!_relationshipGroups[eMastersIndex].Relationships.Contains(master))
			{
				_relationshipGroups[eMastersIndex].Relationships.Add(master);
			}
		}

		public void RemoveMaster(S57Master master)
		{
			_relationshipGroups[eMastersIndex].Relationships.Remove(master);
		}

		public void AddCollection(S57Collection collection)
		{
			// A collection typed eInvalid is not added to any group.
			if(collection.S57CollectionType == S57Collection.CollectionType.eAggregation)
			{
				if(!_relationshipGroups[eAggregationsIndex].Relationships.Contains(collection))
				{
					_relationshipGroups[eAggregationsIndex].Relationships.Add(collection);
				}
			}
			else if(collection.S57CollectionType == S57Collection.CollectionType.eAssociation)
			{
				if(!_relationshipGroups[eAssociationsIndex].Relationships.Contains(collection))
				{
					_relationshipGroups[eAssociationsIndex].Relationships.Add(collection);
				}
			}
		}

		/// <summary>
		/// Returns whether the collection was found and removed; an eInvalid collection always
		/// gives false.
		/// </summary>
		public bool RemoveCollection(S57Collection collection)
		{
			if(collection.S57CollectionType == S57Collection.CollectionType.eAggregation)
			{
				return _relationshipGroups[eAggregationsIndex].Relationships.Remove(collection);
			}
			else if(collection.S57CollectionType == S57Collection.CollectionType.eAssociation)
			{
				return _relationshipGroups[eAssociationsIndex].Relationships.Remove(collection);
			}
			return false;
		}

		public IEnumerable<S57Collection> Aggregations
		{
			// Cast runs at enumeration and throws if a member of the group is not an
			// S57Collection.
			get { return _relationshipGroups[eAggregationsIndex].Relationships.Cast<S57Collection>(); }
			private set { }
		}

		public IEnumerable<S57Collection> Associations
		{
			get { return _relationshipGroups[eAssociationsIndex].Relationships.Cast<S57Collection>(); }
			private set { }
		}

		public IEnumerable<S57Master> Masters
		{
			// Unlike the other views, this one finds the masters group by MemberType rather than
			// by index.
			get { return _relationshipGroups.Where(r => (r.MemberType == RelationshipGroup.GroupType.eMastersGroup)).FirstOrDefault().Relationships.Cast<S57Master>(); }
			private set { }
		}
	}
}
