/*
 * Root table-of-contents node for a report view's drawing order. LoadChildren rebuilds the
 * top-level nodes from the layout's elements. Report sections and other elements go through
 * ReportTOCElementItemViewModelFactory, while page sections become childless
 * ReportTOCElementViewModel nodes. It then syncs selection from the layout and reapplies the
 * filter. The node also supplies a report-specific drop handler, icon, filter menu and context
 * menu. Renaming is handed to ReportCommands.SetReportNameAsync without awaiting it. Properties
 * open the sheet that fits the active section's type, and selecting the node activates the report
 * with no section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Reports.TOC
{
    internal class ReportTOCOrderDrawingViewModel : TOCLayoutOrderDrawingViewModel
    {
        private string _repairButtonToolTip = LocalResources.ReportRes.ReportTOCDatasourceBrokenTooltip;
        public ReportTOCOrderDrawingViewModel(ReportViewInternal reportView)
          : base(reportView)
        {
        }

        public ReportViewInternal ReportViewInternal
        {
            get { return LayoutViewInternal as ReportViewInternal; }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override TOCLayoutDropHandler TOCLayoutDropHandler
        {
            get
            {
                // Created on first access and cached in _dropHandler. Later calls return the same
                // handler.
                if (_dropHandler == null)
                    _dropHandler = new ReportTOCDropHandler(this);
                return _dropHandler;
            }
        }

        public override System.Windows.Media.ImageSource ImagePath
        {
            get
            {
                string resourceUrl = @"Report16";

                // The as cast yields null when the key is missing or does not hold an ImageSource.
                return Application.Current.Resources[resourceUrl] as System.Windows.Media.ImageSource;
            }
        }

        public override ContextMenu TOCFilterContextMenu
        {
            get
            {
                // If in test mode, we should not show the menu because it should never close
                if (FrameworkApplication.TestMode)
                    return null;

                LayoutUtil.EnsureGUIThread();

                // Lazy Initialize content menu
                if (_tocFilterContextMenu == null)
                {
                    // A list of the filter types available.
                    List<string> types = new List<string>
                {
                  Resources.CategoryGraphics,
                  Resources.CategoryGroups,
                  Resources.CategoryMapFrames,
                  Resources.CategoryPictures,
                  Resources.CategoryText,
                  LocalResources.ReportRes.CategoryDetails, 
                  LocalResources.ReportRes.CategoryGroupFooter, 
                  LocalResources.ReportRes.CategoryGroupHeader, 
                  LocalResources.ReportRes.CategoryPageFooter,
                  LocalResources.ReportRes.CategoryPageHeader,
                  LocalResources.ReportRes.CategoryReport,
                  LocalResources.ReportRes.CategoryReportFooter,
                  LocalResources.ReportRes.CategoryReportHeader
                };
                    // Sorting the localized strings makes the menu order depend on the display
                    // language, not on the order of the list above.
                    types.Sort();

                    // Add a menu item for each filter type. plus another for ALL
                    _tocFilterContextMenu = new ContextMenu();
                    _tocFilterContextMenu.SetValue(AutomationProperties.NameProperty, Resources.Filter);
                    _tocFilterContextMenu.SetValue(AutomationProperties.AutomationIdProperty, "tocFilterMenu");
                    // The All item passes an empty string as its filter and starts checked. It
                    // sits above the separator, ahead of the sorted type items, which start
                    // unchecked.
                    _tocFilterContextMenu.Items.Add(new MenuItem() { Command = FilterCmd, CommandParameter = string.Empty, Header = Resources.All, IsChecked = true });
                    _tocFilterContextMenu.Items.Add(new Separator());
                    foreach (string type in types)
                        _tocFilterContextMenu.Items.Add(new MenuItem() { Command = FilterCmd, CommandParameter = type, Header = type });
                }

                return _tocFilterContextMenu;
            }
        }

    /// <summary>
    /// Gets the context menu with all the commands.
    /// </summary>
    /// <returns>An initialized context menu for the layout</returns>
    protected override ContextMenu GetContextMenu()
        {
            // Built once from the named framework context menu and reused afterwards.
            if (_contextMenu == null)
                _contextMenu = FrameworkApplication.CreateContextMenu("esri_reports_reportsContextMenu");

            return _contextMenu;
        }

        protected override void UpdateName(string name)
        {
            // The rename is started without awaiting it. If the view is not a report view, a null
            // report is passed on.
            Util.NonAwaitCall(() => ReportCommands.SetReportNameAsync(ReportViewInternal?.Report, name));          
        }


        /// <summary>
        /// Loads children for this node
        /// </summary>
        internal override void LoadChildren()
        {
            LayoutUtil.EnsureGUIThread(true);

            // Existing child nodes are disposed before the new ones are built, so they are not
            // left alive after the rebuild.
            DisposeAndClearChildren();

            // re-add child nodes
            foreach (var element in this._layout.GetElements())
            {
                var section = element as ReportSection;
                var pageSection = element as ReportPageSection;
                // A ReportSection with a non-null Elements list goes through the factory, which
                // builds its nested nodes. Top-level nodes are appended, so they keep the
                // GetElements order.
                if (section?.Elements != null)
                {
                    var vm = ReportTOCElementItemViewModelFactory.Create(element as Element, this.LayoutViewInternal, Root, this);
                    if (vm != null)
                        this.Children.Add(vm);
                }
                else if (pageSection?.Elements != null)
                {
                    // Page sections get a node with its children cleared, so they show no nested
                    // elements at this level.
                    ReportTOCElementViewModel rgNode = new ReportTOCElementViewModel(element as GroupElement, Root, this);
                    if (rgNode != null)
                    {
                        rgNode.Children.Clear();
                        this.Children.Add(rgNode);
                    }
                }
                else
                {
                    // Other elements land here. So does a ReportSection whose Elements is null,
                    // and it reaches the same factory call.
                    TOCElementViewModel vm = ReportTOCElementItemViewModelFactory.Create(element as Element, this.LayoutViewInternal, Root, this);
                    if (vm != null)
                        this.Children.Add(vm);
                }
            }

            // Reapplies the layout's current selection to the freshly built tree before filtering.
            this.LayoutViewInternal?.Layout?.SetTOCSelection();

            (Root as TOCLayoutViewModelBase)?.RunFilterAndSearch(false);
        }

        public override void ItemProperties()
        {
            // A ReportSection opens the report sheet for that section, and a
            // ReportLayoutPageSection opens the report sheet with no section. Anything else,
            // including a null active section, opens the document sheet.
            var section = ReportViewInternal?.Report?.ActiveSection;
            if (section is ReportSection)
                ReportViewInternal?.Report.ShowProperties("esri_reports_propertySheet", "esri_reports_reportGeneralPage", section as ReportSection);
            else if (section is ReportLayoutPageSection)
                ReportViewInternal?.Report.ShowProperties("esri_reports_propertySheet", "esri_reports_reportGeneralPage", null);
            else
                ReportViewInternal?.Report.ShowProperties("esri_reports_docPropertySheet", "esri_reports_reportGeneralPage", null);
        }

        protected override void ItemSelected()
        {
            // Activates the report with a null section before running the base selection.
            ReportViewInternal?.Report.ActivateReportSection(null, false, true);
            base.ItemSelected();
        }
    }
}
