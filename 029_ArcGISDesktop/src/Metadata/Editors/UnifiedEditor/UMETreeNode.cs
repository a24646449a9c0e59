/*
 * Pairs a display name with an editing mode and holds child nodes, so nodes can be nested into a
 * tree of editing modes.
 */
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Metadata;
using ArcGIS.Desktop.Metadata.Editors.UnifiedEditor;
namespace ArcGIS.Desktop.Metadata.Editors.UnifiedEditor
{
    class UMETreeNode
    {
        public string Name { get; set; }
        public UMEEditingMode Mode { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<UMETreeNode> EditingModes { get; set; }

        public UMETreeNode(string name, UMEEditingMode mode)
        {
            Name = name;
            Mode = mode;
            // Created here so the child list is never null after construction and children can be
            // added at once.
            EditingModes = new System.Collections.ObjectModel.ObservableCollection<UMETreeNode>();
        }

    }
}
