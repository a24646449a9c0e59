/*
 * Supplies WPF support for a FlexGrid-based benchmark table: a Freezable binding proxy, an
 * attached behavior, lazily loaded templates and reserved field-name constants. Setting the
 * attached property on a FlexGrid installs a TableCoreCellFactory and stores the grid. Transpose
 * later uses that grid to reach the ResultsViewModel in its DataContext. TableResources loads one
 * resource dictionary from a pack URI on first use and caches each data template it looks up.
 * BCConstants builds field names and a where clause from a shared prefix.
 */
using C1.WPF.Grid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.DataCollection;
using System.Windows.Threading;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels;
using System.Data;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
  /// <summary>
  /// Data is a dependency property, so it can be the target of a binding and can in turn be bound
  /// to by other elements that reference the proxy.
  /// </summary>
  public class BindingProxy : Freezable
  {
    #region Overrides of Freezable

    /// <summary>
    /// Freezable calls this to create new instances, for example when cloning; it returns a fresh
    /// proxy with no Data set.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
      return new BindingProxy();
    }

    #endregion

    public object Data
    {
      get { return GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }

    // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));
  }

  /// <summary>
  /// The attached value is the behavior instance itself, and that instance remembers the one grid
  /// it was attached to.
  /// </summary>
  public class TableCoreFlexGridBehavior : DependencyObject
  {
    // Using a DependencyProperty as the backing store for TableCoreFlexGridBehavior.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty TableCoreFlexGridBehaviorProperty = 
      DependencyProperty.RegisterAttached("TableCoreFlexGridBehavior", 
      typeof(TableCoreFlexGridBehavior), 
      typeof(TableCoreFlexGridBehavior), 
      new FrameworkPropertyMetadata(null,
        OnTableCoreFlexGridBehaviorBindingPropertyChanged));


    public static void SetTableCoreFlexGridBehavior(DependencyObject d, TableCoreFlexGridBehavior value)
    {
        d.SetValue(TableCoreFlexGridBehaviorProperty, value);
    }

    public static TableCoreFlexGridBehavior GetTableCoreFlexGridBehavior(DependencyObject d)
    {
        return (TableCoreFlexGridBehavior)d.GetValue(TableCoreFlexGridBehaviorProperty);
    }

    /// <summary>
    /// The old behavior is called with connect false, which only repoints its DataGrid field and
    /// leaves the grid's CellFactory as it is. A new value is checked to be on a FlexGrid before it
    /// installs the cell factory.
    /// </summary>
    private static void OnTableCoreFlexGridBehaviorBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (e.OldValue != null)
        ((TableCoreFlexGridBehavior)e.OldValue).ConnectToDataGrid(d as FlexGrid, false);

      if (e.NewValue != null)
      {
        if (!(d is FlexGrid))
          throw new InvalidOperationException("The TableCoreFlexGridBehavior can only be used on the C1FlexGrid");

        ((TableCoreFlexGridBehavior)e.NewValue).ConnectToDataGrid(d as FlexGrid, true);
      }
    }

    private FlexGrid DataGrid { get; set; }

    /// <summary>
    /// A null grid leaves the behavior untouched; otherwise the grid is stored in both modes, and
    /// only connect true replaces the CellFactory.
    /// </summary>
    private void ConnectToDataGrid(FlexGrid dataGrid, bool connect)
    {
        if (dataGrid == null)
            return;

        DataGrid = dataGrid;

        if (connect)
            DataGrid.CellFactory = new TableCoreCellFactory();
    }

    /// <summary>
    /// This is read on every access, so a later DataContext change is picked up; it is null when
    /// the DataContext is not a ResultsViewModel.
    /// </summary>
    ResultsViewModel ViewModel => DataGrid.DataContext as ResultsViewModel;
    
    /// <summary>
    /// Requires the behavior to be attached to a grid whose DataContext is a ResultsViewModel,
    /// since both DataGrid and ViewModel are dereferenced here.
    /// </summary>
    public void Transpose()
    {
        ViewModel.TransposeTableCmd.Execute(null);
    }

  }

  /// <summary>
  /// Each template property loads once from the shared dictionary and is then cached in its backing
  /// field.
  /// </summary>
  internal static class TableResources
  {
		#region Data Templates
		private static DataTemplate _topLeftHeaderTemplate;
    public static DataTemplate TopLeftHeaderTemplate
    {
      get
      {
        return GetDataTemplate(ref _topLeftHeaderTemplate, "TopLeftHeaderTemplate");
      }
    }

    private static DataTemplate _rowHeaderTemplate;
    public static DataTemplate RowHeaderTemplate
    {
      get
      {
        return GetDataTemplate(ref _rowHeaderTemplate, "RowHeaderTemplate");
      }
    }

    private static DataTemplate _bcColumnHeaderDataTemplate;
    public static DataTemplate BcColumnHeaderDataTemplate
    {
      get
      {
        return GetDataTemplate(ref _bcColumnHeaderDataTemplate, "BcColumnHeaderDataTemplate");
      }
    }

    private static DataTemplate _cellTemplate;
    public static DataTemplate CellTemplate
    {
      get
      {
        return GetDataTemplate(ref _cellTemplate, "BCValueDataTemplate");
      }
    }

    private static DataTemplate _cellTemplateFirstColumn;
    public static DataTemplate CellTemplateFirstColumn
    {
      get
      {
        return GetDataTemplate(ref _cellTemplateFirstColumn, "BCValueDataTemplate_FirstColumn");
      }
    }

    /// <summary>
    /// Only a found template is cached; a null result from a missing key or a failed load is looked
    /// up again on the next access.
    /// </summary>
    private static DataTemplate GetDataTemplate(ref DataTemplate dataTemplate, object templateKey)
    {
      if (dataTemplate == null)
        dataTemplate = GetResource<DataTemplate>(templateKey);

      return dataTemplate;
    }

    private const string TableResourceDictionaryPath = "pack://application:,,,/ArcGIS.Desktop.BusinessAnalyst;component/Views/BCDataGrid.xaml";
    private static ResourceDictionary _tableResourceDictionary = null;
    /// <summary>
    /// A failed load leaves the field null, so the next access tries the pack URI again.
    /// </summary>
    public static ResourceDictionary TableResourceDictionary
    {
      get
      {
        if (_tableResourceDictionary == null)
          _tableResourceDictionary = LoadResourceDictionary(TableResourceDictionaryPath);

        return _tableResourceDictionary;
      }
    }

    /// <summary>
    /// Any exception while setting Source, such as a URI that does not resolve, is swallowed and
    /// reported as null.
    /// </summary>
    public static ResourceDictionary LoadResourceDictionary(string templateFile)
    {
      try
      {
        return new ResourceDictionary
        {
          Source = new Uri(templateFile)
        };
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Returns null when the dictionary could not be loaded, the key is absent, or the stored value
    /// is not a T.
    /// </summary>
    public static T GetResource<T>(object key) where T : class
    {
      if (TableResourceDictionary?.Contains(key) == true)
        return TableResourceDictionary[key] as T;

      return default(T);
    }
		#endregion
    
  }

  class BCConstants
  {
    internal static readonly string BA_BC_RESERVER_NAME_PREFIX = "BA_BC";
    /// <summary>
    /// For example, formatting this with "POP" gives "BA_BC_POP_RANKS".
    /// </summary>
    internal static readonly string RANK_FIELD_NAME_PATTERN = BA_BC_RESERVER_NAME_PREFIX + "_{0}_RANKS";
    internal static readonly string RANK_FIELD_ALIAS_SUFFIX = @" Ranks";
    internal static readonly string NG_ROW_FLAG_FIELD_NAME = @"IS_NG_ROW_FLAG";
    /// <summary>
    /// The prefix and name are joined without a separator, giving "BA_BCNG_GEO_NAME" here and
    /// "BA_BCNG_GEO_ID" on the next line.
    /// </summary>
    internal static readonly string NG_NAME_FIELD = BA_BC_RESERVER_NAME_PREFIX + "NG_GEO_NAME";
    internal static readonly string NG_ID_FIELD = BA_BC_RESERVER_NAME_PREFIX + "NG_GEO_ID";
    /// <summary>
    /// Evaluates to "BA_BCNG_GEO_NAME is null", which matches rows whose name field holds no value.
    /// </summary>
    internal static readonly string ORIGINAL_FEATURES_WHERE_CLAUSE = NG_NAME_FIELD + " is null";
  }
 }
