using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal partial class FullScreenNavigation
    {
        /// <summary>The cursor the navigation shows (its copies show the same).</summary>
        private Cursor _cursor => Cursor;
    }

    public partial class ExploreTool
    {
        /// <summary>Activates the tool (its navigation over the active view) or lets it go, as the framework does.</summary>
        internal Task ActivateTool(bool active) => OnActivateAsync(active);
    }

    /// <summary>The activation of a presentation tool by the framework's call, which the tool asks for itself.</summary>
    internal static class PresentationToolActivation
    {
        internal static Task OnActivateAsync(this Tool tool, bool active) => (tool as ExploreTool)?.ActivateTool(active) ?? Task.CompletedTask;
    }
}
