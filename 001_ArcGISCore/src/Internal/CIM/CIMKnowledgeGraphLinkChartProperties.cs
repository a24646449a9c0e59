/*
 * Stores the settings of a knowledge graph link chart. These are four URI strings for nodes, links
 * and their aggregated forms, two flags that both start true, and two nested objects: a centrality
 * configuration and the last used layout. Every setter stores the value and raises a change
 * notification named by the matching XML element constant. XML reading gives the base class the
 * first chance at each element, then matches the eight names. JSON does the same in a fixed order.
 * Nested objects are read with ReadCIMElement or TrySetCIMObjectMember and written with
 * AddCIMObjectProperty, with the settings passed along.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents the settings for a knowledge graph link chart.
	/// </summary>
	public class CIMKnowledgeGraphLinkChartProperties : CIMObject
	{
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static System.Guid CLSID { get; } = ArcGIS.Core.Internal.PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMKnowledgeGraphLinkChartProperties");

		private const string _xml_element_NodesURI = "NodesURI";
		private const string _xml_element_LinksURI = "LinksURI";
		private const string _xml_element_AggregatedNodesURI = "AggregatedNodesURI";
		private const string _xml_element_AggregatedLinksURI = "AggregatedLinksURI";
		private const string _xml_element_AutoCollapseRelationships = "AutoCollapseRelationships";
		private const string _xml_element_CentralityConfiguration = "CentralityConfiguration";
		private const string _xml_element_CentralityIsUpToDate = "CentralityIsUpToDate";
		private const string _xml_element_LastUsedLayout = "LastUsedLayout";
		/// <summary>
		/// JSON keys mirror the XML element names with a lower-case first letter; each one must
		/// stay in step with its XML counterpart.
		/// </summary>
		private const string _json_property_nodesURI = "nodesURI";
		private const string _json_property_linksURI = "linksURI";
		private const string _json_property_aggregatedNodesURI = "aggregatedNodesURI";
		private const string _json_property_aggregatedLinksURI = "aggregatedLinksURI";
		private const string _json_property_autoCollapseRelationships = "autoCollapseRelationships";
		private const string _json_property_centralityConfiguration = "centralityConfiguration";
		private const string _json_property_centralityIsUpToDate = "centralityIsUpToDate";
		private const string _json_property_lastUsedLayout = "lastUsedLayout";

		#region  Private Members
		/// <summary>
		/// The four URI fields start null and are stored as plain strings; nothing in this class
		/// checks their form.
		/// </summary>
		private string _nodesURI;
		private string _linksURI;
		private string _aggregatedNodesURI;
		private string _aggregatedLinksURI;
		/// <summary>
		/// Starts true, so XML input lacking an AutoCollapseRelationships element leaves collapsing
		/// on.
		/// </summary>
		private bool _autoCollapseRelationships = true;
		/// <summary>
		/// Null until assigned or read from input.
		/// </summary>
		private CIMKnowledgeGraphLinkChartCentralityConfiguration _centralityConfiguration;
		/// <summary>
		/// Starts true, so a document without this element counts centrality as up to date.
		/// </summary>
		private bool _centralityIsUpToDate = true;
		/// <summary>
		/// Null until assigned or read; written and read as a nested object.
		/// </summary>
		private CIMKnowledgeLinkChartLayout _lastUsedLayout;
		#endregion

		public string NodesURI
		{
			get => _nodesURI;
			set
			{
				_nodesURI = value;
				RaisePropertyChanged(_xml_element_NodesURI);
			}
		}

		public string LinksURI
		{
			get => _linksURI;
			set
			{
				_linksURI = value;
				RaisePropertyChanged(_xml_element_LinksURI);
			}
		}

		public string AggregatedNodesURI
		{
			get => _aggregatedNodesURI;
			set
			{
				_aggregatedNodesURI = value;
				RaisePropertyChanged(_xml_element_AggregatedNodesURI);
			}
		}

		public string AggregatedLinksURI
		{
			get => _aggregatedLinksURI;
			set
			{
				_aggregatedLinksURI = value;
				RaisePropertyChanged(_xml_element_AggregatedLinksURI);
			}
		}

		public bool AutoCollapseRelationships
		{
			get => _autoCollapseRelationships;
			set
			{
				_autoCollapseRelationships = value;
				RaisePropertyChanged(_xml_element_AutoCollapseRelationships);
			}
		}

		/// <summary>
		/// Only assigning a new reference raises this notification; editing the existing
		/// configuration object does not pass through this setter.
		/// </summary>
		public CIMKnowledgeGraphLinkChartCentralityConfiguration CentralityConfiguration
		{
			get => _centralityConfiguration;
			set
			{
				_centralityConfiguration = value;
				RaisePropertyChanged(_xml_element_CentralityConfiguration);
			}
		}

		/// <summary>
		/// Kept independently of CentralityConfiguration here: replacing that object does not
		/// change this flag.
		/// </summary>
		public bool CentralityIsUpToDate
		{
			get => _centralityIsUpToDate;
			set
			{
				_centralityIsUpToDate = value;
				RaisePropertyChanged(_xml_element_CentralityIsUpToDate);
			}
		}

		public CIMKnowledgeLinkChartLayout LastUsedLayout
		{
			get => _lastUsedLayout;
			set
			{
				_lastUsedLayout = value;
				RaisePropertyChanged(_xml_element_LastUsedLayout);
			}
		}

		#region  XML deserialization override methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class is tried first; only elements it declines are matched against this
			// class's names below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_NodesURI)
			{
				// Each URI element is read as a string directly into its field, bypassing the
				// setters and their notifications.
				_nodesURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_LinksURI)
			{
				_linksURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AggregatedNodesURI)
			{
				_aggregatedNodesURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AggregatedLinksURI)
			{
				_aggregatedLinksURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AutoCollapseRelationships)
			{
				_autoCollapseRelationships = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_CentralityConfiguration)
			{
				// The nested configuration is read with its concrete type as the type argument.
				_centralityConfiguration = reader.ReadCIMElement<CIMKnowledgeGraphLinkChartCentralityConfiguration>();
				return true;
			}
			if (reader.Name == _xml_element_CentralityIsUpToDate)
			{
				_centralityIsUpToDate = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_LastUsedLayout)
			{
				// The layout is read as a nested object of its declared type.
				_lastUsedLayout = reader.ReadCIMElement<CIMKnowledgeLinkChartLayout>();
				return true;
			}

			// Elements with none of the eight names are reported as not handled.
			return false;
		}
		#endregion

		#region XML serialization override methods
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Elements are written in declaration order after the base's elements; the reader
			// matches by name, so it does not depend on this order.
			writer.WriteElement(_xml_element_NodesURI, _nodesURI);
			writer.WriteElement(_xml_element_LinksURI, _linksURI);
			writer.WriteElement(_xml_element_AggregatedNodesURI, _aggregatedNodesURI);
			writer.WriteElement(_xml_element_AggregatedLinksURI, _aggregatedLinksURI);
			writer.WriteElement(_xml_element_AutoCollapseRelationships, _autoCollapseRelationships);
			// Nested objects go through the same WriteElement call as the simple values.
			writer.WriteElement(_xml_element_CentralityConfiguration, _centralityConfiguration);
			writer.WriteElement(_xml_element_CentralityIsUpToDate, _centralityIsUpToDate);
			writer.WriteElement(_xml_element_LastUsedLayout, _lastUsedLayout);
		}
		#endregion

		#region  JSON Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The four URIs are added with the same trailing argument as the other simple values
			// in these files.
			jObject.AddValueProperty(_json_property_nodesURI, _nodesURI, true);
			jObject.AddValueProperty(_json_property_linksURI, _linksURI, true);
			jObject.AddValueProperty(_json_property_aggregatedNodesURI, _aggregatedNodesURI, true);
			jObject.AddValueProperty(_json_property_aggregatedLinksURI, _aggregatedLinksURI, true);
			jObject.AddValueProperty(_json_property_autoCollapseRelationships, _autoCollapseRelationships, true);
			// The nested configuration is added through AddCIMObjectProperty, and the
			// serialization settings are passed along to it.
			jObject.AddCIMObjectProperty(_json_property_centralityConfiguration, _centralityConfiguration, settings);
			jObject.AddValueProperty(_json_property_centralityIsUpToDate, _centralityIsUpToDate, true);
			jObject.AddCIMObjectProperty(_json_property_lastUsedLayout, _lastUsedLayout, settings);
		}
		#endregion

		#region  JSON Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_nodesURI, ref _nodesURI);
			jObject.TrySetSimpleMember(_json_property_linksURI, ref _linksURI);
			jObject.TrySetSimpleMember(_json_property_aggregatedNodesURI, ref _aggregatedNodesURI);
			jObject.TrySetSimpleMember(_json_property_aggregatedLinksURI, ref _aggregatedLinksURI);
			jObject.TrySetSimpleMember(_json_property_autoCollapseRelationships, ref _autoCollapseRelationships);
			// Reads the nested configuration by key with its concrete type and the deserialization
			// settings, writing the result into the field by reference.
			jObject.TrySetCIMObjectMember<CIMKnowledgeGraphLinkChartCentralityConfiguration>(_json_property_centralityConfiguration, ref _centralityConfiguration, settings);
			jObject.TrySetSimpleMember(_json_property_centralityIsUpToDate, ref _centralityIsUpToDate);
			// Same nested-object pattern for the layout, with its own concrete type.
			jObject.TrySetCIMObjectMember<CIMKnowledgeLinkChartLayout>(_json_property_lastUsedLayout, ref _lastUsedLayout, settings);
		}
		#endregion

		#region Factory methods
		public static CIMKnowledgeGraphLinkChartProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parses JSON text into a new instance of this class through the generic extension.
			return json.FromJson<CIMKnowledgeGraphLinkChartProperties>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphLinkChartProperties Clone()
		{
			// Returns a typed copy through the generic Clone extension.
			return this.Clone<CIMKnowledgeGraphLinkChartProperties>();
		}
		#endregion
	}
}
