using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Dimensions
{
  /// <summary>A change of the dimension styles being edited: who made it, what kind, and the styles it commits.</summary>
  public class EditedDimensionStyleChangedEventArgs : EventArgs
  {
    public enum ChangeType
    {
      CommitSymbol,
      HideChanges,
      ShowChanges
    }

    public EditedDimensionStyleChangedEventArgs(object sender, ChangeType type, List<CIMDimensionStyle> styles = null)
    {
      Sender = sender;
      Type = type;
      Styles = styles;
    }

    public object Sender { get; }
    public ChangeType Type { get; }
    public List<CIMDimensionStyle> Styles { get; }
  }

  /// <summary>Raised when the dimension styles being edited are committed, or their pending changes hidden or shown again.</summary>
  public class EditedDimensionStyleChangedEvents : CompositePresentationEvent<EditedDimensionStyleChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<EditedDimensionStyleChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<EditedDimensionStyleChangedEvents>().Register(action, keepSubscriberAlive);
    }
  }
}
