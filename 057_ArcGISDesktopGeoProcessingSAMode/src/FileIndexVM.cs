using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using System.Windows;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
}
