/*
 * An operation that writes itself as an XmlElement for a document passed by reference.
 */
using System.Xml;


namespace ArcGIS.Desktop.Internal.Core.Geoprocessing
{ 
	public interface IGPOperation
	{
		XmlElement GetXmlElement(ref XmlDocument doc);
	}
}
