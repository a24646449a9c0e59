using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
    /// <summary>
    /// An item of the data model (entity or relationship type, property or index) that a design
    /// lacks or holds differently, offered to be taken into the design. UseItem is whether it is
    /// taken; a parent item allows null (some of its children taken).
    /// </summary>
    public class GraphItemInfo : PropertyChangedBase
    {
        private bool? _useItem;

        public string Name { get; set; }

        public DataModelItemType ItemType { get; set; }

        public SupportedEsriFieldType FieldType { get; set; }

        /// <summary>
        /// The depth in the tree: 0 for a type, 1 for its properties and indexes.
        /// </summary>
        public int Level { get; set; }

        public bool? UseItem
        {
            get { return _useItem; }
            set
            {
                _useItem = value;
                NotifyPropertyChanged(nameof(UseItem));
            }
        }

        public bool AllowSelection { get; set; }

        public bool AllowNull { get; set; }

        public bool ShowWarning { get; set; }

        public string WarningDescription { get; set; }

        public List<GraphItemInfo> Children { get; } = new List<GraphItemInfo>();
    }
}
