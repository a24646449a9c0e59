using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>
  /// Workspace specific properties and functionality
  /// </summary>
  internal interface IWorkspaceViewModel
  {
    /// <summary>
    /// Required so Design View can work with a GP TableView result.
    /// </summary>
    /// <returns>The path to a Personal Geodatabase (only types currently supported)</returns>
    Task<string> GetGPWorkspacePath();

    /// <summary>
    /// An asynchronous (true await-able) method that initializes ConnectedUser property
    /// </summary>
    Task<bool> InitializeConnectedUser();

    /// <summary>
    /// The name of the logged in user if the Workspace is an Enterprise Geodatabase
    /// </summary>
    string ConnectedUser { get; set; }
    /// <summary>
    /// Whether the ConnectedUser is the administrator of the connected Enterprise Geodatabase
    /// </summary>
    bool ConnectedUserIsAdmin { get; set; }

    /// <summary>
    /// Whether the ConnectedUser can manage versions of the connected Enterprise Geodatabase
    /// </summary>
    bool ConnectedUserCanManageVersions { get; set; }


    
    /// <summary>
    /// An asynchronous (true await-able) method that initializesConnectionDBMS property
    /// </summary>
    Task<bool> InitializeConnectionDBMS();

    /// <summary>
    /// The type of DBMS (e.g. SQL Server, PostgreSQL, Oracle, etc.) if the Workspace is an Enterprise Geodatabase
    /// </summary>
    string ConnectionDBMS { get; set; }


    /// <summary>
    /// The path to the current Workspace e.g. c:\data\dev.gdb
    /// </summary>
    string WorkspaceKey { get; }

    /// <summary>
    /// The name of the current Workspace e.g. dev.gdb
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Required to save the editable Domains and Definition Queries
    /// </summary>
    CIMWorkspaceConnection WorkspaceConnection { get; }

    /// <summary>
    /// Whether the Esri Standard Geodatabase License is available. This affects which Workspace
    /// connections can be opened successfully (e.g. an Enterprise Geodatabase often requires this license)
    /// </summary>
    bool HasStandardLicense { get; }

    /// <summary>
    /// Whether the Workspace is a File Geodatabase
    /// </summary>
    bool IsFileGDB { get; }

    /// <summary>
    /// Whether the Workspace is a FeatureService
    /// </summary>
    bool IsFeatureService { get; }

    /// <summary>
    /// Fires when DesignView has successfully saved edits.
    /// </summary>
    event DesignViewSavedEditsEventHandler DesignViewSavedEdits;

    /// <summary>
    /// Returns true if closing the Workspace or its DesignView is allowed. Returns false if not allowed and also sets saveChanges appropriately.
    /// </summary>
    bool OKToClose(bool hasEdits, bool hasErrors, string panePrefix, string paneName, ref MessageBoxResult saveChanges);

    /// <summary>
    /// Returns true if the DesignView should be closed. This method is only called
    /// when the current project is closing. This serves as an override of the return
    /// value from OKToClose. If the underlying database is not active and the view has edits
    /// we cannot open the database. Therefore, the view must close.
    /// </summary>
    bool CheckIfMustClose();
  }
}
