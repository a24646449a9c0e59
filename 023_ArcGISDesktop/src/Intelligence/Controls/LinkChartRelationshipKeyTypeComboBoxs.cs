/*
 * A combo box item that pairs a relationship key type with its label, and a combo box filled with
 * three such items.
 */
using ArcGIS.Core.CIM;
using System.Windows.Controls;
using LocalResources = ArcGIS.Desktop.Intelligence.LocalResources;

namespace ArcGIS.Desktop.Intelligence.Controls
{
    internal class LinkChartRelationshipKeyTypeItem : ComboBoxItem
    {
        public LinkChartRelationshipKeyType Value { get; }

        internal LinkChartRelationshipKeyTypeItem(LinkChartRelationshipKeyType keyType, string text)
        {
            // Value carries the enum and Content the label, so a selected item's Value gives the
            // key type without mapping the text back.
            this.Value = keyType;
            this.Content = text;
        }
    }

    /// <summary>
    /// Offers three fixed choices in this order: None, Entities and Foreign, each labelled with
    /// its resource text.
    /// </summary>
    internal class LinkChartRelationshipKeyTypeComboBox : ComboBox
    {
        public LinkChartRelationshipKeyTypeComboBox()
        {
            // Items are added as children in this order, so index 0 is None, 1 is Entities and 2
            // is Foreign.
            base.AddChild(new LinkChartRelationshipKeyTypeItem(LinkChartRelationshipKeyType.None, LocalResources.CreateLinkSetViewRes.KeyTypeNone));
            base.AddChild(new LinkChartRelationshipKeyTypeItem(LinkChartRelationshipKeyType.Entities, LocalResources.CreateLinkSetViewRes.KeyTypeEntities));
            base.AddChild(new LinkChartRelationshipKeyTypeItem(LinkChartRelationshipKeyType.Foreign, LocalResources.CreateLinkSetViewRes.KeyTypeForeign));
        }
    }
}
