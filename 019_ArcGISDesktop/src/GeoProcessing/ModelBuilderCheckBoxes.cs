/*
 * Ribbon check boxes and toggle buttons that show and change layout settings of the active
 * ModelBuilder pane. Check boxes derived from MBCheckBoxBase read their state through GetValue
 * once at construction and again whenever MBPaneActivatedEvent fires. On click they push IsChecked
 * back through SetValue, and each subclass maps those two hooks onto one boolean in vm.Settings.
 * The toggle buttons poll in OnUpdate instead: MBAutoSave inverts the pane's AutoSave flag, and
 * each of the four link-shape buttons is checked when diagram.LinkShape equals its shape and
 * writes that shape to Settings.LinkShape on click.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Events;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Keeps a MBPaneActivatedEvent subscription from construction until Dispose, and routes all
    /// reads and writes of the setting through the two abstract hooks.
    /// </summary>
    internal abstract class MBCheckBoxBase : CheckBox, IDisposable
    {
        #region Dispose

        /// <summary>
        /// Token returned by MBPaneActivatedEvent.Subscribe in Initialize; Dispose(true) hands it
        /// back to Unsubscribe so the control stops receiving pane activations.
        /// </summary>
        ArcGIS.Core.Events.SubscriptionToken _token;
        /// <summary>
        /// Set on the first Dispose so the unsubscribe step runs at most once, however often
        /// Dispose is called.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Initialize runs from the base constructor, so a subclass's GetValue override executes
        /// before that subclass's constructor body.
        /// </summary>
        public MBCheckBoxBase()
        {
            Initialize();
        }

        /// <summary>
        /// Returns the setting this check box shows; it is only called with a non-null ModelBuilder
        /// pane.
        /// </summary>
        protected abstract bool GetValue(ModelBuilderPaneViewModel vm);
        /// <summary>
        /// Stores the new checked state in the pane's settings; it is only called with a non-null
        /// ModelBuilder pane.
        /// </summary>
        protected abstract void SetValue(ModelBuilderPaneViewModel vm, bool val);

        /// <summary>
        /// Seeds IsChecked from the active pane, or false when no ModelBuilder pane is active, and
        /// only then subscribes so later activations refresh it.
        /// </summary>
        public void Initialize()
        {
            if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm)
            {
                IsChecked = GetValue(vm);
            }
            else
            {
                IsChecked = false;
            }
            _token = MBPaneActivatedEvent.Subscribe(OnInitEvent);
        }

        /// <summary>
        /// Ignores the event arguments and rereads the active pane; when that pane is not a
        /// ModelBuilder pane, IsChecked keeps its previous value instead of being cleared as
        /// Initialize would.
        /// </summary>
        protected void OnInitEvent(EventArgs arg)
        {
            if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm)
            {
                IsChecked = GetValue(vm);
            }
        }

        /// <summary>
        /// Left empty so the state changes only at construction, on pane activation and on click,
        /// never by polling.
        /// </summary>
        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// Passes the current IsChecked to SetValue, with null treated as false; with no
        /// ModelBuilder pane active the click changes no setting.
        /// </summary>
        protected override void OnClick()
        {
            if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm)
            {
                SetValue(vm, IsChecked.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Standard dispose pattern: managed cleanup, here the event unsubscribe, happens only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    MBPaneActivatedEvent.Unsubscribe(_token);
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }
        #endregion Dispose
    }

    /// <summary>
    /// Binds the check state to Settings.EnforceLinkFlow.
    /// </summary>
    internal class MBLinkStatusEnforceLinkFlow : MBCheckBoxBase
    {
        public MBLinkStatusEnforceLinkFlow()
        {
        }

        protected override bool GetValue(ModelBuilderPaneViewModel vm)
        {
            return vm.Settings.EnforceLinkFlow;
        }

        protected override void SetValue(ModelBuilderPaneViewModel vm, bool val)
        {
            vm.Settings.EnforceLinkFlow = val;
        }
    }

    /// <summary>
    /// Toggle for the pane's AutoSave flag; unlike the check boxes it tracks the pane by polling in
    /// OnUpdate rather than by subscribing to events.
    /// </summary>
    internal class MBAutoSave : ToggleButtonBase
    {
        public MBAutoSave()
        {
        }
        #region overrides
        /// <summary>
        /// Reports null, the indeterminate state, when no ModelBuilder pane is active, otherwise
        /// the pane's AutoSave value, as an already completed task.
        /// </summary>
        public override Task<bool?> QueryAsync()
        {
            ModelBuilderPaneViewModel vm = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

            if (vm == null)
                return Task.FromResult<bool?>(null);

            return Task.FromResult<bool?>(vm.AutoSave);

        }

        /// <summary>
        /// Returns a completed task without touching AutoSave; the flag is changed only in OnClick.
        /// </summary>
        public override Task ApplyAsync(bool isChecked)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Does nothing until Commands.IsPaneLoaded is true; after that, each update copies
        /// AutoSave from the pane returned by Commands.GetActiveMbPane into IsChecked.
        /// </summary>
        protected internal override void OnUpdate()
        {
            if (Commands.IsPaneLoaded == false)
                return;
            var vm = Commands.GetActiveMbPane();
            IsChecked = vm.AutoSave;
        }
        /// <summary>
        /// Inverts AutoSave on the pane rather than reading IsChecked, so the button follows on the
        /// next OnUpdate; for example, AutoSave false becomes true and the button then shows
        /// checked.
        /// </summary>
        protected internal override void OnClick()
        {
            var vm = Commands.GetActiveMbPane();
            if (vm == null)
                return;
            vm.AutoSave = !vm.AutoSave;
        }
        #endregion
    }

    /// <summary>
    /// Binds the check state to Settings.StraightenLongLinks.
    /// </summary>
    internal class MBLinkStatusStraightenLongLinks : MBCheckBoxBase
    {
        public MBLinkStatusStraightenLongLinks()
        {
        }

        protected override bool GetValue(ModelBuilderPaneViewModel vm)
        {
            return vm.Settings.StraightenLongLinks;
        }

        protected override void SetValue(ModelBuilderPaneViewModel vm, bool val)
        {
            vm.Settings.StraightenLongLinks = val;
        }
    }

    /// <summary>
    /// One of four link-shape buttons that act as a radio group: its state is read from
    /// diagram.LinkShape, but a click writes Settings.LinkShape, so the checked mark comes from the
    /// diagram on the next update.
    /// </summary>
    internal class MBLinkShapeStatusBezier : ToggleButtonBase
    {
        public override Task<bool?> QueryAsync()
        {
            ModelBuilderPaneViewModel vm = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

            // Null, the indeterminate state, when no ModelBuilder pane is active or the pane has
            // no diagram.
            if (vm?.diagram == null)
                return Task.FromResult<bool?>(null);
            return Task.FromResult<bool?>(vm.diagram.LinkShape == MindFusion.Diagramming.Wpf.LinkShape.Bezier);
        }

        public override Task ApplyAsync(bool isChecked)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// With no ModelBuilder pane or no diagram, IsChecked is left as it was.
        /// </summary>
        protected internal override void OnUpdate()
        {
            if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm))
                return;
            if (vm?.diagram == null)
                return;
            this.IsChecked = (vm.diagram.LinkShape == MindFusion.Diagramming.Wpf.LinkShape.Bezier);
        }

        /// <summary>
        /// Always selects Bezier and never clears it, so clicking an already checked button keeps
        /// Bezier selected.
        /// </summary>
        protected internal override void OnClick()
        {
            if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm))
                return;
            if (vm?.Settings == null)
                return;
            vm.Settings.LinkShape = MindFusion.Diagramming.Wpf.LinkShape.Bezier;
        }
    }

    /// <summary>
    /// Same pattern as the Bezier button, for the Cascading link shape.
    /// </summary>
    internal class MBLinkShapeStatusCascade : ToggleButtonBase
    {
        public override Task<bool?> QueryAsync()
        {
            ModelBuilderPaneViewModel vm = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (vm?.diagram == null)
                return Task.FromResult<bool?>(null);
            return Task.FromResult<bool?>(vm.diagram.LinkShape == MindFusion.Diagramming.Wpf.LinkShape.Cascading);
        }

        public override Task ApplyAsync(bool isChecked)
        {
            return Task.FromResult(0);
        }

        protected internal override void OnUpdate()
        {
            if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm))
                return;
            if (vm?.diagram == null)
                return;
            this.IsChecked = (vm.diagram.LinkShape == MindFusion.Diagramming.Wpf.LinkShape.Cascading);
        }

        protected internal override void OnClick()
        {
            (FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).Settings.LinkShape = MindFusion.Diagramming.Wpf.LinkShape.Cascading;
        }
    }

    /// <summary>
    /// Same pattern as the Bezier button, for the Spline link shape.
    /// </summary>
    internal class MBLinkShapeStatusSpline : ToggleButtonBase
    {
        public override Task<bool?> QueryAsync()
        {
            ModelBuilderPaneViewModel vm = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

            if (vm?.diagram == null)
                return Task.FromResult<bool?>(null);
            return Task.FromResult<bool?>(vm.diagram.LinkShape == MindFusion.Diagramming.Wpf.LinkShape.Spline);
        }

        public override Task ApplyAsync(bool isChecked)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// The as-cast combined with the null-conditional check covers both a non-ModelBuilder pane
        /// and a missing diagram, just as the is-pattern does in the sibling buttons.
        /// </summary>
        protected internal override void OnUpdate()
        {
            ModelBuilderPaneViewModel vm = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (vm?.diagram == null)
                return;
            this.IsChecked = (vm.diagram.LinkShape == MindFusion.Diagramming.Wpf.LinkShape.Spline);
        }

        protected internal override void OnClick()
        {
            (FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).Settings.LinkShape = MindFusion.Diagramming.Wpf.LinkShape.Spline;
        }
    }

    /// <summary>
    /// Same pattern as the Bezier button, for the Polyline link shape.
    /// </summary>
    internal class MBLinkShapeStatusPolyline : ToggleButtonBase
    {
        public override Task<bool?> QueryAsync()
        {
            ModelBuilderPaneViewModel vm = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

            if (vm?.diagram == null)
                return Task.FromResult<bool?>(null);
            return Task.FromResult<bool?>(vm.diagram.LinkShape == MindFusion.Diagramming.Wpf.LinkShape.Polyline);
        }

        public override Task ApplyAsync(bool isChecked)
        {
            return Task.FromResult(0);
        }

        protected internal override void OnUpdate()
        {
            if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm))
                return;
            if (vm?.diagram == null)
                return;
            this.IsChecked = (vm.diagram.LinkShape == MindFusion.Diagramming.Wpf.LinkShape.Polyline);
        }

        protected internal override void OnClick()
        {
            (FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).Settings.LinkShape = MindFusion.Diagramming.Wpf.LinkShape.Polyline;
        }
    }

    /// <summary>
    /// Binds the check state to the boolean Settings.LinkType.
    /// </summary>
    internal class MBLinkStatusOrthogonalLinks : MBCheckBoxBase
    {
        public MBLinkStatusOrthogonalLinks()
        {
        }

        protected override bool GetValue(ModelBuilderPaneViewModel vm)
        {
            return vm.Settings.LinkType;
        }

        protected override void SetValue(ModelBuilderPaneViewModel vm, bool val)
        {
            vm.Settings.LinkType = val;
        }
    }

    /// <summary>
    /// Binds the check state to Settings.FlipOrientation.
    /// </summary>
    internal class MBOrientationFlipOrientation : MBCheckBoxBase
    {
        public MBOrientationFlipOrientation()
        {
        }

        protected override bool GetValue(ModelBuilderPaneViewModel vm)
        {
            return vm.Settings.FlipOrientation;
        }

        protected override void SetValue(ModelBuilderPaneViewModel vm, bool val)
        {
            // Assigns only when the value differs, so the property setter runs only on an actual
            // change.
            if (vm.Settings.FlipOrientation != val)
                vm.Settings.FlipOrientation = val;
        }
    }

    /// <summary>
    /// Binds the check state to Settings.ReverseDirection, assigning only when the value changes.
    /// </summary>
    internal class MBOrientationReverseDirection : MBCheckBoxBase
    {
        public MBOrientationReverseDirection()
        {
        }

        protected override bool GetValue(ModelBuilderPaneViewModel vm)
        {
            return vm.Settings.ReverseDirection;
        }

        protected override void SetValue(ModelBuilderPaneViewModel vm, bool val)
        {
            if (vm.Settings.ReverseDirection != val)
                vm.Settings.ReverseDirection = val;
        }
    }

    /// <summary>
    /// Binds the check state to Settings.RTLFlowDirection, assigning only when the value changes.
    /// </summary>
    internal class MBOrientationFlipTextDirection : MBCheckBoxBase
    {
        public MBOrientationFlipTextDirection()
        {
        }

        protected override bool GetValue(ModelBuilderPaneViewModel vm)
        {
            return vm.Settings.RTLFlowDirection;
        }

        protected override void SetValue(ModelBuilderPaneViewModel vm, bool val)
        {
            if (vm.Settings.RTLFlowDirection != val)
                vm.Settings.RTLFlowDirection = val;
        }
    }
}
