/*
 * Connects query-layer generation to the enterprise AI assistant: it builds the chat request from
 * the user's table selection and checks the SQL that comes back. CreateDataContextControl makes
 * the context control and its view model. GetChatRequestContext and OnResponseReceived both read
 * that view model, so the control has to be created before either is called. GetChatRequestContext
 * reads the schema from the view model and rejects tables whose geometry storage or spatial
 * references differ. OnResponseReceived validates the generated SQL against the source connection
 * on the queued task thread, then sets a validation message and the follow-up command ids on the
 * conversation item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.SqlGeneration;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Assistant.QueryLayer;
// Table inside ArcGIS.Desktop.Internal.Mapping names the namespace of the table views; the schema's tables are the SQL generation ones.
using SqlTable = ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration.Table;
using FieldGeometryDef = ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.GeometryDef;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal class QueryLayerSkill : IAIEnterpriseSkill
  {
    /// <summary>
    /// Set each time a context control is created, so the request and response handlers always work
    /// with the most recently built control's selections.
    /// </summary>
    private QueryLayerContextControlViewModel _viewModel;
    /// <summary>
    /// Static, so every instance of the skill shares it, and it always points to the last control
    /// created.
    /// </summary>
    public static QueryLayerContextControl ActiveContextControl;
    /// <summary>
    /// Keys are matched ignoring case against the property set that validation returns.
    /// </summary>
    private const string IS_VALID_KEY = "ISVALID";
    private const string ERROR_DESCRIPTION_KEY = "ERROR_DESCRIPTION";
    char IAIEnterpriseSkill.DataContextChar => '\0';

    bool IAIEnterpriseSkill.CanCreateDataContextControl => true;

    bool IAIEnterpriseSkill.CanCreatePopupDataContextControl => true;

    FrameworkElement IAIEnterpriseSkill.CreateDataContextControl(AIEnterpriseRequestContext context)
    {
      QueryLayerContextControl dataContextControl = new QueryLayerContextControl();
      this._viewModel = new QueryLayerContextControlViewModel();
      ((FrameworkElement) dataContextControl).DataContext = (object) this._viewModel;
      QueryLayerSkill.ActiveContextControl = dataContextControl;
      return (FrameworkElement) dataContextControl;
    }

    FrameworkElement IAIEnterpriseSkill.CreatePopupDataContextControl(AIEnterpriseRequestContext context)
    {
      return (FrameworkElement) null;
    }

    async Task<AIEnterpriseRequestContext> IAIEnterpriseSkill.GetChatRequestContext(string request)
    {
      // Stays null when no context control exists yet, so the caller then gets no context at all
      // rather than one carrying an error message.
      AIEnterpriseRequestContext context = (AIEnterpriseRequestContext) null;
      if (this._viewModel != null)
      {
        // Clears any error left over from an earlier request before this one is checked.
        this._viewModel.ErrorMessage = string.Empty;
        context = new AIEnterpriseRequestContext();
        if (this._viewModel.SelectedDatabase == null)
        {
          context.ErrorMessage = QueryTableRes.DatabaseNotSelected;
        }
        else
        {
          // The casts on the next line assume GetSchema yields a SqlGenerationRequest whose schema
          // information is an ArcgisRelationalSchema.
          context.Context = (RequestContext) await this._viewModel.GetSchema();
          List <SqlTable> tables = ((ArcgisRelationalSchema) ((SqlGenerationRequest) context.Context).SchemaInformation).Tables.ToList<SqlTable>();
          // HasDifferentSrids throws when one table has more than one spatial column, and that
          // exception's message becomes the context's error.
          try
          {
            if (QueryLayerSkill.HasDifferentSpatialTypes(tables))
            {
              context.ErrorMessage = QueryTableRes.SelectedTablesSpatialStorageTypesAreDifferent;
              // A storage-type mismatch returns early and skips the SRID check, while an SRID
              // mismatch only sets the message; either way the schema context is still returned.
              return context;
            }
            if (QueryLayerSkill.HasDifferentSrids(tables))
              context.ErrorMessage = QueryTableRes.SelectedTablesSpatialReferencesAreDifferent;
          }
          catch (Exception ex)
          {
            context.ErrorMessage = ex.Message;
          }
        }
      }
      return context;
    }

    async Task<AIResponseOverride> IAIEnterpriseSkill.OnResponseReceived(
      AIEnterpriseConversationItem enterpriseItem,
      CancelableProgressorSource progressorSource)
    {
      // Any response that is not SQL generation gets no override.
      if (enterpriseItem == null)
        return (AIResponseOverride) null;
      AIEnterpriseConversationItem item = enterpriseItem;
      if (!(item.ResponseContext is SqlGenerationResponse responseContext))
        return (AIResponseOverride) null;
      this._viewModel.ErrorMessage = string.Empty;
      long retryCount = 1;
      ((ProgressorSourceBase) progressorSource).Message = QueryTableRes.ValidatingSQL;
      // Carriage returns are dropped and line feeds become spaces, so "SELECT *\r\nFROM t" becomes
      // "SELECT * FROM t" before naming and validation.
      string sql = responseContext.Sql.Trim().Replace("\r", "").Replace("\n", " ");
      IQueryTableService svc = MappingModule.Current.QueryTableService;
      string validationErrorMessage = string.Empty;
      string dbmsError = string.Empty;
      bool valid = false;
      bool isCanceled = false;
      string queryName = await DataSourcesUtil.QueryLayerGenerateNameFromQuery(this._viewModel.SourceConnectionXml, sql);
      // Every exception inside the validation call is turned into validationErrorMessage and a
      // null property set, so nothing is thrown back to the assistant.
      INativePropertySet propertySet = await QueuedTask.Run<INativePropertySet>((Func<INativePropertySet>) (() =>
      {
        try
        {
          return svc.ValidateQueryAndGetPropertiesForQueryTableFromConnection(this._viewModel.SourceConnectionXml, queryName, sql, string.Empty, true, false);
        }
        catch (COMException ex)
        {
          validationErrorMessage = $"{QueryTableRes.InvalidQuery}\n{ex.HResult}: {ex.Message}";
        }
        catch (ArgumentException)
        {
          validationErrorMessage = QueryTableRes.InvalidWorkspace ?? "";
        }
        catch (Exception ex)
        {
          validationErrorMessage = $"{QueryTableRes.UnknownError}\n{ex.HResult}: {ex.Message}";
        }
        return (INativePropertySet) null;
      }), progressorSource.Progressor, TaskCreationOptions.None);
      // On cancel, any property set that came back is discarded, so the result counts as not
      // validated.
      if (progressorSource.CancellationTokenSource != null && progressorSource.CancellationTokenSource.IsCancellationRequested)
      {
        propertySet = (INativePropertySet) null;
        validationErrorMessage = QueryTableRes.ValidationCanceled ?? "";
        isCanceled = true;
      }
      if (propertySet != null)
      {
        // Only the ISVALID and ERROR_DESCRIPTION entries are read. If ISVALID is missing, valid
        // stays false.
        int propertyCount = propertySet.Count();
        for (int index = 0; index < propertyCount; ++index)
        {
          string key;
          object property;
          propertySet.GetKeyValue(index, out key, out property);
          if (string.Compare(key, QueryLayerSkill.IS_VALID_KEY, StringComparison.OrdinalIgnoreCase) == 0)
            valid = (bool) property;
          else if (string.Compare(key, QueryLayerSkill.ERROR_DESCRIPTION_KEY, StringComparison.OrdinalIgnoreCase) == 0)
            dbmsError = property as string;
        }
      }
      else
      {
        // A null property set means validation never ran to the end, so the UnableToValidateSql
        // text is put in front of whatever caught error there is.
        string fullMessage;
        if (!string.IsNullOrEmpty(validationErrorMessage))
          fullMessage = QueryTableRes.UnableToValidateSql + "\n" + validationErrorMessage;
        else
          fullMessage = QueryTableRes.UnableToValidateSql ?? "";
        validationErrorMessage = fullMessage;
      }
      // Reached with an empty message only after a successful validation call. A query the
      // database rejected takes its DBMS error text, or the generic InvalidQuery text when there
      // is none. An empty message afterwards means the query is valid.
      if (string.IsNullOrEmpty(validationErrorMessage))
        validationErrorMessage = valid ? string.Empty : (!string.IsNullOrEmpty(dbmsError) ? dbmsError : QueryTableRes.InvalidQuery);
      List<string> commandIds = new List<string>();
      // A valid query gets the two add-to-map commands and edit, while an invalid one gets edit
      // only.
      if (string.IsNullOrEmpty(validationErrorMessage))
      {
        item.ValidationMessage = QueryTableRes.ValidQuery;
        commandIds.Add("esri_aiassistant_addQueryToCurrentMapButton");
        commandIds.Add("esri_aiassistant_addQueryToNewMapButton");
        commandIds.Add("esri_aiassistant_editQueryButton");
      }
      else
      {
        if (retryCount == 0L)
          ++retryCount;
        else
        {
          // With no tables selected and a DBMS error E, the message is TablesNotSelected,
          // InvalidQuery and then E, each on its own line.
          string tablesPrefix = this._viewModel.SelectedTables.Count == 0 ? QueryTableRes.TablesNotSelected + "\n" : string.Empty;
          // The InvalidQuery prefix is left out for a cancel, because the query was never judged,
          // and when the message already holds that text.
          string invalidPrefix = isCanceled || validationErrorMessage.Contains(QueryTableRes.InvalidQuery) ? string.Empty : QueryTableRes.InvalidQuery + "\n";
          item.ValidationMessage = tablesPrefix + invalidPrefix + validationErrorMessage;
          retryCount = 0L;
        }
        commandIds.Add("esri_aiassistant_editQueryButton");
      }
      return new AIResponseOverride()
      {
        Commands = commandIds,
        ConversationItem = item
      };
    }

    /// <summary>
    /// Tables with no storage value are ignored: storages A, none, A give one distinct value and so
    /// false, while A and B give true. An empty list gives false.
    /// </summary>
    private static bool HasDifferentSpatialTypes(List<SqlTable> tables)
    {
      return tables.Count > 0 && tables.Select<SqlTable, mitaDorStorage?>((Func<SqlTable, mitaDorStorage?>) (t => t.GeometryStorage)).ToList<mitaDorStorage?>().Where<mitaDorStorage?>((Func<mitaDorStorage?, bool>) (gs => gs.HasValue)).Distinct<mitaDorStorage?>().Count<mitaDorStorage?>() > 1;
    }

    /// <summary>
    /// Collects at most one spatial reference per table and reports whether the collected ones
    /// disagree.
    /// </summary>
    private static bool HasDifferentSrids(List<SqlTable> tables)
    {
      List<Field[]> tableFields = tables.Select<SqlTable, Field[]>((Func<SqlTable, Field[]>) (t => t.Fields)).ToList<Field[]>();
      List<int?> srids = new List<int?>();
      foreach (IEnumerable<Field> source in tableFields)
      {
        List<int?> tableSrids = source.ToList<Field>().Select<Field, int?>((Func<Field, int?>) (g =>
        {
          // A field without a GeometryDef yields null, which the filter below removes along with
          // negative WKIDs, keeping only non-null values of zero or more.
          FieldGeometryDef geometryDef = g.GeometryDef;
          return geometryDef != null ? geometryDef.SpatialReference.Wkid : new int?();
        })).Where<int?>((Func<int?, bool>) (wkid =>
        {
          int? nullable = wkid;
          return nullable.GetValueOrDefault() > -1 & nullable.HasValue;
        })).ToList<int?>();
        // A table with no geometry field is skipped, one with a single geometry field adds its
        // WKID, and one with more throws.
        switch (tableSrids.Count<int?>())
        {
          case 1:
            srids.Add(tableSrids.First<int?>());
            continue;
          case 0:
            continue;
          default:
            throw new Exception(QueryTableRes.SelectedTableArcgisRelationalSchemaHasMoreThanOneSpatialColumn);
        }
      }
      // For example, WKIDs 4326, 4326 and 3857 give two distinct values, so the result is true.
      return srids.Distinct<int?>().Count<int?>() > 1;
    }
  }
}
