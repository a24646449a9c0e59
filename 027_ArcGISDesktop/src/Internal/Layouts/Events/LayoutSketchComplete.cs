/*
 * Announces through the application's event aggregator that a sketch on a layout view has
 * finished, and passes along the sketch's details. Publish broadcasts args that the caller builds.
 * Subscribers registered through Subscribe receive them and can unregister either by action or by
 * token. The args hold the view, a numeric sketch id, the geometry type, the geometry as a string
 * and a native property set of attributes, and expose them read-only.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  internal class LayoutSketchComplete : CompositePresentationEvent<LayoutSketchFinishedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<LayoutSketchFinishedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayoutSketchComplete>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayoutSketchFinishedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutSketchComplete>().Unregister(action);
    }
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutSketchComplete>().Unregister(token);
    }

    internal static void Publish(LayoutSketchFinishedEventArgs layoutSketchFinishedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutSketchComplete>().Broadcast(layoutSketchFinishedEventArgs);
    }
  }

  internal class LayoutSketchFinishedEventArgs : EventArgs
  {
    private LayoutViewInternal _layoutViewInternal;
    private int _sketchId;
    private SketchGeometryType _geoType;
    private string _geometry;
    private DesktopService.INativePropertySet _attributes;

    /// <summary>
    /// Stores every value unchanged, with no null checks or validation.
    /// </summary>
    public LayoutSketchFinishedEventArgs(LayoutViewInternal layoutViewInternal, int sketchId, SketchGeometryType geoType, string geometry, DesktopService.INativePropertySet attributes)
    {
      _layoutViewInternal = layoutViewInternal;
      _sketchId = sketchId;
      _geoType = geoType;
      _geometry = geometry;
      _attributes = attributes;
    }

    public LayoutViewInternal LayoutViewInternal
    {
      get { return _layoutViewInternal; }
    }
    public int SketchId
    {
      get { return _sketchId; }
    }

    public SketchGeometryType GeometryType
    {
      get { return _geoType; }
    }

    /// <summary>
    /// Returns the geometry string as passed; the args do not parse or check it.
    /// </summary>
    public string GeometryString
    {
      get { return _geometry; }
    }

    public DesktopService.INativePropertySet Attributes
    {
      get { return _attributes; }
    }
  }
}
