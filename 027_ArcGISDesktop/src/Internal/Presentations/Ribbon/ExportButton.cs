/*
 * Keeps the export button's enabled state and disabled tooltip in step with the active
 * presentation, and opens the export pane when clicked. The constructor subscribes to presentation
 * events and to pane changes, and both rerun OnUpdate. So the state is recomputed whenever either
 * event fires.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Presentations;
using Button = ArcGIS.Desktop.Framework.Contracts.Button;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal class ExportButton : Button
    {
        #region Constructor

        public static ExportButton Instance { get; set; }
        public ExportButton()
        {
            // The static Instance refers to the most recently constructed button.
            Instance = this;
            InternalPresentationEvent.Subscribe(OnPresentationEventFired, false);
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
            // Runs the check once at construction so the button starts in the right state before
            // any event arrives.
            OnUpdate();
        }

        protected override void OnClick()
        {
            PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
            if (presViewModel?.IsInitialized != true)
                return;
            PresentationsModule.Current.ShowExportPane();
            base.OnClick();
        }

        protected override void OnUpdate()
        {
            PresentationViewModel presViewModel = PresentationsModule.ActiveVM;
            // Export needs all five of these: a presentation, an initialized view model, an active
            // page, no broken sources and at least one visible page.
            Enabled = presViewModel?.Presentation != null &&
                      presViewModel.IsInitialized &&
                      presViewModel.HasActivePage &&
                      presViewModel.Presentation.HasBrokenSources != true &&
                      presViewModel.Presentation.HasVisiblePages;

            // The tooltip defaults to the no-pages text. It switches to the invalid-presentation
            // text only when the button is disabled and the presentation reports broken sources.
            // It is assigned even while the button is enabled.
            string toolTip = PresentationRes.NoPagesForExport;
            if (!this.Enabled && presViewModel != null)
            {
                if (presViewModel.Presentation?.HasBrokenSources == true)
                    toolTip = PresentationRes.NoValidPresentation;
            }
            this.DisabledTooltip = toolTip;
            base.OnUpdate();
        }

        private void OnPresentationEventFired(InternalPresentationEventArgs eventArgs)
        {
            // Presentation events refresh the button through the UI-thread scheduler at normal
            // priority, while pane changes call OnUpdate directly.
            Utilities.NonAwaitScheduleUIThread(() =>
            {
                OnUpdate();
            }, DispatcherPriority.Normal, true);
        }

        private void OnActivePaneChanged(PaneEventArgs e)
        {
            OnUpdate();
        }

        #endregion Constructor
    }
}
