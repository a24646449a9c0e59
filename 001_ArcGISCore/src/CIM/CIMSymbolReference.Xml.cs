namespace ArcGIS.Core.CIM
{
	public partial class CIMSymbolReference
	{
		/// <summary>A symbol reference read back from its XML, as the other CIM classes read theirs.</summary>
		public static CIMSymbolReference FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMSymbolReference>(xml);
		}
	}
}
