/*
 * Wraps one link chart relationship as a bindable object: its entity ids, key fields, name and
 * expansion state sit in private fields, while drawing and labeling settings live in two owned
 * child objects. Values come from a CIMLinkChartRelationship snapshot in the constructor, from a
 * property set through Initialize, or one at a time through UpdateProperty, and GetProperty reads
 * them back by LinkChartRelationshipProperty key. Initialize and UpdateProperty handle the
 * relationship's own fields first, then hand the same input on to DrawingInfo and LabelingInfo.
 * ChangedLinkChartProperties merges the change lists of all three objects so callers see one set.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Encapsulates the Link Chart relationship, which provides properties to determine how an relationship is drawn
	/// </summary>
	public sealed class LinkChartRelationship : LinkChartRelationshipBase
	{
		/// <summary>
		/// Owning link chart; set once by either constructor and exposed only internally through
		/// LinkChart.
		/// </summary>
		private LinkChart _linkChart;
		private string _id;
		private bool _isExpanded;
		private string _name;
		private string _sourceEntityId;
		private string _sourceEntityBackingField;
		private string _targetEntityId;
		private string _targetEntityBackingField;
		private LinkChartRelationshipKeyType _keyType;
		private string _mapMemberURI;
		private string _sourceEntityKeyField;
		private string _targetEntityKeyField;
		private LinkChartLinkDrawingInfo _drawingInfo;
		private LinkChartLinkLabelingInfo _labelingInfo;

		/// <summary>
		/// Creates an empty relationship whose text fields stay null until Initialize or
		/// UpdateProperty fills them; the drawing and labeling children are created here so those
		/// methods can call into them right away.
		/// </summary>
		internal LinkChartRelationship(LinkChart linkChart)
		{
			_linkChart = linkChart;
			_drawingInfo = new LinkChartLinkDrawingInfo();
			_labelingInfo = new LinkChartLinkLabelingInfo();
		}

		/// <summary>
		/// Copies each scalar straight from the CIM snapshot into the backing fields, so the
		/// setters' SetProperty calls are skipped during construction; drawing and labeling
		/// settings are wrapped in new child objects built from the CIM DrawingInfo and
		/// LabelingInfo.
		/// </summary>
		internal LinkChartRelationship(LinkChart linkChart, CIMLinkChartRelationship cimRelationship)
		{
			_linkChart = linkChart;
			_id = cimRelationship.ID;
			_isExpanded = cimRelationship.Expanded;
			_name = cimRelationship.Name;
			_sourceEntityId = cimRelationship.SourceEntityId;
			_sourceEntityBackingField = cimRelationship.SourceEntityBackingField;
			_targetEntityId = cimRelationship.TargetEntityId;
			_targetEntityBackingField = cimRelationship.TargetEntityBackingField;
			_keyType = cimRelationship.KeyType;
			_mapMemberURI = cimRelationship.MapMemberURI;
			_sourceEntityKeyField = cimRelationship.SourceEntityKeyField;
			_targetEntityKeyField = cimRelationship.TargetEntityKeyField;
			_drawingInfo = new LinkChartLinkDrawingInfo(cimRelationship.DrawingInfo);
			_labelingInfo = new LinkChartLinkLabelingInfo(cimRelationship.LabelingInfo);
		}

		/// <summary>
		/// The ID for the relationship
		/// </summary>
		public string ID
		{
			get { return _id; }
			// UpdateProperty ignores the Id key, so the ID only changes through the constructor or
			// Initialize, never through this setter.
			private set { SetProperty(ref _id, value); }
		}

		/// <summary>
		/// If the relationship is expanded to show its features in the chart
		/// </summary>
		public bool IsExpanded
		{
			get { return _isExpanded; }
			private set { SetProperty(ref _isExpanded, value); }
		}

		/// <summary>
		/// The name of the relationship.
		/// </summary>
		public string Name
		{
			get { return _name; }
			private set { SetProperty(ref _name, value); }
		}

		/// <summary>
		/// The name of the entity of the source feature the relationship is joined to
		/// </summary>
		public string SourceEntityId
		{
			get { return _sourceEntityId; }
			private set { SetProperty(ref _sourceEntityId, value); }
		}

		/// <summary>
		/// The source feature class backing field, empty is representing Unspecified.
		/// </summary>
		public string SourceEntityBackingField
		{
			get { return _sourceEntityBackingField; }
			private set { SetProperty(ref _sourceEntityBackingField, value); }
		}

		/// <summary>
		/// The name of the entity of the destination feature the relationship is joined to
		/// </summary>
		public string TargetEntityId
		{
			get { return _targetEntityId; }
			private set { SetProperty(ref _targetEntityId, value); }
		}

		/// <summary>
		/// The target feature class backing field, empty is representing Unspecified.
		/// </summary>
		public string TargetEntityBackingField
		{
			get { return _targetEntityBackingField; }
			private set { SetProperty(ref _targetEntityBackingField, value); }
		}

		/// <summary>
		/// The type of key used to join the two entities in the relationship
		/// </summary>
		public LinkChartRelationshipKeyType KeyType
		{
			get { return _keyType; }
			private set { SetProperty(ref _keyType, value); }
		}

		/// <summary>
		/// The map member URI for the linked map member
		/// </summary>
		public string MapMemberURI
		{
			get { return _mapMemberURI; }
			private set { SetProperty(ref _mapMemberURI, value); }
		}

		/// <summary>
		/// The key field name for the source feature
		/// </summary>
		public string SourceEntityKeyField
		{
			get { return _sourceEntityKeyField; }
			private set { SetProperty(ref _sourceEntityKeyField, value); }
		}

		/// <summary>
		/// The key field name for the target feature
		/// </summary>
		public string TargetEntityKeyField
		{
			get { return _targetEntityKeyField; }
			private set { SetProperty(ref _targetEntityKeyField, value); }
		}

		/// <summary>
		/// Provides access to the drawing information stored for the link
		/// </summary>
		public LinkChartLinkDrawingInfo DrawingInfo
		{
			get { return _drawingInfo; }
			private set { SetProperty(ref _drawingInfo, value); }
		}

		/// <summary>
		/// Provides access to the labeling information stored for the link within the Link Chart
		/// </summary>
		public LinkChartLinkLabelingInfo LabelingInfo
		{
			get { return _labelingInfo; }
			private set { SetProperty(ref _labelingInfo, value); }
		}

		internal LinkChart LinkChart
		{
			get { return _linkChart; }
		}

		/// <summary>
		/// Combines this object's own recorded changes with those of DrawingInfo and LabelingInfo,
		/// own entries first and duplicates dropped; for example own [Name] plus drawing
		/// [DrawingInfo_LinkColor, Name] gives [Name, DrawingInfo_LinkColor]. A new list is built
		/// on every read, so adding to the result records nothing.
		/// </summary>
		internal override List<LinkChartRelationshipProperty> ChangedLinkChartProperties
		{
			get { return _changedLinkChartProperties.Union(DrawingInfo.ChangedLinkChartProperties.Union(LabelingInfo.ChangedLinkChartProperties)).Distinct().ToList(); }
        }

		/// <summary>
		/// Applies only the keys present in the property set. With creating true, the default,
		/// fields are overwritten silently; with creating false each real change raises
		/// PropertyChanged under the given name and is added to the change list. The same flag is
		/// passed on to the drawing and labeling children.
		/// </summary>
		internal void Initialize(ILinkChartRelationshipPropertySet properties, bool creating = true)
		{
			TrySetProperty(properties, LinkChartRelationshipProperty.Id, ref _id, !creating, "ID");
			TrySetProperty(properties, LinkChartRelationshipProperty.Expanded, ref _isExpanded, !creating, "IsExpanded");
			TrySetProperty(properties, LinkChartRelationshipProperty.Name, ref _name, !creating, "Name");
			TrySetProperty(properties, LinkChartRelationshipProperty.SourceEntityId, ref _sourceEntityId, !creating, "SourceEntityId");
			TrySetProperty(properties, LinkChartRelationshipProperty.SourceBackingField, ref _sourceEntityBackingField, !creating, "SourceEntityBackingField");
			TrySetProperty(properties, LinkChartRelationshipProperty.TargetEntityId, ref _targetEntityId, !creating, "TargetEntityId");
			TrySetProperty(properties, LinkChartRelationshipProperty.TargetBackingField, ref _targetEntityBackingField, !creating, "TargetEntityBackingField");
			// _keyType is an enum, so TrySetProperty converts the raw value with Enum.ToObject
			// rather than a direct cast.
			TrySetProperty(properties, LinkChartRelationshipProperty.KeyType, ref _keyType, !creating, "KeyType");
			TrySetProperty(properties, LinkChartRelationshipProperty.MapMemberURI, ref _mapMemberURI, !creating, "MapMemberURI");
			TrySetProperty(properties, LinkChartRelationshipProperty.SourceEntityKeyField, ref _sourceEntityKeyField, !creating, "SourceEntityKeyField");
			TrySetProperty(properties, LinkChartRelationshipProperty.TargetEntityKeyField, ref _targetEntityKeyField, !creating, "TargetEntityKeyField");
			DrawingInfo.Initialize(properties, creating);
			LabelingInfo.Initialize(properties, creating);
		}

		/// <summary>
		/// Sets one relationship field through its private setter, converting the incoming object
		/// with the ValueAs helpers; drawing and labeling keys need no case here because the value
		/// is forwarded to both children afterwards.
		/// </summary>
		internal void UpdateProperty(LinkChartRelationshipProperty prop, object value)
		{
			switch (prop)
			{
				case LinkChartRelationshipProperty.Expanded:
					IsExpanded = value.ValueAsBool();
					break;
				case LinkChartRelationshipProperty.Name:
					Name = value.ValueAsString();
					break;
				case LinkChartRelationshipProperty.SourceEntityId:
					SourceEntityId = value.ValueAsString();
					break;
				case LinkChartRelationshipProperty.SourceBackingField:
					SourceEntityBackingField = value.ValueAsString();
					break;
				case LinkChartRelationshipProperty.TargetEntityId:
					TargetEntityId = value.ValueAsString();
					break;
				case LinkChartRelationshipProperty.TargetBackingField:
					TargetEntityBackingField = value.ValueAsString();
					break;
				case LinkChartRelationshipProperty.KeyType:
					KeyType = value.ValueAsEnum<LinkChartRelationshipKeyType>();
					break;
				case LinkChartRelationshipProperty.MapMemberURI:
					MapMemberURI = value.ValueAsString();
					break;
				case LinkChartRelationshipProperty.SourceEntityKeyField:
					SourceEntityKeyField = value.ValueAsString();
					break;
				case LinkChartRelationshipProperty.TargetEntityKeyField:
					TargetEntityKeyField = value.ValueAsString();
					break;
				// These keys fall through to the forwarding below without touching this object's
				// fields; Id in particular cannot be changed through this path.
				case LinkChartRelationshipProperty.Any:
					break;
				case LinkChartRelationshipProperty.Id:
					break;
				case LinkChartRelationshipProperty.LabelingInfo_DefaultLabel:
					break;
			}

			// Runs for every key, including the ones handled above, so both children always see
			// the same key and value.
			DrawingInfo.UpdateProperty(prop, value);
			LabelingInfo.UpdateProperty(prop, value);
		}

		/// <summary>
		/// Reads a value back by key: relationship fields come from the properties, drawing and
		/// labeling keys are delegated to the matching child, and any other key, such as Any,
		/// yields null.
		/// </summary>
		internal object GetProperty(LinkChartRelationshipProperty prop)
		{
			switch (prop)
			{
				case LinkChartRelationshipProperty.Id:
					return ID;
				case LinkChartRelationshipProperty.Expanded:
					return IsExpanded;
				case LinkChartRelationshipProperty.Name:
					return Name;
				case LinkChartRelationshipProperty.SourceEntityId:
					return SourceEntityId;
				case LinkChartRelationshipProperty.SourceBackingField:
					return SourceEntityBackingField;
				case LinkChartRelationshipProperty.TargetEntityId:
					return TargetEntityId;
				case LinkChartRelationshipProperty.TargetBackingField:
					return TargetEntityBackingField;
				case LinkChartRelationshipProperty.KeyType:
					return KeyType;
				case LinkChartRelationshipProperty.MapMemberURI:
					return MapMemberURI;
				case LinkChartRelationshipProperty.SourceEntityKeyField:
					return SourceEntityKeyField;
				case LinkChartRelationshipProperty.TargetEntityKeyField:
					return TargetEntityKeyField;
				case LinkChartRelationshipProperty.DrawingInfo_ShowDirection:
				case LinkChartRelationshipProperty.DrawingInfo_LinkColor:
				case LinkChartRelationshipProperty.DrawingInfo_LinkWidth:
				case LinkChartRelationshipProperty.DrawingInfo_LinkDashStyle:
					return DrawingInfo.GetProperty(prop);
				case LinkChartRelationshipProperty.LabelingInfo_ShowLabels:
				case LinkChartRelationshipProperty.LabelingInfo_FontColor:
				case LinkChartRelationshipProperty.LabelingInfo_BackgroundColor:
				case LinkChartRelationshipProperty.LabelingInfo_FontFamilyName:
				case LinkChartRelationshipProperty.LabelingInfo_FontStyleName:
				case LinkChartRelationshipProperty.LabelingInfo_FontType:
				case LinkChartRelationshipProperty.LabelingInfo_FontSize:
				case LinkChartRelationshipProperty.LabelingInfo_LabelPlacement:
				case LinkChartRelationshipProperty.LabelingInfo_DefaultLabel:
					return LabelingInfo.GetProperty(prop);
			}

			return null;
		}
	}
}
