/*
 * Chooses which custom attribute inspector, if any, replaces the default one for a map member. The
 * choice rests on checked-out extension licenses, application state and the member's schema or
 * geodatabase tables. GetCustomInspector is the entry point: it routes requests through one shared
 * in-flight task guarded by a lock, so callers asking for the same member and mode await a single
 * result. GetCustomInspectorImpl makes the choice itself, trying the passed inspector first, then
 * the aviation, maritime and esri_knowledgeGraph_Attributes inspectors in that order.
 * HideAllRelationships reuses the maritime detection on its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Attributes
{
  internal sealed class CustomInspectorManager
  {
    /// <summary>
    /// Guards the four fields below, which describe the one inspector request currently in flight;
    /// a request matches it when the task exists and the member, single flag and prompt flag are
    /// all equal.
    /// </summary>
    private static readonly object _lock = new object();
    private static MapMember _currentMapMember;
    private static bool _currentSupportsMultiples;
    private static Task<CustomInspector> _currentTask;
    private static bool _currentIsPromptInspector;

    /// <summary>
    /// Extension codes passed to the native license check; aviation counts as licensed when either
    /// of its two codes is checked out.
    /// </summary>
    const int MaritimeChartingExtensionCode = 50;
    const int AviationChartingExtensionCode = 53;
    const int AviationAirportsExtensionCode = 70;

    /// <summary>
    /// Names of the lookup tables and fields read by IsMaritimeMapMember; the table names are
    /// qualified with the first two parts parsed from the layer's table name before use.
    /// </summary>
    const string S100CodeMappingTable = "S100CodeMapping";
    const string GdbNameFieldName = "GDBNAME";
    const string S100TypeFieldName = "S100Type";

    const string S100FeatureTypeCode = "FeatureType";
    const string S100InformationTypeCode = "InformationType";

    const string S57FeatureClassesTable = "S57FeatureClasses";

    [DllImport("UIFrameworkUtil.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "IsExtensionLicenseCheckedOut")]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool IsExtensionLicenseCheckedOut(int extensionCode);

    private static bool IsAviationLicensed => IsExtensionLicenseCheckedOut(AviationChartingExtensionCode) || IsExtensionLicenseCheckedOut(AviationAirportsExtensionCode);

    private static bool IsMaritimeLicensed => IsExtensionLicenseCheckedOut(MaritimeChartingExtensionCode);

    private static bool HasAviationContext()
    {
      return true;
    }

    /// <summary>
    /// Loads only the schema into a fresh inspector with contingent values off, and reports true
    /// only when all three airport sign fields exist; no feature values are read.
    /// </summary>
    private static async Task<bool> IsAviationMapMember(MapMember mapMember)
    {
      var inspector = new Inspector(false) { WantsContingentValues = false };
      await inspector.LoadSchemaAsync(mapMember);
      var signTypeCode = inspector.FindInspectorAttribute("AIRPORTSIGNTYPECODE");
      var signMsgFront = inspector.FindInspectorAttribute("AIRPORTSIGNMSGFRONT");
      var signMsgBack = inspector.FindInspectorAttribute("AIRPORTSIGNMSGBACK");
      if (signTypeCode != null && signMsgFront != null && signMsgBack != null)
        return true;

      return false;
    }

    private static bool HasMaritimeContext()
    {
      return EditUtil.IsStateActive(@"esri_maritime_s101_data") || EditUtil.IsStateActive(@"esri_maritime_s57_data");
    }

    private static bool HasMaritimeContext(Map map)
    {
      //The state will only be active if you are starting with a maritime map.
      //So also check if the specified map is a maritime map
      return HasMaritimeContext() || EditUtil.IsMaritimeMap(map);
    }

    private static Table GetTable(MapMember mapMember)
    {
      return Inspector.GetTable(mapMember);
    }

    /// <summary>
    /// Returns false at once for a null member. Otherwise it runs on the queued task, and any
    /// exception inside goes to BlindCatchHandler, with the result left false unless a match was
    /// already found.
    /// </summary>
    private static Task<bool> IsMaritimeMapMember(MapMember mapMember)
    {
      if (mapMember == null)
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        var result = false;
        try
        {
          using (var t = GetTable(mapMember))
          {
            if (t == null)
              return false;

            using (var datastore = t.GetDatastore())
            {
              // Only tables from a geodatabase are checked; other datastores count as
              // non-maritime.
              var geodatabase = datastore as Geodatabase;
              if (geodatabase == null)
                return false;

              var syntax = geodatabase.GetSQLSyntax();
              var name = t.GetName();
              // The parsed name supplies the first two parts used to qualify the sibling lookup
              // tables, and its third part is the value matched against GDBNAME.
              var parts = syntax.ParseTableName(name);
              var owner = parts.Item1;
              var table = parts.Item2;
              var gdbName = parts.Item3;
              var s100CodeMapping = syntax.QualifyTableName(owner, table, S100CodeMappingTable);
              var s57Feature = syntax.QualifyTableName(owner, table, S57FeatureClassesTable);
              var hasS100CodeMapping = false;
              // Probing the definition is how existence is tested: a missing S100CodeMapping table
              // throws GeodatabaseTableException, which is swallowed here.
              try
              {
                using (var cim = geodatabase.GetDefinition<TableDefinition>(s100CodeMapping))
                {
                  hasS100CodeMapping = true;
                }
              }
              catch (GeodatabaseTableException)
              {
                //OK
              }

              var hasS57Feature = false;
              // S57FeatureClasses is probed only when S100CodeMapping is absent, and its absence
              // is not caught here, so it ends in the outer catch with a false result.
              if (!hasS100CodeMapping)
              {
                using (var def = geodatabase.GetDefinition<TableDefinition>(s57Feature))
                {
                  hasS57Feature = true;
                }
              }

              if (hasS100CodeMapping)
              {
                using (var s100CodeTable = geodatabase.OpenDataset<Table>(s100CodeMapping))
                {
                  // Single quotes are doubled for the SQL literal, so a name A'B gives the clause
                  // GDBNAME = 'A''B'.
                  var s100TypeField = $"{GdbNameFieldName} = '{gdbName?.Replace("'", "''")}'";

                  var qfStandard = new QueryFilter { WhereClause = s100TypeField };
                  // Only the first matching row is read, and it counts only when its S100Type is
                  // FeatureType or InformationType.
                  using (var cursor = s100CodeTable.Search(qfStandard, true))
                  {
                    if (cursor.MoveNext())
                    {
                      using (var f = cursor.Current)
                      {
                        object o = f[S100TypeFieldName];
                        using (o as IDisposable)
                        {
                          var code = Convert.ToString(o);
                          result = code == S100FeatureTypeCode || code == S100InformationTypeCode;
                        }
                      }
                    }
                  }
                }
              }
              else if (hasS57Feature)
              {
                using (var s57FeatureTable = geodatabase.OpenDataset<Table>(s57Feature))
                {
                  var gdbNameField = $"{GdbNameFieldName} = '{gdbName?.Replace("'", "''")}'";

                  var qf = new QueryFilter { WhereClause = gdbNameField };
                  using (var cursor = s57FeatureTable.Search(qf, true))
                  {
                    if (cursor.MoveNext())
                    {
                      result = true;
                    }
                  }
                }
              }
            }
          }
        }
        catch (Exception e)
        {
          EditUtil.BlindCatchHandler(e);
        }

        return result;
      });
    }

    /// <summary>
    /// Uses the state-only maritime check rather than the map check used by GetCustomInspectorImpl,
    /// and returns false without the maritime license.
    /// </summary>
    public static Task<bool> HideAllRelationships(MapMember mapMember)
    {
      if ((IsMaritimeLicensed && HasMaritimeContext()))
      {
        return IsMaritimeMapMember(mapMember);
      }

      return Task.FromResult(false);
    }

    /// <summary>
    /// The request key is the member, isSingle and isPromptInspector only; a later caller that
    /// joins a running task has its custom, isTemplate and isMerge arguments ignored.
    /// </summary>
    internal static async Task<CustomInspector> GetCustomInspector(CustomInspector custom, MapMember mapMember, bool isSingle, bool isTemplate, bool isPromptInspector, bool isMerge)
    {
      #region Begin Critical Section

      Task<CustomInspector> task = null;
      CustomInspector customInspector;
      lock (_lock)
      {
        // Fast path: joins a matching in-flight request without entering the retry loop.
        if (_currentTask != null && _currentMapMember == mapMember && _currentSupportsMultiples == isSingle && _currentIsPromptInspector == isPromptInspector)
        {
          task = _currentTask;
        }
      }

      if (task != null)
      {
        return await task;
      }

      #endregion End Critical Section

      int count = 0;
      bool started = false;
      bool found = false;
      CurrentThreadScheduler taskScheduler = new CurrentThreadScheduler();
      // Each pass joins a matching request, starts a new one when none is running, or waits for an
      // unrelated running request to finish and then tries again. After 100 passes it gives up and
      // returns null.
      do
      {
        count++;
        // note that started: must reset to false at the beginning of the loop
        started = false;
        found = false;
        Action f = null;

        #region Begin Critical Section
        lock (_lock)
        {
          if (_currentTask != null && _currentMapMember == mapMember && _currentSupportsMultiples == isSingle && _currentIsPromptInspector == isPromptInspector)
          {
            task = _currentTask;
            found = true;
          }
          else if (_currentTask == null)
          {
            _currentMapMember = mapMember;
            _currentSupportsMultiples = isSingle;
            _currentIsPromptInspector = isPromptInspector;
            // The task is created cold and started only after the lock is released, so
            // GetCustomInspectorImpl never begins running while the lock is held; Unwrap gives the
            // shared task that completes with the inner async result.
            var inspectorTask = new Task<Task<CustomInspector>>(() => GetCustomInspectorImpl(custom, mapMember, isSingle, isTemplate, isPromptInspector, isMerge));
            _currentTask = inspectorTask.Unwrap();
            f = () => inspectorTask.Start(taskScheduler);
            task = _currentTask;
            started = true;
            found = true;
          }
          else
          {
            task = _currentTask;
          }
        }
        #endregion End Critical Section

        if (f != null)
        {
          f();
        }

        if (task != null)
        {
          // WhenAny waits for completion without rethrowing a fault; errors surface only at the
          // later await of the task.
          await Task.WhenAny(task);
        }

        // Reached only when an unrelated request was waited on.
        if (!started && !found)
          await Task.Yield();
      } while (!found && count < 100);

      if (!found)
      {
        return null;
      }

      try
      {
        customInspector = await task;
      }
      finally
      {
        // Only the caller that started the task clears the shared state, and it does so even on
        // failure; joiners leave the shared state untouched.
        if (started)
        {
          #region Begin Critical Section
          lock (_lock)
          {
            _currentMapMember = null;
            _currentTask = null;
          }
          #endregion End Critical Section
        }
      }

      return customInspector;
    }

    /// <summary>
    /// Earlier checks win: reuse of the passed inspector, then aviation, maritime and IsKGSubLayer
    /// members. A matched family returns its inspector or null and never falls through to the next
    /// family. Any passed inspector that is not returned is shut down before a replacement is
    /// created or before null is returned.
    /// </summary>
    internal static async Task<CustomInspector> GetCustomInspectorImpl(CustomInspector custom, MapMember mapMember, bool isSingle, bool isTemplate, bool isPromptInspector, bool isMerge)
    {
      if (custom != null && mapMember == custom.MapMember)
      {
        // Example: a single-feature request reuses it, while a multi-feature request reuses it
        // only when it supports multiples.
        if (isSingle || custom.SupportMultiples)
        {
          return custom;
        }
      }

      if (IsAviationLicensed && HasAviationContext())
      {
        // Aviation detection needs the license, HasAviationContext and the sign fields; in this
        // branch both reuse and a new inspector also need isSingle or multiples support.
        if (await IsAviationMapMember(mapMember))
        {
          var damlID = "esri_Aviation_managesigns";
          if (custom?.ID == damlID)
          {
            if (isSingle || custom.SupportMultiples)
            {
              return custom;
            }
          }

          // dispose of it if is not the right one
          if (custom != null)
            await custom.Shutdown();

          var newInspector = await CustomInspector.Create(damlID, mapMember);
          bool applies = false;
          if (newInspector != null)
          {
            applies = await QueuedTask.Run(() => newInspector.Applies(mapMember, isTemplate, isPromptInspector, isMerge));
          }

          if (applies)
          {
            if (isSingle || newInspector?.SupportMultiples == true)
            {
              return newInspector;
            }
          }

          //If we failed to find a custom inspector that applies
          //dispose of the new and return null
          if (newInspector != null)
            await newInspector.Shutdown();

          return null;
        }
      }

      if (IsMaritimeLicensed)
      {
        // Maritime context also accepts a maritime map, and reuse here checks only the id, not
        // multiples support or Applies.
        if (HasMaritimeContext(mapMember?.Map))
        {
          if (await IsMaritimeMapMember(mapMember))
          {
            var damlID = "esri_Maritime_Attributes";
            if (custom?.ID == damlID)
            {
              return custom;
            }

            // dispose of it if is not the right one
            if (custom != null)
              await custom.Shutdown();

            var newInspector = await CustomInspector.Create(damlID, mapMember);
            bool applies = false;
            if (newInspector != null)
            {
              applies = await QueuedTask.Run(() => newInspector.Applies(mapMember, isTemplate, isPromptInspector, isMerge));
            }

            if (applies)
            {
              return newInspector;
            }

            //if we failed to find a custom inspector that applies
            //dispose of the new and return null
            if (newInspector != null)
              await newInspector.Shutdown();

            return null;
          }
        }
      }

      // Members for which IsKGSubLayer is true follow the same create, test and shut down pattern,
      // with no license check.
      if (EditUtil.IsKGSubLayer(mapMember))
      {
        var damlID = "esri_knowledgeGraph_Attributes";
        if (custom?.ID == damlID)
        {
          return custom;
        }

        // dispose of it if is not the right one
        if (custom != null)
          await custom.Shutdown();

        var newInspector = await CustomInspector.Create(damlID, mapMember);
        bool applies = false;
        if (newInspector != null)
          applies = await QueuedTask.Run(() => newInspector.Applies(mapMember, isTemplate, isPromptInspector, isMerge));

        if (applies)
        {
          return newInspector;
        }

        if (newInspector != null)
          await newInspector.Shutdown();

        return null;
      }
      //We didn't find anything but still need to shut this down
      if (custom != null)
        await custom.Shutdown();

      return null;
    }
  }
}
