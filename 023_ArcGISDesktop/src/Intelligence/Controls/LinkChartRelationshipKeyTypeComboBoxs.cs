using ArcGIS.Core.CIM;
using System.Windows.Controls;
using LocalResources = ArcGIS.Desktop.Intelligence.LocalResources;

namespace ArcGIS.Desktop.Intelligence.Controls
{
    internal class LinkChartRelationshipKeyTypeItem : ComboBoxItem
    {
        /// <summary>
        /// Callers read the selected key type from this value rather than from the localized
        /// display text.
        /// </summary>
        public LinkChartRelationshipKeyType Value { get; }

        internal LinkChartRelationshipKeyTypeItem(LinkChartRelationshipKeyType keyType, string text)
        {
            this.Value = keyType;
            this.Content = text;
        }
    }

    /// <summary>
    /// Offers three fixed choices in this order. The Custom key type is labelled with the
    /// KeyTypeNone resource text.
    /// </summary>
    internal class LinkChartRelationshipKeyTypeComboBox : ComboBox
    {
        public LinkChartRelationshipKeyTypeComboBox()
        {
            base.AddChild(new LinkChartRelationshipKeyTypeItem(LinkChartRelationshipKeyType.Custom, LocalResources.CreateLinkSetViewRes.KeyTypeNone));
            base.AddChild(new LinkChartRelationshipKeyTypeItem(LinkChartRelationshipKeyType.Destination, LocalResources.CreateLinkSetViewRes.KeyTypeEntities));
            base.AddChild(new LinkChartRelationshipKeyTypeItem(LinkChartRelationshipKeyType.Origin, LocalResources.CreateLinkSetViewRes.KeyTypeForeign));
        }
    }
}
