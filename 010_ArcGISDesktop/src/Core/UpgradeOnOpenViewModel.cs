using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using Res = ArcGIS.Desktop.Internal.Core.Properties.Resources;

namespace ArcGIS.Desktop.Core
{
  /// <summary>One choice of the upgrade-on-open dialog; the view checks at most one.</summary>
  internal class UpgradeOnOpenActionViewModel : ViewModelBase
  {
    private bool _isChecked;

    public UpgradeOnOpenActionViewModel(UpgradeOnOpenActionEnum action, string text, string subText)
    {
      UpgradeOnOpenAction = action;
      Text = text;
      SubText = subText;
    }

    public UpgradeOnOpenActionEnum UpgradeOnOpenAction { get; }
    public string Text { get; }
    public string SubText { get; }

    public bool IsChecked
    {
      get => _isChecked;
      set => SetProperty(ref _isChecked, value, nameof(IsChecked));
    }
  }

  /// <summary>
  /// Asks what to do when a portal project was saved by an older version of the application: its
  /// owner (or an administrator) may upgrade it and open it, anyone may save a copy as their newer
  /// version. The action ids are those of PortalProjectActionsHelper, whose odd ids are the ones
  /// where the signed-on user owns the item.
  /// </summary>
  internal class UpgradeOnOpenViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private string _useSavedCopyPath;
    private readonly ObservableCollection<UpgradeOnOpenActionViewModel> _actions = new ObservableCollection<UpgradeOnOpenActionViewModel>();

    public UpgradeOnOpenViewModel(string proProjectUrl, OpenPortalProjectAction action, string actionId,
      string localProjectVersion, string portalProjectVersion, string applicationVersion)
    {
      ProProjectUrl = proProjectUrl;
      Action = action;
      ActionId = actionId;
      LocalProjectVersion = localProjectVersion;
      PortalProjectVersion = portalProjectVersion;
      ApplicationVersion = applicationVersion;
      OKCommand = new RelayCommand(() => DialogResult = true, () => SelectedActionVM != null);
      CancelCommand = new RelayCommand(() => DialogResult = false, () => true);
    }

    /// <summary>
    /// The dialog handles a portal project older than this application: when both copies are
    /// older, and when the portal's copy is older and the user owns it or is an administrator.
    /// </summary>
    public static bool IsActionHandled(OpenPortalProjectAction action, string actionId, bool isAdmin) =>
      action == OpenPortalProjectAction.CanNotOpenWithBothOldVersion
      || (action == OpenPortalProjectAction.CanNotOpenWithOlderPortalVersion && (IsOwnerAction(actionId) || isAdmin));

    private static bool IsOwnerAction(string actionId) => int.TryParse(actionId, out int id) && id % 2 == 1;

    public string ProProjectUrl { get; }
    public OpenPortalProjectAction Action { get; }
    public string ActionId { get; }
    public string LocalProjectVersion { get; }
    public string PortalProjectVersion { get; }
    public string ApplicationVersion { get; }

    public bool IsOwner => IsOwnerAction(ActionId);

    /// <summary>Upgrading is offered to the owner, and for an older portal copy (handled only for an owner or administrator).</summary>
    public bool CanUpgrade => IsOwner || Action == OpenPortalProjectAction.CanNotOpenWithOlderPortalVersion;

    public string Title => Res.UpgradeOnOpenView_WindowTitle;
    public string SubTitle => CanUpgrade ? Res.UpgradeOnOpenView_SubTitle_UserCanUpgrade : Res.UpgradeOnOpenView_SubTitle_OwnerMustUpgrade;
    public string InfoBannerHeader => IsOwner ? Res.UpgradeOnOpenView_InfoBanner_Header_YouOwnProject : Res.UpgradeOnOpenView_InfoBanner_Header_YouDontOwnProject;
    public string InfoBannerSubHeader => IsOwner ? Res.UpgradeOnOpenView_InfoBanner_SubHeader_YouOwnProject : Res.UpgradeOnOpenView_InfoBanner_SubHeader_YouDontOwnProject;

    public ObservableCollection<UpgradeOnOpenActionViewModel> Actions => _actions;

    /// <summary>The checked choice; none when nothing is checked.</summary>
    public UpgradeOnOpenActionViewModel SelectedActionVM => _actions.FirstOrDefault(a => a.IsChecked);

    /// <summary>The saved copy to upgrade in place of the cached one, when that is the choice.</summary>
    public string UseSavedCopyPath
    {
      get => _useSavedCopyPath;
      set => SetProperty(ref _useSavedCopyPath, value, nameof(UseSavedCopyPath));
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, nameof(DialogResult));
    }

    public RelayCommand OKCommand { get; }
    public RelayCommand CancelCommand { get; }

    /// <summary>Fills the choices; the first is checked.</summary>
    public Task InitializeAsync()
    {
      _actions.Clear();
      if (CanUpgrade)
        _actions.Add(new UpgradeOnOpenActionViewModel(UpgradeOnOpenActionEnum.UpgradeToYourVersionAndOpen,
          Res.UpgradeOnOpenView_Checkbox_Text_UpgradeAndOpen, null));
      _actions.Add(new UpgradeOnOpenActionViewModel(UpgradeOnOpenActionEnum.SaveACopyAsYourNewerVersion,
        Res.UpgradeOnOpenView_Checkbox_Text_SaveACopyAsYourNewerVersion, Res.UpgradeOnOpenView_Checkbox_SubText_SaveACopyAsYourNewerVersion));
      foreach (var action in _actions)
        action.PropertyChanged += (s, e) => NotifyPropertyChanged(nameof(SelectedActionVM));
      _actions[0].IsChecked = true;
      return Task.CompletedTask;
    }
  }
}
