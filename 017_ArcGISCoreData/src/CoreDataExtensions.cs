using ArcGIS.Core.Data.Topology;
using ArcGIS.Core.Data.UtilityNetwork.Telecom;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Extensions;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using TopologyLayer = ArcGIS.Desktop.Mapping.TopologyLayer;
using System.ComponentModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// The methods within this CoreDataExtensions class provides a 'Desktop' <b>EditOperation aware</b> experience that wraps
  /// standard 'Core' geodatabase methods. This provide a means for existing ArcGIS Pro users to maintain the
  /// undo/redo/save/discard functionality.
  /// </summary>
  public static class CoreDataExtensions
  {
    /// <summary>
    /// Evaluates validation rules.
    /// <para>Evaluate the validation rules within an EditOperation based on the provided parameters.</para>
    /// </summary>
    /// <param name="attributeRuleManager">An attribute rule manager used to evaluate validation rules.</param>
    /// <param name="description">The description of the evaluation process.</param>
    /// <returns>The result of the evaluation.</returns>
    /// <exception cref="InvalidOperationException">Thrown if the database doesn't support calculation.</exception>
    /// <remarks>Note: The 'Evaluate' method will only result in undoable edits if at least one OnUpdate rule produces a calculation.</remarks>
    public static AttributeRuleEvaluationResult EvaluateInEditOperation(
      this AttributeRuleManager attributeRuleManager,
      AttributeRuleEvaluationDescription description)
    {
      // Must run on the thread the geodatabase calls require. The check comes first so nothing is
      // looked up or built on the wrong thread.
      Internal.Interop.ThrowOnWrongThread();
      // Unsupported stores are rejected before the active map is searched, so callers get this
      // message instead of a missing-layer error.
      if (!attributeRuleManager.IsEvaluationSupported())
      {
        throw new InvalidOperationException(@"This data store does not support attribute rules evaluation.");
      }

      // The map member ties the operation to the geodatabase's undo stack. The lookup throws when
      // no active map view or matching member exists, and no operation is built in that case.
      var candidateList = new List<MapMember>
      {
        GetMapMemberWithBackingGeodatabaseCorrespondingTo(attributeRuleManager.Geodatabase)
      };

      var editOperation = new EditOperation
      {
        Name = LocalResources.DesktopExtensionsRes.EvaluateMethod,
        ErrorMessage = String.Format(LocalResources.DesktopExtensionsRes.ErrorMessage, LocalResources.DesktopExtensionsRes.EvaluateMethod),
        ProgressMessage = String.Format(LocalResources.DesktopExtensionsRes.ProgressMessage, LocalResources.DesktopExtensionsRes.EvaluateMethod),
        CancelMessage = String.Format(LocalResources.DesktopExtensionsRes.CancelMessage, LocalResources.DesktopExtensionsRes.EvaluateMethod)
      };

      // The result is captured by the callback. It stays null if Execute never runs the callback.
      AttributeRuleEvaluationResult evaluationResult = null;
      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          evaluationResult = attributeRuleManager.Evaluate(description);
          // Returning true with an empty message tells the operation that the callback succeeded.
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);
      // Execute runs the callback, so the captured result is read only after this call.
      editOperation.Execute();

      return evaluationResult;
    }

    /// <summary>
    /// Updates errors.
    /// <para>Update errors within an EditOperation based on the provided parameters.</para>
    /// </summary>
    /// <param name="attributeRuleManager">An attribute rule manager used to evaluate validation rules.</param>
    /// <param name="validationErrors">A collection of AttributeRuleError objects.</param>
    /// <exception cref="InvalidOperationException">Thrown if the database doesn't support calculation.</exception>
    /// <remarks>Note: The 'UpdateErrors' method will only result in undoable edits if at least one OnUpdate rule produces a calculation.</remarks>
    public static void UpdateErrorsInEditOperation(
      this AttributeRuleManager attributeRuleManager,
      IEnumerable<AttributeRuleError> validationErrors)
    {
      Internal.Interop.ThrowOnWrongThread();
      if (!attributeRuleManager.IsEvaluationSupported())
      {
        throw new InvalidOperationException(@"This data store does not support attribute rules evaluation.");
      }

      var candidateList = new List<MapMember>
      {
        GetMapMemberWithBackingGeodatabaseCorrespondingTo(attributeRuleManager.Geodatabase)
      };

      var editOperation = new EditOperation
      {
        Name = LocalResources.DesktopExtensionsRes.UpdateErrorsMethod,
        ErrorMessage = String.Format(LocalResources.DesktopExtensionsRes.ErrorMessage, LocalResources.DesktopExtensionsRes.UpdateErrorsMethod),
        ProgressMessage = String.Format(LocalResources.DesktopExtensionsRes.ProgressMessage, LocalResources.DesktopExtensionsRes.UpdateErrorsMethod),
        CancelMessage = String.Format(LocalResources.DesktopExtensionsRes.CancelMessage, LocalResources.DesktopExtensionsRes.UpdateErrorsMethod)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          // Runs inside the operation so the error updates become one undoable edit.
          attributeRuleManager.UpdateErrors(validationErrors);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }

    /// <summary>
    /// Get the map member with the same geodatabase as the provided Geodatabase.
    /// This will give priority to a broken GeodatabaseErrorLayer.
    /// </summary>
    /// <param name="geodatabase">A geodatabase.</param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException">Thrown if there is not an active map view or if a corresponding mapmenber cannot be found.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static MapMember GetMapMemberWithBackingGeodatabaseCorrespondingTo(Geodatabase geodatabase)
    {
      var mapView = MapView.Active;
      if (mapView == null || mapView.Map == null)
      {
        throw new InvalidOperationException(LocalResources.DesktopExtensionsRes.ActiveMapViewErrorMessage);
      }

      var sourceConnector = geodatabase.GetConnector();
      Layer firstGeodatabaseLayer = null;
      // Uses the flattened list, like the other lookup, so layers nested in group layers are
      // found by this method too.
      foreach (var layer in mapView.Map.GetLayersAsFlattenedList())
      {
        // A broken error layer from the same geodatabase wins as soon as it is seen, even when
        // another matching layer came earlier. That is why the loop keeps going after the first
        // match instead of stopping there.
        if (layer is GeodatabaseErrorLayer && layer.ConnectionStatus == ConnectionStatus.Broken &&
          IsFromTheSameGeodatabase(sourceConnector, layer))
        {
          return layer;
        }

        // Remembers only the first matching layer, so it can be used as a fallback if no broken
        // error layer turns up later in the list.
        if (firstGeodatabaseLayer == null && IsFromTheSameGeodatabase(sourceConnector, layer))
        {
          firstGeodatabaseLayer = layer;
        }
      }

      // Standalone tables are checked only when no layer matched, so a matching layer is always
      // preferred over a matching table.
      if (firstGeodatabaseLayer != null)
      {
        return firstGeodatabaseLayer;
      }

      foreach (var standaloneTable in mapView.Map.StandaloneTables)
      {
        if (IsFromTheSameGeodatabase(sourceConnector, standaloneTable))
        {
          return standaloneTable;
        }
      }

      // Reached when neither a layer nor a table shares the geodatabase. Without a map member the
      // edit cannot be tied to an operation, so the method throws instead of returning null.
      throw new InvalidOperationException(
        String.Format(LocalResources.DesktopExtensionsRes.CannotEvaluateWithoutLayer,
        LocalResources.DesktopExtensionsRes.AttributeRuleManager), null);
    }

    /// <summary>
    /// Marks a feature or a subtype group as an exception in an EditOperation based on the provided topologyError.
    /// </summary>
    /// <param name="topology">A topology.</param>
    /// <param name="topologyError">A topologyError.</param>
    /// <exception cref="InvalidOperationException">Thrown if exceptions could not be made to the topology, in this case the topology not in a map.</exception>
    public static void MarkAsExceptionInEditOperation(this Topology.Topology topology, TopologyError topologyError)
    {
      Internal.Interop.ThrowOnWrongThread();

      // The operation is built before the map member lookup. If the lookup throws, the unused
      // operation is simply dropped.
      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.MarkAsExceptionMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(topology, LocalResources.DesktopExtensionsRes.Topology)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          // Calls the internal variant so the mark happens inside the operation callback rather
          // than as a separate edit.
          topology.MarkAsExceptionInternal(topologyError);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }

    /// <summary>
    /// Unmarks a topology error that is currently marked as an exception in an EditOperation.
    /// </summary>
    /// <param name="topology">A topology.</param>
    /// <param name="topologyError">A topologyError.</param>
    /// <exception cref="InvalidOperationException">Thrown if exceptions could not be made to the topology, in this case the topology not in a map.</exception>
    public static void UnmarkAsExceptionInEditOperation(this Topology.Topology topology, TopologyError topologyError)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.UnmarkAsExceptionMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(topology, LocalResources.DesktopExtensionsRes.Topology)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          topology.UnmarkAsExceptionInternal(topologyError);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }

    /// <summary>
    /// Validates the topology in an EditOperation.
    /// </summary>
    /// <param name="topology"></param>
    /// <param name="validationDescription"></param>
    /// <exception cref="InvalidOperationException">Thrown if a topology could be not be validated, in this case the topology not in a map.</exception>
    public static ValidationResult ValidateInEditOperation(this Topology.Topology topology, ValidationDescription validationDescription)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.ValidateTopologyMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(topology, LocalResources.DesktopExtensionsRes.Topology)
      };

      ValidationResult validationResult = null;
      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          // validationResult is assigned only when the callback runs, and is returned after
          // Execute.
          validationResult = topology.ValidateInternal(validationDescription);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();

      return validationResult;
    }

    /// <summary>
    /// Gets the layer for the given dataset.
    /// </summary>
    /// <param name="dataset">A dataset, this includes FeatureClass and Table.</param>
    /// <param name="datasetType">The type of the dataset.</param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static MapMember GetMapMemberFromTheSameGeodatabase(Dataset dataset, string datasetType)
    {
      using (var sourceBacking = dataset.GetDatastore())
      {
        // Only a Geodatabase datastore can be matched against map members. Any other datastore
        // kind throws, and the datastore is disposed either way.
        if (sourceBacking is Geodatabase datastoreToUse)
        {
          return GetMapMemberFromTheSameGeodatabase(datastoreToUse, datasetType);
        }

        throw new InvalidOperationException(String.Format(LocalResources.DesktopExtensionsRes.CannotEvaluateWithoutLayer, datasetType), null);
      }
    }

    /// <summary>
    /// Gets the layer for the given geodatabase.
    /// </summary>
    /// <param name="geodatabase">A geodatabase.</param>
    /// <param name="operationObject">The name of the object the operation applies to.</param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException">Thrown when there is not a valid active MapView.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static MapMember GetMapMemberFromTheSameGeodatabase(Geodatabase geodatabase, string operationObject)
    {
      var mapView = MapView.Active;
      if (mapView == null || mapView.Map == null)
      {
        throw new InvalidOperationException(LocalResources.DesktopExtensionsRes.ActiveMapViewErrorMessage);
      }

      var sourceConnector = geodatabase.GetConnector();
      // Uses the flattened list so layers inside group layers are included. The first layer in
      // that order that qualifies and matches is used.
      foreach (var layer in mapView.Map.GetLayersAsFlattenedList())
      {
        // The && binds tighter than ||, so this reads as (an editable feature layer) or (any
        // topology layer). Feature layers that are not editable are skipped, but topology layers
        // are taken whether or not they are editable.
        if (layer is FeatureLayer featureLayer && featureLayer.IsEditable || layer is TopologyLayer)
        {
          if (IsFromTheSameGeodatabase(sourceConnector, layer))
          {
            return layer;
          }
        }
      }

      foreach (var standaloneTable in mapView.Map.StandaloneTables)
      {
        if (IsFromTheSameGeodatabase(sourceConnector, standaloneTable))
        {
          return standaloneTable;
        }
      }

      // The operationObject text only names what was being looked up in the error message. It does
      // not change how the search works.
      throw new InvalidOperationException(String.Format(LocalResources.DesktopExtensionsRes.CannotEvaluateWithoutLayer, operationObject), null);
    }

    #region Activation Extensions

    /// <summary>
    /// Add an activation extension id into the table.
    /// <para>Add an activation extension id into the table to specify the visibility of the table when launching the editing dialog.
    /// Note that the activation extension id will be shared across multiple clients. </para>
    /// </summary>
    /// <param name="table">The table.</param>
    /// <param name="extensionId">An extension id.</param>
    /// <exception cref="ArgumentNullException">Thrown if an argument value is null.</exception>
    /// <exception cref="ArgumentException">Thrown if the extension id is empty or returns not added.</exception>
    public static void AddActivationExtension(this Table table, Guid extensionId)
    {
      Internal.Interop.ThrowOnWrongThread();
      // The null check is explicit because extension-method syntax lets a null table reach this
      // point.
      if (table == null)
      {
        throw new ArgumentNullException(nameof(table));
      }
      // Guid.Empty is rejected, so only real ids are stored on the table.
      if (extensionId == Guid.Empty)
      {
        throw new ArgumentException(@"extension id cannot be empty", nameof(extensionId));
      }

      EditingModuleInternal.AddActivationExtension(table, extensionId);
    }

    /// <summary>
    /// Remove an activation extension id from the table.
    /// Once the id has been removed, the table will be hidden if there are currently registered ids or shown if there are none.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <param name="extensionId">An extension id to remove.</param>
    /// <exception cref="ArgumentNullException">Thrown if an argument value is null.</exception>
    /// <exception cref="ArgumentException">Thrown if the extension id is empty or cannot be removed.</exception>
    public static void RemoveActivationExtension(this Table table, Guid extensionId)
    {
      Internal.Interop.ThrowOnWrongThread();
      if (table == null)
      {
        throw new ArgumentNullException(nameof(table));
      }
      if (extensionId == Guid.Empty)
      {
        throw new ArgumentException(@"extension id cannot be empty", nameof(extensionId));
      }

      EditingModuleInternal.RemoveActivationExtension(table, extensionId);
    }

    /// <summary>
    /// Check if an activation extension id has already been added to the table.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <param name="extensionId">An activation extension id.</param>
    /// <returns>True if the id has been added or False if not.</returns>
    /// <exception cref="ArgumentNullException">Thrown if an argument value is null.</exception>
    /// <exception cref="ArgumentException">Thrown if the extension id is empty.</exception>
    public static bool GetHasActivationExtension(this Table table, Guid extensionId)
    {
      Internal.Interop.ThrowOnWrongThread();
      if (table == null)
      {
        throw new ArgumentNullException(nameof(table));
      }
      if (extensionId == Guid.Empty)
      {
        // Same rule as add and remove: an empty id is never looked up.
        throw new ArgumentException(@"guid cannot be empty.", nameof(extensionId));
      }

      return EditingModuleInternal.GetHasActivationExtension(table, extensionId);
    }

    /// <summary>
    /// Get a collection of activation extension ids from the table.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">Thrown if an argument value is null.</exception>
    public static IReadOnlyList<Guid> GetActivationExtensions(this Table table)
    {
      Internal.Interop.ThrowOnWrongThread();
      if (table == null)
      {
        throw new ArgumentNullException(nameof(table));
      }

      // ToList copies the ids into a list, so callers get a snapshot rather than the live source.
      return EditingModuleInternal.GetActivationExtensions(table).ToList();
    }

    #endregion

    /// <summary>
    /// Test if the source connector is from the same geodatabase of the target map member.
    /// </summary>
    /// <param name="sourceConnector">The source connector.</param>
    /// <param name="targetMapMember">The target map member.</param>
    /// <returns>True if sourceConnector is from the same geodatabase of targetMapMember. False if not.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static bool IsFromTheSameGeodatabase(Connector sourceConnector, MapMember targetMapMember)
    {
      // Any failure while reading or parsing a member's connection counts as "not the same". One
      // unreadable member is skipped instead of aborting the whole search.
      try
      {
        string targetConnectionString = null;
        var dataConnection = targetMapMember.GetDataConnection();

        // The workspace connection string can come from three CIM connection types. Any other type
        // leaves it null and is treated as no match below.
        if (dataConnection is CIMWorkspaceConnection cimWorkspaceConnection)
        {
          targetConnectionString = cimWorkspaceConnection.WorkspaceConnectionString;
        }
        else if (dataConnection is CIMStandardDataConnection cimStandardDataConnection)
        {
          targetConnectionString = cimStandardDataConnection.WorkspaceConnectionString;
        }
        else if (dataConnection is CIMFeatureDatasetDataConnection cimFeatureDatasetDataConnection)
        {
          targetConnectionString = cimFeatureDatasetDataConnection.WorkspaceConnectionString;
        }

        // A missing or empty connection string can never match, so the parsers below always get a
        // non-empty string.
        if (string.IsNullOrEmpty(targetConnectionString))
        {
          return false;
        }

        if (sourceConnector is ServiceConnectionProperties serviceConnectionProperties)
        {
          return IsBackingFeatureServiceTheSame(serviceConnectionProperties, targetConnectionString);
        }
        else if (sourceConnector is FileGeodatabaseConnectionPath fileConnectionPath)
        {
          // File geodatabase connectors are compared with the whole-string "DATABASE=path" form.
          // Mobile connectors use the semicolon-separated form instead.
          return IsBackingFileOrMobileGeodatabaseTheSame(fileConnectionPath.Path.LocalPath, targetConnectionString);
        }
        else if (sourceConnector is MobileGeodatabaseConnectionPath mobileConnectionPath)
        {
          return IsBackingMobileGeodatabaseTheSame(mobileConnectionPath.Path.LocalPath, targetConnectionString);
        }
        else if (sourceConnector is DatabaseConnectionProperties databaseConnectionProperties)
        {
          return IsBackingEnterpriseGeodatabaseTheSame(databaseConnectionProperties, targetConnectionString);
        }
        else
        {
          // Connector kinds not listed above never match any map member.
          return false;
        }
      }
      catch (Exception)
      {
        return false;
      }
    }
    #region Backing Service Comparisons
    /// <summary>
    /// Shared delimiter and key tables for the connection-string parsers. Key comparisons against
    /// them ignore case.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly char[] SEMICOLON_DELIMITER = new char[] { ';' };
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly char[] EQUAL_DELIMITER = new char[] { '=' };
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string URL_KEY = @"URL";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string DBCLIENT_KEY = @"DBCLIENT";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string DBCONNECTIONPROPERTIES_KEY = @"DB_CONNECTION_PROPERTIES";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string USER_KEY = @"USER";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string VERSION_KEY = @"VERSION";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string BRANCH_KEY = @"BRANCH";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string DATABASE_KEY = @"DATABASE";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string AUTHENTICATIONMODE_KEY = @"AUTHENTICATION_MODE";
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string OSA_VALUE = @"OSA";

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static bool IsBackingFeatureServiceTheSame(ServiceConnectionProperties source, string targetConnectionString)
    {
      // The feature-service string is a list of key=value pairs separated by ';'. Keys are
      // compared ignoring case.
      var backingConnectionStringParts = targetConnectionString.Split(SEMICOLON_DELIMITER);

      bool urlMatch = false;
      bool versionMatch = false;

      foreach (var part in backingConnectionStringParts)
      {
        var keyValue = part.Split(EQUAL_DELIMITER);
        if (URL_KEY.Equals(keyValue[0], StringComparison.OrdinalIgnoreCase))
        {
          urlMatch = source.URL.AbsoluteUri.TrimEnd('/').Equals(keyValue[1].TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }
        else if (VERSION_KEY.Equals(keyValue[0], StringComparison.OrdinalIgnoreCase))
        {
          versionMatch = source.Version.Equals(keyValue[1], StringComparison.OrdinalIgnoreCase);
        }
      }

      // Both the URL and the version must match. If there is no VERSION key, versionMatch stays
      // false and the result is false.
      if (!urlMatch)
      {
        return false;
      }

      return versionMatch;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static bool IsBackingFileOrMobileGeodatabaseTheSame(string localPath, string targetConnectionString)
    {
      // Splitting on '=' must give exactly two pieces. For example, "DATABASE=C:\data\a.gdb" gives
      // ["DATABASE", "C:\data\a.gdb"]. A path that itself contains '=' yields three pieces and
      // never matches.
      var backingConnectionStringParts = targetConnectionString.Split(EQUAL_DELIMITER);
      return
        (backingConnectionStringParts.Length == 2) &&
         (string.Equals(DATABASE_KEY, backingConnectionStringParts[0], StringComparison.OrdinalIgnoreCase)) &&
         (string.Equals(localPath, backingConnectionStringParts[1], StringComparison.OrdinalIgnoreCase));
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static bool IsBackingEnterpriseGeodatabaseTheSame(DatabaseConnectionProperties source, string targetConnectionString)
    {
      var backingConnectionStringParts = targetConnectionString.Split(SEMICOLON_DELIMITER);
      // Strings with two or fewer ';'-separated parts are rejected outright, because at least
      // client, instance, database and version are needed to match.
      if (backingConnectionStringParts.Length > 2)
      {
        bool instanceMatched = false;
        bool userMatch = false;
        bool versionMatch = false;
        bool databaseMatch = false;
        bool userKeyFound = false;
        bool serviceMatch = false;
        bool userKeyMissingMatch = false;

        foreach (var part in backingConnectionStringParts)
        {
          var keyValue = part.Split(EQUAL_DELIMITER);
          // Parts that are not exactly key=value, such as a value containing '=', are ignored.
          // Their flags stay false.
          if (keyValue.Length == 2)
          {
            var key = keyValue[0];
            var value = keyValue[1];
            if (string.Equals(key, DBCLIENT_KEY, StringComparison.OrdinalIgnoreCase))
            {
              // The DBMS enum name is compared as text against DBCLIENT, ignoring case.
              if (string.Equals(source.DBMS.ToString(), value, StringComparison.OrdinalIgnoreCase))
              {
                serviceMatch = true;
              }
              continue;
            }
            else if (string.Equals(key, DBCONNECTIONPROPERTIES_KEY, StringComparison.OrdinalIgnoreCase))
            {
              if (string.Equals(source.Instance, value, StringComparison.OrdinalIgnoreCase))
              {
                instanceMatched = true;
              }
              continue;
            }
            else if (string.Equals(key, AUTHENTICATIONMODE_KEY, StringComparison.OrdinalIgnoreCase))
            {
              // Records that the string declares operating-system authentication. It is used below
              // to accept a connection that has no USER key.
              if (string.Equals(value, OSA_VALUE, StringComparison.OrdinalIgnoreCase))
              {
                userKeyMissingMatch = true;
              }
              continue;
            }
            else if (string.Equals(key, USER_KEY, StringComparison.OrdinalIgnoreCase))
            {
              // userKeyFound notes that a USER key is present, even when its value differs. That
              // blocks the OSA fallback below.
              userKeyFound = true;
              if (string.Equals(source.User, value, StringComparison.OrdinalIgnoreCase))
              {
                userMatch = true;
              }
              continue;
            }
            else if (string.Equals(key, DATABASE_KEY, StringComparison.OrdinalIgnoreCase))
            {
              if (string.Equals(source.Database, value, StringComparison.OrdinalIgnoreCase))
              {
                databaseMatch = true;
              }
              continue;
            }
            else if (string.Equals(key, VERSION_KEY, StringComparison.OrdinalIgnoreCase))
            {
              // An empty VERSION value neither matches nor ends the pass early, so a BRANCH key
              // can still supply the match.
              if (!string.IsNullOrEmpty(value))
              {
                if (string.Equals(source.Version, value, StringComparison.OrdinalIgnoreCase))
                {
                  versionMatch = true;
                }
                continue;
              }
            }
            else if (string.Equals(key, BRANCH_KEY, StringComparison.OrdinalIgnoreCase))
            {
              // For branch versioning, a matching BRANCH satisfies the same versionMatch flag as
              // VERSION. Either one is enough.
              if (!string.IsNullOrEmpty(value) && string.Equals(source.Branch, value, StringComparison.OrdinalIgnoreCase))
              {
                versionMatch = true;
              }
            }
          }
        }
        // All four must hold: the source uses OSA, the string says OSA, the source user is empty,
        // and the string has no USER key. Any USER key disables this path.
        if ((source.AuthenticationMode == AuthenticationMode.OSA) && userKeyMissingMatch && string.IsNullOrEmpty(source.User) && userKeyFound == false)
        {
          userMatch = true; //Serverless connection from OSA; we match UserKey missing to user empty string
        }
        // Client, instance, user, database and version/branch must all match. One mismatch makes
        // the result false.
        return (serviceMatch && instanceMatched && userMatch && databaseMatch && versionMatch);
      }
      return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static bool IsBackingMobileGeodatabaseTheSame(string localPath, string targetConnectionString)
    {
      // Mobile geodatabase strings also need more than two ';'-separated parts before any part is
      // looked at.
      var backingConnectionStringParts = targetConnectionString.Split(SEMICOLON_DELIMITER);
      if (backingConnectionStringParts.Length > 2)
      {
        foreach (var part in backingConnectionStringParts)
        {
          var keyValue = part.Split(EQUAL_DELIMITER);
          if (keyValue.Length == 2)
          {
            var key = keyValue[0];
            var value = keyValue[1];
            // Like the other comparisons, the path here is compared ignoring case.
            if (string.Equals(key, DBCONNECTIONPROPERTIES_KEY, StringComparison.OrdinalIgnoreCase)
                && string.Equals(localPath, value, StringComparison.OrdinalIgnoreCase))
            {
              // The first DB_CONNECTION_PROPERTIES part equal to the path decides the result.
              // Other keys are not consulted.
              return true;
            }
          }
        }
      }
      return false;
    }

    #endregion

    /// <summary>
    /// Builds the name and the error, progress and cancel texts from the one operation name,
    /// matching the operations built inline above.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static EditOperation CreateEditOperation(string operationName)
    {
      return new EditOperation
      {
        Name = operationName,
        ErrorMessage = String.Format(LocalResources.DesktopExtensionsRes.ErrorMessage, operationName),
        ProgressMessage = String.Format(LocalResources.DesktopExtensionsRes.ProgressMessage, operationName),
        CancelMessage = String.Format(LocalResources.DesktopExtensionsRes.CancelMessage, operationName)
      };
    }

    /// <summary>
    /// Retrieves the data connection information of the specified <see cref="T:ArcGIS.Core.Data.Dataset"/> object.
    /// </summary>
    /// <param name="dataset">The <see cref="Dataset"/> object for which to retrieve the data connection information.</param>
    /// <returns>
    /// The data connection information of the specified <see cref="Dataset"/> object, or null if the Dataset object does not have a data connection source or data connection is null.
    /// </returns>
    public static CIMDataConnection GetDataConnection(this Dataset dataset)
    {
      // A null dataset gives null instead of an exception, unlike the collection overload's
      // checks.
      if (dataset == null)
        return null;

      // Wraps the single dataset so it goes through the same knowledge-graph check and mapping
      // lookup.
      var cimDataConnections = GetDataConnections(new[] { dataset });
      if (cimDataConnections != null && cimDataConnections.Count > 0)
        return cimDataConnections[0];

      return null;
    }

    /// <summary>
    /// Retrieves the data connection information of all <see cref="T:ArcGIS.Core.Data.Dataset"/> objects in the specified collection.
    /// </summary>
    /// <param name="datasets">The collection of <see cref="Dataset"/> objects for which to retrieve the data connection information.</param>
    /// <returns>The data connection information of all <see cref="Dataset"/> objects in the specified collection.</returns>
    /// <exception cref="System.ArgumentException"> Thrown when the collection contains any <see cref="T:ArcGIS.Core.Data.KnowledgeGraphDataset"/>.</exception>
    public static IReadOnlyList<CIMDataConnection> GetDataConnections(this IEnumerable<Dataset> datasets)
    {
      Internal.Interop.ThrowOnWrongThread();

      // Returns null, rather than throwing, when the mapping module is not available or no
      // collection was given.
      var mappingModule = DesktopExtensionsModule.Current?.MappingInternal;
      if (mappingModule == null || datasets == null)
        return null;

      // All datasets are checked before the lookup, so a single knowledge graph dataset fails the
      // whole call and returns nothing.
      foreach (var dataset in datasets)
      {
        if (Knowledge.KnowledgeGraphExtensions.GetIsKnowledgeGraphDataset(dataset))
          throw new ArgumentException("No CIMDataConnection can be found for a Knowledge Graph dataset.");
      }

      var cimDataConnections = mappingModule.GetDataConnectionsForDatasets(datasets);
      // A null result from the module passes through as null. Otherwise it is copied into a list.
      return cimDataConnections?.ToList();
    }

    /// <summary>
    /// Reconciles the version.
    /// <para>Once the version has been reconciled an EditOperation.ExecutedEvent event to which you can subscribe in order to be
    /// notified when the edit is available. </para>
    /// </summary>
    /// <param name="version">The version we are reconciling.</param>
    /// <param name="reconcileOptions">The ReconcileOptions that controls the reconcile.</param>
    /// <returns></returns>
    public static ReconcileResult ReconcileInEditOperation(this Version version, ReconcileOptions reconcileOptions)
    {
      Internal.Interop.ThrowOnWrongThread();

      // Checked before connecting, so a null option never opens a geodatabase.
      GeodatabaseUtil.ThrowIfArgumentIsNull(reconcileOptions, nameof(reconcileOptions));

      try
      {
        // Result blocks until the reconcile finishes, so the geodatabase is disposed only after
        // the task completes.
        using (var geodatabase = version.Connect())
          return new ReconcileResult(
            EditingModuleInternal.ReconcileAsync(
              GetMapMemberFromTheSameGeodatabase(
                geodatabase,
                LocalResources.DesktopExtensionsRes.Version),
              reconcileOptions
            ).Result);
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        // COM failures are turned into geodatabase exceptions so callers see the same types as the
        // Core methods.
        throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(e);
      }
      catch (AggregateException e)
      {
        // Blocking on the task wraps failures in AggregateException. A COM inner exception is
        // translated, and anything else is rethrown with its stack intact.
        if (e.InnerException is System.Runtime.InteropServices.COMException ce)
          throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(ce);
        throw;
      }
    }

    /// <summary>
    /// Reconciles the version.
    /// <para>Once the version has been reconciled an EditOperation.ExecutedEvent event to which you can subscribe in order to be
    /// notified when the edit is available. </para>
    /// </summary>
    /// <param name="version">The version we are reconciling.</param>
    /// <param name="reconcileOptions">The ReconcileOptions that controls the reconcile.</param>
    /// <param name="postOptions">The PostOptions.</param>
    /// <returns></returns>
    public static ReconcileResult ReconcileInEditOperation(this Version version, ReconcileOptions reconcileOptions, PostOptions postOptions)
    {
      Internal.Interop.ThrowOnWrongThread();

      GeodatabaseUtil.ThrowIfArgumentIsNull(reconcileOptions, nameof(reconcileOptions));
      GeodatabaseUtil.ThrowIfArgumentIsNull(postOptions, nameof(postOptions));

      try
      {
        using (var geodatabase = version.Connect())
          return new ReconcileResult(
            EditingModuleInternal.ReconcileAsync(
              GetMapMemberFromTheSameGeodatabase(geodatabase, LocalResources.DesktopExtensionsRes.Version),
              reconcileOptions,
              postOptions
            ).Result);
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(e);
      }
      catch (AggregateException e)
      {
        if (e.InnerException is System.Runtime.InteropServices.COMException ce)
          throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(ce);
        throw;
      }
    }

    /// <summary>
    /// Posts the version.
    /// </summary>
    /// <param name="version">The version we are posting.</param>
    /// <param name="postOptions">The PostOptions.</param>
    /// <exception cref="ArgumentException">When the desired parent version does not exist.</exception>
    /// <exception cref="InvalidOperationException">When the version cannot be posted.</exception>        
    public static void PostInEditOperation(this Version version, PostOptions postOptions)
    {
      Internal.Interop.ThrowOnWrongThread();
      GeodatabaseUtil.ThrowIfArgumentIsNull(postOptions, nameof(postOptions));
      // A non-empty partial-post selection is refused here. Those requests must go through the
      // partial post method instead.
      if (postOptions.PartialPostSelections != null && postOptions.PartialPostSelections.Count > 0)
        throw new InvalidOperationException("Please use Version.PartialPostInEditOperation to perform a partial post.");

      try
      {
        // Wait blocks until the post completes, before the geodatabase is disposed.
        using (var geodatabase = version.Connect())
          EditingModuleInternal.PostAsync(
            GetMapMemberFromTheSameGeodatabase(geodatabase, LocalResources.DesktopExtensionsRes.Version),
            postOptions
          ).Wait();
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(e);
      }
      catch (AggregateException e)
      {
        if (e.InnerException is System.Runtime.InteropServices.COMException ce)
          throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(ce);
        throw;
      }
    }

    /// <summary>
    /// Reconciles the version with a partial post.
    /// </summary>
    /// <param name="version">The version we are posting.</param>
    /// <param name="reconcileOptions">The ReconcileOptions that controls the reconcile.</param>
    /// <param name="partialPostOptions">The PartialPostOptions that controls the partial post.</param>
    /// <returns>The ReconcileResult.</returns>
    public static ReconcileResult ReconcileInEditOperation(this Version version, ReconcileOptions reconcileOptions, PartialPostOptions partialPostOptions)
    {
      Internal.Interop.ThrowOnWrongThread();

      GeodatabaseUtil.ThrowIfArgumentIsNull(reconcileOptions, nameof(reconcileOptions));
      GeodatabaseUtil.ThrowIfArgumentIsNull(partialPostOptions, nameof(partialPostOptions));

      try
      {
        using (var geodatabase = version.Connect())
          return new ReconcileResult(
            EditingModuleInternal.ReconcileAsync(
              GetMapMemberFromTheSameGeodatabase(geodatabase, LocalResources.DesktopExtensionsRes.Version),
              reconcileOptions,
              partialPostOptions
            ).Result);
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(e);
      }
      catch (AggregateException e)
      {
        if (e.InnerException is System.Runtime.InteropServices.COMException ce)
          throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(ce);
        throw;
      }
    }
    /// <summary>
    /// Partially Post the version.
    /// <para>Once the version has been partially posted an EditOperation.ExecutedEvent event to which you can subscribe in order to be
    /// notified when the edit is available. </para>
    /// </summary>
    /// <param name="version">The version we are posting.</param>
    /// <param name="partialPostOptions">The PartialPostOptions that controls the partial post.</param>
    /// <returns></returns>
    public static PartialPostResult PartialPostInEditOperation(this Version version, PartialPostOptions partialPostOptions)
    {
      Internal.Interop.ThrowOnWrongThread();

      GeodatabaseUtil.ThrowIfArgumentIsNull(partialPostOptions, nameof(partialPostOptions));

      try
      {
        // PartialPost is awaited through Result in the same way, so its failures arrive wrapped in
        // AggregateException.
        using (var geodatabase = version.Connect())
          return new PartialPostResult(
            EditingModuleInternal.PartialPost(
              GetMapMemberFromTheSameGeodatabase(geodatabase, LocalResources.DesktopExtensionsRes.Version),
              partialPostOptions
            ).Result);
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(e);
      }
      catch (AggregateException e)
      {
        if (e.InnerException is System.Runtime.InteropServices.COMException ce)
          throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(ce);
        throw;
      }
    }

    /// <summary>
    /// Allows Version to Refresh any cached datasets. This is typically not needed but could be useful in distributed/remote environments (ie Server).
    /// </summary>
    /// <param name="version">The version we are refreshing.</param>
    public static void RefreshDatastore(this Version version)
    {
      // There is no thread check here. The refresh uses a geodatabase opened and disposed within
      // this call.
      using (var geodatabase = version.Connect())
        EditingModuleInternal.RefreshVersion(geodatabase);
    }

    #region Create Circuit

    /// <summary>
    /// Create a circuit in an EditOperation.
    /// </summary>
    /// <param name="circuitManager">The Circuit Manager.</param>
    /// <param name="circuit">The circuit you want to create.</param>
    public static void CreateInEditOperation(this CircuitManager circuitManager, Circuit circuit)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.CreateCircuitMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(circuitManager.UtilityNetwork, LocalResources.DesktopExtensionsRes.UtilityNetwork)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          circuitManager.CreateInternal(circuit);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }

    #endregion

    #region Alter Circuit

    /// <summary>
    /// Alter a circuit in an EditOperation.
    /// </summary>
    /// <param name="circuitManager">The Circuit Manager.</param>
    /// <param name="circuit">The circuit you want to alter.</param>
    public static void AlterInEditOperation(this CircuitManager circuitManager, Circuit circuit)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.AlterCircuitMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(circuitManager.UtilityNetwork, LocalResources.DesktopExtensionsRes.UtilityNetwork)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          circuitManager.AlterInternal(circuit);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }
    #endregion

    #region Delete Circuits
    /// <summary>
    /// Delete provided circuits by their names in an EditOperation.
    /// </summary>
    /// <param name="circuitManager">The CircuitManager.</param>
    /// <param name="circuitNames">The names of the circuits you want to delete.</param>
    public static void DeleteInEditOperation(this CircuitManager circuitManager, IReadOnlyList<string> circuitNames)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.DeleteCircuitsMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(circuitManager.UtilityNetwork, LocalResources.DesktopExtensionsRes.UtilityNetwork)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          circuitManager.DeleteInternal(circuitNames);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }
    #endregion

    #region Verify Circuits

    /// <summary>
    /// Verify the circuits by provided circuit names.
    /// </summary>
    /// <param name="circuitManager">The Circuit Manager.</param>
    /// <param name="circuitNames">The circuits you want to verify.</param>
    /// <param name="circuitVerifyOptions">The circuit verify options.</param>
    public static IReadOnlyList<CircuitVerifyResult> VerifyInEditOperation(this CircuitManager circuitManager, IReadOnlyList<string> circuitNames, CircuitVerifyOptions circuitVerifyOptions)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.VerifyCircuitsMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(circuitManager.UtilityNetwork, LocalResources.DesktopExtensionsRes.UtilityNetwork)
      };

      IReadOnlyList<CircuitVerifyResult> circuitVerifyResult = null;
      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          circuitVerifyResult = circuitManager.VerifyInternal(circuitNames, circuitVerifyOptions);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
      // Null if the callback did not run. Otherwise it holds the verify results captured inside
      // the operation.
      return circuitVerifyResult;
    }
    #endregion

    #region UnitIdentifiers
    /// <summary>
    /// Reserves Unit IDs in a provided network container.
    /// </summary>
    /// <param name="unitIdentifierManager"></param>
    /// <param name="container">The unit identifier network object in which to reserve Unit IDs.</param>
    /// <param name="firstUnit">The first Unit ID to reserve.</param>
    /// <param name="lastUnit">The last Unit ID to reserve.</param>
    public static void ReserveUnitIDsInEditOperation(this UnitIdentifierManager unitIdentifierManager, UnitIdentifier container, short firstUnit, short lastUnit)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.ReserveUnitIDsMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(unitIdentifierManager.UtilityNetwork, LocalResources.DesktopExtensionsRes.UtilityNetwork)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          // firstUnit and lastUnit are short values passed as given. No range or order check
          // happens here.
          unitIdentifierManager.ReserveUnitIDsInternal(container, firstUnit, lastUnit);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }

    /// <summary>
    /// Resets the gaps in a provided collection of network containers.
    /// </summary>
    /// <param name="unitIdentifierManager"></param>
    /// <param name="containers">The unit identifier network objects for which to reset gaps.</param>
    public static void ResetInEditOperation(this UnitIdentifierManager unitIdentifierManager, IEnumerable<UnitIdentifier> containers)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.ResetGapsMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(unitIdentifierManager.UtilityNetwork, LocalResources.DesktopExtensionsRes.UtilityNetwork)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          // containers is enumerated only when the callback runs inside Execute, not when this
          // method is called.
          unitIdentifierManager.ResetInternal(containers);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }

    /// <summary>
    /// Resizes a provided network container to a new last Unit ID.
    /// </summary>
    /// <param name="unitIdentifierManager"></param>
    /// <param name="content">The unit identifier network object to resize.</param>
    /// <param name="lastUnit">The last Unit ID for the resized container.</param>
    public static void ResizeInEditOperation(this UnitIdentifierManager unitIdentifierManager, UnitIdentifier content, short lastUnit)
    {
      Internal.Interop.ThrowOnWrongThread();

      var editOperation = CreateEditOperation(LocalResources.DesktopExtensionsRes.ResizeMethod);

      var candidateList = new List<MapMember>
      {
        GetMapMemberFromTheSameGeodatabase(unitIdentifierManager.UtilityNetwork, LocalResources.DesktopExtensionsRes.UtilityNetwork)
      };

      EditingModuleInternal.AddCallback(editOperation,
        () =>
        {
          // lastUnit is passed unchanged. Any range rules are left to the manager.
          unitIdentifierManager.ResizeInternal(content, lastUnit);
          return new Tuple<bool, string>(true, string.Empty);
        },
        candidateList, null);

      editOperation.Execute();
    }

    #endregion
  }
}
