/*
 * Builds and caches the data shown on the trace network property pages: general properties,
 * participating feature classes, network topology status and timings, and network attributes with
 * their assignments. A single lazily created instance is reached through Instance, and callers
 * pair AddRef with Reset so the instance is dropped once the count returns to zero. Each of the
 * three async initializers runs its queries once per instance. It fills its collections from
 * UtilityNetworkHelper calls on the given ItemInfoValue and sets its own flag on success.
 * Whichever initializer runs first on a fresh instance resets the helper's base network cache
 * before querying.
 */
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.UtilityNetwork;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.TraceNetwork
{
  internal class TraceNetworkModel
  {
    #region Data members
    /// <summary>
    /// Shared instance, created on the first read of Instance and set back to null by Reset when
    /// the reference count reaches zero.
    /// </summary>
    private static TraceNetworkModel _traceNetworkModel;
    /// <summary>
    /// Number of outstanding AddRef calls; ReleaseRef stops it at zero, so extra Reset calls cannot
    /// drive it negative.
    /// </summary>
    private int _refCount;
    /// <summary>
    /// Each flag is set only when its initializer finishes its work; while a flag is false, the
    /// matching initializer rebuilds its collections on the next call.
    /// </summary>
    private bool _generalInitialized;
    private bool _networkTopologyInitialized;
    private bool _networkAttributesInitialized;
    /// <summary>
    /// These collections are static and outlive the instance, and each initializer assigns a new
    /// collection object rather than clearing the old one. Code still holding an earlier reference
    /// keeps the earlier rows.
    /// </summary>
    private static ObservableCollection<NameValuePairViewModel> _generalProperties;
    private static ObservableCollection<NameValuePairViewModel> _featureClassProperties;
    private static ObservableCollection<NameValuePairViewModel> _networkTopologyProperties;
    private static ObservableCollection<TNAttributeViewModel> _attributes;
    private static ObservableCollection<TNAssignmentViewModel> _assignments;
    #endregion

    #region Constructors, Destructors, and the Singleton
    private TraceNetworkModel()
    {
      
    }

    ~TraceNetworkModel()
    {
    }

    /// <summary>
    /// The model is a singleton.
    /// This is its global access point.
    /// </summary>
    internal static TraceNetworkModel Instance
    {
      // The first read creates the instance; every later read returns that same object until Reset
      // clears the field.
      get
      {
        if (_traceNetworkModel == null)
        {
          _traceNetworkModel = new TraceNetworkModel();
          return _traceNetworkModel;
        }

        return _traceNetworkModel;
      }
    }

    /// <summary>
    /// Properties persist the row height of a list
    /// </summary>
    public static int RowHeight
    {
      get
      {
        // Fixed value; nothing in this class changes it.
        return 24;
      }
    }

    #endregion

    #region Public Properties 
    /// <summary>
    /// Returns a list of General properties of the base network.
    /// </summary>
    public ObservableCollection<NameValuePairViewModel> GeneralProperties
    {
      get
      {
        return _generalProperties;
      }
    }

    /// <summary>
    /// Returns a list of Feature class properties of the base network.
    /// </summary>
    public ObservableCollection<NameValuePairViewModel> FeatureClassProperties
    {
      get
      {
        return _featureClassProperties;
      }
    }

    /// <summary>
    /// Returns a list of network topology indexes of the base network.
    /// </summary>
    public ObservableCollection<NameValuePairViewModel> NetworkTopologyProperties
    {
      get
      {
        return _networkTopologyProperties;
      }
    }
    /// <summary>
    /// Returns a list of Attribute properties defined in the base network.
    /// </summary>
    public ObservableCollection<TNAttributeViewModel> Attributes
    {
      get
      {
        return _attributes;
      }
    }

    /// <summary>
    /// Returns a list of Assignment properties defined for attributes in the base network.
    /// </summary>
    public ObservableCollection<TNAssignmentViewModel> Assignments
    {
      get
      {
        return _assignments;
      }
    }

    public bool NothingInitialized
    {
      get
      {
        // True on a fresh instance and whenever no initializer has yet succeeded; each initializer
        // checks it to decide whether to reset the base network cache before querying.
        return !_generalInitialized && !_networkTopologyInitialized && !_networkAttributesInitialized;
      }
    }
    #endregion Public Properties

    #region internal methods
    private string ConvertNetworkSourceTypeValue(Object sourceValue)
    {
      // The pattern only matches a boxed int. A null, or a boxed value of another type such as a
      // long, falls through to the Unknown label.
      var typeVal = sourceValue as int?;
      if (typeVal != null)
      {
        // For example, a boxed int equal to esriUNSTSimpleEdge returns the SimpleEdge label; any
        // other number returns Unknown.
        if (typeVal.Value == (int)esriUNSourceType.esriUNSTJunction)
          return BaseNetworkPropertiesViewRes.Junction;
        else if (typeVal.Value == (int)esriUNSourceType.esriUNSTSimpleEdge)
          return BaseNetworkPropertiesViewRes.SimpleEdge;
        else if (typeVal.Value == (int)esriUNSourceType.esriUNSTComplexEdge)
          return BaseNetworkPropertiesViewRes.ComplexEdge;
      }

      return BaseNetworkPropertiesViewRes.Unknown;
    }

    // Initialize for the first time if it is not initialized.
    internal async Task<bool> InitializeGeneralPropertiesAsync(ItemInfoValue iiv)
    {
      // Once a run has succeeded, later calls return immediately and do not query again.
      if (_generalInitialized)
        return true;

      try
      {
        // A new collection is assigned on every attempt, so a retry after a failure starts from an
        // empty list.
        _generalProperties = new ObservableCollection<NameValuePairViewModel>();

        try
        {
          if (NothingInitialized)
          {
            // Only the initializer that runs first on a fresh instance clears the helper cache;
            // later initializers reuse whatever that run loaded.
            await UtilityNetworkHelper.ResetBaseNetworkCache(iiv);
          }

          string createTime = await UtilityNetworkHelper.GetBaseNetworkCreatedTimeAsync(iiv);
          _generalProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.CreatedTime, createTime, true));

          string versionInNumber = await UtilityNetworkHelper.GetBaseNetworkReleaseAsync(iiv);
          _generalProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.TraceNetworkVersion, versionInNumber, true));

          string baseNetworkProVersion = await UtilityNetworkHelper.GetProVersionAsync(iiv);
          // Removes every occurrence of that literal token from the reported version text before
          // it is displayed.
          baseNetworkProVersion = baseNetworkProVersion.Replace("ElraVo", "");
          _generalProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.CreatedWithElraVoRelease, baseNetworkProVersion, true));

          var vTuple = await UtilityNetworkHelper.GetIndexUpdateInfoAsync(iiv, IndexUpdateInfo.esriIUIDefinitionModificationTime);
          // The modification row is omitted only when no tuple comes back. Unlike the topology
          // timings, a zero time is still shown, converted from 1970-01-01 UTC to local time.
          if (vTuple != null)
          {
            var modificationTime = DoubleToDateTimeString(vTuple.Item1);
            _generalProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.LastModifiedTime, modificationTime, true));
          }

          string userOwner = await UtilityNetworkHelper.GetUserIdentityAsync(iiv);
          bool isFileGDB = await UtilityNetworkHelper.GetIsFileGDBAsync(iiv);
          // The owner row is added only when the identity text is non-empty and the network is not
          // in a file geodatabase.
          if (userOwner.Length > 0 && !isFileGDB)
          {
            _generalProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.PortalTraceNetworkOwner, userOwner, true));
          }

          int upgradedCount = 0;
          var propSet = await UtilityNetworkHelper.GetBaseNetworkPropertySetAsync(iiv);
          // Each entry whose key starts with "DatasetUpgrade_" and whose value is a non-empty
          // string adds one Upgraded row naming that dataset. For example, two such entries yield
          // two rows.
          for (var index = 0; index < propSet.Count(); index++)
          {
            string key;
            Object value;
            propSet.GetKeyValue(index, out key, out value);
            var dsName = value as string;
            if (!string.IsNullOrEmpty(dsName) && key.StartsWith("DatasetUpgrade_"))
            {
              _generalProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.Upgraded, dsName, true));
              upgradedCount++;
            }
          }
          // When no entry matched, a single Upgraded row with an empty value is added, so the row
          // is always present.
          if (upgradedCount == 0)
            _generalProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.Upgraded, string.Empty, true));

          string clientVersion = await UtilityNetworkHelper.GetMinimumClientVersion(iiv);
          _generalProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.MinimumClientVersion, clientVersion, true));
        }
        catch (Exception ex)
        {
          // Returns false with the flag unset, leaving the partly filled general list in place
          // until the next call replaces it.
          Trace.WriteLine("--------> TraceNetworkModel : Initialize failed, exception while retrieving general properties: \n" + ex);
          return false;
        }

        _featureClassProperties = new ObservableCollection<NameValuePairViewModel>();

        try
        {
          var classPropSet = await UtilityNetworkHelper.GetTraceNetworkParticipatingClassesAsync(iiv);
          // A null property set leaves the feature class list empty, and the run still counts as a
          // success.
          if (classPropSet != null)
          {
            var classCount = classPropSet.Count();
            for (var index = 0; index < classCount; index++)
            {
              string key;
              Object value;
              classPropSet.GetKeyValue(index, out key, out value);
              // Each key becomes the row name, and its value is turned into a Junction,
              // SimpleEdge, ComplexEdge or Unknown label.
              _featureClassProperties.Add(new NameValuePairViewModel(key, ConvertNetworkSourceTypeValue(value), true));
            }
          }
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--------> TraceNetworkModel : Initialize failed, exception while retrieving feature class properties: \n" + ex);
          return false;
        }
        // Set only after both the general and feature class sections have completed.
        _generalInitialized = true;
      }
      catch (Exception ex)
      {
        // Exceptions raised outside the two inner blocks are logged here, and execution falls
        // through to return true while the flag stays false.
        _generalInitialized = false;
        System.Diagnostics.Trace.WriteLine("--- TraceNetworkModel : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- TraceNetworkModel : end ---");
      }

      return true;
    }

    // Initialize for the first time if it is not initialized.
    internal async Task<bool> InitializeNetworkTopologyPropertiesAsync(ItemInfoValue iiv)
    {
      if (_networkTopologyInitialized)
        return true;

      try
      {
        _networkTopologyProperties = new ObservableCollection<NameValuePairViewModel>();

        if(NothingInitialized)
        {
          // Clears the helper cache only when no other initializer has succeeded yet; see
          // NothingInitialized.
          await UtilityNetworkHelper.ResetBaseNetworkCache(iiv);
        }

        string topologyIsEnabled = await UtilityNetworkHelper.GetIsValidIndexAsync(iiv);
        _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.IsEnabled, topologyIsEnabled, true));

        var vTuple = await UtilityNetworkHelper.GetIndexUpdateInfoAsync(iiv, IndexUpdateInfo.esriIUICreateIndexTime);
        // For every timing tuple, Item1 is read as seconds since 1970 UTC and Item2 as a duration
        // passed to RoundingOff. Each row is added only when its value is above zero, so a missing
        // tuple or a zero value skips that row.
        if(vTuple != null && vTuple.Item1 > 0)
        {
          var initialEnableTopologyTime = DoubleToDateTimeString(vTuple.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.InitialEnableTopologyTime, initialEnableTopologyTime, true));
        }
        if(vTuple != null && vTuple.Item2 > 0)
        {
          // For example, an Item2 of 1234 becomes "1.23 seconds"; the decimal separator follows
          // the current culture, as with the string.Format calls below.
          var initialEnableTopologyTookTime = $"{RoundingOff(vTuple.Item2):0.00}" + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.InitialEnableTopologyDuration, initialEnableTopologyTookTime, true));
        }
        //edge count
        string edgesCount = await UtilityNetworkHelper.GetEdgeCountAsync(iiv);
        _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.EdgesCount, edgesCount, true));

        //junction count
        string jCount = await UtilityNetworkHelper.GetJunctionCountAsync(iiv);
        _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.JunctionCount, jCount, true));

        string pointErrorsCount = await UtilityNetworkHelper.GetPointErrorCountAsync(iiv);
        _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.PointErrorCount, pointErrorsCount, true));

        string lienErrorsCount = await UtilityNetworkHelper.GetLineErrorCountAsync(iiv);
        _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.LineErrorCount, lienErrorsCount, true));

        string dirtyAreasCount = await UtilityNetworkHelper.GetDirtyAreaCountAsync(iiv);
        _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.DirtyAreaCount, dirtyAreasCount, true));

        //Full validate topology/upgrade time
        var vTuple1 = await UtilityNetworkHelper.GetIndexUpdateInfoAsync(iiv, IndexUpdateInfo.esriIUIFullIndexUpdateTime);
        if(vTuple1 != null && vTuple1.Item1 > 0)
        {
          var fullValidateTopologyTime = DoubleToDateTimeString(vTuple1.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.FullValidateTopologyTime, fullValidateTopologyTime, true));
        }
        if(vTuple1 != null && vTuple1.Item2 > 0)
        {
          var fullValidateTopologyTookTime = string.Format("{0:0.00}", RoundingOff(vTuple1.Item2)) + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.FullValidateTopologyDuration, fullValidateTopologyTookTime, true));
        }
        
        //Partial validate topology/upgrade time
        var vTuple2 = await UtilityNetworkHelper.GetIndexUpdateInfoAsync(iiv, IndexUpdateInfo.esriIUIPartialIndexUpdateTime);
        if(vTuple2 != null && vTuple2.Item1 > 0)
        {
          var partialValidateTopologyTime = DoubleToDateTimeString(vTuple2.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.PartialValidateTopologyTime, partialValidateTopologyTime, true));
        }
        if(vTuple2 != null && vTuple2.Item2 > 0)
        {
          var partialValidateTopologyTookTime = string.Format("{0:0.00}", RoundingOff(vTuple2.Item2)) + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.PartialValidateTopologyDuration, partialValidateTopologyTookTime, true));
        }
        //Enable network topology time 
        var vTuple3 = await UtilityNetworkHelper.GetIndexUpdateInfoAsync(iiv, IndexUpdateInfo.esriIUIRecreateIndexTime);
        if(vTuple3 != null && vTuple3.Item1 > 0)
        {
          var enableTopologyTime = DoubleToDateTimeString(vTuple3.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.EnableTopologyTime, enableTopologyTime, true));
        }
        if(vTuple3 != null && vTuple3.Item2 > 0)
        {
          var enableTopologyTookTime = string.Format("{0:0.00}", RoundingOff(vTuple3.Item2)) + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.EnableTopologyDuration, enableTopologyTookTime, true));
        }
        //Disable network topology time
        var vTuple4 = await UtilityNetworkHelper.GetIndexUpdateInfoAsync(iiv, IndexUpdateInfo.esriIUIDropIndexTime);
        if(vTuple4 != null && vTuple4.Item1 > 0)
        {
          var disableTopologyTime = DoubleToDateTimeString(vTuple4.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.DisableTopologyTime, disableTopologyTime, true));
        }
        if(vTuple4 != null && vTuple4.Item2 > 0)
        {
          var disableTopologyTookTime = string.Format("{0:0.00}", RoundingOff(vTuple4.Item2)) + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.DisableTopologyDuration, disableTopologyTookTime, true));
        }
        //Update IsConnected index.
        var vTuple5 = await UtilityNetworkHelper.GetIndexUpdateInfoAsync(iiv, IndexUpdateInfo.esriIUIUpdateIsConnectedTime);
        // This check uses != 0 instead of > 0, so a negative time would still produce a row.
        if (vTuple5 != null && vTuple5.Item1 != 0)
        {
          var updateIsConnectedTime = DoubleToDateTimeString(vTuple5.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(BaseNetworkPropertiesViewRes.LastUpdateIsConnectedTime, updateIsConnectedTime, true));
        }

        _networkTopologyInitialized = true;

      }
      catch (Exception ex)
      {
        // Logs the message only and returns false. Rows added before the failure stay in the
        // collection until a retry replaces it.
        _networkTopologyInitialized = false;
        System.Diagnostics.Trace.WriteLine("--- TraceNetworkModel.InitializeNetworkTopologyPropertiesAsync : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- TraceNetworkModel.InitializeNetworkTopologyPropertiesAsync : end ---");
        return false;
      }

      return true;
    }


    // Initialize for the first time if it is not initialized.
    internal async Task<bool> InitializeNetworkAttributePropertiesAsync(ItemInfoValue iiv)
    {
      if (_networkAttributesInitialized)
        return true;

      try
      {
        _attributes = new ObservableCollection<TNAttributeViewModel>();
        // Both lists are replaced together, so attributes and assignments always come from the
        // same attempt.
        _assignments = new ObservableCollection<TNAssignmentViewModel>();

        if (NothingInitialized)
        {
          await UtilityNetworkHelper.ResetBaseNetworkCache(iiv);
        }

        IUNAttributeInterop[] attribute = await UtilityNetworkHelper.GetBaseNetworkAttributesAsync(iiv);
        if (attribute != null)
        {
          foreach(var att in attribute)
          {
            string attDataType = string.Empty;
            string fieldType = string.Empty;
            string attNullable = string.Empty;
            string attApportionable = string.Empty;
            string attEmbedded = string.Empty;

            // Data types not listed here leave the label empty.
            switch(att.GetAttributeDataType())
            {
              case AttributeDataType.esriNADTInteger:
              {
                attDataType = BaseNetworkPropertiesViewRes.Integer;
                break;
              }
              case AttributeDataType.esriNADTFloat:
              {
                attDataType = BaseNetworkPropertiesViewRes.Float;
                break;
              }
              case AttributeDataType.esriNADTDouble:
              {
                attDataType = BaseNetworkPropertiesViewRes.Double;
                break;
              }
              case AttributeDataType.esriNADTBoolean:
              {
                attDataType = BaseNetworkPropertiesViewRes.Boolean;
                break;
              }
            }

            switch(att.GetAttributeFieldType())
            {
              // The small integer field type is shown with the Integer label and the integer field
              // type with the Long label; unlisted field types leave the label empty.
              case AttributeFieldType.esriFieldTypeSmallInteger:
                {
                  fieldType = BaseNetworkPropertiesViewRes.Integer;
                  break;
                }
              case AttributeFieldType.esriFieldTypeInteger:
                {
                  fieldType = BaseNetworkPropertiesViewRes.Long;
                  break;
                }
              case AttributeFieldType.esriFieldTypeDouble:
                {
                  fieldType = BaseNetworkPropertiesViewRes.Double;
                  break;
                }
              case AttributeFieldType.esriFieldTypeDate:
                {
                  fieldType = BaseNetworkPropertiesViewRes.Date;
                  break;
                }
            }

            if(att.GetAttributeIsNullable())
            {
              attNullable = BaseNetworkPropertiesViewRes.True;
            }
            else
            {
              attNullable = BaseNetworkPropertiesViewRes.False;
            }

            if(att.GetAttributeIsApportionable())
            {
              attApportionable = BaseNetworkPropertiesViewRes.True;
            }
            else
            {
              attApportionable = BaseNetworkPropertiesViewRes.False;
            }

            // The shown size is the bit size plus one when the attribute is nullable. For example,
            // a nullable 4-bit attribute is shown as the True label followed by " (5)".
            if(att.GetAttributeIsEmbedded())
            {
              long embedBit = att.GetAttributeBitSize();
              if(att.GetAttributeIsNullable())
              {
                embedBit++;
              }
              attEmbedded = BaseNetworkPropertiesViewRes.True;
              attEmbedded += " (";
              attEmbedded += embedBit.ToString();
              attEmbedded += ")";
            }
            else
            {
              attEmbedded = BaseNetworkPropertiesViewRes.False;
            }

            // Ids, names, domain, creation time and substitute attribute are passed through
            // exactly as the interop object reports them.
            var tnAtt = new TNAttributeViewModel(att.GetAttributeId(), att.GetAttributeName(), string.Empty, fieldType, attDataType, att.GetAttributeDomainName(), att.GetCreationTime(), att.GetNetworkAttributeToSubstitute(), attNullable, attApportionable, attEmbedded, 0, 0, true);
            _attributes.Add(tnAtt);
          }
        }

        IUNAssignmentInterop[] assignment = await UtilityNetworkHelper.GetBaseNetworkAssignmentsAsync(iiv);
        if (assignment != null)
        {
          foreach(var assign in assignment)
          {
            // Keeps only the text after the last dot, so "a.b.Lines" becomes "Lines". A name with
            // no dot is kept whole, because LastIndexOf returns -1 and the substring then starts
            // at 0.
            string attSrcName = assign.GetSourceName().Substring(assign.GetSourceName().LastIndexOf('.') + 1);
            var tnAssign = new TNAssignmentViewModel(assign.GetAttributeName(), attSrcName, assign.GetIsFieldEvaluator(), assign.GetFieldName(), true);
            _assignments.Add(tnAssign);
          }
        }

        _networkAttributesInitialized = true;

      }
      catch (Exception ex)
      {
        _networkAttributesInitialized = false;
        System.Diagnostics.Trace.WriteLine("--- TraceNetworkModel.InitializeNetworkAttributePropertiesAsync : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- TraceNetworkModel.InitializeNetworkAttributePropertiesAsync : end ---");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Allows the instance to be garbage collected
    /// </summary>
    internal static void Reset()
    {
      // Does nothing when there is no instance, so extra Reset calls are harmless.
      if (_traceNetworkModel == null)
        return;

      _traceNetworkModel.ReleaseRef();

      // Once the count reaches zero, dropping the static reference lets the instance be garbage
      // collected. The static collections are not cleared, and the next Instance starts with all
      // flags false.
      if (_traceNetworkModel._refCount == 0)
        _traceNetworkModel = null;
    }


    internal static void AddRef()
    {
      // Going through Instance creates the singleton if needed, so AddRef can be the first call.
      Instance._refCount++;
    }

    #endregion internal methods


    private double RoundingOff(long tmpDuration)
    {
      // Adds 5 before the integer division by 10, rounding half up to hundredths of the final
      // unit; dividing by 100 then scales it down. For example, 12345 → 1235 → 12.35, and 4 → 0 →
      // 0.
      tmpDuration = (tmpDuration + 5) / 10;
      return tmpDuration / (double)100;
    }

    private string DoubleToDateTimeString(double time)
    {
      // The epoch is built with Unspecified kind, and ToLocalTime treats that kind as UTC, so the
      // input is read as seconds since 1970 UTC.
      var modificationTime = new System.DateTime(1970, 1, 1, 0, 0, 0);
      modificationTime = modificationTime.AddSeconds(time);
      modificationTime = modificationTime.ToLocalTime();

      // Produces a 24-hour "yyyy-MM-dd HH:mm:ss" string in local time, such as "2000-01-02
      // 13:04:05".
      return $"{modificationTime:yyyy}-{modificationTime:MM}-{modificationTime:dd} {modificationTime:HH}:{modificationTime:mm}:{modificationTime:ss}";
    }

    private void ReleaseRef()
    {
      if (_refCount > 0)
        _refCount--;
    }
  }
}
