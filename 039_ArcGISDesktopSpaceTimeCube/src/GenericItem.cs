using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>A fixed choice of the part's combo boxes (time display, range extent, symbol size), shown by its option's text.</summary>
    internal class GenericItem : ComboBoxItem
    {
        public GenericItem(GenericOptions option, object icon, string tooltip, string unused) : base(TextOf(option), icon, tooltip)
        {
            Option = option;
        }

        public GenericOptions Option { get; }

        // Screen-space symbols keep a fixed size on screen; real-world ones grow and shrink with the map.
        private static string TextOf(GenericOptions option) => option switch
        {
            GenericOptions.ScreenSpace => Resources.Options_Fixed,
            GenericOptions.RealWorld => Resources.Options_Adaptive,
            GenericOptions.All => Resources.Options_All,
            GenericOptions.SingleSlice => Resources.Options_SingleSlice,
            GenericOptions.Cumulative => Resources.Options_Cumulative,
            GenericOptions.ThisLayer => Resources.Options_ThisLayer,
            _ => Resources.Options_AllVisibleRangeData
        };
    }
}
