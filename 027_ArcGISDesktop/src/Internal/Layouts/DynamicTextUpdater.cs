/*
 * Keeps the dynamic text on every layout current by refreshing it after project saves, project
 * item changes other than additions, default unit changes, metadata edits and portal changes. Each
 * event handler only calls DelayedRefresh. DelayedRefresh hands Refresh to one shared
 * DelayedExecute on the UI thread. Refresh then runs on the queued task and asks the element
 * service to refresh dynamic text layout by layout. Connect and Disconnect subscribe and
 * unsubscribe the same handler set, and all four default-unit events share one handler.
 */
using System;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts
{
    class DynamicTextUpdater
    {
        /// <summary>
        /// One DelayedExecute is shared by every DelayedRefresh call, so all refresh requests from
        /// all subscribed events pass through the same object.
        /// </summary>
        DelayedExecute _de = new DelayedExecute();
        internal DynamicTextUpdater()
        {
        }

        #region Update information

        internal void Connect()
        {
            ProjectSavedEvent.Subscribe(OnProjectSaved);
            ProjectItemsChangedEvent.Subscribe(OnProjectItemChanged);
            DefaultMapLinearUnitChangedEvent.Subscribe(DefaultUnitsChanged);
            DefaultMapAngularUnitChangedEvent.Subscribe(DefaultUnitsChanged);
            DefaultMapAreaUnitChangedEvent.Subscribe(DefaultUnitsChanged);
            DefaultPageUnitChangedEvent.Subscribe(DefaultUnitsChanged);
            MetadataEditEvent.Subscribe(MetadataChanged);
            PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChangedEvent);
            ArcGISPortalRemovedEvent.Subscribe(OnArcGISPortalRemovedEvent);
            PortalConnectionEditEvent.Subscribe(OnPortalConnectionEditEvent);
            ActivePortalChangedEvent.Subscribe(OnActivePortalChangedEvent);
        }

        internal void Disconnect()
        {
            ProjectSavedEvent.Unsubscribe(OnProjectSaved);
            ProjectItemsChangedEvent.Unsubscribe(OnProjectItemChanged);
            DefaultMapLinearUnitChangedEvent.Unsubscribe(DefaultUnitsChanged);
            DefaultMapAngularUnitChangedEvent.Unsubscribe(DefaultUnitsChanged);
            DefaultMapAreaUnitChangedEvent.Unsubscribe(DefaultUnitsChanged);
            DefaultPageUnitChangedEvent.Unsubscribe(DefaultUnitsChanged);
            MetadataEditEvent.Unsubscribe(MetadataChanged);
            PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChangedEvent);
            ArcGISPortalRemovedEvent.Unsubscribe(OnArcGISPortalRemovedEvent);
            PortalConnectionEditEvent.Unsubscribe(OnPortalConnectionEditEvent);
            ActivePortalChangedEvent.Unsubscribe(OnActivePortalChangedEvent);
        }

        private void OnProjectSaved(ProjectEventArgs eventArgs)
        {
            DelayedRefresh();
        }

        private void OnProjectItemChanged(ProjectItemsChangedEventArgs obj)
        {
            // Item changes are ignored unless a layout view is active and initialized; with no
            // active view the null-conditional gives null, and the comparison with true treats
            // that as not initialized.
            if (LayoutsModule.ActiveLayoutView?.IsInitialized != true)
                return;

            // Additions never trigger a refresh; removals, replacements, moves and resets fall
            // through to DelayedRefresh.
            if (obj.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                return;

            DelayedRefresh();
        }

        private void DefaultUnitsChanged(UnitChangedEventArgs args)
        {
            DelayedRefresh();
        }
        private void MetadataChanged(MetadataEditEventArgs args)
        {
            DelayedRefresh();
        }

        private void OnActivePortalChangedEvent(ActivePortalChangedEventArgs args)
        {
            DelayedRefresh();
        }
        private void OnPortalConnectionEditEvent(PortalConnectionEditEventArgs args)
        {
            DelayedRefresh();
        }
        private void OnPortalSignOnChangedEvent(PortalSignOnChangedEventArgs args)
        {
            DelayedRefresh();
        }
        private void OnArcGISPortalRemovedEvent(ArcGISPortalRemovedEventArgs args)
        {
            DelayedRefresh();
        }

        /// <summary>
        /// Kept internal so callers other than the event handlers here can request the same delayed
        /// refresh.
        /// </summary>
        internal void DelayedRefresh()
        {
            ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
            {
                //Delaying execution helps prevent sluggish map navigation when using
                //dynamic text on the map. Ex. map scale, center x/y
                _de.Execute(500, Refresh, null);
            }, DispatcherPriority.Normal, true);
        }
        /// <summary>
        /// The tag parameter is unused and exists to fit the callback shape passed to
        /// DelayedExecute; the method returns at once, with the work queued.
        /// </summary>
        internal void Refresh(object tag)
        {
            QueuedTask.Run(() =>
            {
                // Any exception stops the loop, so later layouts are skipped for this pass, and
                // the exception is discarded.
                try
                {
                    if (Project.Current == null)
                        return;

                    foreach (var layout in LayoutsModule.Layouts)
                    {
                        // Each layout is addressed by the current project's ID plus the layout's
                        // URI.
                        LayoutsModule.ElementService.RefreshDynamicText(Project.Current.GetID(), layout.URI);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        #endregion
    }
}
