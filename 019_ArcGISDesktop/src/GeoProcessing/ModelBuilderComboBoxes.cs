/*
 * Ribbon combo boxes that show and edit ModelBuilder layout settings of the active pane.
 * MBSettingsComBoBox subscribes to MBPaneActivatedEvent at construction and tries to fill its
 * items; if no ModelBuilder pane is active yet, InitializeComboBox returns false and OnUpdate
 * keeps retrying until it succeeds. On pane activation the selection is read again through
 * GetSelectedItemIndex, and a selection change by the user is written back through SetValue.
 * MBLayout lists four fixed resource strings mapped to Settings.LayoutType, while the two subgraph
 * boxes list every MultipleGraphsPlacement value and map to the plain and grouped placement
 * orders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Events;
using MindFusion.Diagramming.Wpf.Layout;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal abstract class MBSettingsComBoBox : ComboBox, IDisposable
    {
        /// <summary>
        /// Becomes true once InitializeComboBox has filled the items and is never reset, so the
        /// list is built at most once per control after a successful attempt.
        /// </summary>
        bool Initialized;
        private SubscriptionToken token;
        private bool disposedValue;

        public MBSettingsComBoBox()
        {
            token = MBPaneActivatedEvent.Subscribe(OnInitEvent);
            Initialized = InitializeComboBox();
        }

        protected abstract int? GetSelectedItemIndex();

        /// <summary>
        /// Falls back to the current SelectedIndex when GetSelectedItemIndex yields null; for
        /// example, activating a pane that is not a ModelBuilder pane leaves the selection
        /// unchanged.
        /// </summary>
        protected void OnInitEvent(System.EventArgs arg)
        {
            int i = GetSelectedItemIndex().GetValueOrDefault(SelectedIndex);
            SelectedIndex = i;
        }

        protected override void OnDropDownOpened() { }

        /// <summary>
        /// Ignores the item argument and forwards the position, SelectedIndex, which subclasses map
        /// to their setting.
        /// </summary>
        protected override void OnSelectionChange(ComboBoxItem item)
        {
            SetValue(SelectedIndex);
        }

        /// <summary>
        /// Retries initialization on every update until it first succeeds.
        /// </summary>
        protected override void OnUpdate()
        {
            Initialized = Initialized ? Initialized : InitializeComboBox();
        }

        /// <summary>
        /// Must return true only after the items are added and the selection is set; false means no
        /// ModelBuilder pane was available and the attempt is repeated later.
        /// </summary>
        protected abstract bool InitializeComboBox();

        /// <summary>
        /// Receives the position of the selected item in the list.
        /// </summary>
        protected abstract void SetValue(int Index);

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    MBPaneActivatedEvent.Unsubscribe(token);
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }
    }

    internal class MBLayout : MBSettingsComBoBox
    {
        private MBLayout()
        {
        }

        /// <summary>
        /// Null when the active pane is not a ModelBuilder pane or has no Settings.
        /// </summary>
        protected override int? GetSelectedItemIndex()
        {          
            return (FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel)?.Settings?.LayoutType;
        }

        /// <summary>
        /// Clears the list first so a repeated attempt never duplicates items; when it returns
        /// false, the list is left empty.
        /// </summary>
        protected override bool InitializeComboBox()
        {
            Clear();
            SelectedItem = null;
            ModelBuilderPaneViewModel mbVM = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (mbVM == null)
                return false;
            // The order of these four strings defines the number stored in LayoutType: position 0
            // is MBOLayoutLTR and position 3 is MBOLayoutBU.
            foreach (string str in new string[] 
            {  GpResources.MBOLayoutLTR,
               GpResources.MBOLayoutRTL,
               GpResources.MBOLayoutTD,
               GpResources.MBOLayoutBU
            })
            {
                var cbextI = new ComboBoxItem(str);
                Add(cbextI);
            }

            SelectedIndex = mbVM.Settings.LayoutType;
            return true;
        }

        protected override void SetValue(int index)
        {
            ModelBuilderPaneViewModel mbPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (mbPane == null)
                return;

            // Assigns only when the index differs, so reselecting the current layout does not run
            // the setter.
            if (mbPane.Settings.LayoutType != index)
                mbPane.Settings.LayoutType = index;
        }
    }

    internal class MBSubGraph : MBSettingsComBoBox
    {
        /// <summary>
        /// Converts the nullable enum to a nullable int, keeping null when no ModelBuilder pane or
        /// Settings is available.
        /// </summary>
        protected override int? GetSelectedItemIndex()
        {
            var i = (FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel)?.Settings?.MultiGraphsPlacementOrder;
            if (i.HasValue == false)
                return null;
            return (int)i.GetValueOrDefault();
        }

        protected override bool InitializeComboBox()
        {
            this.Clear();
            SelectedItem = null;
            ModelBuilderPaneViewModel mbVM = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (mbVM == null)
                return false;

            // Produces the localized display text for each enum value, using the current thread's
            // culture.
            enumToLocalizedStringConverter converter = new enumToLocalizedStringConverter();

            Array mValues = System.Enum.GetValues(typeof(MultipleGraphsPlacement));
            foreach (MultipleGraphsPlacement val in mValues)
            {
                var cbextI = new ComboBoxItem((string)converter.Convert(val, typeof(string), null, System.Threading.Thread.CurrentThread.CurrentCulture));
                // Inserting at the enum's numeric value makes the item position equal that value,
                // so SelectedIndex and the cast in SetValue use the same number; this requires the
                // values to run 0, 1, 2 and so on without gaps.
                this.Insert((int)val, cbextI);
            }

            SelectedIndex = (int)mbVM.Settings.MultiGraphsPlacementOrder;
            return true;
        }

        protected override void SetValue(int index)
        {
            if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm)
            {
                // Casts the position straight back to the enum, relying on the position-to-value
                // match set up in InitializeComboBox.
                vm.Settings.MultiGraphsPlacementOrder = (MultipleGraphsPlacement)index;
            }
        }
    }

    /// <summary>
    /// Same as MBSubGraph, but bound to GroupMultiGraphsPlacementOrder.
    /// </summary>
    internal class MBSubGraphInGroups : MBSettingsComBoBox
    {
        protected override int? GetSelectedItemIndex()
        {
            var i = (FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel)?.Settings?.GroupMultiGraphsPlacementOrder;
            if (i.HasValue == false)
                return null;
            return (int)i.GetValueOrDefault();
        }

        protected override bool InitializeComboBox()
        {
            this.Clear();
            SelectedItem = null;
            ModelBuilderPaneViewModel mbVM = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (mbVM == null)
                return false;

            enumToLocalizedStringConverter converter = new enumToLocalizedStringConverter();

            Array mValues = System.Enum.GetValues(typeof(MultipleGraphsPlacement));
            foreach (MultipleGraphsPlacement val in mValues)
            {
                var cbextI = new ComboBoxItem((string)converter.Convert(val, typeof(string), null, System.Threading.Thread.CurrentThread.CurrentCulture));
                this.Insert((int)val, cbextI);
            }

            SelectedIndex = (int)mbVM.Settings.GroupMultiGraphsPlacementOrder;
            return true;
        }

        protected override void SetValue(int index)
        {
            if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel vm)
            {
                vm.Settings.GroupMultiGraphsPlacementOrder = (MultipleGraphsPlacement)index;
            }
        }
    }
}
