using ArcGIS.Desktop.Framework.Contracts;

using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.UpdateProperties;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ComboBox = System.Windows.Controls.ComboBox;

using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
  /// <summary>
  /// Interaction logic for JobCard.xaml
  /// </summary>
  internal partial class JobCard : ResourceDictionary
  {


    public JobCard()
    {
      InitializeComponent();
    }


    #region Event Handlers

    /// <summary>
    /// Marking the event handled stops a selected or focused item from scrolling into view, so the
    /// surrounding list does not jump.
    /// </summary>
    private void ListBoxItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      e.Handled = true;
    }

    private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      // A sender that is not a ScrollViewer gives null here.
      ScrollViewer scrollViewer = sender as ScrollViewer;

      // Forward the wheel only at an edge: scrolling up at offset 0, or scrolling down at the
      // bottom. For example, with ExtentHeight 500 and ViewportHeight 200, the bottom is any
      // offset of 300 or more. A Delta of 0 counts as down.
      if (!e.Handled && sender != null
                && ((e.Delta > 0 && scrollViewer.VerticalOffset == 0)
                    || (e.Delta <= 0 && scrollViewer.VerticalOffset >= scrollViewer.ExtentHeight - scrollViewer.ViewportHeight)))
      {
        // The original event is marked handled so the inner viewer does not also process it.
        e.Handled = true;
        // A new MouseWheelEvent is raised on the parent with the same delta and timestamp. It
        // bubbles up from there, so an outer scroller takes over.
        var eventArgument =
            new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = UIElement.MouseWheelEvent, Source = sender };
        ((UIElement)((Control)sender).Parent).RaiseEvent(eventArgument);
      }
    }

    #endregion
  }

  /// <summary>
  /// Represents a DataTemplate selector for a ComboBox control. 
  /// </summary>
  /// <remarks>
  /// Example: how to use in XAML:
  /// <code language="XAML"><![CDATA[
  /// 
  /// <ComboBox SelectedItem="{Binding ComboBoxSelectedItem}" ItemsSource="{Binding ComboBoxItems}">
  ///     <ComboBox.Resources>
  ///       <DataTemplate x:Key="SelectedItemTemplate">
  ///         <TextBlock Margin="1,15,1,1"
  ///                    FontWeight="Bold"
  ///                    Text="{Binding}" />
  ///       </DataTemplate>
  ///       <DataTemplate x:Key="ItemTemplate">
  ///         <TextBlock Margin="1"
  ///                    FontSize="12"
  ///                    Text="{Binding}" />
  ///       </DataTemplate>
  ///       <local:ComboBoxItemTemplateSelector x:Key="MyCBTemplateSelectorKey">
  ///         <local:ComboBoxItemTemplateSelector.SelectedItemTemplate>
  ///           <StaticResource ResourceKey="SelectedItemTemplate"/>  
  ///         </local:ComboBoxItemTemplateSelector.SelectedItemTemplate>
  ///         <local:ComboBoxItemTemplateSelector.ItemTemplate>
  ///           <StaticResource ResourceKey="ItemTemplate"/>  
  ///         </local:ComboBoxItemTemplateSelector.ItemTemplate>
  ///       </local:ComboBoxItemTemplateSelector>
  ///     </ComboBox.Resources>
  ///     <ComboBox.ItemTemplateSelector>
  ///       <StaticResource ResourceKey="MyCBTemplateSelectorKey"/>  
  ///     </ComboBox.ItemTemplateSelector>
  /// </ComboBox>
  /// ]]>
  /// </code>
  /// </remarks>
  internal class ComboBoxItemTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// The data template to be use for the selected item in <see cref="ComboBox"/>.
    /// </summary>
    public DataTemplate SelectedItemTemplate { get; set; }

    /// <summary>
    /// The data template for a drop-down list of a <see cref="ComboBox"/>.
    /// </summary>
    public DataTemplate ItemTemplate { get; set; }

    /// <summary>
    /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
    /// </summary>
    /// <param name="item">The data object for which to select the template.</param>
    /// <param name="container">The data-bound object.</param>
    /// <returns>
    /// Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
    /// </returns>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // by default we are using SelectedItemTemplate
      bool isSelectedBox = false;

      // Containers that are not FrameworkElements fall through to ItemTemplate.
      FrameworkElement frameworkElement = container as FrameworkElement;

      if (frameworkElement != null)
      {
        DependencyObject parent = frameworkElement.TemplatedParent;
        // Only the selection box has the ComboBox itself as its templated parent. Drop-down rows
        // do not, so they get ItemTemplate.
        if (parent != null && parent is ComboBox)
        {
          // template applied by ComboBox is SelectedItemTemplate
          isSelectedBox = true;
        }
      }

      if (isSelectedBox)
        return this.SelectedItemTemplate;

      // template applied by ComboBox drop-down list
      return this.ItemTemplate;
    }
  }

  /// <summary>
  /// Represents the data template selector used for the custom fields
  /// </summary>
  internal class FieldTypeTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// The data template to be use for the Date type custom field
    /// </summary>
    public DataTemplate DateTemplate { get; set; }

    /// <summary>
    /// The data template to be used for the String type custom field
    /// </summary>
    public DataTemplate StringTemplate { get; set; }

    /// <summary>
    /// The data template to be used for the Integer type custom field
    /// </summary>
    public DataTemplate IntegerTemplate { get; set; }

    /// <summary>
    /// The data template to be use for the Double type custom field
    /// </summary>
    public DataTemplate DoubleTemplate { get; set; }

    /// <summary>
    /// The data template to be use for the Boolean type custom field
    /// </summary>
    public DataTemplate BooleanTemplate { get; set; }

    /// <summary>
    /// The data template to be use for the Domain type custom field
    /// </summary>
    public DataTemplate DomainTemplate { get; set; }

    /// <summary>
    /// The data template to be use for the LookUp type custom field
    /// </summary>
    public DataTemplate LookUpTemplate { get; set; }

    /// <summary>
    /// The data template to be use for the DataUnavailable type custom field
    /// </summary>
    public DataTemplate OtherTemplate { get; set; }

    /// <summary>
    /// Overrides the behavior of the SelectTemplate method
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      DataTemplate template = OtherTemplate;
      // The item must be an UpdatePropertiesStepDetails; the direct cast throws for any other
      // item.
      UpdatePropertiesStepDetails step = (UpdatePropertiesStepDetails)item;

      // The order matters: a coded-value domain wins over the identifier check, and both win over
      // the data type.
      if (step.DomainType == DomainType.CodedValue)
      {
        template = DomainTemplate; 
      }

      else if (step.Identifier == "jobs.priority_rank" || step.Identifier == "jobs.job_status")
      {
        // These two identifiers always use the lookup template unless they have a coded-value
        // domain, whatever their data type.
        template = LookUpTemplate;
      }

      else
      {
        // Data types not listed here keep OtherTemplate.
        switch (step.DataType)
        {
          case DataType.Boolean:
            template = BooleanTemplate;
            break;

          case DataType.Double:
            template = DoubleTemplate;
            break;

          case DataType.Integer:
            template = IntegerTemplate;
            break;

          case DataType.String:
            template = StringTemplate;
            break;

          case DataType.DateTime:
            template = DateTemplate;
            break;
        }
      }

      return template;
    }
  }

  internal class ExtendedUserControl : UserControl
  {
    /// <summary>
    /// This is a depth-first search. It returns the first T found in child order, going down into
    /// each child before trying its next sibling.
    /// </summary>
    public static T GetChildOfType<T>(DependencyObject depObj)
        where T : DependencyObject
    {
      // A null root gives null.
      if (depObj == null) return null;

      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
      {
        var child = VisualTreeHelper.GetChild(depObj, i);

        var result = (child as T) ?? GetChildOfType<T>(child);
        if (result != null) return result;
      }
      return null;
    }

    public void ComboBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      // DataContext must implement IExtendedUserControlHelper. Otherwise this is null and the list
      // calls below throw.
      IExtendedUserControlHelper expUserControlHelper = DataContext as IExtendedUserControlHelper;
      ComboBox comboBox = (ComboBox)sender;

      // The drop-down is opened first so that the filtered list is visible as the user types.
      comboBox.IsDropDownOpen = true;

      if (!string.IsNullOrEmpty(comboBox.Text))
      {
        // During PreviewTextInput the typed text is not yet in comboBox.Text, so it is inserted at
        // the caret to form the coming text. For example, Text "ab" with the caret at 1 and typed
        // "x" gives "axb".
        string text = comboBox.Text.Insert(GetChildOfType<TextBox>(comboBox).CaretIndex, e.Text);

        // While the placeholder prompt is still in the text, the full list is shown instead of a
        // filter on the prompt.
        if (text.Contains(Properties.Resources.SelectASearch, StringComparison.InvariantCulture))
        {
          comboBox.ItemsSource = expUserControlHelper.GetList();
        }
        else
        {
          comboBox.ItemsSource = expUserControlHelper.GetFilteredList(text);
        }
      }
      else
      {
        // When the box is empty, whitespace-only input shows the full list rather than filtering
        // on spaces.
        if (!string.IsNullOrEmpty(e.Text.Trim()))
        {
          comboBox.ItemsSource = expUserControlHelper.GetFilteredList(e.Text);
        }
        else
        {
          comboBox.ItemsSource = expUserControlHelper.GetList();
        }
      }
    }

    public void ComboBox_Pasting(object sender, DataObjectPastingEventArgs e)
    {
      IExtendedUserControlHelper expUserControlHelper = DataContext as IExtendedUserControlHelper;
      ComboBox comboBox = (ComboBox)sender;

      comboBox.IsDropDownOpen = true;

      // The pasted content is read as a string before it reaches the box.
      string pastingText = (string)e.DataObject.GetData(typeof(string));
      TextBox tb = GetChildOfType<TextBox>(comboBox);
      // Without an inner TextBox the text is empty, which leads to the full list below.
      string text = (tb == null)
          ? string.Empty
          : comboBox.Text.Insert(GetChildOfType<TextBox>(comboBox).CaretIndex,
              pastingText);

      if (!string.IsNullOrEmpty(text))
      {
        comboBox.ItemsSource = expUserControlHelper.GetFilteredList(text);
      }
      else
      {
        comboBox.ItemsSource = expUserControlHelper.GetList();
      }
    }

    /// <summary>
    /// By key-up the deletion has already been applied, so comboBox.Text can be used directly here,
    /// unlike in PreviewTextInput.
    /// </summary>
    public void ComboBox_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      IExtendedUserControlHelper expUserControlHelper = DataContext as IExtendedUserControlHelper;
      // Only Backspace and Delete refilter. Typed characters and pastes are handled by the other
      // two handlers.
      if (e.Key == Key.Back || e.Key == Key.Delete)
      {
        ComboBox comboBox = (ComboBox)sender;

        comboBox.IsDropDownOpen = true;

        if (!string.IsNullOrEmpty(comboBox.Text))
        {
          comboBox.ItemsSource = expUserControlHelper.GetFilteredList(comboBox.Text);
        }
        else
        {
          comboBox.ItemsSource = expUserControlHelper.GetList();
        }
      }
    }
  }
}
