using System;
using System.Windows;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Framework;

using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseConnection
{
  /// <summary>
  /// The view model of a database connection's property sheet (the server connection manager hands
  /// it to the sheet's pages with the connection's path) and the base of the authorization file
  /// dialog: OK, apply and the authorization file chosen by browsing.
  /// </summary>
  internal class DatabaseConnectionViewModel : ViewModelBase
  {
    private bool _okEnabled;
    private string _licenseFileName = string.Empty;
    private readonly Action<bool> _callback;

    public DatabaseConnectionViewModel()
    {
    }

    public DatabaseConnectionViewModel(ServerConnectionManager serverConnectionManager, string connectionPath, Action<bool> callback)
    {
      ServerConnectionManager = serverConnectionManager;
      ConnectionPath = connectionPath;
      _callback = callback;
    }

    /// <summary>The manager that opened the sheet.</summary>
    public ServerConnectionManager ServerConnectionManager { get; }

    /// <summary>The path of the connection file whose properties the sheet shows.</summary>
    public string ConnectionPath { get; }

    public virtual bool OKEnabled
    {
      get { return _okEnabled; }
      set { SetProperty(ref _okEnabled, value, () => OKEnabled); }
    }

    /// <summary>Changes can be applied while OK is enabled.</summary>
    public virtual bool CanApply
    {
      get { return OKEnabled; }
    }

    /// <summary>The authorization file last chosen by browsing.</summary>
    public string LicenseFileName
    {
      get { return _licenseFileName; }
      set { SetProperty(ref _licenseFileName, value, () => LicenseFileName); }
    }

    /// <summary>Tells the caller that opened the sheet that it was accepted.</summary>
    internal virtual void OnOKInternal()
    {
      _callback?.Invoke(true);
    }

    /// <summary>Lets the user choose an authorization file; a cancelled dialog keeps the file chosen before.</summary>
    protected void BrowseLicenseFile()
    {
      var fileDialog = new OpenFileDialog
      {
        Title = DatabaseConnectionViewRes.DatabasePropertiesSelectAuthorizationFileTitle,
        Filter = "Authorization Files|*.ecp;*.txt|All Files|*.*"
      };
      if (DialogManager.ShowFileDialog(fileDialog, Application.Current?.MainWindow) == true && fileDialog.FileName.Length > 0)
        LicenseFileName = fileDialog.FileName;
    }
  }
}
