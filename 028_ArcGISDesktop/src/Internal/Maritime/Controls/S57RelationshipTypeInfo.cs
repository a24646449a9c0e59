using System;
using System.Collections.Generic;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls {

	/// <summary>
	/// One structure/equipment relationship type of the user's preferences: the workspace it lives
	/// in, its structure class (and subtype) and its equipment class.
	/// </summary>
	internal class S57RelationshipTypeInfo {
		public string RelationshipTypeName { get; set; } = "";

		/// <summary>The workspace's key in the relationship tree.</summary>
		public string ConnectionString { get; set; } = "";

		public string DatasetPath { get; set; } = "";

		public string DatasetName { get; set; } = "";

		public string FullConnectionPath { get; set; } = "";

		public Datastore Workspace { get; set; }

		public long Master_ObjectClassID { get; set; } = -1;

		public string Master_ObjectClassName { get; set; } = "";

		public string Master_ObjectClassSubtypeName { get; set; } = "";

		/// <summary>The structure's subtype code; negative when any subtype will do.</summary>
		public int Master_ObjectClassSubtypeCode { get; set; } = -1;

		public string Slave_ObjectClassName { get; set; } = "";

		private Geodatabase Geodatabase => Workspace as Geodatabase;

		/// <summary>The structure class, opened from the workspace.</summary>
		public Table Master_ObjectClassTable => OpenTable(Master_ObjectClassName);

		/// <summary>The equipment class, opened from the workspace.</summary>
		public Table Slave_ObjectClassTable => OpenTable(Slave_ObjectClassName);

		private Table OpenTable(string name) {
			if (Geodatabase == null || String.IsNullOrEmpty(name))
				return null;
			return Geodatabase.OpenDataset<Table>(name);
		}

		/// <summary>The structures of this type: the rows of its subtype when it names one (the subtype code is a number).</summary>
		public QueryFilter GetRestrictiveFRELQueryFilter() {
			var filter = new QueryFilter();
			if (Master_ObjectClassSubtypeCode < 0)
				return filter;
			using (Table table = Master_ObjectClassTable) {
				string subtypeField = table?.GetDefinition().GetSubtypeField();
				if (!String.IsNullOrEmpty(subtypeField))
					filter.WhereClause = subtypeField + " = " + Master_ObjectClassSubtypeCode.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			return filter;
		}

		/// <summary>The collections that structures of this type may join: the verified ones.</summary>
		public QueryFilter GetRestrictiveCollectionQueryFilter() {
			var filter = new QueryFilter();
			Geodatabase geodatabase = Geodatabase;
			if (geodatabase == null)
				return filter;
			using (Table collections = geodatabase.OpenDataset<Table>(Constants.CollectionsTable)) {
				string verifiedField = MaritimeUtilities.GetVerifiedField(collections);
				if (!String.IsNullOrEmpty(verifiedField))
					filter.WhereClause = verifiedField + " = 1";
			}
			return filter;
		}

		/// <summary>Whether the feature is of the type's subtype (any feature when the type names none).</summary>
		public bool VerifySubtypeValueRequirement(Feature feature, featureID featureId) {
			if (Master_ObjectClassSubtypeCode < 0)
				return true;
			if (feature == null)
				return false;
			string subtypeField = feature.GetTable()?.GetDefinition().GetSubtypeField();
			if (String.IsNullOrEmpty(subtypeField))
				return false;
			object value = feature[subtypeField];
			return value != null && Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture) == Master_ObjectClassSubtypeCode;
		}
	}

	/// <summary>Walks the relationship types of the preferences once, in order.</summary>
	internal class S57RelationshipTypeIterator {
		private readonly IReadOnlyList<S57RelationshipTypeInfo> _types;
		private int _next;

		public S57RelationshipTypeIterator(IReadOnlyList<S57RelationshipTypeInfo> types) {
			_types = types ?? Array.Empty<S57RelationshipTypeInfo>();
		}

		public bool HasNext() => _next < _types.Count;

		public S57RelationshipTypeInfo Next() {
			if (!HasNext())
				throw new InvalidOperationException("No more relationship types.");
			return _types[_next++];
		}
	}
}
