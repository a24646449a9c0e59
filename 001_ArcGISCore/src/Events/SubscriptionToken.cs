using System;

namespace ArcGIS.Core.Events
{
  /// <summary>
  /// Identifies one subscription to an event; hand it back to the event to unsubscribe.
  /// </summary>
  public abstract class SubscriptionToken : IEquatable<SubscriptionToken>
  {
    /// <summary>
    /// True when the other token stands for the same subscription.
    /// </summary>
    public abstract bool Equals(SubscriptionToken other);

    public override bool Equals(object obj)
    {
      return Equals(obj as SubscriptionToken);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
