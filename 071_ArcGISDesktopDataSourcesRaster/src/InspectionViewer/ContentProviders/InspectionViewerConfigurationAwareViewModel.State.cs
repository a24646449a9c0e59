/*
 * Keeps one shared list of weak references to these view models and sends two inspection events to
 * each instance that is still alive. Weak references let an instance be collected even while it is
 * on the list. Register drops collected entries before adding the new one. Each broadcast copies
 * the live instances under the lock and then awaits their handlers outside it. An instance
 * registered during a broadcast is not told in that round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// The viewer's contents are told when the inspection state is reset and when an inspection
    /// feature is deleted; each content made is kept (weakly) to be told.
    /// </summary>
    internal abstract partial class InspectionViewerConfigurationAwareViewModel
    {
        private static readonly List<WeakReference<InspectionViewerConfigurationAwareViewModel>> _contents =
            new List<WeakReference<InspectionViewerConfigurationAwareViewModel>>();

        private static void Register(InspectionViewerConfigurationAwareViewModel content)
        {
            lock (_contents)
            {
                // The list is cleaned of collected entries only here, on each registration.
                _contents.RemoveAll(x => !x.TryGetTarget(out _));
                _contents.Add(new WeakReference<InspectionViewerConfigurationAwareViewModel>(content));
            }
        }

        private static List<InspectionViewerConfigurationAwareViewModel> LiveContents()
        {
            lock (_contents)
                return _contents.Select(x => x.TryGetTarget(out var content) ? content : null).Where(x => x != null).ToList();
        }

        internal static async Task NotifyInspectionStateResetAsync(InspectionFeature loadingInspectionFeature)
        {
            // Handlers run one after another. If one throws, the instances after it are not told.
            foreach (var content in LiveContents())
                await content.OnInspectionStateResetAsync(loadingInspectionFeature);
        }

        internal static async Task NotifyInspectionFeatureDeletedAsync(InspectionFeature deletedFeature)
        {
            foreach (var content in LiveContents())
                await content.OnInspectionFeatureDeletedAsync(deletedFeature);
        }

        internal virtual Task OnInspectionStateResetAsync(InspectionFeature loadingInspectionFeature) => Task.CompletedTask;

        internal virtual Task OnInspectionFeatureDeletedAsync(InspectionFeature deletedFeature) => Task.CompletedTask;
    }
}
