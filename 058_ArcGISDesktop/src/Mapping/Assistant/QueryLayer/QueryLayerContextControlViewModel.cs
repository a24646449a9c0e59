/*
 * Backs a picker in which the user chooses a geodatabase connection from the current project and
 * the tables whose schema an AI query request should describe. RefreshAvailableDatabases fills the
 * database list. Setting SelectedDatabase raises a property change that this view model handles
 * itself: it resolves the connection XML, rejects the listed DBMS platforms and loads table names
 * on the queued task thread. Commands add or remove selected tables or clear the database.
 * GetSchema then asks the query table service for a JSON relational schema of the chosen tables
 * over the stored connection XML and wraps it in a SQL generation request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping.Assistant.QueryLayer;
using QueryGenerationTypes = ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;
using DesignViewUtil = ArcGIS.Desktop.Internal.Mapping.DesignViewUtil;

namespace ArcGIS.Desktop.Mapping.Assistant.QueryLayer
{
  internal class QueryLayerContextControlViewModel : ViewModelBase
  {

    private GDBProjectItem _selectedDatabase = null;
    private ObservableCollection<GDBProjectItem> _availableDatabases = new ObservableCollection<GDBProjectItem>();
    private ObservableCollection<string> _availableTables = new ObservableCollection<string>();
    private ObservableCollection<string> _selectedTables = new ObservableCollection<string>();

    /// <summary>
    /// Written by the SelectedDatabase handler and read by GetSQLInfo, so a schema request depends
    /// on that handler having finished.
    /// </summary>
    private string _sourceConnectionXml = string.Empty;

    private string _hintTextDatabase = QueryTableRes.HintTextChooseDatabase;
    private string _hintTextTables = QueryTableRes.HintTextChooseTables;

    private string _errorMessage = string.Empty;
    private readonly RelayCommand _addSelectedTableCmd;
    private readonly RelayCommand _removeSelectedTableCmd;
    private readonly RelayCommand _removeSelectedDatabaseCmd;
    /// <summary>
    /// Only project items with one of these two type IDs are offered as databases.
    /// </summary>
    private const string _typeIdDb_egdb = "database_egdb";
    private const string _typeIdDb_dbconn = "database_dbconn";
    /// <summary>
    /// The detected DBMS platform is logged under this event ID.
    /// </summary>
    private const string _eueiEventIdSelectedDbPlatform = "ESRI_QLSA_SELECTED_DB_PLATFORM";

    public bool _isLoading;

    public QueryLayerContextControlViewModel()
    {
      // Each command's CanExecute reads the matching Can property declared below.
      this._addSelectedTableCmd = new RelayCommand(x => this.AddSelectedTable(x), () => this.CanAddSelectedTable, true, true);
      this._removeSelectedDatabaseCmd = new RelayCommand(() => this.RemoveSelectedDatabase(), () => this.CanRemoveSelectedDatabase, true, true);
      this._removeSelectedTableCmd = new RelayCommand(x => this.RemoveSelectedTable(x), () => this.CanRemoveSelectedTable, true, true);
      // Subscribing to its own PropertyChanged is what makes selecting a database start the
      // connection and table load.
      this.PropertyChanged += QueryLayerContextControlVM_PropertyChangedAsync;
    }

    ~QueryLayerContextControlViewModel()
    {
      this._addSelectedTableCmd.Disconnect();
      this._removeSelectedDatabaseCmd.Disconnect();
      this._removeSelectedTableCmd.Disconnect();
    }

    /// <summary>
    /// Tables are stored by their ToString text, so an item already present is not added twice, and
    /// a null item throws.
    /// </summary>
    private void AddSelectedTable(object item)
    {
      var newItem = item.ToString();
      if (!this.SelectedTables.Contains(newItem))
      {
        this.SelectedTables.Add(item.ToString());
      }
    }

    /// <summary>
    /// Removes the first matching entry and ignores a name that is not present.
    /// </summary>
    private void RemoveSelectedTable(object item)
    {
      this.SelectedTables.Remove(item.ToString());
    }

    /// <summary>
    /// Setting SelectedDatabase to null first runs the property-changed handler, which empties
    /// AvailableTables. The remaining lines then clear the connection, the chosen tables and the
    /// error.
    /// </summary>
    private void RemoveSelectedDatabase()
    {
      this.SelectedDatabase = null;
      this.SourceConnectionXml = String.Empty;
      this.SelectedTables.Clear();
      this.ErrorMessage = String.Empty;
    }

    internal void RefreshAvailableDatabases()
    {
      // Keeps GDB project items that have one of the two database type IDs and are not invalid,
      // ordered by name.
      var availDatabaseItems = from item in CoreModule.CurrentProject.Items
                               where item is GDBProjectItem 
                               && (item.TypeID.Equals(_typeIdDb_egdb) || item.TypeID.Equals(_typeIdDb_dbconn)) 
                               && item.IsInvalid.Equals(false)
                               orderby item.Name
                               select item;

      var availableDatabasesColl = new ObservableCollection<GDBProjectItem>();
      foreach (var availDatabaseItem in availDatabaseItems)
      {
        availableDatabasesColl.Add(availDatabaseItem as GDBProjectItem);
      }
      // Assigning a new collection replaces the list with one property change instead of one
      // notification per item.
      this.AvailableDatabases = availableDatabasesColl;
    }
    private async void QueryLayerContextControlVM_PropertyChangedAsync(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        // Only SelectedDatabase changes matter here, so every other notification, including those
        // this handler raises itself, passes through.
        if (sender is QueryLayerContextControlViewModel && e.PropertyName == "SelectedDatabase")
        {
          if (this.SelectedDatabase != null)
          {
            IsLoading = true;
            // When the item resolves to no workspace connection, the connection XML stays empty.
            var workspaceConnection = await DesignViewUtil.GetWorkspaceConnectionFromItemInfoAsync(SelectedDatabase.ItemInfoValue);
            // Writes the field directly, so this line raises no SourceConnectionXml change
            // notification.
            _sourceConnectionXml = workspaceConnection == null ? string.Empty : workspaceConnection.ToXml();
            await QueuedTask.Run(() =>
            {
              string[] tableNames = new string[0];
              var qtService = MappingModule.Current.QueryTableService;
              var diService = MappingModule.Current.DesignViewService;
              try
              {
                // The platform is queried and logged before the support check, so unsupported
                // platforms are still recorded.
                var dbmsPlatform = diService.QueryWorkspaceConnectionDBMS(_sourceConnectionXml);
                UserExperienceImprovementLog.Log(UserExperienceEventType.Discretionary, _eueiEventIdSelectedDbPlatform, dbmsPlatform);
                // Matches the returned platform text against enum member names by substring and
                // takes the first hit. When nothing matches, TryParse gets null and fails, which
                // leaves supported false.
                var dbmsPlatforms = Enum.GetNames(typeof(QueryGenerationTypes.esriConnectionDBMS)).ToList();
                var supported = false;
                if (Enum.TryParse(dbmsPlatforms.FirstOrDefault(s => s.Contains(dbmsPlatform)), out QueryGenerationTypes.esriConnectionDBMS dbmsPlatformEnum))
                {
                  // The listed platforms are rejected and any other parsed platform is accepted.
                  supported = dbmsPlatformEnum switch
                  {
                    QueryGenerationTypes.esriConnectionDBMS.esriDBMS_SQLServer => false,
                    QueryGenerationTypes.esriConnectionDBMS.esriDBMS_SQLIte => false,
                    QueryGenerationTypes.esriConnectionDBMS.esriDBMS_Postgre => false,
                    QueryGenerationTypes.esriConnectionDBMS.esriDBMS_InMemory => false,
                    QueryGenerationTypes.esriConnectionDBMS.esriDBMS_SAP_HANA => false,
                    QueryGenerationTypes.esriConnectionDBMS.esriDBMS_CP_DB2 => false,
                    QueryGenerationTypes.esriConnectionDBMS.esriDBMS_DataBrics => false,
                    QueryGenerationTypes.esriConnectionDBMS.esriDBMS_Kx_kdb => false,
                    _ => true,
                  };
                }
                if (!supported)
                {
                  this.ErrorMessage = QueryTableRes.DbmsPlatformNotSupported;
                  // Returning here still runs the finally block, so AvailableTables becomes empty.
                  return;
                }
                this.ErrorMessage = string.Empty;
                tableNames = qtService.GetTablesForQueryTableFromConnection(_sourceConnectionXml);
              }
              catch (COMException)
              {
                // A connection failure shows a generic message, while the ArgumentException case
                // below also appends the exception text.
                this.ErrorMessage = $"{AIAssistantRes.QueryLayerSkill_DatabaseConnectionFailed} {AIAssistantRes.QueryLayerSkill_DatabaseConnectionCheck}";
              }
              catch (ArgumentException e)
              {
                this.ErrorMessage = $"{AIAssistantRes.QueryLayerSkill_DatabaseConnectionFailed} {AIAssistantRes.QueryLayerSkill_DatabaseConnectionCheck}: [{e.Message}]";
              }
              finally
              {
                // Runs in every outcome, so the list holds table names only when they were read
                // and is empty otherwise.
                this.AvailableTables = new ObservableCollection<string>(tableNames);
              }
            });
          }
          else
          {
            this.AvailableTables = new ObservableCollection<string>();
          }
          // Reached after the queued task finishes or after the null branch; when an exception
          // escapes, the outer catch clears the flag instead.
          IsLoading = false;
        }
      }
      catch (Exception error)
      {
        var errorMessage = $"{QueryTableRes.UnknownError}: {error.HResult}: {error.Message}";
        this.ErrorMessage = errorMessage;
        IsLoading = false;
      }
    }

    /// <summary>
    /// Returns an empty string when no database is selected or the selection is not an
    /// IItemInternal, and GetSchema turns that into an error.
    /// </summary>
    internal async Task<string> GetSQLInfo()
    {
      string sql = string.Empty;
      try
      {
        var selectDatabase = this.SelectedDatabase as IItemInternal;
        if (selectDatabase != null) // ensure we have a selected database.
        {
          sql = await QueuedTask.Run(() =>
          {
            // Snapshots the selected table names before calling the service with the stored
            // connection XML.
            var tables = this.SelectedTables.ToArray();
            var sql = MappingModule.Current.QueryTableService.GetArcgisRelationalSchemaForAIAssistant(this._sourceConnectionXml, tables);
            return sql;
          });
        }
      }
      catch (Exception error)
      {
        // Two specific HResult values map to the connection-failed message, and any other error is
        // described by the design view service from its HResult. The caught exception is kept as
        // the inner exception.
        throw new ArgumentException(error.HResult is -2147196494 or -2147196519 ? $"{AIAssistantRes.QueryLayerSkill_DatabaseConnectionFailed} {AIAssistantRes.QueryLayerSkill_DatabaseConnectionCheck}"
            : $"{error.HResult}: {MappingModule.Current.DesignViewService.GetErrorMessage(error.HResult)}", error);
      }
      return sql;
    }

    public string SourceConnectionXml
    {
      get => _sourceConnectionXml;
      private set
      {
        // The equality check skips the notification when the value is unchanged.
        if (this._sourceConnectionXml != value)
        {
          base.SetProperty(ref this._sourceConnectionXml, value, () => this.SourceConnectionXml);
        }
      }
    }



    /// <summary>
    /// Empty when no database is selected, which is the condition ShowDatabases tests.
    /// </summary>
    public string SelectedDatabaseName
    {
      get 
      {
        var name = string.Empty;
        if (this.SelectedDatabase != null)
        {
          name = this.SelectedDatabase.Name;
        }
        return name;
      }
    }

    public GDBProjectItem SelectedDatabase
    {
      get => this._selectedDatabase;
      set
      {
        // Notifications, and with them the table reload, fire only when the selection actually
        // changes, so reselecting the same item does nothing.
        if (this._selectedDatabase != value)
        {
          base.SetProperty(ref this._selectedDatabase, value, () => this.SelectedDatabase);
          this.NotifyPropertyChanged("SelectedDatabaseName");
          this.NotifyPropertyChanged("SourceConnectionXml"); 
          this.NotifyPropertyChanged("ShowDatabases"); 
        }
      }
    }

    public bool ShowDatabases
    {
      get => string.IsNullOrEmpty(SelectedDatabaseName);
    }

    public string HintTextDatabase
    {
      get => this._hintTextDatabase;
      set => base.SetProperty(ref this._hintTextDatabase, value, () => this.HintTextDatabase);
    }

    public string HintTextTables
    {
      get => this._hintTextTables;
      set => base.SetProperty(ref this._hintTextTables, value, () => this.HintTextTables);
    }

    /// <summary>
    /// Notifies on every assignment, even of an unchanged value, and also refreshes IsError, which
    /// is derived from the message.
    /// </summary>
    public string ErrorMessage
    {
      get => this._errorMessage;
      set
      {
        this._errorMessage = value;
        this.NotifyPropertyChanged("ErrorMessage");
        this.NotifyPropertyChanged("IsError");
      }
    }

    public bool IsError => !string.IsNullOrEmpty(_errorMessage);

    public ObservableCollection<GDBProjectItem> AvailableDatabases
    {
      get { return this._availableDatabases; }
      set { base.SetProperty(ref _availableDatabases, value, () => this.AvailableDatabases); }
    }

    public ObservableCollection<string> AvailableTables
    {
      get { return this._availableTables; }
      set { base.SetProperty(ref _availableTables, value, () => this.AvailableTables); }
    }

    public ObservableCollection<string> SelectedTables
    {
      get { return this._selectedTables; }
      set { base.SetProperty(ref _selectedTables, value, () => this.SelectedTables); }
    }



    public ICommand AddSelectedTableCmd => this._addSelectedTableCmd;
    public ICommand RemoveSelectedDatabaseCmd => this._removeSelectedDatabaseCmd;
    public ICommand RemoveSelectedTableCmd => this._removeSelectedTableCmd;

    /// <summary>
    /// These gate the commands: clearing needs a selected database, adding needs at least one
    /// available table, and removing needs at least one selected table.
    /// </summary>
    public bool CanRemoveSelectedDatabase => _selectedDatabase != null;
    public bool CanAddSelectedTable => this._availableTables.Count > 0;
    public bool CanRemoveSelectedTable => this._selectedTables.Count > 0;

    /// <summary>
    /// Runs GetSQLInfo off the caller's thread. An empty result throws ArgumentException here, and
    /// a failed lookup arrives as the ArgumentException thrown by GetSQLInfo.
    /// </summary>
    public async Task<RequestContext> GetSchema()
    {
      string sql = await Task.Run(() => GetSQLInfo());
      if (string.IsNullOrEmpty(sql))
        throw new ArgumentException(QueryTableRes.EmptySchema);
      // The schema JSON is read with camelCase property names and enums written as strings, and
      // nulls are skipped when writing.
      var options = new JsonSerializerOptions
      {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Converters = { new JsonStringEnumConverter() }
      };
      var schema = JsonSerializer.Deserialize<ArcgisRelationalSchema>(sql, options);
      // The returned request carries only the deserialized schema.
      return new SqlGenerationRequest
      {
        SchemaInformation = schema
      };
    }

  
    /// <summary>
    /// Set true before the connection load and false once that load ends or fails.
    /// </summary>
    public bool IsLoading
    {
      get => this._isLoading;
      private set 
      { 
        this._isLoading = value;
        this.NotifyPropertyChanged("IsLoading");
      }
    }
  }
}
