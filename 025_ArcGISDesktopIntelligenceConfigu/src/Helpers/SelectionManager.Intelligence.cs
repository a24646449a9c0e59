using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Mapping;
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    /// <summary>
    /// The link chart's (023) form: clears one map member's selection under the same modifier rule
    /// as the layer and map forms.
    /// </summary>
    internal static partial class SelectionManager
    {
        internal static void ClearSelection(IMapMember mapMember, ModifierKeys modifierKeys = ModifierKeys.None)
        {
            Interop.ThrowOnWrongThread();
            if (mapMember == null) { return; }
            if (modifierKeys == ModifierKeys.None ||
                modifierKeys == (ModifierKeys.Control | ModifierKeys.Shift))
                (mapMember.MapMember as IDisplayTable)?.ClearSelection();
        }
    }
}
