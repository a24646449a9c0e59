/*
 * Bundles a layer URI string, an integer index and a CategoryLayer into one object that the
 * constructor fills in; URI cannot be reassigned after construction, while Index and CategoryLayer
 * stay writable.
 */
using ArcGIS.Core.Data;
using System;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Indoors
{
  internal class CategoryLayerInfo
  {
    public CategoryLayerInfo(string uri, int index, CategoryLayer layer)
    {
      URI = uri;
      Index = index;
      CategoryLayer = layer;
    }
    public string URI { get; private set; }
    public int Index { get; set; }
    public CategoryLayer CategoryLayer { get; set; }
  }
}
