/*
 * A tree node that can sit under a master as a slave. Parent points to the master and
 * RelationshipRowOID to the relationship row, and the setter keeps HasRelationship in step with
 * that OID.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Maritime.Properties;

using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class S57RelationshipChild : S57ObjectBase
	{
		private bool _hasRelationship;
		public bool HasRelationship
		{
			get { return _hasRelationship; }
			set { SetProperty(ref _hasRelationship, value); }
		}

		private long _relationshipRowOID = -1;
		public long RelationshipRowOID
		{
			get { return _relationshipRowOID; }
			set
			{
				// HasRelationship is recomputed only when the OID actually changes; for example,
				// 12 gives true and -1 gives false.
				if(SetProperty(ref _relationshipRowOID, value))
				{
					this.HasRelationship = (_relationshipRowOID >= 0);
				}
			}
		}

		private S57ObjectBase _parent;
		public S57ObjectBase Parent
		{
			get => _parent;
			set { SetProperty(ref _parent, value); }
		}

		public S57RelationshipChild() : base()
		{ }

		public S57RelationshipChild(S57RelationshipChild other) : base(other)
		{
			this._relationshipRowOID = other._relationshipRowOID;
			this._hasRelationship = other._hasRelationship;
			this._parent = other._parent;
		}

		/// <summary>
		/// Copying from a plain S57ObjectBase leaves the relationship fields at their defaults: OID
		/// -1, HasRelationship false, no parent.
		/// </summary>
		public S57RelationshipChild(S57ObjectBase other) : base(other)
		{ }
	}
}
