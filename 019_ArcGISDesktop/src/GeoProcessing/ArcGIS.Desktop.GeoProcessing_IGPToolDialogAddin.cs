/*
 * Declares an internal interface for geoprocessing tool dialog add-ins with a begin and an end
 * validation callback.
 */
using System.Windows;
using System.Xml.Serialization;
using System.Xml.XPath;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using Newtonsoft.Json;
using ArcGIS.Desktop.Mapping.Events;
using System.Collections.Concurrent;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using Microsoft.Win32;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// Both methods take no arguments and return nothing, so implementers can only react to the
  /// calls, not affect a result.
  /// </summary>
  internal interface IGPToolDialogAddin
  {
    void OnBeginValidate();
    void OnEndValidate();
  }
}
