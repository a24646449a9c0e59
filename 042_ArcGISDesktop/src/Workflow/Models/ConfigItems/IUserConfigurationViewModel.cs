using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
  /// <summary>
  /// A page of the user configuration dock pane: it shows the settings of one user, tells whether
  /// they hold unsaved edits, and saves or reverts them.
  /// </summary>
  internal interface IUserConfigurationViewModel : INotifyPropertyChanged
  {
    bool IsDirty { get; }

    void SetUser(UserDetails user);

    void Refresh(bool isPortalUserStore);

    void Revert(bool onHidden = false);

    Task<Tuple<bool, bool>> SaveAsync();
  }
}
