/*
 * Carries one value swap as four public strings: the element and parameter it names, and the old
 * and new value.
 */
using System.CodeDom.Compiler;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
  internal struct ReplaceValue
  {
    public string ElementName;
    public string ParamName;
    public string oldValue;
    public string newValue;
  }
}
