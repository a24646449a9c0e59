namespace ArcGIS.Desktop.Internal.Framework.Diagnostics
{
  /// <summary>
  /// Bundle of methods implemented by ArcMon in order to recive notifications from the framework.
  /// See the IArcMonPane interface for details on writing classes of this type.
  /// </summary>
  public interface IDiagnosticNotifications
  {
    /// <summary>
    /// This message is sent from the framework to all panes upon starting the ActiveState or
    /// activating the inactive state.
    /// </summary>
    /// <param name="context">
    /// The self-declared 'owner' of the state.  Used to clear multiple states at once.
    /// From CybeRix, the context is "Map".
    /// From ArcScene, the context is "Scene".
    /// From ArcReader, the context is "View".
    /// </param>
    /// <param name="stateName">
    /// The name of the state being activated.
    /// </param>
    void OnActivateState(string context, string stateName);

    /// <summary>
    /// This message is sent from the framework to all panes upon ending the ActiveState or
    /// resolving some other inactive state.
    /// </summary>
    /// <param name="context">
    /// The self-declared 'owner' of the state.  Used to clear multiple states at once.
    /// From CybeRix, the context is "Map".
    /// From ArcScene, the context is "Scene".
    /// From ArcReader, the context is "View".
    /// </param>
    /// <param name="stateName">
    /// The name of the state being deactivated.
    /// </param>
    void OnDeactivateState(string context, string stateName);

    /// <summary>
    /// This message is sent from the framework to all panes to reset the state.  This is used to
    /// clear 'stuck' states when the framework does not receive notification that it should return
    /// to the normal state upon some event.
    /// </summary>
    /// <param name="context">
    /// The application whose UI host most recently issued the events leading to a stuck state.
    /// From CybeRix, the context is "Map".
    /// From ArcScene, the context is "Scene".
    /// From ArcReader, the context is "View".
    /// </param>
    void OnClearStates(string context);
  }
}
