/*
 * Carries a chosen LayerItem together with an accompanying text string to event handlers.
 */
using System;

namespace ArcGIS.Desktop.Internal.Intelligence.Common.Controls;

public class SelectedLayerItemUpdateEventArgs : EventArgs
{
  public SelectedLayerItemUpdateEventArgs(LayerItem layerItem, string text)
  {
    LayerItem = layerItem;
    Text = text;
  }

  public LayerItem LayerItem { get; }
  public string Text { get; }
}
