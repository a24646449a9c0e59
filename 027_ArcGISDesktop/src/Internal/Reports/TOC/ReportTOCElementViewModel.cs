/*
 * Table-of-contents node for report section group elements: report sections, relate sections, page
 * sections and other section elements. Only the first three can be renamed. For a ReportSection in
 * a report view, the constructor subscribes to Report.PropertyChanged so that any report change
 * re-raises ShowRepairButton. Dispose unsubscribes under the same condition. LoadChildren rebuilds
 * child nodes through ReportTOCElementItemViewModelFactory and restores selection. ItemSelected
 * activates the section in the report, and ItemProperties opens the matching property sheet.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;

using System.ComponentModel;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.Reports.TOC
{
    internal class ReportTOCElementViewModel : TOCGroupElementViewModel
    {
        private string _repairButtonToolTip = LocalResources.ReportRes.ReportTOCDatasourceBrokenTooltip;

        public ReportTOCElementViewModel(GroupElement groupElement, ITreeViewRootNode root, TreeViewItemViewModel parent)
            : base(groupElement, root, parent)
        {
            // Renaming starts disabled and is turned back on only for the three section types
            // listed below.
            _canRename = false;
            if (groupElement is ReportSection || groupElement is ReportRelateSection || groupElement is ReportPageSection)
                _canRename = true;
            // Report is null when the layout view is not a ReportViewInternal. In that case no
            // handler is attached.
            if (this.Report != null && this.Element is ReportSection)
            {
                Report.PropertyChanged += Report_PropertyChanged;
            }
        }

        /// <summary>
        /// Recomputed on every access from the current layout view rather than cached.
        /// </summary>
        public Report Report
        {
            get
            {
                return (LayoutViewInternal as ReportViewInternal)?.Report;
            }
        }

        public string RepairButtonToolTip
        {
            get => _repairButtonToolTip;
            set => SetProperty(ref _repairButtonToolTip, value, () => RepairButtonToolTip);
        }
        /// <summary>
        /// False for templates. True for a section or relate section whose data source is missing
        /// or has a Broken connection. False for every other element type.
        /// </summary>
        public bool ShowRepairButton
        {
            get
            {
                if (this.Report?.IsTemplate == true)
                    return false;
                ReportSection section = this.Element as ReportSection;
                if (section != null)
                    return section.DataSource == null || section.DataSource.ConnectionStatus == ConnectionStatus.Broken;
                ReportRelateSection relate = this.Element as ReportRelateSection;
                return relate != null && (relate.DataSource == null || relate.DataSource.ConnectionStatus == ConnectionStatus.Broken);
            }
        }
        public override void Dispose()
        {
            // Uses the same test as the constructor, so the handler is removed only from the nodes
            // that added it.
            if (this.Report != null && this.Element is ReportSection)
            {
                Report.PropertyChanged -= Report_PropertyChanged;
            }
            base.Dispose();
        }

        protected override Task LoadChildrenAsync()
        {
            return base.LoadChildrenAsync();
        }

        /// <summary>
        /// Loads this elements children
        /// </summary>
        internal override void LoadChildren()
        {
            LayoutUtil.EnsureGUIThread(true);

            try
            {
                // Selection updates for the container are suspended while children are disposed
                // and rebuilt. The using block restores them even if an exception is thrown.
                using (new SuspendContainerSelectionUpdate(Root))
                {
                    DisposeAndClearChildren();
                    foreach (var childElement in (this.Element as ArcGIS.Desktop.Mapping.IElementContainer).GetElements())
                    {
                        TOCElementViewModel vm = ReportTOCElementItemViewModelFactory.Create(childElement as Element, LayoutViewInternal, Root, this);
                        if (vm != null)
                        {
                            // Adding to an empty list and inserting at 0 have the same effect, so
                            // the children end up in reverse of the GetElements order.
                            if (this.Children.Count <= 0)
                                this.Children.Add(vm);
                            else
                                this.Children.Insert(0, vm);
                            vm.Parent = this;
                            // A child whose element is selected on the layout is selected in the
                            // tree again, but only when no element parts are selected.
                            if (Layout.IsSelected(vm.Element) && Layout.SelectedElementParts.Length == 0)
                                Root.ItemSelection.SelectItem(vm, true);
                        }
                    }
                }

                (Root as TOCLayoutViewModelBase)?.RunFilterAndSearch(false);

            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the node may be left with only some of
                // its children.
                ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, "TOCGroupElementViewModel.LoadChildren: " + e.Message);
            }
        }

        protected override void ItemSelected()
        {
            // For section types, selecting the node activates that section in the report instead
            // of running the base selection.
            if (this.Element is ReportSection || this.Element is ReportRelateSection || this.Element is ReportPageSection)
                Report?.ActivateReportSection(this.Element as ReportSectionElement, false, false);
            else
                base.ItemSelected();
        }

        public override bool IsCompatibleWithSelection
        {
            get
            {
                if (!base.IsCompatibleWithSelection)
                    return false;
                // Compatible only when the base allows it and nothing is selected yet. A null Root
                // or selection makes the comparison null == 0, which is false.
                return Root?.ItemSelection?.SelectedItems?.Count == 0;
            }
        }

        /// <summary>
        /// Element types other than ReportSection and ReportRelateSection open no properties.
        /// </summary>
        public override void ItemProperties()
        {
            if (this.Element is ReportSection)
                Report?.ShowProperties("esri_reports_propertySheet", "esri_reports_reportGeneralPage", this.Element as ReportSection);
            else if (this.Element is ReportRelateSection)
                Report?.ShowRelateProperties("esri_reports_reportGeneralPage");
        }
        private void Report_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignores notifications from any object other than the current Report.
            if (sender == Report)
                UpdateRepairButton();
        }

        public void UpdateRepairButton()
        {
            this.NotifyPropertyChanged(nameof(ShowRepairButton));
        }
    }
}
