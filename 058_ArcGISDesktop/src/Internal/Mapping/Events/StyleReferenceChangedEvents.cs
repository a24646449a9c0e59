using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The styles whose reference by the project changed, each with whether it is now referenced.</summary>
  public sealed class StyleReferenceChangedEventArgs : EventArgs
  {
    public StyleReferenceChangedEventArgs(Dictionary<string, bool> changes)
    {
      Changes = changes;
    }

    public Dictionary<string, bool> Changes { get; }
  }

  /// <summary>Raised when the style references window adds or removes style references of the project.</summary>
  public sealed class StyleReferenceChangedEvents : CompositePresentationEvent<StyleReferenceChangedEventArgs>
  {
    internal static void Publish(StyleReferenceChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<StyleReferenceChangedEvents>().Broadcast(args);
    }
  }
}
