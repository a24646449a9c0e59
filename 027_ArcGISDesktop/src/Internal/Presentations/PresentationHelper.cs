/*
 * Finds the presentation a command should act on, and saves a presentation under a new file path.
 * SelectedPresentationPath uses a single presentation item picked in the context menu and
 * otherwise falls back to the active view's presentation. SaveAsFile passes the URI and the target
 * path to the presentation service, along with the current project's ID.
 */
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
    public static class PresentationHelper
    {
        public static (string Name, string Path) SelectedPresentationPath
        {
            get
            {
                var selected = PresentationsModule.InternalCoreModule.GetContextMenuProjectItems<PresentationProjectItem>();
                var selectedCount = selected?.Count() ?? 0;
                // Several selected items are ambiguous, so both name and path come back null.
                if (selectedCount > 1)
                {
                    return (null, null);
                }
                if (selectedCount == 1)
                {
                    return (selected.First().Name, selected.First().Path);
                }

                var presentation = PresentationsModule.ActiveVM?.Presentation;
                return (presentation?.Name, presentation?.URI);
            }
        }

        public static string SaveAsFileTitle => PresentationRes.SaveAsFileTitle;

        public static void SaveAsFile(string presentationURI, string saveAsPath)
        {
            // -1 means no open project; saving is skipped then, and also when the URI is null or
            // empty.
            int projectId = ArcGIS.Desktop.Core.Project.Current?.GetID() ?? -1;
            if (string.IsNullOrEmpty(presentationURI) || projectId < 0)
                return;

            PresentationsModule.PresentationService.SavePresentationFile(projectId, presentationURI, saveAsPath);
        }
    }
}
