/*
 * Tags a map-member change message with its map URI, refresh action and affected member URIs. For
 * LayerRemoved the member is walked through nested composite layers, keeping only non-composite
 * layer URIs; other actions store the member's own URI.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// tag for MapMemberPropertyChangedMessage messages that are dependant on a MapMember
  /// </summary>
  internal class MapMemberTag
  {
    internal string MapURI;
    internal List<string> MapMemberURIs = new List<string>();
    internal RefreshMapHint Action;

    internal MapMemberTag(string mapURI, MapMember mapMember, RefreshMapHint action)
    {
      MapURI = mapURI;
      if (action == RefreshMapHint.LayerRemoved)
        AddURIs(mapMember);
      else
        MapMemberURIs.Add(mapMember.URI);
      Action = action;
    }

    private void AddURIs(MapMember mapMember)
    {
      // A composite adds no URI of its own, so an empty one adds nothing.
      var cl = mapMember as CompositeLayer;
      if (cl == null)
      {
        MapMemberURIs.Add(mapMember.URI);
        return;
      }
      foreach (Layer layer in cl.Layers)
      {
        AddURIs(layer);
      }
    }
  }
}
