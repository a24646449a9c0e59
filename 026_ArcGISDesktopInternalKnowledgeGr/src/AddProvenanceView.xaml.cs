/*
 * Builds the provenance entry form whenever the window's data context becomes an
 * AddProvenanceViewModel. Each editable provenance column that has a matching entry in the view
 * model's Values list gets a vertical panel holding a label and an editor bound to that entry. The
 * source column gets an entity search control and a text box stacked in one grid cell, both tied
 * to SelectedSourceType. Coded-value columns get a domain editor, and other columns get an editor
 * chosen by field type. The panels are reordered so the leading provenance columns come first,
 * added to the items control, and the first panel's editor takes focus when the items control
 * loads.
 */
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Editing;
using System.Windows.Documents;
using System.Windows.Automation;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal partial class AddProvenanceView : MetroWindow
  {
    /// <summary>
    /// Fixed height shared by every label and editor in the form.
    /// </summary>
    readonly double height = 29;
    /// <summary>
    /// Top padding for each column label.
    /// </summary>
    Thickness padding = new Thickness(0, 10, 0, 1);

    public AddProvenanceView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Rebuilds the form from scratch. Clearing first keeps repeated context changes from stacking
    /// duplicate rows, and a context that is not an AddProvenanceViewModel leaves the form empty.
    /// </summary>
    private void MetroWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      _itemsControl.Items.Clear();
      object context = this.DataContext;

      AddProvenanceViewModel apvm = context as AddProvenanceViewModel;
      if (apvm != null)
      {
        ProvenanceColumnCollection provenanceColumns = apvm.GetProvenanceColumns();
        // Domain information is looked up for the provenance type and keyed by property name, so a
        // column with no domain has no entry.
        var domainInformation = apvm.Parent.KnowledgeGraphViewDetailsControlVM.KnowledgeGraphViewVM.QueryResultsManager.DomainHelper.GetDomainInformation(apvm.Parent.KnowledgeGraphViewDetailsControlVM.DataModelProvenanceTypeName);
        List<StackPanel> orderedStackPanels = new List<StackPanel>();
        var emptyEditTextTemplate = _itemsControl.FindResource("ProvenanceEdit_StringTemplate") as DataTemplate;
        // Skips value columns, read-only columns and the property-name column itself.
        foreach (var item in provenanceColumns.Columns.Where(p => !p.IsValueColumn && !p.IsReadOnly && p.ProvenancePropertyName.Equals(apvm.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName))==false))
        {
          if (apvm.omissionList.Contains(item.ProvenancePropertyName))
            continue;

          // The case-insensitive match gives the position in Values that every binding path below
          // uses, as in "Values[3].Value", so the editor writes back to this same entry. Columns
          // with no entry get no row.
          int index = apvm.Values.FindIndex(0, p => p.Name.Equals(item.ProvenancePropertyName, StringComparison.InvariantCultureIgnoreCase));
          if (index == -1)
            continue;

          // Null when the column has no domain. It is stored on the value so the coded-value check
          // below and the domain editor can read it.
          DomainDataHolder ddh = domainInformation.TryGetValue(item.ProvenancePropertyName, out DomainDataHolder dataHolder) ? dataHolder : null;
          apvm.Values[index].DomainDataHolder = ddh;

          var stackPanel = new StackPanel { Orientation = Orientation.Vertical, Margin = new Thickness(2, 0, 2, 2) };
          
          //source field: entity search or text box, shown according to the selected source type
          if (String.Equals(item.ProvenancePropertyName, apvm.DetailsVM.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source)) &&
            apvm.Values.FindIndex(0, p => p.Name.Equals(apvm.DetailsVM.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType), StringComparison.InvariantCultureIgnoreCase)) != -1)
          {
              // The search control and the text box both go in row 0 of one auto-height row. Their
              // visibility comes from SelectedSourceType, so they share the cell. This branch is
              // taken only when a SourceType value also exists.
              Grid nGrid = new Grid();
              nGrid.Name = "sourceGrid";
              nGrid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition() { Height = new System.Windows.GridLength(1, GridUnitType.Auto)});
              Grid grid = nGrid;

              //Adding entity search control for source
              var entitySearchControl = new EntitySearchControl
              {
                Height = height,
                DataContext = apvm,
                EnforceFocus = false,
                AutoCompleteTextBoxOnSelection = true,
                Name = "provenanceSourceEntitySearchControl"
              };

              // The path resolves against apvm, which is set as the control's DataContext above.
              entitySearchControl.SetBinding(EntitySearchControl.SearchManagerProperty, new Binding("Parent.Parent.ProvenanceDetailsPage.SearchManager") { Mode = BindingMode.OneWay });
              entitySearchControl.EntityType = apvm.DetailsVM.DataModelDocumentTypeName;
              // The search control and the text box use the same converter on SelectedSourceType
              // and differ only in ConverterParameter, true here and false for the text box.
              var binding = new Binding { Path = new PropertyPath("SelectedSourceType", Array.Empty<object>()), Converter = new ProvenanceSourceVisibilityConverter(), ConverterParameter = true, Mode = BindingMode.OneWay };
              entitySearchControl.SetBinding(EntitySearchControl.VisibilityProperty, binding);
              entitySearchControl.SetValue(AutomationProperties.AutomationIdProperty, "provenanceEntitySearchControl");
              entitySearchControl.SetValue(AutomationProperties.NameProperty, ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Provenance_Source);

              // Focus-on-load is turned off for every editor. _itemsControl_Loaded focuses the
              // first panel's editor instead.
              KnowledgeGraphTextBoxBehaviour.SetFocusOnLoaded(entitySearchControl, false);
              Grid.SetRow(entitySearchControl, 0);

              //Adding textbox for source if required
              Binding b2 = new Binding
              {
                  Path = new PropertyPath("SelectedSourceType", Array.Empty<object>()),
                  Converter = new ProvenanceSourceVisibilityConverter(),
                  ConverterParameter = false,
                  Mode = BindingMode.OneWay
              };
              TextBox txtUrl = new TextBox { Name = "stringUrlEditTextbox", Height = height, DataContext = apvm };
              // The two-way binding with PropertyChanged updates the Values entry on each
              // keystroke, and validation errors raise their event.
              txtUrl.SetBinding(TextBox.TextProperty, new Binding($"Values[{index}].Value") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay, NotifyOnValidationError = true });
              txtUrl.SetBinding(TextBox.VisibilityProperty, b2);
              KnowledgeGraphTextBoxBehaviour.SetFocusOnLoaded(txtUrl, false);
              // These calls set the automation id and name of the text box.
              txtUrl.SetValue(AutomationProperties.AutomationIdProperty, "provenanceSource");
              txtUrl.SetValue(AutomationProperties.NameProperty, ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Provenance_Source);
              Grid.SetRow(txtUrl, 0);

              
              grid.Children.Add(entitySearchControl);
              grid.Children.Add(txtUrl);


              // The label text is the property name. The reordering step finds a panel by this
              // label, as child 0 of a panel with exactly two children.
              stackPanel.Children.Add(new Label { Content = item.ProvenancePropertyName, Height = height, Padding = padding });
              stackPanel.Children.Add(grid);


              orderedStackPanels.Add(stackPanel);

              // Skips the coded-value and field-type handling, since the source row is complete.
              continue;
          }

          //coded value property
          if (apvm.Values[index].DomainDataHolder?.HasCodedValueDomain ?? false)
          {
            // Only the SourceType column's combo box gets the selection handlers below.
            bool isSourceStringTypeField = item.ProvenancePropertyName.Equals(apvm.DetailsVM.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType));
            var rowEditor = Utilities.CreateDomainValueEditorDataTemplate(apvm.Values[index], isSourceStringTypeField, apvm);
            // The template is built in code and sealed before LoadContent creates the element.
            rowEditor.Seal();
            FrameworkElement fe = rowEditor.LoadContent() as FrameworkElement;
            if (isSourceStringTypeField)
            {
              PreviewComboBox pcb = fe as PreviewComboBox;
              if (pcb != null)
              {
                // Losing focus and changing the selection both run the same helper on the combo
                // box.
                pcb.LostFocus += Pcb_LostFocus;
                pcb.SelectionChanged += Pcb_SelectionChanged;
              }
            }
            fe.Height = height;
            KnowledgeGraphTextBoxBehaviour.SetFocusOnLoaded(fe, false);
            stackPanel.Children.Add(new Label { Content = item.ProvenancePropertyName, Height = height, Padding = padding });
            stackPanel.Children.Add(fe);
            orderedStackPanels.Add(stackPanel);

            continue;
          }

          // Creating DataTemplate for each provenance column
          string columnName = apvm.Values[index].Name;
          var type = apvm.Values[index].Type;
          DataTemplate editRowDataTemplate = null;

          // Maps field types to typed editors. Any type not listed, such as a string field, leaves
          // the template null and falls through to the generic box.
          switch (type)
          {
            case quaraRel.esriFieldType.esriFieldTypeBigInteger:
              editRowDataTemplate = Utilities.CreateBigIntegerEditBoxDataTemplate($"Values[{index}].Value", apvm, columnName, type);
              break;
            case quaraRel.esriFieldType.esriFieldTypeInteger:
            case quaraRel.esriFieldType.esriFieldTypeSmallInteger:
              editRowDataTemplate = Utilities.CreateIntegerEditBoxDataTemplate($"Values[{index}].Value", apvm, columnName, type);
              break;
            case quaraRel.esriFieldType.esriFieldTypeGUID:
            case quaraRel.esriFieldType.esriFieldTypeGlobalID:
            case quaraRel.esriFieldType.esriFieldTypeOID:
              editRowDataTemplate = Utilities.CreateGuidEditBoxDataTemplate($"Values[{index}].Value", apvm, columnName);
              break;
            case quaraRel.esriFieldType.esriFieldTypeDate:
            case quaraRel.esriFieldType.esriFieldTypeDateOnly:
            case quaraRel.esriFieldType.esriFieldTypeTimeOnly:
            case quaraRel.esriFieldType.esriFieldTypeTimestampOffset:
              // Date and time types bind to the entry's Date property rather than Value.
              editRowDataTemplate = Utilities.CreateDateTimePickerDataTemplate($"Values[{index}].Date", apvm, columnName);
              break;
            case quaraRel.esriFieldType.esriFieldTypeSingle:
            case quaraRel.esriFieldType.esriFieldTypeDouble:
              editRowDataTemplate = Utilities.CreateDoubleEditBoxDataTemplate($"Values[{index}].Value", apvm, columnName, type);
              break;
          }

          // The fallback takes the string template from resources and replaces its "ReadText"
          // marker with this row's Values path.
          if (editRowDataTemplate == null)
          {
            // generic edit box
            editRowDataTemplate = Utilities.changeMarkerToValue(emptyEditTextTemplate, "ReadText", $"Values[{index}].Value");
          }

          stackPanel.Children.Add(new Label { Content = item.ProvenancePropertyName, Height = height, Padding = padding });
          // Sealed before LoadContent, as with the domain editor.
          editRowDataTemplate.Seal();
          var editRowElement = editRowDataTemplate.LoadContent() as FrameworkElement;
          editRowElement.Height = height;
          KnowledgeGraphTextBoxBehaviour.SetFocusOnLoaded(editRowElement, false);
          stackPanel.Children.Add(editRowElement);

          orderedStackPanels.Add(stackPanel);
        }

        //reorder panels so the key provenance columns come first, in their given order
        List<string> firstProvenanceColumns = apvm.GetFirstProvenanceColumns();
        // For each i from 1, the panel labelled firstProvenanceColumns[i] moves to position i-1.
        // For example, with columns [A,B,C] and panels [X,C,B], i=1 moves B from 2 to 0, giving
        // [B,X,C], and i=2 moves C from 2 to 1, giving [B,C,X].
        for (int i = 1;i<firstProvenanceColumns.Count;i++)
        {
            // The label match is case-sensitive and needs exactly two children, which both the
            // source row (label plus grid) and ordinary rows have.
            int panelIndex1 = orderedStackPanels.FindIndex(p => p.Children.Count==2 && p.Children[0] is Label l && l.Content is string && ((string)l.Content).Equals(firstProvenanceColumns[i]));
            int panelIndex2 = i - 1;
            // A column with no panel is skipped, and a panel already at its target stays put.
            if (panelIndex1 != panelIndex2 && panelIndex1 != -1 && panelIndex2 != -1)
            {
                StackPanel tempStackPanel = orderedStackPanels[panelIndex1];
                orderedStackPanels.RemoveAt(panelIndex1);
                orderedStackPanels.Insert(panelIndex2, tempStackPanel);
            }
        }

        //add items to items control

        foreach(StackPanel s in orderedStackPanels)
        {
            // Panels are added in their final order, so the first item is the first reordered
            // column.
            _itemsControl.Items.Add(s);
        }
      }
    }

    /// <summary>
    /// Forwards the combo box to the provenance helper on each selection change.
    /// </summary>
    private void Pcb_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        Utilities.ProvenanceHelper.MakeComboBoxSelection(sender);
    }

    /// <summary>
    /// Runs the same helper when the combo box loses focus.
    /// </summary>
    private void Pcb_LostFocus(object sender, RoutedEventArgs e)
    {
        Utilities.ProvenanceHelper.MakeComboBoxSelection(sender);
    }

    /// <summary>
    /// Focuses the editor, child 1, of the first panel when at least one row exists. A panel with
    /// fewer than two children is left unfocused.
    /// </summary>
    private void _itemsControl_Loaded(object sender, RoutedEventArgs e)
    {
      if (_itemsControl?.Items?.Count >= 1)
      {
        StackPanel stackPanel = _itemsControl.Items[0] as StackPanel;
        if (stackPanel != null && stackPanel.Children.Count >= 2)
        {
          stackPanel.Children[1].Focus();
        }
      }
    }
  }
}
