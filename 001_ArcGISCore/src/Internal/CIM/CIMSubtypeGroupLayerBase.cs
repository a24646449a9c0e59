/*
 * Abstract layer base that adds no state of its own: reading and writing XML pass straight through
 * to the basic feature layer, and any element the base rejects is reported as unhandled.
 */
using ArcGIS.Core.CIM;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public abstract class CIMSubtypeGroupLayerBase : CIMBasicFeatureLayer
  {
		#region XmlNodeConstants
    #endregion
		#region Xml Deserialization
		protected  override bool ReadXmlElement(XmlReader reader)
		{
      if (base.ReadXmlElement(reader))
        return true;

            return false;
		}
		#endregion
		#region Xml Serialization
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}
		#endregion
	}
}
