using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Mapping;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The feature layer whose label classes were added, removed, renamed or moved.</summary>
  public sealed class FeatureLayerLabelClassesChangedEventArgs : EventArgs
  {
    public FeatureLayerLabelClassesChangedEventArgs(FeatureLayer featureLayer)
    {
      FeatureLayer = featureLayer;
    }

    public FeatureLayer FeatureLayer { get; }
  }

  /// <summary>Raised when the collection of a feature layer's label classes changes.</summary>
  public sealed class FeatureLayerLabelClassesChangedEvents : CompositePresentationEvent<FeatureLayerLabelClassesChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<FeatureLayerLabelClassesChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      Model.EventAggregator.GetEvent<FeatureLayerLabelClassesChangedEvents>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<FeatureLayerLabelClassesChangedEventArgs> action) =>
      Model.EventAggregator.GetEvent<FeatureLayerLabelClassesChangedEvents>().Unregister(action);

    internal static void Publish(FeatureLayerLabelClassesChangedEventArgs args) =>
      Model.EventAggregator.GetEvent<FeatureLayerLabelClassesChangedEvents>().Broadcast(args);
  }

  /// <summary>Which properties of which label classes (by layer and name) changed, as the labeling service reports it.</summary>
  public sealed class LabelClassPropertiesChangedEventArgs : EventArgs
  {
    internal LabelClassPropertiesChangedEventArgs(string[] layerPaths, string[] labelClassNames, LabelClassProperty[] properties)
    {
      LayerPaths = layerPaths ?? new string[0];
      LabelClassNames = labelClassNames ?? new string[0];
      Properties = properties ?? new LabelClassProperty[0];
    }

    internal string[] LayerPaths { get; }

    internal string[] LabelClassNames { get; }

    internal LabelClassProperty[] Properties { get; }

    /// <summary>Whether one of the properties changed (of any label class).</summary>
    internal bool PropertyApplies(IList<LabelClassProperty> properties) => properties != null && Properties.Any(properties.Contains);

    /// <summary>Whether one of the properties changed on a label class selected in the active view's contents.</summary>
    internal bool Applies(IList<LabelClassProperty> properties)
    {
      if (!PropertyApplies(properties))
        return false;
      var selected = MappingModule.ActiveTOC?.SelectedLabelClasses;
      if (selected == null)
        return false;
      for (int i = 0; i < LabelClassNames.Length; i++)
      {
        var layerPath = i < LayerPaths.Length ? LayerPaths[i] : null;
        if (selected.Any(lc => lc.Name == LabelClassNames[i] && (layerPath == null || lc.FeatureLayer?.URI == layerPath)))
          return true;
      }
      return false;
    }
  }

  /// <summary>Raised when properties of label classes change.</summary>
  public sealed class LabelClassPropertiesChangedEvent : CompositePresentationEvent<LabelClassPropertiesChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<LabelClassPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      Model.EventAggregator.GetEvent<LabelClassPropertiesChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LabelClassPropertiesChangedEventArgs> action) =>
      Model.EventAggregator.GetEvent<LabelClassPropertiesChangedEvent>().Unregister(action);

    internal static void Publish(LabelClassPropertiesChangedEventArgs args) =>
      Model.EventAggregator.GetEvent<LabelClassPropertiesChangedEvent>().Broadcast(args);
  }
}
