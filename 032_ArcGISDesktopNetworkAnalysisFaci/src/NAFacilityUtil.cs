using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>Helpers of the utility network's panes, tools and module: empty and null collections, the UI thread, calls not awaited, images and field values.</summary>
  internal static class NAFacilityUtil
  {
    /// <summary>The member's name as the lists of features show it (a subtype layer or table with its group's).</summary>
    internal static string GenerateMapMemberDisplayName(ArcGIS.Desktop.Mapping.MapMember mapMember) => mapMember?.GenerateMapMemberDisplayName();

    /// <summary>True when the list is null or has no item.</summary>
    internal static bool IsEmpty<T>(this IEnumerable<T> list)
    {
      if (list == null)
        return true;
      if (list is ICollection<T> collection)
        return collection.Count == 0;
      return !list.Any();
    }

    /// <summary>The list, or an empty one when it is null.</summary>
    internal static IEnumerable<T> Safe<T>(this IEnumerable<T> list) => list ?? Enumerable.Empty<T>();

    /// <summary>Runs the action on the UI thread and waits for it.</summary>
    internal static void ExecuteUIThread(Action action) => Utilities.RunOnUIThread(action);

    /// <summary>Starts the function's task without awaiting it; afterwards runs when it ends.</summary>
    internal static void NonAwaitCall(Func<Task> function, Action afterwards = null) => Util.NonAwaitCall(function, afterwards);

    /// <summary>The image at the path (a pack URI or a file); null when there is none or it can't be read.</summary>
    internal static ImageSource GenerateImageSource(string imagePath)
    {
      if (string.IsNullOrEmpty(imagePath))
        return null;
      try
      {
        return new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute));
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>Gives the focus to the text box of a cell that enters edit mode, with its text selected.</summary>
    internal static void FocusTextBox(FrameworkElement editingElement)
    {
      if (editingElement is TextBox textBox)
      {
        textBox.Focus();
        textBox.SelectAll();
      }
    }

    /// <summary>The map of the view; null without a view.</summary>
    internal static ArcGIS.Desktop.Mapping.Map GetMap(MapViewInternal mapView) => mapView?.Map;

    /// <summary>The project's map with the id, or null.</summary>
    internal static ArcGIS.Desktop.Mapping.Map GetMap(int mapID) =>
      Project.Current?.GetItems<ArcGIS.Desktop.Mapping.MapProjectItem>()
        .Select(item => (ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule)?.FindMap(item.Path))
        .FirstOrDefault(map => map != null && ((IInternalMap)map).ID == mapID);

    /// <summary>The folder of the current project's file; null when no project is open.</summary>
    internal static string GetProjectPath()
    {
      var projectFile = Project.Current?.Path;
      return string.IsNullOrEmpty(projectFile) ? null : System.IO.Path.GetDirectoryName(projectFile);
    }

    /// <summary>The value as the .NET type of the field type; null for a null value.</summary>
    internal static object GetConvertedValue(object value, esriFieldType fieldType)
    {
      if (value == null || value is DBNull)
        return null;
      var culture = CultureInfo.InvariantCulture;
      switch (fieldType)
      {
        case esriFieldType.esriFieldTypeSmallInteger:
          return Convert.ToInt16(value, culture);
        case esriFieldType.esriFieldTypeInteger:
        case esriFieldType.esriFieldTypeOID:
          return Convert.ToInt32(value, culture);
        case esriFieldType.esriFieldTypeBigInteger:
          return Convert.ToInt64(value, culture);
        case esriFieldType.esriFieldTypeSingle:
          return Convert.ToSingle(value, culture);
        case esriFieldType.esriFieldTypeDouble:
          return Convert.ToDouble(value, culture);
        case esriFieldType.esriFieldTypeString:
        case esriFieldType.esriFieldTypeGUID:
        case esriFieldType.esriFieldTypeGlobalID:
          return Convert.ToString(value, culture);
        case esriFieldType.esriFieldTypeDate:
          return Convert.ToDateTime(value, culture);
        case esriFieldType.esriFieldTypeDateOnly:
          return value is DateOnly ? value : DateOnly.FromDateTime(Convert.ToDateTime(value, culture));
        case esriFieldType.esriFieldTypeTimeOnly:
          return value is TimeOnly ? value : TimeOnly.FromDateTime(Convert.ToDateTime(value, culture));
        case esriFieldType.esriFieldTypeTimestampOffset:
          return value is DateTimeOffset ? value : new DateTimeOffset(Convert.ToDateTime(value, culture));
        default:
          return value;
      }
    }
  }
}
