/*
 * XmlSerializer classes for the service definition draft, with SVCManifest as the root element.
 * The manifest holds resources, configurations, item info, staging settings and cache settings.
 * Each configuration's SVCServiceDefinition holds property sets and extensions. Every member is
 * written as an unqualified child element, so the draft's element names carry no prefix while the
 * types stay in the schema namespace. Because PropertySetProperty.Value is typed object, each
 * value goes out with an xsi:type, which is why the root declares the xsi and xs prefixes. Two
 * overwrite flags are written only when true.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

// The service definition draft (.sddraft) of the GISClient schema: the manifest that the sharing
// panes read and write through FacadeManifest, with the members that the part's files use.
namespace GISClient
{
	/// <summary>
	/// XmlRoot with an empty namespace writes the root SVCManifest element in no namespace,
	/// whatever namespace XmlType gives the type.
	/// </summary>
	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	[XmlRoot("SVCManifest", Namespace = "")]
	public class SVCManifest
	{
		/// <summary>The prefixes that the written draft uses: typens for the schema's types (SaveManifest tags ItemInfo with it), xsi and xs for typed values.</summary>
		[XmlNamespaceDeclarations]
		public XmlSerializerNamespaces Xmlns
		{
			// A new set is built on each read, so every written draft declares the same three
			// prefixes on its root, and nested typed values can refer to them.
			get
			{
				var namespaces = new XmlSerializerNamespaces();
				namespaces.Add("xsi", XmlSchema.InstanceNamespace);
				namespaces.Add("xs", XmlSchema.Namespace);
				namespaces.Add("typens", "http://www.esri.com/schemas/ArcGIS/3.7.0");
				return namespaces;
			}
			// The setter does nothing, so namespaces read from a loaded draft are dropped, and a
			// draft that is read and then written again gets these three prefixes.
			set { }
		}

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Name { get; set; }

		/// <summary>
		/// The enum is written as its member name, and a name in a draft that the enum lacks makes
		/// reading fail.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public esriServiceDefinitionType Type { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public esriSVCServerType ServerType { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public bool ByReference { get; set; }

		/// <summary>
		/// The Resources wrapper element holds one SVCResource child per entry. A null array leaves
		/// the wrapper out, and an empty array writes an empty wrapper.
		/// </summary>
		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem("SVCResource", Form = XmlSchemaForm.Unqualified)]
		public SVCResource[] Resources { get; set; }

		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem("SVCConfiguration", Form = XmlSchemaForm.Unqualified)]
		public SVCConfiguration[] Configurations { get; set; }

		/// <summary>
		/// When ItemInfo is null, its element is not written.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public ItemInfo ItemInfo { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertySet StagingSettings { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public CacheSchema CacheSchema { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public SVCInitialCacheLevels InitCacheLevels { get; set; }

		/// <summary>An overwrite keeps the service's existing map cache (written only when set).</summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public bool KeepExistingMapCache { get; set; }

		/// <summary>
		/// XmlSerializer calls this ShouldSerialize method by convention: false drops the element.
		/// Reading a draft without it leaves the default false, so a false flag is the same whether
		/// or not it is written.
		/// </summary>
		public bool ShouldSerializeKeepExistingMapCache() => KeepExistingMapCache;

		/// <summary>An overwrite keeps the service's existing data (written only when set).</summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public bool KeepExistingData { get; set; }

		public bool ShouldSerializeKeepExistingData() => KeepExistingData;
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class SVCResource
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string CIMPath { get; set; }

		/// <summary>Where the resource's data stands on the publisher's machine.</summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string OnPremisePath { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class SVCConfiguration
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Name { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string TypeName { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string ServiceFolder { get; set; }

		/// <summary>
		/// A configuration's settings sit in its definition's property sets and extensions, not in
		/// members of its own.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public SVCServiceDefinition Definition { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class SVCServiceDefinition
	{
		/// <summary>
		/// These are three separate property sets, each written as its own element with a
		/// PropertyArray inside.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertySet ConfigurationProperties { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertySet Info { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertySet Props { get; set; }

		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem("SVCExtension", Form = XmlSchemaForm.Unqualified)]
		public SVCExtension[] Extensions { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class SVCExtension
	{
		/// <summary>
		/// The bool is written as true or false text.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public bool Enabled { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string TypeName { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertySet Info { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertySet Props { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class PropertySet
	{
		/// <summary>
		/// Entries keep the order they have in the array, and nothing in the type stops two entries
		/// from sharing a key.
		/// </summary>
		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem("PropertySetProperty", Form = XmlSchemaForm.Unqualified)]
		public PropertySetProperty[] PropertyArray { get; set; }
	}

	/// <summary>
	/// XmlInclude registers string[] with the serializer. Without it, writing a Value that holds a
	/// string array would fail, because object-typed members accept only types the serializer
	/// knows.
	/// </summary>
	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	[XmlInclude(typeof(string[]))]
	public class PropertySetProperty
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Key { get; set; }

		/// <summary>A typed value (string, number, boolean or strings), written with its xsi:type.</summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public object Value { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class ItemInfo
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Name { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Title { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Snippet { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Description { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Credits { get; set; }

		/// <summary>
		/// Each tag is written as a String element inside a Tags wrapper.
		/// </summary>
		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem("String", Form = XmlSchemaForm.Unqualified)]
		public string[] Tags { get; set; }

		/// <summary>The portal item's type keywords (a 3D building scene layer's "Building").</summary>
		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem("String", Form = XmlSchemaForm.Unqualified)]
		public string[] TypeKeywords { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Url { get; set; }

		/// <summary>
		/// Being doubles, both scales are always written, and an item whose scales were never set
		/// gets 0 for each.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public double MinScale { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public double MaxScale { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class CacheSchema
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public TileCacheInfo TileCacheInfo { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public TileImageInfo TileImageInfo { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class TileCacheInfo
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public SpatialReference SpatialReference { get; set; }

		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem("LODInfo", Form = XmlSchemaForm.Unqualified)]
		public LODInfo[] LODInfos { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class LODInfo
	{
		/// <summary>
		/// Here the level is an int, while SVCInitialCacheInfo keeps its level, scale, size and
		/// tile count as strings, which are written exactly as set.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public int LevelID { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public double Scale { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public double Resolution { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class TileImageInfo
	{
		/// <summary>
		/// The LERC error is always written, as 0 when not set.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public double LERCError { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class SVCInitialCacheLevels
	{
		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem("SVCInitialCacheInfo", Form = XmlSchemaForm.Unqualified)]
		public SVCInitialCacheInfo[] InitialCacheInfos { get; set; }

		/// <summary>The feature class whose features give the cache's extents (an area of interest).</summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string ExtentsSourceFeatureClass { get; set; }

		/// <summary>How the initial cache is built ("0" for an elevation layer's, as the web map's sharing sets it); absent when not set.</summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string CacheMethod { get; set; }
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class SVCInitialCacheInfo
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string LevelID { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Scale { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string Size { get; set; }

		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public string NumberOfTiles { get; set; }
	}

	/// <summary>The server a draft is made for. The schema gives no numbers: numbered in the order of the names.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriSVCServerType
	{
		/// <summary>
		/// Drafts hold the member names, so reordering these changes only the integers seen by code
		/// that casts. The default value of a field of this type is the first member, ArcGISServer.
		/// </summary>
		esriSVCServerType_ArcGISServer,
		esriSVCServerType_Classic,
		esriSVCServerType_FullServer,
		esriSVCServerType_LightweightOnPremise,
		esriSVCServerType_LightweightOnline,
		esriSVCServerType_PortalServer,
		esriSVCServerType_SDS,
		esriSVCServerType_Unknown,
		esriSVCServerType_UploadService,
	}

	/// <summary>The kind of service definition. The schema gives no numbers: numbered in the order of the names.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriServiceDefinitionType
	{
		/// <summary>
		/// An unset field of this type defaults to its first member, esriServiceDefinitionType_New,
		/// and that is what is written.
		/// </summary>
		esriServiceDefinitionType_New,
		serviceDefinitionType_FunctionalOffline,
		serviceDefinitionType_None,
	}
}
