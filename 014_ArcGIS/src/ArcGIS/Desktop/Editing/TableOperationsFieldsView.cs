using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>The fields view of a table control's map member, which the column header opens.</summary>
  internal static class TableOperationsFieldsView
  {
    private static IInternalDesignView DesignView => FrameworkApplication.FindModule("esri_mapping") as IInternalDesignView;

    internal static void FieldsView(this ITableOperations table)
    {
      if (CanFieldsView(table))
        EditUtil.NonAwaitCall(DesignView.OpenFieldsViewFromMapMemberAsync(table.MapMember));
    }

    internal static bool CanFieldsView(this ITableOperations table) =>
      table?.MapMember != null && DesignView != null;
  }
}
