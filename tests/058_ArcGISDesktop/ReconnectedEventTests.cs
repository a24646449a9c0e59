/*
 * Sets a feature layer's connection status to 1, then syncs 0, 0 and 1, and checks that the
 * reconnected event reaches a subscriber exactly once, carrying this layer.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ReconnectedEventTests
  {
    // Job: a broken layer whose data source the engine finds again tells the pages that show it (once).
    [Fact]
    public void ABrokenLayerThatConnectsAgainIsAnnounced()
    {
      var layer = new FeatureLayer();
      layer.Initialize(new PropertySet((LayerProperty.ConnectionStatus, 1)), null);
      var heard = new List<MapMember>();
      void OnReconnected(MapMemberConnectionStatusReconnectedEventArgs e) => heard.Add(e.MapMember);
      MapMemberConnectionStatusReconnectedEvent.Subscribe(OnReconnected, true);
      try
      {
        layer.SyncProperty(LayerProperty.ConnectionStatus, 0);
        layer.SyncProperty(LayerProperty.ConnectionStatus, 0);
        layer.SyncProperty(LayerProperty.ConnectionStatus, 1);
      }
      finally
      {
        // Unsubscribing in finally means a failing sync does not leave the local handler, and the
        // list it captures, subscribed to the static event after this test ends.
        MapMemberConnectionStatusReconnectedEvent.Unsubscribe(OnReconnected);
      }
      // The three syncs together must yield one announcement naming this layer; the repeated 0
      // must not produce a second one.
      Assert.Equal(new MapMember[] { layer }, heard);
    }
  }
}
