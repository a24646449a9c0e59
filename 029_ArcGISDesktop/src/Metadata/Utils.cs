using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;

namespace ArcGIS.Desktop.Metadata
{
    /// <summary>
    /// Helpers of the metadata editor's pages and rules: the data context of an element and the
    /// metadata elements it holds, and the labels of validation anchors.
    /// </summary>
    internal static class Utils
    {
        /// <summary>The data context of an element, or null for anything that has none.</summary>
        internal static object GetDataContext(object element)
        {
            if (element is FrameworkElement frameworkElement)
                return frameworkElement.DataContext;
            if (element is FrameworkContentElement contentElement)
                return contentElement.DataContext;
            return null;
        }

        /// <summary>
        /// The metadata elements of a data context: one element, or the elements that an XPath
        /// binding selects; null when it holds none.
        /// </summary>
        internal static IEnumerable<XmlNode> GetXmlDataContext(object dataContext)
        {
            if (dataContext is XmlNode node)
                return new[] { node };
            if (dataContext is IEnumerable nodes && !(dataContext is string))
                return nodes.OfType<XmlNode>();
            return null;
        }

        /// <summary>
        /// An anchor's label for one element: the anchor name, and the element's number among its
        /// like-named siblings where there are several ("idCitation 2").
        /// </summary>
        internal static string GenerateLabel(string anchorName, XmlNode node)
        {
            var parent = node.ParentNode;
            if (parent == null)
                return anchorName;
            var siblings = parent.ChildNodes.Cast<XmlNode>().Where(child => child.Name == node.Name).ToList();
            if (siblings.Count < 2)
                return anchorName;
            return anchorName + " " + (siblings.IndexOf(node) + 1);
        }
    }
}
