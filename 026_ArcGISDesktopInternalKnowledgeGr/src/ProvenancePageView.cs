/*
 * Builds the provenance grid's columns from a ProvenanceColumnCollection and keeps them in step
 * with the column configuration of the ProvenanceDetailsPage in the DataContext. Assigning
 * ProvenanceColumns runs a change callback that commits pending edits, clears the grid and adds
 * one template column per configured column, with read and edit template selectors, automation
 * styling, read-only state and sort state. On Loaded, or when the control becomes visible, the
 * view subscribes to the page's ColumnsChanged event and assigns columns from
 * ProvenanceHelper.ApplyConfiguredColumns. On Unloaded, or when hidden, it unsubscribes, and each
 * ColumnsChanged event reassigns the property on the UI thread, which rebuilds the grid.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for ProvenanceTemplate.xaml
  /// </summary>
  public partial class ProvenancePageView : DetailsTabBaseUserControl
  {
    // Using a DependencyProperty as the backing store for ProvenanceColumns.
    // This allows for automatic binding at the markup level.
    public static readonly DependencyProperty ProvenanceColumnsProperty =
      DependencyProperty.Register(nameof(ProvenanceColumns), typeof(ProvenanceColumnCollection), typeof(ProvenancePageView), new PropertyMetadata(null, ProvenanceColumnsChanged));

    /// <summary>
    /// Assigning this property is what rebuilds the grid's columns, through
    /// ProvenanceColumnsChanged.
    /// </summary>
    public ProvenanceColumnCollection ProvenanceColumns
    {
      get { return (ProvenanceColumnCollection)GetValue(ProvenanceColumnsProperty); }
      set { SetValue(ProvenanceColumnsProperty, value); }
    }

    /// <summary>
    /// Runs on every change of ProvenanceColumns, including a change to null, which only clears the
    /// columns; nothing happens unless the DataContext is a ProvenanceDetailsPage whose Parent
    /// supports provenance.
    /// </summary>
    private static void ProvenanceColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ProvenancePageView ppVw = d as ProvenancePageView;
      ProvenanceDetailsPage ppDp = ppVw?.DataContext as ProvenanceDetailsPage;

      if (ppDp == null || !ppDp.Parent.IsProvenanceSupported)
        return;

      // Cell and row edits are committed before the columns are removed, so a value still being
      // typed reaches its item before its column disappears.
      int saveCount = ppVw._provenanceGrid.Items?.Count ?? 0;
      if (saveCount > 0)
      {
        ppVw._provenanceGrid.CommitEdit(DataGridEditingUnit.Cell, true);
        ppVw._provenanceGrid.CommitEdit(DataGridEditingUnit.Row, true);
      }

      ppVw._provenanceGrid.Columns.Clear();

      if (e.NewValue is ProvenanceColumnCollection pColumns && pColumns.Columns != null)
      {
        int valueIndex = 0;
        bool addConstraintInfoEditControls = false;
        foreach (var col in pColumns.Columns)
        {
          #region Edit Template Selector then Column Config
          // Templates are looked up on each pass because readTemplate_ValueType is rewritten for
          // one column, and every column must start from the unmodified template.
          DataTemplate editTemplate_StringTemplate = ppVw.FindResource(@"ProvenanceEdit_StringTemplate") as DataTemplate;
          DataTemplate editTemplate_PropertyTemplate = ppVw.FindResource(@"ProvenanceEdit_PropertyTemplate") as DataTemplate;

          DataTemplate readTemplate_ValueTemplate = ppVw.FindResource(@"ProvenanceReadValueTemplate") as DataTemplate;
          DataTemplate readTemplate_SourceTemplate = ppVw.FindResource(@"ProvenanceReadSourceTemplate") as DataTemplate;
          DataTemplate readTemplate_ValueType = ppVw.FindResource(@"ProvenanceReadType") as DataTemplate;

          // A column whose header equals the localized Value header is the value column: it keeps
          // index 0, binds to Value and is always read-only, while any other column is matched to
          // the parent's collection by ProvenancePropertyName.
          addConstraintInfoEditControls = string.Equals(col.Header, Resources.Value_HeaderString);
          valueIndex = 0;
          if (!addConstraintInfoEditControls)
          {
            var fContext = ppDp.Parent.ProvenanceColumnsCollection.Columns.FirstOrDefault(c => string.Equals(c.ProvenancePropertyName, col.ProvenancePropertyName));
            if (fContext == null)
            {
              // A column with no match in the parent's collection is skipped, so the grid can end
              // up with fewer columns than pColumns holds.
              Trace.TraceError($@"Mismatch - {col.ProvenancePropertyName} not found in ProvenanceColumnsCollection");
              continue;
            }
            // For example, if the parent's columns are A, B, C and this column's property name is
            // B, valueIndex is 1, so cells bind to Values[1].ValueString and get the automation ID
            // provenanceRead_B.
            valueIndex = ppDp.Parent.ProvenanceColumnsCollection.Columns.IndexOf(fContext);

            // Replaces the ReadText and ReadAutomationID markers so this column's template binds
            // to its own value slot and automation ID.
            readTemplate_ValueType = readTemplate_ValueType.changeMarkerToValue(@"ReadText", $@"Values[{valueIndex}].ValueString");
            readTemplate_ValueType = readTemplate_ValueType.changeMarkerToValue(@"ReadAutomationID", $@"provenanceRead_{col.ProvenancePropertyName}");
          }

          // Each column gets its own sealed cell style based on NoSel_CellStyleWithFocus, giving
          // cells an automation ID and a name bound to the same path the column shows.
          Style readStyle = new Style(typeof(DataGridCell)) { BasedOn = ppVw.FindResource("NoSel_CellStyleWithFocus") as Style };
          readStyle.Setters.Add(new Setter(AutomationProperties.AutomationIdProperty,
            addConstraintInfoEditControls ? @"provenanceRead_Value" : $@"provenanceRead_{col.ProvenancePropertyName}"));
          readStyle.Setters.Add(new Setter(AutomationProperties.NameProperty,
            new System.Windows.Data.Binding(addConstraintInfoEditControls ? @"Value" : $@"Values[{valueIndex}].ValueString")));
          readStyle.Seal();
          #endregion

          // The column is read-only when configured so, when its header is the parent's InstanceId
          // property name, or when it is the value column; sort direction is restored only for the
          // column named in SortInformation, and others start unsorted.
          var dgTemplateCol_Values = new DataGridTemplateColumn()
          {
            Header = addConstraintInfoEditControls ? Resources.Value_HeaderString : col.Header,
            Width = new DataGridLength(1, DataGridLengthUnitType.Star),
            MinWidth = 85,
            CellTemplateSelector = new ProvenanceCellTemplateSelector()
            {
              PropertyName = col.Header,
              Parent = ppDp.Parent,
              Index = valueIndex,
              ValueColumnTemplate = readTemplate_ValueTemplate,
              SourceTemplate = readTemplate_SourceTemplate,
              ReadTemplate = readTemplate_ValueType
            },
            CellStyle = readStyle,
            CellEditingTemplateSelector = new ProvenanceCellEditingTemplateSelector()
            {
              PropertyName = col.Header,
              Parent = ppDp.Parent,
              Index = valueIndex,
              TextBoxTemplate = editTemplate_StringTemplate,
              PropertyEditTemplate = editTemplate_PropertyTemplate,
            },
            IsReadOnly = col.IsReadOnly ||
                          (string.Equals(col.Header, ppDp?.Parent?.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId) ?? string.Empty)) | addConstraintInfoEditControls,
            CanUserSort = true,
            CanUserResize = true,
            SortMemberPath = addConstraintInfoEditControls ? @"Value" : $@"Values[{valueIndex}].ValueString",
            SortDirection = !string.Equals(ppDp.SortInformation?.SortColumnName, col.Header) ? (ListSortDirection?)null : ppDp.SortInformation.SortDirection,
          };
          ppVw._provenanceGrid.Columns.Add(dgTemplateCol_Values);
        }        
      }
    }

    public ProvenancePageView()
    {
      InitializeComponent();
    }

    // Get the new value when Visibility changes (when the Details Pane is opened/closed)
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      // Visibility follows the details pane opening and closing, so subscribing and rebuilding are
      // tied to it as well as to Loaded and Unloaded.
      base.OnPropertyChanged(e);
      if (e.Property.Name.Equals("Visibility"))
      {
        if (e.NewValue is Visibility visibility)
        {
          if (visibility == Visibility.Visible)
          {
            if (DataContext is ProvenanceDetailsPage ppDp)
            {
              ppDp.ColumnsChanged += ProvenancePageView_ColumnsChanged;
              ProvenanceColumns = ProvenanceHelper.ApplyConfiguredColumns(ppDp);
            }
          }
          else
          {
            if (DataContext is ProvenanceDetailsPage ppDp)
            {
              ppDp.ColumnsChanged -= ProvenancePageView_ColumnsChanged;
            }
          }
        }
      }
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      if (DataContext is ProvenanceDetailsPage ppDp)
      {
        ppDp.ColumnsChanged += ProvenancePageView_ColumnsChanged;
        ProvenanceColumns = ProvenanceHelper.ApplyConfiguredColumns(ppDp);
      }
    }

    /// <summary>
    /// Unsubscribing keeps a page that outlives this view from holding it through the event and
    /// rebuilding an unloaded grid.
    /// </summary>
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
      if (DataContext is ProvenanceDetailsPage ppDp)
      {
        ppDp.ColumnsChanged -= ProvenancePageView_ColumnsChanged;
      }
    }

    private void ProvenancePageView_ColumnsChanged(object sender, EventArgs e)
    {
      // Rebuilding touches the DataGrid, so the work is run on the UI thread.
      ThreadHelper.RunOnUIThread(() =>
      {
        // Setting null first makes sure the property really changes, so the callback rebuilds the
        // columns even if ApplyConfiguredColumns returns the same collection instance.
        ProvenanceColumns = null;
        if (DataContext is ProvenanceDetailsPage ppDp)
        {
          ProvenanceColumns = ProvenanceHelper.ApplyConfiguredColumns(ppDp);
        }
      }
      );
    }
    
  }
}
