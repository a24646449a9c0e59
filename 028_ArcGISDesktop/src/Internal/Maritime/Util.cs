using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Maritime.Controls;

namespace ArcGIS.Desktop.Internal.Maritime
{
  // Comparator that reverses the ordering provided by the inner comparer.
  // If no inner comparer is provided, Comparer<T>.Default is used.
  public sealed class ReverseComparator<T> : IComparer<T>
  {
    private readonly IComparer<T> m_inner;
    public ReverseComparator() : this(null) { }

    public ReverseComparator(IComparer<T> inner)
      => m_inner = inner ?? Comparer<T>.Default;

    /// <summary>
    /// Swapping the arguments reverses the order: if the inner comparer gives Compare(1, 2) &lt; 0,
    /// this gives &gt; 0.
    /// </summary>
    int IComparer<T>.Compare(T x, T y)
      => m_inner.Compare(y, x);
  }

  public static class VisualTreeHelpers
  {
    /// <summary>
    /// Finds a descendant of a given type in the visual tree.
    /// </summary>
    /// <typeparam name="T">The type of UIElement to find.</typeparam>
    /// <param name="parent">The parent UIElement that is being searched for visual children of type T.</param>
    /// <returns>The first visual child of type T; otherwise, null.</returns>
    /// <remarks>This is an extension method on DependencyObject.</remarks>
    public static T FindDescendant<T>(this DependencyObject parent) where T : DependencyObject
    {
      if (parent == null) return null;

      var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
      // Depth-first, pre-order: each child is tested before its own subtree, and the whole subtree
      // is searched before the next sibling.
      for (var i = 0; i < childrenCount; i++)
      {
        // Get the child.
        var child = VisualTreeHelper.GetChild(parent, i);
        if (child is T correctlyTyped)
        {
          return correctlyTyped;
        }

        // recursively drill down the tree
        var foundChild = child.FindDescendant<T>();

        // If the child is found, break so we do not overwrite the found child.
        if (foundChild != null) return foundChild;
      }

      return null;
    }

    /// <summary>
    /// Finds an ancestor of a given type in the visual tree.
    /// </summary>
    /// <typeparam name="T">The type of UIElement to find.</typeparam>
    /// <param name="current">The UIElement that is being searched for visual ancestors of type T.</param>
    /// <returns>The first visual ancestor of type T; otherwise, null.</returns>
    /// <remarks>This is an extension method on DependencyObject.</remarks>
    public static T FindAncestor<T>(this DependencyObject current)
      where T : DependencyObject
    {
      // The starting element itself is tested first, so an element of type T returns itself.
      while (current != null)
      {
        if (current is T correctlyTyped) return correctlyTyped;
        // Drill up the tree 
        current = VisualTreeHelper.GetParent(current);
      }
      return null;
    }

  }

  internal class MasterSlaveConfiguration
  {
    public enum PRIM
    {
      Point = 1,
      Line = 2,
      Polygon = 3
    }

    public enum RIND
    {
      Invalid,
      Master,
      Slave
    }

