/*
 * Shows knowledge graph details, including a provenance source grid whose columns are built in
 * code and a splitter whose layout is kept in user settings. When the view model's provenance
 * details page raises ColumnsChanged, the handler clears and then reassigns the ProvenanceColumns
 * dependency property on the UI thread. The property-changed callback then rebuilds the grid's
 * template columns from that collection. The DataContextChanged handler moves the ColumnsChanged
 * subscription from the old view model to the new one. Splitter orientation and percentage are
 * read from settings at construction and on first load, and written back when the project closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interaction logic for KnowledgeGraphViewDetailsControl.xaml
    /// </summary>
    public partial class KnowledgeGraphViewDetailsControl : UserControl
    {
        // we need to listen to prjocet closing to save the TransposingGridSplitter
        private bool _hookedEvents = false;

        #region ProvenanceColumns Property
        /// <summary>
        /// Each assignment of a different value runs ProvenanceColumnsChanged, which rebuilds the
        /// provenance grid columns. Assigning null leaves the grid with no columns, as long as the
        /// DataContext is the expected view model and provenance is supported.
        /// </summary>
        public ProvenanceColumnCollection ProvenanceColumns
        {
            get { return (ProvenanceColumnCollection)GetValue(ProvenanceColumnsProperty); }
            set { SetValue(ProvenanceColumnsProperty, value); }
        }

        public static readonly DependencyProperty ProvenanceColumnsProperty =
            DependencyProperty.Register(nameof(ProvenanceColumns), typeof(ProvenanceColumnCollection), typeof(KnowledgeGraphViewDetailsControl), new PropertyMetadata(null, new PropertyChangedCallback(ProvenanceColumnsChanged)));

        /// <summary>
        /// Columns are added in the order of the new collection. A non-value column is skipped when
        /// the view model's own ProvenanceColumnsCollection has no column with the same
        /// ProvenancePropertyName.
        /// </summary>
        private static void ProvenanceColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // If the sender or its DataContext is not of the expected type, the grid is left as it
            // is.
            if (!(d is KnowledgeGraphViewDetailsControl statsViewerControl) || !(statsViewerControl.DataContext is KnowledgeGraphViewDetailsControlVM viewModel))
                return;

            // Early exit when provenance data is not suppprted for the selected type. (i.e. zones)
            if (!viewModel.IsProvenanceSupported)
                return;

            // The clear runs before the null check on the new value, so a null or empty collection
            // leaves the grid with no columns.
            statsViewerControl._provenanceSourceGrid.Columns.Clear(); // in any case, reset columns

            if (e.NewValue is ProvenanceColumnCollection collection)
            {
                if (null != collection?.Columns)
                {
                    foreach (ProvenanceColumn col in collection.Columns) // for each configured column do something...
                    {
                        // The value column keeps index 0. Every other column takes the position of
                        // its match in the view model's collection.
                        int colMemberPathIndex = 0;
                        // need to use the object model index, it'll always be one less because the vlaue column isnt in object model

                        DataTemplate tempProvenanceValueColumnTemplate = statsViewerControl.FindResource("ProvenanceReadValueTemplate") as DataTemplate;
                        DataTemplate tempProvenanceSourceColumnTemplate = statsViewerControl.FindResource("ProvenanceReadSourceTemplate") as DataTemplate;
                        DataTemplate tempProvenanceReadTypeTemplate = statsViewerControl.FindResource("ProvenanceReadType") as DataTemplate;
                        // The value column is recognised by its header text matching the localized
                        // Value header string, not by a property name.
                        bool isValueCol = String.Equals(col.Header, Properties.Resources.Value_HeaderString);
                        if (!isValueCol) // find the property value that matches the ProvenancePropertyName
                        {
                            // String.Equals on two strings compares ordinally. If several columns
                            // share a property name, the first one wins.
                            var match = viewModel.ProvenanceColumnsCollection.Columns.FirstOrDefault(c => String.Equals(c.ProvenancePropertyName, col.ProvenancePropertyName));
                            if (null == match)
                                continue;
                            colMemberPathIndex = viewModel.ProvenanceColumnsCollection.Columns.IndexOf(match);
                            // Each non-value column gets its own copy of the read template with
                            // its markers filled in. For example, property "Src" gives the text
                            // path "Provenance.Values[Src].ValueString" and the automation id
                            // "provenanceRead_Src". The value column keeps the resource template
                            // unchanged.
                            tempProvenanceReadTypeTemplate = Utilities.changeMarkerToValue(tempProvenanceReadTypeTemplate, "ReadText", "Provenance.Values[" + col.ProvenancePropertyName + "].ValueString");
                            tempProvenanceReadTypeTemplate = Utilities.changeMarkerToValue(tempProvenanceReadTypeTemplate, "ReadAutomationID", "provenanceRead_" + col.ProvenancePropertyName);
                        }

                        // Programmatically create a style for the cell.
                        Style styleCell = new Style(typeof(DataGridCell));
                        // FindResource throws if the key is not found, and "as Style" gives null
                        // if the resource is some other type.
                        styleCell.BasedOn = statsViewerControl.FindResource("NoSel_CellStyleWithFocus") as Style;
                        // The automation id and name make each cell findable by UI automation. The
                        // name is bound to the same path the column sorts on.
                        styleCell.Setters.Add(new Setter(AutomationProperties.AutomationIdProperty, isValueCol ? "provenanceRead_Value" : "provenanceRead_" + col.ProvenancePropertyName));
                        styleCell.Setters.Add(new Setter(AutomationProperties.NameProperty, new System.Windows.Data.Binding(isValueCol ? "Value" : "Provenance.Values[" + col.ProvenancePropertyName + "].ValueString")));
                        styleCell.Seal(); // Seals style so it cannot be further modified after making it shared class resource.

                        var dgColl = statsViewerControl._provenanceSourceGrid.Columns;
                        // A star width of 1 shares the grid width equally among all columns, with
                        // each column at least 85 wide.
                        DataGridTemplateColumn col1 = new DataGridTemplateColumn()
                        {
                            Header = isValueCol ? Properties.Resources.Value_HeaderString : col.Header,
                            Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                            MinWidth = 85,
                            CellTemplateSelector = new Utilities.ProvenanceCellTemplateSelector() // allow cell selector to determine whether we show the value
                            {
                                PropertyName = col.Header,
                                Parent = viewModel,
                                Index = colMemberPathIndex,
                                ValueColumnTemplate = tempProvenanceValueColumnTemplate,
                                SourceTemplate = tempProvenanceSourceColumnTemplate,
                                ReadTemplate = tempProvenanceReadTypeTemplate
                            },
                            CellStyle = styleCell,
                            IsReadOnly = true,
                            CanUserSort = true,
                            SortMemberPath = isValueCol ? "Value" : "Provenance.Values[" + col.ProvenancePropertyName + "].ValueString"
                        };

                        // The saved sort arrow is restored only on the column whose header equals
                        // the stored sort column name. Every other column gets null, which shows
                        // no arrow.
                        col1.SortDirection = String.Equals(viewModel.ProvenanceSourceDetailsPage.SortInformation?.SortColumnName, col.Header) ? viewModel.ProvenanceSourceDetailsPage.SortInformation.SortDirection : null;


                        dgColl.Add(col1);
                    }
                }



            }
        }

        #endregion

        public KnowledgeGraphViewDetailsControl()
        {
            InitializeComponent();

            // The stored fraction becomes two weights for components 0 and 2. For example, 0.3
            // gives 3 and 7.
            ProvenanceSplitter.SetTargetComponents(0, 2,
                Settings.Default.ProvenanceSplitter_Percentage * 10,
                (1 - Settings.Default.ProvenanceSplitter_Percentage) * 10);

            // The Loaded handler removes itself, so the restore from settings runs only on the
            // first load.
            Loaded += KnowledgeGraphViewDetailsControl_Loaded;

            DataContextChanged += KnowledgeGraphViewDetailsControl_DataContextChanged;

            // The subscription lets the splitter layout be saved when the project closes.
            ConnectEvents(true);
        }



        /// <summary>
        /// The control subscribes to the new view model's page and unsubscribes from the old one,
        /// so it only reacts to the current DataContext.
        /// </summary>
        private void KnowledgeGraphViewDetailsControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is KnowledgeGraphViewDetailsControlVM newVM)
            {
                if (newVM.ProvenanceSourceDetailsPage is { } newDVM)
                {
                    newDVM.ColumnsChanged += ProvenanceSourceDetailsPage_ColumnsChanged;
                }
            }

            if (e.OldValue is KnowledgeGraphViewDetailsControlVM oldVM)
            {
                if (oldVM.ProvenanceSourceDetailsPage is { } oldDVM)
                {
                    oldDVM.ColumnsChanged -= ProvenanceSourceDetailsPage_ColumnsChanged;
                }
            }
        }

        /// <summary>
        /// The _hookedEvents flag makes both directions idempotent, so repeated calls never
        /// subscribe or unsubscribe twice.
        /// </summary>
        private void ConnectEvents(bool connect)
        {
            if (connect)
            {
                if (_hookedEvents)
                    return;

                ProjectClosedEvent.Subscribe(OnProjectClosed, false);
                _hookedEvents = true;
            }
            else
            {
                if (!_hookedEvents)
                    return;

                ProjectClosedEvent.Unsubscribe(OnProjectClosed);
                _hookedEvents = false;
            }
        }

        private void OnProjectClosed(ProjectEventArgs obj)
        {
            SaveSettings();
        }

        /// <summary>
        /// The orientation and current percentage written here are what the constructor and the
        /// Loaded handler read back the next time the control is created.
        /// </summary>
        private void SaveSettings()
        {
            Settings.Default.ProvenanceSplitter_Horizontal = ProvenanceSplitter.UseHorizontally;
            Settings.Default.ProvenanceSplitter_Percentage = ProvenanceSplitter.SplitterPercentage;

            Settings.Default.Save();
        }

        private void KnowledgeGraphViewDetailsControl_Loaded(object sender, RoutedEventArgs e)
        {
            // needed to prevent loop when calling startup code
            Loaded -= KnowledgeGraphViewDetailsControl_Loaded;

            ProvenanceSplitter.UseHorizontally = Settings.Default.ProvenanceSplitter_Horizontal;

            double percentage = Settings.Default.ProvenanceSplitter_Percentage;
            // A stored percentage of zero is replaced with 0.01, so the splitter never starts with
            // a zero share. For example, 0.0 becomes 0.01.
            if (0.0 == percentage)
            {
                percentage = 0.01;
            }
            ProvenanceSplitter.SplitterPercentage = percentage;
            // Both the current and the last percentage are set to the same value before
            // OrientationSetup and DoRightExpand are called.
            ProvenanceSplitter.LastSplitterPercentage = percentage;
            ProvenanceSplitter.OrientationSetup(true);
            ProvenanceSplitter.DoRightExpand();

        }

        private void ProvenanceSourceDetailsPage_ColumnsChanged(object sender, EventArgs e)
        {
            // The work is run on the UI thread because it sets a dependency property.
            // ProvenanceColumns is set to null first because a dependency property raises its
            // change callback only when the value actually differs. Without this reset, a call
            // that returned the same collection instance would not rebuild the grid.
            Utilities.ThreadHelper.RunOnUIThread(() => {

                // Reset ProvenanceColumns
                ProvenanceColumns = null;

                if (DataContext is KnowledgeGraphViewDetailsControlVM viewModel && viewModel.ProvenanceSourceDetailsPage is { } summaryDetailsPage)
                {
                    ProvenanceColumns = Utilities.ProvenanceHelper.ApplyConfiguredColumns(summaryDetailsPage);
                }

            });
        }
    }
}
