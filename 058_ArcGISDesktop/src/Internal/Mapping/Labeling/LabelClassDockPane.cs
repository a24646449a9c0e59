/*
 * Page identifiers for the label class dock pane. They cover the top-level class, text and
 * placement option pages, and the expression, SQL and scales pages under text options. Both enums
 * start at 0.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using System.Windows.Threading;
using System.Windows;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  internal enum LabelClassDockPanePage
  {
    ClassOptionsPage,
    TextOptionsPage,
    PlacementOptionsPage
  }
  internal enum LabelClassDockPaneTextOptionsPage
  {
    ExpressionPage,
    SQLPage,
    ScalesPage
  }
}
