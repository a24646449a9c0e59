using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>What changed in the ground-to-grid corrections: the parameters of another map, or one of their properties.</summary>
  internal enum CorrectionsChangedEventType
  {
    NewCorrectionObject,
    PropertyChanged
  }

  internal sealed class CorrectionsChangedEventArgs : EventArgs
  {
    public CorrectionsChangedEventArgs(CorrectionsChangedEventType correctionsChangedEventType, string propertyName = null)
    {
      CorrectionsChangedEventType = correctionsChangedEventType;
      PropertyName = propertyName;
    }

    public CorrectionsChangedEventType CorrectionsChangedEventType { get; }

    /// <summary>The property that changed; null for new parameters.</summary>
    public string PropertyName { get; }
  }

  /// <summary>Raised when the ground-to-grid corrections change.</summary>
  internal sealed class CorrectionsChangedEvent : CompositePresentationEvent<CorrectionsChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<CorrectionsChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<CorrectionsChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<CorrectionsChangedEvent>().Unregister(token);
    }

    internal static void Publish(CorrectionsChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<CorrectionsChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// A map's ground-to-grid correction as the editing tools change it: read from the map's
  /// definition, written back to it by Commit.
  /// </summary>
  internal sealed class CorrectionParameters
  {
    public CorrectionParameters(Map map, CIMGroundToGridCorrection correction)
    {
      Map = map;
      IsEnabled = correction?.Enabled ?? false;
    }

    public Map Map { get; }

    public bool IsEnabled { get; set; }

    /// <summary>Writes the parameters into the map's definition and tells that IsEnabled may have changed.</summary>
    public async Task Commit()
    {
      await QueuedTask.Run(() =>
      {
        var definition = Map.GetDefinition();
        definition.GroundToGridCorrection ??= new CIMGroundToGridCorrection();
        definition.GroundToGridCorrection.Enabled = IsEnabled;
        Map.SetDefinition(definition);
      });
      CorrectionsChangedEvent.Publish(new CorrectionsChangedEventArgs(CorrectionsChangedEventType.PropertyChanged, nameof(IsEnabled)));
    }
  }

  /// <summary>The ground-to-grid tray's state: the corrections it shows.</summary>
  internal sealed class GroundToGridTrayViewModel : PropertyChangedBase
  {
    public CorrectionParameters CorrectionParameters => EditingModule.Corrections.CurrentCorrectionParameters;
  }

  /// <summary>The ground-to-grid corrections of the active map (EditingModule.Corrections).</summary>
  internal sealed class Corrections
  {
    private CorrectionParameters _current;

    /// <summary>
    /// The active map's parameters, read anew from its definition when another map is active (and
    /// then told as new parameters); null without an active map.
    /// </summary>
    public CorrectionParameters CurrentCorrectionParameters
    {
      get
      {
        var map = EditingModule.TheMap;
        if (_current?.Map != map)
        {
          _current = map == null ? null : new CorrectionParameters(map, map.GetDefinition()?.GroundToGridCorrection);
          CorrectionsChangedEvent.Publish(new CorrectionsChangedEventArgs(CorrectionsChangedEventType.NewCorrectionObject));
        }
        return _current;
      }
    }

    public GroundToGridTrayViewModel GroundToGridTrayViewModel { get; } = new GroundToGridTrayViewModel();
  }

  internal sealed partial class EditingModule
  {
    internal static Corrections Corrections { get; } = new Corrections();
  }
}
