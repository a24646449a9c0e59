/*
 * Chooses how each property row in a dataset property page's data grid is shown and edited, and
 * answers whether a property key is multi-valued. Both template selectors read the row object
 * through the hosting DataGridCell and apply the same checks in the same order: bool type first,
 * then a domain split by IsMultiValue, then the generic template. The helper checks keys against a
 * static, class-wide string set.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.FullMotionVideo.PropertyPages.Dataset
{
  #region PropertyPageUtil
  class PropertyPageUtil
  {
  }
  #endregion

  #region PropertyValueTemplateSelector
  // <summary>
  // PropertyValueTemplateSelector is used to change the datagrid cell template so that 
  // it is displayed differently depending on whether it is a bool cell, a domain cell or a multi-value cell
  // </summary>
  class PropertyValueTemplateSelector : DataTemplateSelector
  {
    public DataTemplate GenericValueTemplate { get; set; }
    public DataTemplate BoolValueTemplate { get; set; }
    public DataTemplate DomainValueTemplate { get; set; }
    public DataTemplate MultiValueTemplate { get; set; }
    public DataTemplate PropertyValueTemplate { get; set; }

    /// <summary>
    /// Walks from the container to its parent DataGridCell and reads that cell's DataContext
    /// dynamically, so a row lacking Type, Domain or IsMultiValue fails at run time rather than at
    /// compile time. Returns null if any link in that chain is missing.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var presenter = container as ContentPresenter;
      if (presenter == null)
        return null;

      var cell = presenter.Parent as DataGridCell;
      if (cell == null)
        return null;

      dynamic prop = cell.DataContext;

      if (prop == null)
        return null;

      // The bool check comes first, so a bool property that also has a domain and IsMultiValue
      // true still gets BoolValueTemplate.
      if (prop.Type == typeof(bool))
        return BoolValueTemplate;

      // IsMultiValue is read only when a domain exists, so a multi-value property without a domain
      // falls through to the generic template.
      if (prop.Domain != null)
      {
        if (prop.IsMultiValue)
          return MultiValueTemplate;
        else
          return DomainValueTemplate;
      }

      return GenericValueTemplate;
    }
  }
  #endregion

  #region PropertyValueEditorTemplateSelector
  /// <summary>
  /// Uses the same checks in the same order as the display selector but returns editor templates,
  /// so each row's view and edit templates match.
  /// </summary>
  class PropertyValueEditorTemplateSelector : DataTemplateSelector
  {
    public DataTemplate GenericValueEditorTemplate { get; set; }
    public DataTemplate BoolValueEditorTemplate { get; set; }
    public DataTemplate DomainValueEditorTemplate { get; set; }
    public DataTemplate MultiValueEditorTemplate { get; set; }
    public DataTemplate PropertyValueTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var presenter = container as ContentPresenter;
      if (presenter == null)
        return null;

      var cell = presenter.Parent as DataGridCell;
      if (cell == null)
        return null;

      dynamic prop = cell.DataContext;

      if (prop == null)
        return null;

      if (prop.Type == typeof(bool))
        return BoolValueEditorTemplate;

      if (prop.Domain != null)
      {
        if (prop.IsMultiValue)
          return MultiValueEditorTemplate;
        else
          return DomainValueEditorTemplate;
      }

      return GenericValueEditorTemplate;
    }
  }
  #endregion

  #region PropertiesHelper
  class PropertiesHelper
  {
    private static HashSet<string> _propsWithMultiValue = new HashSet<string>();

    /// <summary>
    /// A null or empty key returns false without a lookup; any other key must match exactly under
    /// the set's default, case-sensitive string comparer.
    /// </summary>
    public static bool IsMultiValue(string key)
    {
      if (_propsWithMultiValue == null || string.IsNullOrEmpty(key))
        return false;

      return _propsWithMultiValue.Contains(key);
    }
  }
  #endregion
}