    private struct AllowedMasterSlave
    {
      public string FeatureClass;
      public int Subtype;
      public RIND eRIND;
      public string S57ObjectClass;
      public PRIM ePrim;
    }
    private Dictionary<Tuple<string, int>, AllowedMasterSlave> m_MasterSlaveMap = new Dictionary<Tuple<string, int>, AllowedMasterSlave>();
    /// <summary>
    /// Static cache shared by all callers, keyed by connection string so each geodatabase's table
    /// is read once. Access is not synchronized.
    /// </summary>
    private static Dictionary<string, MasterSlaveConfiguration> m_mapConfigs = new Dictionary<string, MasterSlaveConfiguration>();
    /// <summary>
    /// Reads every row of PLTS_MASTER_SLAVES in the same schema as tbl. Any failure (missing table,
    /// missing column, bad value) is swallowed, leaving the map empty, so callers see IsEmpty()
    /// true rather than an exception.
    /// </summary>
    private MasterSlaveConfiguration(Table tbl)
    {
      try
      {
        using (var gdb = (Geodatabase)tbl.GetDatastore())
        {
          var sql = gdb.GetSQLSyntax();
          var (parsedSchema, parsedTable, parsedName) = sql.ParseTableName(tbl.GetName());
          var Schema = parsedSchema;
          var Table = parsedTable;

          try
          {
            using (var MMSTbl = gdb.OpenDataset<ArcGIS.Core.Data.Table>(sql.QualifyTableName(Schema, Table, "PLTS_MASTER_SLAVES")))
            if (MMSTbl != null)
            {
              using (var rc = MMSTbl.Search())
              {
                while (rc.MoveNext())
                {
                  AllowedMasterSlave masterSlave = new AllowedMasterSlave();
                  masterSlave.FeatureClass = (string)rc.Current["FEATURECLASS"];
                  masterSlave.Subtype = Convert.ToInt32(rc.Current["FCSubtype"]);
                  // The cast does not check range: a RIND value outside 0..2 is stored as an
                  // undefined enum value rather than Invalid.
                  masterSlave.eRIND = (RIND)Convert.ToInt32(rc.Current["RIND"]);
                  masterSlave.S57ObjectClass = (string)rc.Current["ObjectClass"];
                  masterSlave.ePrim = (PRIM)Convert.ToInt32(rc.Current["PRIM"]);
                  // Keyed by (feature class, subtype); a later row with the same key replaces an
                  // earlier one.
                  m_MasterSlaveMap[Tuple.Create(masterSlave.FeatureClass, masterSlave.Subtype)] = masterSlave;
                }
              }
            }
          }
          catch
          { m_MasterSlaveMap.Clear(); }
        }
      }
      catch
      { }
    }
    public static void ClearCache() => m_mapConfigs.Clear();

    /// <summary>
    /// Returns null only when opening the datastore or reading its connection string throws; the
    /// error is shown in a message box first.
    /// </summary>
    public static MasterSlaveConfiguration GetInstance(Table tbl)
    {
      try
      {
        using (var gdb = (Geodatabase)tbl.GetDatastore())
        {
          // A cached instance is returned even if it was built empty after a failed read; only
          // ClearCache forces a reread.
          if (!m_mapConfigs.TryGetValue(gdb.GetConnectionString(), out MasterSlaveConfiguration msc))
          {
            msc = new MasterSlaveConfiguration(tbl);
            m_mapConfigs[gdb.GetConnectionString()] = msc;
          }
          return (msc);
        }
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
      }
      return (null);
    }

    public RIND GetRIND(string featureClass, int subtype)
    {
      if (m_MasterSlaveMap.TryGetValue(Tuple.Create(featureClass, subtype), out AllowedMasterSlave masterSlave))
        return (masterSlave.eRIND);
      // Unknown pairs, and every pair when the configuration table could not be read, report
      // Invalid.
      return RIND.Invalid;                                                   
    }

    public bool IsEmpty() => m_MasterSlaveMap.Count == 0;
  }

  internal class MCSDisplayPropertiesTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// Falls back from the specific template to DefaultTemplate when the specific one is unset;
    /// items that are not MCSParameter get null.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item is MCSParameter mcsParam)
      {
        // Type is checked before DisplayType, so an "E" or "L" parameter whose DisplayType is
        // "DatesRange" never gets DatesRangeTemplate.
        if (mcsParam.Type == "E")
        {
          // A Boolean enumeration falls back to the enumeration template before the default.
          if (mcsParam.DisplayType == "Boolean")
            return BooleanTemplate ?? EnumerationTemplate ?? DefaultTemplate;
          else
            return EnumerationTemplate ?? DefaultTemplate;
        }
        else if (mcsParam.Type == "L")
        {
          return ListTemplate ?? DefaultTemplate;
        }
        else if (mcsParam.DisplayType == "DatesRange")
          return DatesRangeTemplate ?? DefaultTemplate;
        return DefaultTemplate;
      }
      return null;
    }

    public DataTemplate EnumerationTemplate { get; set; }
    public DataTemplate BooleanTemplate { get; set; }

    public DataTemplate ListTemplate { get; set; }

    public DataTemplate DefaultTemplate { get; set; }

    public DataTemplate DatesRangeTemplate { get; set; }
  }
}
