using System.Windows.Input;

namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class Pane
  {
    /// <summary>The pane type ID that the pane acts as besides its own (see Impersonate); null when none.</summary>
    public string ImpersonatedID { get; private set; }

    /// <summary>
    /// Makes the pane act as a pane of another type: while it is active, the conditions that name
    /// that pane type are true as well as its own (null: it acts as itself only).
    /// </summary>
    protected internal void Impersonate(string paneTypeID)
    {
      if (ImpersonatedID == paneTypeID)
        return;
      if (IsActive)
        DeactivateImpersonation();
      ImpersonatedID = paneTypeID;
      if (IsActive)
        ActivateImpersonation();
    }

    internal void ActivateImpersonation()
    {
      if (!string.IsNullOrEmpty(ImpersonatedID))
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.State.Activate(ImpersonatedID);
    }

    internal void DeactivateImpersonation()
    {
      if (!string.IsNullOrEmpty(ImpersonatedID))
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.State.Deactivate(ImpersonatedID);
    }

    /// <summary>A key released in the pane's view.</summary>
    protected internal virtual void OnKeyUp(KeyEventArgs e) { }
  }
}
