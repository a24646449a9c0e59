/*
 * Builds a short summary text for a geographic-description editor page from its bound XML nodes,
 * reading only the first node's identifier code; the setter discards assigned values.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{

    /// <summary>
    /// Interaction logic for EX_GeographicDescription.xaml
    /// </summary>
    internal partial class EX_GeographicDescription : EditorPage
    {
        public EX_GeographicDescription()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Retrieves the default value this instance represents.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                IEnumerable<XmlNode> nodeSet = GetXmlDataContext();
                if (nodeSet == null)
                    return string.Empty;

                StringBuilder sb = new StringBuilder();
                // Every branch breaks, so only the first node counts; a missing or empty code
                // there gives an empty result.
                foreach (XmlNode node in nodeSet)
                {
                    XmlNode id = node.SelectSingleNode("GeoDesc/geoId/identCode");
                    if (id == null)
                        break;
                    if (0 >= id.InnerText.Length)
                        break;

                    sb.Append(id.InnerText);
                    break;
                }

                // Truncates to 30 characters and always appends "..."; a 45-character code shows
                // 30.
                if (0 < sb.Length)
                    return Desktop.Internal.Metadata.Properties.Resources.LBL_EXTENTS_GEODESC + sb.ToString().Substring(0, Math.Min(30, sb.Length)) + "...";

                return string.Empty;
            }
            set { }
        }
    }
}
