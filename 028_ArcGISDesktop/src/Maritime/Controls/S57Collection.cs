/*
 * Represents an S57 collection whose members are relationship children. CollectionType decides
 * whether S57GdbRelationships files it under aggregations or associations; an eInvalid collection
 * goes under neither.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Maritime.Properties;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class S57Collection : S57ObjectBase
	{
		public enum CollectionType
		{
			eInvalid = 0,
			eAggregation,
			eAssociation
		};

		private CollectionType _collectionType;
		private ObservableCollection<S57RelationshipChild> _members = new ObservableCollection<S57RelationshipChild>();

		public S57Collection() : base()
		{
			// Each new collection reports this fixed table name until a caller changes TableName.
			TableName = "PLTS_COLLECTIONS";
		}

		public ObservableCollection<S57RelationshipChild> Members
		{
			get { return _members; }
			set { SetProperty(ref _members, value); }
		}

		public CollectionType S57CollectionType
		{
			get { return _collectionType; }
			set
			{
				SetProperty(ref _collectionType, value);
			}
		}
	}

}
