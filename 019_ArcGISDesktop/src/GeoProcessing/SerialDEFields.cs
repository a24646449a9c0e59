using System.Collections.Generic;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Writes the fields the output rules read: the dataset's fields under BaseFields and the
    /// fields of a second dataset (a join's) under OtherFields, each as a DEField element with its
    /// Name and FieldType.
    /// </summary>
    internal static class SerialDEFields
    {
        public static XElement GetElement(List<DEField> baseFields, List<DEField> otherFields)
        {
            return new XElement("Fields",
                new XElement("BaseFields", GetFields(baseFields)),
                new XElement("OtherFields", GetFields(otherFields)));
        }

        private static IEnumerable<XElement> GetFields(List<DEField> fields)
        {
            if (fields == null)
                yield break;
            foreach (var field in fields)
            {
                yield return new XElement("DEField",
                    new XElement("Name", field.Name),
                    new XElement("FieldType", field.FieldType.ToString()));
            }
        }
    }
}
