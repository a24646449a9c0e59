/*
 * Lets a custom project item return data template info for a named view as a string pair, and
 * supply a double-click command.
 */
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemCustom
  {
    Tuple<string, string> DataTemplateInfo(string viewName);
    ICommand DoubleClickCommand { get; }
  }
}
