/*
 * Base property page for catalog project items. When a property sheet activates it, it finds the
 * ProjectItemManager in the page data, classifies the single selected item by prefixes and
 * suffixes of its type ID, and loads that item's connection properties. From those properties it
 * decides whether properties may be shown and records the database platform, workspace path, data
 * connection and whether the connecting user owns the data. Failures go through PushErrorMessage,
 * which fills ErrorMessage, enables the page and switches between the view and the error displays.
 * Uninitialize remembers the selected page and drops the manager, so each activation looks up the
 * manager again.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
	public class ProjectItemPropertyPage : ArcGIS.Desktop.Framework.Contracts.Page
  {
    #region Private fields

    /// <summary>
    /// Protected so derived pages can read it directly; null until InitializeAsync finds a manager
    /// or a derived page sets one.
    /// </summary>
    protected ProjectItemManager _projectItemManager;

    private string _dataConnectionXml;
    private CIMDataConnection _dataConnection;
    /// <summary>
    /// Stays at esriDBMS_Unknown (0) unless the connection properties carry DATABASE_PLATFORM.
    /// </summary>
    private esriConnectionDBMS _databasePlatform;

    private string _workspacePath;

    /// <summary>
    /// Type flags set in InitializeAsync from the item's type ID; several can be true for one ID,
    /// and all are left unchanged when the type ID is null or empty.
    /// </summary>
    private bool _isFileGDB;
    private bool _isSQLite;
    private bool _isSDE;
    private bool _isShapefile;
    private bool _isMobileGDB;
    private bool _isExcel;
    private bool _isBIM;
    private bool _isCAD;
    private bool _isOLEDB;
    private bool _isBIMCloud;
    private bool _isService;
    private bool _isNoSQLDB;
    private bool _isParquet;
    /// <summary>
    /// Cleared in InitializeAsync when the connection's database owner or user is missing or the
    /// two differ.
    /// </summary>
    private bool _isDataOwned = true;
    /// <summary>
    /// Starts true and is turned off only by the privilege and OTHER_ERROR checks, which run only
    /// for types outside the file-based and service list.
    /// </summary>
    private bool _canShowProperties = true;

    /// <summary>
    /// Platform codes read from the DATABASE_PLATFORM connection property; 6 has no member, so a
    /// value of 6 or above 14 survives the enum cast as a bare number.
    /// </summary>
    public enum esriConnectionDBMS
    {
      esriDBMS_Unknown = 0,
      esriDBMS_Oracle = 1,
      esriDBMS_Informix = 2,
      esriDBMS_SQLServer = 3,
      esriDBMS_DB2 = 4,
      esriDBMS_PostgreSQL = 5,
      esriDBMS_Teradata = 7,
      esriDBMS_SQLite = 8,
      esriDBMS_Hana = 9,
      esriDBMS_Altibase = 10,
      esriDBMS_Dameng = 11,
      esriDBMS_BigQuery = 12,
      esriDBMS_Redshift = 13,
      esriDBMS_Snowflake = 14
    }

    private string _errorMessage;
    private bool _showErrorMessage;
    /// <summary>
    /// PushErrorMessage turns the view off and this message on for view errors; non-view errors use
    /// ShowErrorMessage instead and leave the view shown.
    /// </summary>
    private bool _showViewErrorMessage = false;
    private bool _showView = true;
    private bool _showAttributeIndexProperties = true;

    #endregion

    #region Constructors

    public ProjectItemPropertyPage()
    {
      // reset the base class member or else this will bind to any other data context that might have been set
      this.ProjectItemManager = null;

      // start disabled
      this.IsEnabled = false;
    }
    #endregion

    #region Properties
    public ProjectItemManager ProjectItemManager
    {
      get { return _projectItemManager; }
      protected set { _projectItemManager = value; }
    }

    public ArcGIS.Desktop.Core.Item ProjectItem
    {
      get
      {
        // Only a selection of exactly one item yields an item; zero or several selected items give
        // null.
        return this.IsSingleProjectItem ? _projectItemManager.ProjectItems[0] : null;
      }
    }

    public bool IsSingleProjectItem
    {
      get
      {
        // Both selection checks treat a missing manager as no selection.
        if (_projectItemManager == null)
          return false;
        return (_projectItemManager.ProjectItems.Count == 1);
      }
    }

    public bool IsProjectItemSelected
    {
      get
      {
        if (_projectItemManager == null)
          return false;
        return (_projectItemManager.ProjectItems.Count > 0);
      }
    }

    public CIMDataConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }
    }

    public string DataConnectionXml
    {
      get
      {
        return _dataConnectionXml;
      }
    }

    public esriConnectionDBMS DatabasePlatform
    {
      get
      {
        return _databasePlatform;
      }
    }

    public string WorkspacePath
    {
      get
      {
        return _workspacePath;
      }
    }

    public bool IsFileGBD
    {
      get
      {
        return _isFileGDB;
      }
    }

    public bool IsSQLite
    {
      get
      {
        return _isSQLite;
      }
    }

    public bool IsSDE
    {
      get
      {
        return _isSDE;
      }
    }

    public bool IsShapefile
    {
      get
      {
        return _isShapefile;
      }
    }

    public bool IsMobileGDB
    {
      get
      {
        return _isMobileGDB;
      }
    }

    public bool IsExcel
    {
      get
      {
        return _isExcel;
      }
    }

    public bool IsOLEDB
    {
      get
      {
        return _isOLEDB;
      }
    }

    public bool IsNoSQLDB
    {
      get
      {
        return _isNoSQLDB;
      }
    }

    public bool IsParquet
    {
      get
      {
        return _isParquet;
      }
    }

    public bool IsService
    {
      get
      {
        return _isService;
      }
    }

    /// <summary>
    /// True for file-based, service and listed dataset types; for other types it follows
    /// USER_HAS_SELECT_PRIVILEGE and is cleared by OTHER_ERROR.
    /// </summary>
    public bool CanShowProperties => _canShowProperties;

    public string ErrorMessage
    {
      get { return _errorMessage; }
      set { SetProperty(ref _errorMessage, value, () => ErrorMessage); }
    }

    public bool ShowView
    {
      get { return _showView; }
      set { SetProperty(ref _showView, value, () => ShowView); }
    }

    public bool ShowErrorMessage
    {
      get { return _showErrorMessage; }
      set
      { SetProperty(ref _showErrorMessage, value, () => ShowErrorMessage); }
    }

    public bool ShowViewErrorMessage
    {
      get { return _showViewErrorMessage; }
      set
      { SetProperty(ref _showViewErrorMessage, value, () => ShowViewErrorMessage); }
    }

    public bool ShowAttributeIndexProperties
    {
      get { return _showAttributeIndexProperties; }
      set
      { SetProperty(ref _showAttributeIndexProperties, value, () => ShowAttributeIndexProperties); }
    }

    #endregion

    #region Base class overrides

    /// <summary>
    /// Called by the FW when a PropertySheet is activated
    /// </summary>
    /// <returns></returns>
    protected override async Task InitializeAsync()
    {
      // binding context already set by running code
      if (this.ProjectItemManager == null)
      {
        // get the first object of type ProjectItemManager
        for (int i = 0; i < this.Data.Length; i++)
        {
          // Only the first match is used; if there is none, InitializeAsync does nothing further.
          if (this.Data[i] is ProjectItemManager)
          {
            this.ProjectItemManager = (ProjectItemManager)this.Data[i];
            break;
          }
        }
      }

      if (this.ProjectItemManager != null)
      {
        this.ProjectItemManager.InitializeAsync();
        // When several items are selected, no type flags or connection data are read, and the page
        // stays in its starting state.
        if (!this.IsSingleProjectItem)
          return;
        string typeID = this.ProjectItem.ItemInfoValue.typeID;
        if (!string.IsNullOrEmpty(typeID))
        {
          // Each flag matches a prefix or a suffix. For example, "egdb_table" sets only _isSDE,
          // which sends the item through the privilege and ownership checks below, while
          // "fgdb_table" sets _isFileGDB and skips those checks.
          _isFileGDB = typeID.StartsWith("fgdb_") || typeID.EndsWith("_fgdb");
          _isSQLite = typeID.StartsWith("sqlite_") || typeID.EndsWith("_sqlite");
          _isSDE = typeID.StartsWith("egdb_") || typeID.EndsWith("_egdb");
          _isShapefile = typeID.StartsWith("shapefile_") || typeID.EndsWith("_shapefile") || typeID.Equals("table_dbase");
          _isMobileGDB = typeID.StartsWith("mgdb_") || typeID.EndsWith("_mgdb") || typeID.Equals("network_general");
          _isExcel = typeID.StartsWith("excel_") || typeID.EndsWith("_excel");
          _isOLEDB = typeID.StartsWith("oledb_") || typeID.EndsWith("_oledb");
          _isNoSQLDB = typeID.StartsWith("dbconn_") || typeID.EndsWith("_dbconn");
          _isParquet = typeID.StartsWith("parquet_") || typeID.EndsWith("_parquet");
          _isBIM = typeID.StartsWith("bimfile_");
          _isCAD = typeID.StartsWith("cad_dataset") || typeID.StartsWith("cad_fc");
          _isBIMCloud = typeID.StartsWith("bimCloud_");
          _isService = typeID.StartsWith("portal");
        }

        // bimcloud - will be handled differently...
        if (_isBIMCloud)
          return;

        // A null result means the database could not be reached; initialization ends there with a
        // view error.
        INativePropertySet connectionProperties = (await ItemInfoHelper.GetConnectionPropertiesFromItemInfoAsync(this.ProjectItem.ItemInfoValue));

        if (connectionProperties == null)
        {
          PushErrorMessage(Properties.Resources.Error_CannotConnectToDatabase);
          return;
        }

        // File-based, BIM, CAD, NoSQL, OLE DB, Parquet and service items skip the privilege,
        // platform and ownership checks.
        if (this.IsFileGBD || this.IsSQLite || this.IsShapefile ||
          _isMobileGDB || _isExcel || _isNoSQLDB || _isOLEDB || _isBIM || _isCAD || _isBIMCloud || _isService || _isParquet)
        {
          _canShowProperties = true;
        }
        else
        {
          // These dataset types are shown without reading the privilege property. For any other
          // type, USER_HAS_SELECT_PRIVILEGE decides, and when that property is absent
          // _canShowProperties keeps its current value.
          if (typeID == "egdb_network" || typeID == "network_general" || typeID == "shapefile_network" || typeID == "file_lasd" || typeID == "tin_dataset" || typeID == "egdb_utility_network" || typeID == "egdb_parcel_dataset" || typeID == "egdb_trace_network" || typeID == "raster_nitf_table" || typeID == "raster_nitf_feature_layer" || typeID == "file_spk")
          {
            _canShowProperties = true;
          }
          else if (connectionProperties.ContainsKey("USER_HAS_SELECT_PRIVILEGE"))
            _canShowProperties = Convert.ToBoolean(connectionProperties.GetValue("USER_HAS_SELECT_PRIVILEGE"));

          // disable ourselves if the user can't show properties
          if (!CanShowProperties)
          {
            PushErrorMessage(Properties.Resources.Error_InsufficientPrivilege);
            return;
          }

          // OTHER_ERROR here both hides properties and stops initialization before the platform or
          // ownership is read.
          if (connectionProperties.ContainsKey("OTHER_ERROR"))
          {
            _canShowProperties = false;
            PushErrorMessage(connectionProperties.GetValue("OTHER_ERROR") as string);
            return;
          }

          string dbOwner = string.Empty;
          string userName = string.Empty;
          if (connectionProperties.ContainsKey("DATABASE_PLATFORM"))
          {
            // The value is converted to a 16-bit integer before the enum cast, so a value that
            // does not fit in Int16 throws an OverflowException.
            _databasePlatform = (esriConnectionDBMS)Convert.ToInt16(connectionProperties.GetValue("DATABASE_PLATFORM"));
          }

          if (connectionProperties.ContainsKey("DATABASE_OWNER"))
          {
            dbOwner = connectionProperties.GetValue("DATABASE_OWNER") as string;
          }

          if (connectionProperties.ContainsKey("USER"))
          {
            userName = connectionProperties.GetValue("USER") as string;
          }

          // Data counts as owned only when both names are present and equal, ignoring case under
          // the current culture. For example, owner "GIS" with user "gis" keeps _isDataOwned true,
          // while an empty owner clears it.
          if (string.IsNullOrEmpty(dbOwner) || string.IsNullOrEmpty(userName) || (!dbOwner.Equals(userName, StringComparison.CurrentCultureIgnoreCase) && !_isService))
          {
            _isDataOwned = false;
          }
        }

        // The workspace path and data connection XML are read for every item type that reaches
        // this point.
        if (connectionProperties.ContainsKey("WORKSPACE_PATH"))
        {
          _workspacePath = connectionProperties.GetValue("WORKSPACE_PATH") as string;
        }

        if (connectionProperties.ContainsKey("DATA_CONNECTION_XML"))
        {
          _dataConnectionXml = connectionProperties.GetValue("DATA_CONNECTION_XML") as string;
        }

        // A missing or empty XML leaves DataConnection null.
        if (!string.IsNullOrEmpty(_dataConnectionXml))
        {
          _dataConnection = await Util.DeserializeCIMObjectAsync<CIMDataConnection>(_dataConnectionXml);
        }
        else
        {
          _dataConnection = null;
        }

        // For file-based and service types, OTHER_ERROR is reported only when no data connection
        // could be built; for the other types it was already handled above.
        if (_dataConnection == null && connectionProperties.ContainsKey("OTHER_ERROR"))
        {
          PushErrorMessage(connectionProperties.GetValue("OTHER_ERROR") as string);
          return;
        }
      }
    }

    /// <summary>
    /// Called by the FW when the PropertySheet closes
    /// </summary>
    protected override void Uninitialize()
    {
      base.Uninitialize();

      //  track so that it returns the same view when Properties is reselected
      if (_projectItemManager != null && this.IsSelected)
      {
        _projectItemManager.LastSelectedPageId = this.ID;
      }
      // Dropping the manager makes the next InitializeAsync search the page data again.
      this.ProjectItemManager = null;
    }
    #endregion

    #region Helper methods

    /// <summary>
    /// View errors hide the view and show the view error message. Other errors keep the view and
    /// show ErrorMessage beside it, with attribute index properties shown only when requested. In
    /// both cases the page is enabled so that the message is visible.
    /// </summary>
    protected void PushErrorMessage(string errorMessage, bool isViewError = true, bool showAttributeIndexProperties = false)
    {
      ErrorMessage = errorMessage;
      this.IsEnabled = true;
      if (isViewError)
      {
        ShowView = false;
        ShowViewErrorMessage = true;
      }
      else
      {
        ShowErrorMessage = true;
        ShowAttributeIndexProperties = showAttributeIndexProperties;        
      }
    }
    #endregion
  }
}
