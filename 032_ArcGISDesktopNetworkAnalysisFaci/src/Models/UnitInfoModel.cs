/*
 * Wraps a ServiceContracts.UnitInfo record for display. The constructor copies its identifiers,
 * asset codes and container flags into backing fields, keeps the owning pane and map member, and
 * builds a layer label that ToString uses. Fields are written directly, so no change notifications
 * fire during construction, while later changes through the public setters go through SetProperty.
 * The label is the map member's name, prefixed by its parent's name when that parent is a subtype
 * group layer. When no map member is given, the unit's table name is the label.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Models
{
	internal class UnitInfoModel : PropertyChangedBase
	{
		/// <summary>
		/// Has no public property; only ToString reads it.
		/// </summary>
		private string _layerName;
		private Guid _globalID;
		private int _layerID;
		private int _networkSourceId;
		private int _assetType;
		private int _assetGroup;
		private long _oid;
		private string _displayName;
		/// <summary>
		/// The constructor does not set this, so it stays null until TableName is assigned.
		/// </summary>
		private string _tableName;
		private bool _isJunctionUnitContainer;
		private bool _isEdgeUnitContainer;
		private bool _isUnitIdentifiable;
		private UnitIDOperationsPaneViewModel _parentPane;
		private ArcGIS.Desktop.Mapping.MapMember _mapMember;
		private ArcGIS.Desktop.Mapping.ILayerContainer _mapMemberParent;
		private ServiceContracts.UnitInfo _unitInfo;

		public Guid GlobalID
		{
			get { return _globalID; }
			set { SetProperty(ref _globalID, value, () => GlobalID); }
		}
		public int LayerID
		{
			get { return _layerID; }
			set { SetProperty(ref _layerID, value, () => LayerID); }
		}
		public int NetworkSourceId
		{
			get { return _networkSourceId; }
			set { SetProperty(ref _networkSourceId, value, () => NetworkSourceId); }
		}
		public int AssetType
		{
			get { return _assetType; }
			set { SetProperty(ref _assetType, value, () => AssetType); }
		}
		public int AssetGroup
		{
			get { return _assetGroup; }
			set { SetProperty(ref _assetGroup, value, () => AssetGroup); }
		}
		public long ObjectID
		{
			get { return _oid; }
			set { SetProperty(ref _oid, value, () => ObjectID); }
		}
		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value, () => DisplayName); }
		}
		public string TableName
		{
			get { return _tableName; }
			set { SetProperty(ref _tableName, value, () => TableName); }
		}
		public bool IsJunctionUnitContainer
		{
			get { return _isJunctionUnitContainer; }
			set { SetProperty(ref _isJunctionUnitContainer, value, () => IsJunctionUnitContainer); }
		}
		public bool IsEdgeUnitContainer
		{
			get { return _isEdgeUnitContainer; }
			set { SetProperty(ref _isEdgeUnitContainer, value, () => IsEdgeUnitContainer); }
		}
		public bool IsUnitIdentifiable
		{
			get { return _isUnitIdentifiable; }
			set { SetProperty(ref _isUnitIdentifiable, value, () => IsUnitIdentifiable); }
		}
		public UnitIDOperationsPaneViewModel ParentPane
		{
			get { return _parentPane; }
			set { SetProperty(ref _parentPane, value, () => ParentPane); }
		}
		public ArcGIS.Desktop.Mapping.MapMember MapMember
		{
			get { return _mapMember; }
			set { SetProperty(ref _mapMember, value, () => MapMember); }
		}
		public ArcGIS.Desktop.Mapping.ILayerContainer MapMemberParent
		{
			get { return _mapMemberParent; }
			set { SetProperty(ref _mapMemberParent, value, () => MapMemberParent); }
		}
		public ServiceContracts.UnitInfo UnitInfo
		{
			get { return _unitInfo; }
			set { SetProperty(ref _unitInfo, value, () => UnitInfo); }
		}


		internal UnitInfoModel(UnitIDOperationsPaneViewModel parentPane, ArcGIS.Desktop.Mapping.MapMember mapMember, ServiceContracts.UnitInfo unitInfo)
		{
			// unitInfo must not be null, because its members are read below without a check.
			_unitInfo = unitInfo;

			_parentPane = parentPane;
			_globalID = unitInfo.globalID;
			_layerID = unitInfo.layerID;
			_networkSourceId = unitInfo.networkSourceID;
			_assetType = unitInfo.assetType;
			_assetGroup = unitInfo.assetGroup;
			_oid = unitInfo.OID;
			_displayName = unitInfo.displayName;
			_mapMember = mapMember;
			// Without a map member, the label falls back to the unit's table name.
			if (mapMember == null)
				_layerName = unitInfo.tableName;
			else
			{
				_layerName = mapMember.Name;
				// Only a Layer has a Parent to inspect, so other map members keep their plain name
				// and leave _mapMemberParent null.
				ArcGIS.Desktop.Mapping.Layer layer = mapMember as ArcGIS.Desktop.Mapping.Layer;
				if (layer != null)
				{
					//Label subtype layers with the Subtype group layers name
					//NOTE: Only supports 1 subtype layer per level
					_mapMemberParent = layer.Parent;
					ArcGIS.Desktop.Mapping.SubtypeGroupLayer subtypeGroupLayer = _mapMemberParent as ArcGIS.Desktop.Mapping.SubtypeGroupLayer;
					if (subtypeGroupLayer != null)
					{
						// For example, a layer named Fiber inside a subtype group layer named
						// Cable is labelled Cable : Fiber.
						_layerName = subtypeGroupLayer.Name + " : " + mapMember.Name;
					}
				}
			}
			_isJunctionUnitContainer = unitInfo.isJunctionUnitContainer;
			_isEdgeUnitContainer = unitInfo.isEdgeUnitContainer;
			_isUnitIdentifiable = unitInfo.isUnitIdentifiable;
		}

		public override string ToString()
		{
			// Joins the layer label and the display name, so label Cable : Fiber with display name
			// X gives Cable : Fiber - X.
			return _layerName + " - " + _displayName;
		}
	}
}
