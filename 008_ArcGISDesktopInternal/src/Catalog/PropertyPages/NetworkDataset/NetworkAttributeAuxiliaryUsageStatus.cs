using System.Xml.Serialization;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The indicators whether the auxiliary NA travel attributes are used (collected) by a specific NA travel attribute.
	/// </summary>
	/// <remarks>The supported auxiliary NA travel attribtues are <em>Hierarchy</em> and <em>TimeZoneID</em>.</remarks>
	public sealed class NetworkAttributeAuxiliaryUsageStatus
	{
		/// <summary>
		/// Both flags default to false, meaning neither Hierarchy nor TimeZoneID is used.
		/// </summary>
		internal NetworkAttributeAuxiliaryUsageStatus()
		{
			this.UsesHierarchy = false;
			this.UsesTimeZone = false;
		}

		/// <summary>
		/// The flags are get-only, so an instance cannot change after construction.
		/// </summary>
		internal NetworkAttributeAuxiliaryUsageStatus(bool usesHierarchy, bool usesTimeZone)
		{
			this.UsesHierarchy = usesHierarchy;
			this.UsesTimeZone = usesTimeZone;
		}

		/// <summary>
		/// Gets the indicator whether the attribute adds (collects) Hierarchy auxiliary attribute.
		/// </summary>
		public bool UsesHierarchy { get; }

		/// <summary>
		/// Gets the indicator whether the attribute adds (collects) TimeZoneID auxiliary attribute.
		/// </summary>
		public bool UsesTimeZone { get; }
	}

}
