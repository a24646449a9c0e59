using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor
{
    /// <summary>
    /// A page of the classic metadata editor: it edits the metadata elements that are its data
    /// context (one element, or the elements that an XPath binding selects); its sidebar shows
    /// its label.
    /// </summary>
    internal class EditorPage : UserControl, ISidebarLabel
    {
        /// <summary>The page's label in the editor's sidebar; pages are named after their element.</summary>
        public virtual string SidebarLabel
        {
            get { return GetType().Name; }
        }

        /// <summary>The summary the sidebar shows for the page's content.</summary>
        public virtual string DefaultValue { get; set; }

        /// <summary>The elements the page edits, or null when its data context holds none.</summary>
        protected IEnumerable<XmlNode> GetXmlDataContext()
        {
            return Utils.GetXmlDataContext(DataContext);
        }

        /// <summary>Removes the element of the clicked row from the metadata.</summary>
        protected void DeleteItem(object sender, RoutedEventArgs e)
        {
            var node = (sender as FrameworkElement)?.DataContext as XmlNode;
            if (node?.ParentNode == null)
                return;
            node.ParentNode.RemoveChild(node);
            e.Handled = true;
        }

        /// <summary>
        /// Adds a new, empty element, named by the clicked button's tag, to the element of the
        /// clicked row.
        /// </summary>
        protected void AddRecordByTagToLocal(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            var node = element?.DataContext as XmlNode;
            string tag = element?.Tag as string;
            if (node?.OwnerDocument == null || string.IsNullOrEmpty(tag))
                return;
            node.AppendChild(node.OwnerDocument.CreateElement(tag));
            e.Handled = true;
        }
    }
}
