using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>A cube variable offered in the variables combo box: its name, its 1-based place in the
    /// cube's VARIABLES list and the cube it belongs to. The layer field holding its values is named after it.</summary>
    internal class VariableItem : ComboBoxItem
    {
        public VariableItem(string name, int index, string url, object icon, string tooltip) : base(name, icon, tooltip)
        {
            Index = index;
            Url = url;
        }

        public int Index { get; }
        public string Url { get; }
        public string FieldID => Text;
    }
}
