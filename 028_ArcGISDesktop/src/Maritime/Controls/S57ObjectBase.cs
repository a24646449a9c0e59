/*
 * Base tree node for an S57 feature. It carries identifying values, geometry, subtype and scale
 * data, flags and the map member it came from, each setter raising change notification through
 * SetProperty. The copy constructor assigns the source's fields directly, without notifications,
 * so reference values such as Geometry and FeatureMapMember are shared with the source.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Maritime.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class S57ObjectBase : TreeViewItemBase
	{
		private string _LNAM = "";
		public string LNAM
		{
			get { return _LNAM; }
			set
			{
				SetProperty(ref _LNAM, value);
			}
		}

		private string _tableName = "";
		public string TableName
		{
			get { return _tableName; }
			set { SetProperty(ref _tableName, value); }
		}

		private ArcGIS.Core.Geometry.Geometry _geometry;
		public ArcGIS.Core.Geometry.Geometry Geometry
		{
			get { return _geometry; }
			set { SetProperty(ref _geometry, value); }
		}

		private string _subtype = "";
		public string Subtype
		{
			get { return _subtype; }
			set { SetProperty(ref _subtype, value); }
		}

		/// <summary>
		/// Starts at -1, as OID does, until a value is assigned.
		/// </summary>
		private int _FCSubtype = -1;
		public int FCSubtype
		{
			get { return _FCSubtype; }
			set
			{
				SetProperty(ref _FCSubtype, value);
			}
		}

		private uint _compilationScale;
		public uint CompilationScale
		{
			get { return _compilationScale; }
			set { SetProperty(ref _compilationScale, value); }
		}

		private bool _isConflate;
		public bool IsConflate
		{
			get { return _isConflate; }
			set
			{
				SetProperty(ref _isConflate, value);
			}
		}

		private uint _NISProductType = 1;
		public uint NISProductType
		{
			get { return _NISProductType; }
			set
			{
				SetProperty(ref _NISProductType, value);
			}
		}

		private MapMember _featureMapMember;
		public MapMember FeatureMapMember
		{
			get { return _featureMapMember; }
			set { SetProperty(ref _featureMapMember, value); }
		}

		private Guid _guid = Guid.Empty;
		public Guid GUID
		{
			get { return _guid; }
			set { SetProperty(ref _guid, value); }
		}

		private long _oid = -1;
		public long OID
		{
			get { return _oid; }
			set { SetProperty(ref _oid, value); }
		}

		private bool _allowedSlave;
		public bool AllowedSlave
		{
			get { return _allowedSlave; }
			set { SetProperty(ref _allowedSlave, value); }
		}

		/// <summary>
		/// Copied by the copy constructor along with the other fields, so a copy belongs to the
		/// same root node as its source.
		/// </summary>
		private S57GdbRelationships _parentS57GdbRelationships;
		public S57GdbRelationships ParentS57GdbRelationships
		{
			get => _parentS57GdbRelationships;
			set { SetProperty(ref _parentS57GdbRelationships, value); }
		}

		public S57ObjectBase() : base()
		{

		}

		/// <summary>
		/// AllowedSlave is not copied, so a copy starts with it false.
		/// </summary>
		public S57ObjectBase(S57ObjectBase other) : base()
		{
			this._LNAM = other._LNAM;
			this._tableName = other._tableName;
			this._geometry = other._geometry;
			this._subtype = other._subtype;
			this._FCSubtype = other._FCSubtype;
			this._compilationScale = other._compilationScale;
			this._isConflate = other._isConflate;
			this._NISProductType = other._NISProductType;
			this._featureMapMember = other._featureMapMember;
			this._guid = other._guid;
			this._oid = other._oid;
			this._parentS57GdbRelationships = other._parentS57GdbRelationships;
		}
	}
}
