/*
 * Backs a dialog or panel for advanced reality-product properties. It keeps the workspace info
 * passed at construction and exposes an initially empty dynamic property bag for binding. OK
 * awaits CommitAsync and then sets DialogResult to true, while Cancel sets it to false at once.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Linq.Expressions;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class RealityProdsAdvancedPropsViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    private ICommand _helpLnkCmd;
    private IOrthoMapperSession _activeSession;

    private IOrthoWorkspaceInfoInterop _wksInfo;
    INativePropertySet _productProcessingParams;

    public string OkButtonTitle { get; private set; } = LocalResources.OrthoMappingResources.OK;

    public RealityProdsAdvancedPropsViewModel(IOrthoWorkspaceInfoInterop wksInfo, bool isDlgMode)
    {
      _wksInfo = wksInfo;
      IsDialogMode = isDlgMode;
      Properties = new ObservableDynamicObject();
    }

    public bool IsDialogMode { get; private set; }
    public dynamic Properties { get; private set; }

    public NotificationInfo NotificationInfo { get; private set; }


    public ICommand HelpLinkCmd
    {
      get
      {
        if (_helpLnkCmd == null)
        {
          // Created on first read and reused afterwards; its can-execute check always returns
          // true.
          _helpLnkCmd = new Framework.RelayCommand(() => Framework.FrameworkApplication.ShowHelpTopic("120004148"), () => true);
        }
        return _helpLnkCmd;
      }
    }

    public bool EnableOK
    {
      // OK is never disabled.
      get { return true; }
    }

    public async void OnOK()
    {
      await CommitAsync();
      // Set only after CommitAsync completes.
      DialogResult = true;
    }

    public void OnCancel()
    {
      DialogResult = false;
    }

    public bool? DialogResult
    {
      get
      {
        // Null until OnOK or OnCancel assigns it.
        return _dialogResult;
      }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }
  }
}
