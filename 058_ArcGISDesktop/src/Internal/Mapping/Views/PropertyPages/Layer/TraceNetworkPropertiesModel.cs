/*
 * Builds and caches the rows that the trace network layer property pages display: general and
 * participating-class name/value pairs, network topology status, and network attributes with their
 * assignments. One shared instance is reached through Instance. Each page view model calls one of
 * the three async initializers with its layer. The initializer queries MappingModule, turns the
 * raw values into display text and fills new observable collections. An initializer that succeeds
 * sets its own flag, so later calls return at once without querying again. AddRef and Reset count
 * the pages using the model, and the instance is dropped when the count falls to zero, so the next
 * access starts uninitialized.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.TraceNetwork;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Keeps its flags and reference count per instance. The collections it exposes are static, so
  /// they outlive a dropped instance until an initializer replaces them.
  /// </summary>
  internal class TraceNetworkPropertiesModel
  {
    #region Constructor/destructor

    /// <summary>
    /// Private, so an instance can only be obtained through the Instance property.
    /// </summary>
    private TraceNetworkPropertiesModel()
    {
    }

    ~TraceNetworkPropertiesModel()
    {
    }
    #endregion Constructor/destructor
    #region TraceNetworkModel implementation
    /// <summary>
    /// Creates the shared instance on first access, and again after Reset has cleared it. A new
    /// instance starts with all three flags false and a zero count.
    /// </summary>
    internal static TraceNetworkPropertiesModel Instance
    {
      get
      {
        if (_traceNetworkModel == null)
          _traceNetworkModel = new TraceNetworkPropertiesModel();

        return _traceNetworkModel;
      }
    }
    #endregion TraceNetworkModel implementation
    #region UI support
    public static int RowHeight
    {
      get { return 24; }
    }
    /// <summary>
    /// Returns the current static collection. The initializers assign a new collection rather than
    /// clearing this one, so a binding has to be refreshed after initializing before it shows the
    /// new rows.
    /// </summary>
    public ObservableCollection<NameValuePairViewModel> GeneralProperties
    {
      get { return _generalProperties; }
    }

    public ObservableCollection<NameValuePairViewModel> FeatureClassProperties 
    {
      get { return _featureClassProperties; }
    }
    
    public ObservableCollection<NameValuePairViewModel> NetworkTopologyProperties 
    {
      get { return _networkTopologyProperties; }
    }
    
    public ObservableCollection<TNAttributeViewModel> Attributes 
    {
      get { return _attributes; }
    }

    public ObservableCollection<TNAssignmentViewModel> Assignments 
    {
      get { return _assignments; }
    }

    /// <summary>
    /// True only when none of the three initializers has completed. A failed initializer leaves its
    /// flag false, so it counts as not initialized.
    /// </summary>
    public bool NothingInitialized
    {
      get { return !(_generalInitialized || _networkTopologyInitialized || _networkAttributesInitialized); }
    }

    #endregion UI support
    #region Public methods
    /// <summary>
    /// Maps a boxed source type code to display text: 1 gives Junction, 2 SimpleEdge and 3
    /// ComplexEdge. Any other number, a null, or a value that is not a boxed int gives Unknown; a
    /// boxed long such as 2L, for example, fails the as int? test.
    /// </summary>
    private string ConvertNetworkSourceTypeValue(object sourceValue)
    {
      string str = LocalResources.NetworkPropertiesViewRes.Unknown;
      int? type = sourceValue as int?;
      if (type != null)
      {
        switch (type)
        {
          case 1:
            str = LocalResources.NetworkPropertiesViewRes.Junction;
            break;
          case 2:
            str = LocalResources.NetworkPropertiesViewRes.SimpleEdge;
            break;
          case 3:
            str = LocalResources.NetworkPropertiesViewRes.ComplexEdge;
            break;
          default:
            str = LocalResources.NetworkPropertiesViewRes.Unknown;
            break;
        }
      }
      return str;
    }


    /// <summary>
    /// Fills the general rows first and then the feature class rows. If either inner query throws,
    /// the method logs the error and returns false, leaving the flag false and the collections
    /// partly filled. An exception outside those blocks reaches the outer catch, which logs it and
    /// returns true. After a successful pass the flag is set, and every later call returns true at
    /// once.
    /// </summary>
    internal async Task<bool> InitializeGeneralPropertiesAsync(ArcGIS.Desktop.Mapping.Layer layer)
    {
      if (_generalInitialized)
      {
        return true;
      }
      try
      {
        // A new collection replaces the old one rather than clearing it, so anything still holding
        // the previous collection keeps its old rows.
        _generalProperties = new ObservableCollection<NameValuePairViewModel>();

        try
        {
          // Rows appear in the order they are added: created time, network version, release text,
          // definition modification time, owner, then the upgrade entries.
          string created = await MappingModule.GetBaseNetworkCreatedTimeAsync(layer.ProjectID, layer.Map.URI, layer.URI);
          _generalProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.CreatedTime, created, true));

          string release = await MappingModule.GetBaseNetworkReleaseAsync(layer.ProjectID, layer.Map.URI, layer.URI);
          _generalProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.TraceNetworkVersion, release, true));

          string elraVoVersion = await MappingModule.GetProVersionAsync(layer.ProjectID, layer.Map.URI, layer.URI);
          // Removes every occurrence of "ElraVo" from the returned text before it is displayed.
          elraVoVersion = elraVoVersion.Replace("ElraVo", "");
          _generalProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.CreatedWithElraVoRelease, elraVoVersion, true));

          Tuple<double, long> modificationTimeInfo = await MappingModule.GetIndexUpdateInfoAsync(layer.ProjectID, layer.Map.URI, layer.URI, IndexUpdateInfo.esriIUIDefinitionModificationTime);
          // The modification time row is added only when the query returns a tuple. Item1 is read
          // as seconds since 1970 by DoubleToDateTimeString, and Item2 is not used here.
          if (modificationTimeInfo != null)
          {
            string lastModified = DoubleToDateTimeString(modificationTimeInfo.Item1);
            _generalProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.LastModifiedTime, lastModified, true));
          }

          bool isFileGDB = await MappingModule.GetIsFileGDBAsync(layer.ProjectID, layer.Map.URI, layer.URI);
          string ownerStr = await MappingModule.GetUserIdentityAsync(layer.ProjectID, layer.Map.URI, layer.URI);
          // The owner row appears only when the identity text is non-empty and the data source is
          // not a file geodatabase.
          if (ownerStr.Length > 0 && !isFileGDB)
          {
            _generalProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.PortalTraceNetworkOwner, ownerStr, true));
          }

          // Counts the upgrade rows added, so that a single empty Upgraded row can be shown when
          // no key matched.
          int Has_Upgraded = 0;
          INativePropertySet baseNetworkProperty = await MappingModule.GetBaseNetworkPropertySetAsync(layer.ProjectID, layer.Map.URI, layer.URI);
          // Walks every key/value pair by index. Each non-empty string value whose key starts with
          // DatasetUpgrade_ adds a row labelled Upgraded, with the value as its text. For example,
          // two matching keys give two Upgraded rows, and no matching key gives one row with an
          // empty value.
          for (int number = 0; number < baseNetworkProperty.Count(); number++)
          {
            string tmpKey;
            object tmpValue;
            baseNetworkProperty.GetKeyValue(number, out tmpKey, out tmpValue);
            string stringValue = tmpValue as string;
            if (!string.IsNullOrEmpty(stringValue))
            {
              if (tmpKey.StartsWith("DatasetUpgrade_"))
              {
                _generalProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.Upgraded, stringValue, true));
                Has_Upgraded++;
              }
            }
          }
          if (Has_Upgraded == 0)
          {
            _generalProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.Upgraded, string.Empty, true));
          }
        }
        catch (Exception genInitExc)
        {
          Trace.WriteLine("--------> TraceNetworkModel : Initialize failed, exception while retrieving general properties: \n" + genInitExc?.ToString());
          return false;
        }

        // Get feature class properties

        _featureClassProperties = new ObservableCollection<NameValuePairViewModel>();

        try
        {
          // Each participating class in the returned set becomes a row named by its key, with its
          // value converted by ConvertNetworkSourceTypeValue. A null set leaves the collection
          // empty.
          INativePropertySet propertySet = await MappingModule.GetTraceNetworkParticipatingClassesAsync(layer.ProjectID, layer.Map.URI, layer.URI);
          if (propertySet != null)
          {
            int count = propertySet.Count();
            for (int i = 0; i < count; i++)
            {
              string tmKey;
              object tmpValue;
              propertySet.GetKeyValue(i, out tmKey, out tmpValue);
              _featureClassProperties.Add(new NameValuePairViewModel(tmKey, ConvertNetworkSourceTypeValue(tmpValue), true));
            }
          }
        }
        catch (Exception fcInitExc)
        {
          Trace.WriteLine("--------> TraceNetworkModel : Initialize failed, exception while retrieving feature class properties: \n" + fcInitExc?.ToString());
          return false;
        }

        // Ending handling..
        _generalInitialized = true;
      }
      catch (Exception exc)
      {
        _generalInitialized = false;

        Trace.WriteLine("--- TraceNetworkModel : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- TraceNetworkModel : end ---");
      }
      return true;
    }

    /// <summary>
    /// Fills the topology rows in a fixed order: enabled state, enable time and duration, edge and
    /// junction counts, point error, line error and dirty area counts, then the times and durations
    /// of full validate, partial validate, re-enable and disable, and finally the last
    /// update-is-connected time. An exception stops the filling and keeps the rows added so far. It
    /// also leaves the flag false, so the next call starts again with a new collection. The
    /// exception is only logged, and the method returns true on every path.
    /// </summary>
    internal async Task<bool> InitializeNetworkTopologyPropertiesAsync(ArcGIS.Desktop.Mapping.Layer layer)
    {
      if (_networkTopologyInitialized)
      {
        return true;
      }
      try
      {
        _networkTopologyProperties = new ObservableCollection<NameValuePairViewModel>();

        //  Network Topology Properties 
        // Enabled    
        string enabled = await MappingModule.GetIsValidIndexAsync(layer.ProjectID, layer.Map.URI, layer.URI);
        _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.IsEnabled, enabled, true));

        // Item1 of each index tuple is a time in seconds since 1970. Item2 is a whole-number
        // duration that RoundingOff divides by 1000 before it is shown as seconds. A null tuple
        // adds neither row.
        Tuple<double, long> indexInfo = await MappingModule.GetIndexUpdateInfoAsync(layer.ProjectID, layer.Map.URI, layer.URI, IndexUpdateInfo.esriIUICreateIndexTime);

        // The time row and the duration row are checked separately, so a tuple with a positive
        // time and a zero duration adds only the time row.
        if (indexInfo != null && indexInfo.Item1 > 0.0)
        {
          // Time of enable topology
          string time = DoubleToDateTimeString(indexInfo.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.InitialEnableTopologyTime, time, true));
        }
        if (indexInfo != null && indexInfo.Item2 > 0)
        {
          // Duration of enable topology
          string duration = $"{RoundingOff(indexInfo.Item2):0.00}" + " seconds";  // (0.00)
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.InitialEnableTopologyDuration, duration, true));
        }

        // Edge Count 
        string edgeCount = await MappingModule.GetEdgeCountAsync(layer.ProjectID, layer.Map.URI, layer.URI);
        _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.EdgeCount, edgeCount, true));

        // Junction Count  
        string junctionCount = await MappingModule.GetJunctionCountAsync(layer.ProjectID, layer.Map.URI, layer.URI);
        _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.JunctionCount, junctionCount, true));

        // Point Error Count    
        long pointErrorCount = await MappingModule.GetPointErrorCountAsync(layer.ProjectID, layer.Map.URI, layer.URI);
        // The error and dirty area counts come back as numbers and are converted with ToString.
        // The edge and junction counts arrive already as text.
        _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.PointErrorCount, pointErrorCount.ToString(), true));

        // Line Error Count    
        long lineErrorCount = await MappingModule.GetLineErrorCountAsync(layer.ProjectID, layer.Map.URI, layer.URI);
        _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.LineErrorCount, lineErrorCount.ToString(), true));

        // Dirty Area Count 
        long dirtyAreaCount = await MappingModule.GetDirtyAreaCountAsync(layer.ProjectID, layer.Map.URI, layer.URI);
        _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.DirtyAreaCount, dirtyAreaCount.ToString(), true));


        // Validation Info
        // esriIUIFullIndexUpdateTime
        Tuple<double, long> fullValidationInfo = await MappingModule.GetIndexUpdateInfoAsync(layer.ProjectID, layer.Map.URI, layer.URI, IndexUpdateInfo.esriIUIFullIndexUpdateTime);

        if (fullValidationInfo != null && fullValidationInfo.Item1 > 0.0)
        {
          // Time of full validate topology     
          string time = DoubleToDateTimeString(fullValidationInfo.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.FullValidateTopologyTime, time, true));
        }
        if (fullValidationInfo != null && fullValidationInfo.Item2 > 0)
        {
          // Duration of full validate topology  
          string duration = string.Format("{0:0.00}", RoundingOff(fullValidationInfo.Item2)) + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.FullValidateTopologyDuration, duration, true));
        }

        Tuple<double, long> partialValidationInfo = await MappingModule.GetIndexUpdateInfoAsync(layer.ProjectID, layer.Map.URI, layer.URI, IndexUpdateInfo.esriIUIPartialIndexUpdateTime);

        if (partialValidationInfo != null && partialValidationInfo.Item1 > 0.0)
        {
          // Time of partial validate topology 
          string time = DoubleToDateTimeString(partialValidationInfo.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.PartialValidateTopologyTime, time, true));
        }
        if (partialValidationInfo != null && partialValidationInfo.Item2 > 0)
        {
          // Duration of partial validate topology     
          string duration = string.Format("{0:0.00}", RoundingOff(partialValidationInfo.Item2)) + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.PartialValidateTopologyDuration, duration, true));
        }

        // Enable Topology
        Tuple<double, long> reCreateInfo = await MappingModule.GetIndexUpdateInfoAsync(layer.ProjectID, layer.Map.URI, layer.URI, IndexUpdateInfo.esriIUIRecreateIndexTime);

        if (reCreateInfo != null && reCreateInfo.Item1 > 0.0)
        {
          // Time of (re-)Enable Topology
          string time = DoubleToDateTimeString(reCreateInfo.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.EnableTopologyTime, time, true));
        }

        if (reCreateInfo != null && reCreateInfo.Item2 > 0)
        {
          // Duration of (re-)Enable Topology 
          string duration = string.Format("{0:0.00}", RoundingOff(reCreateInfo.Item2)) + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.EnableTopologyDuration, duration, true));
        }

        // Disable Topology
        Tuple<double, long> dropInfo = await MappingModule.GetIndexUpdateInfoAsync(layer.ProjectID, layer.Map.URI, layer.URI, IndexUpdateInfo.esriIUIDropIndexTime);

        if (dropInfo != null && dropInfo.Item1 > 0.0)
        {
          // Time of Disable Topology
          string time = DoubleToDateTimeString(dropInfo.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.DisableTopologyTime, time, true));
        }

        if (dropInfo != null && dropInfo.Item2 > 0)
        {
          // Duration of Disable Topology 
          string duration = string.Format("{0:0.00}", RoundingOff(dropInfo.Item2)) + " seconds";
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.DisableTopologyDuration, duration, true));
        }

        // Last time of "Update Is Connected"
        Tuple<double, long> lastModifiedTime = await MappingModule.GetIndexUpdateInfoAsync(layer.ProjectID, layer.Map.URI, layer.URI, IndexUpdateInfo.esriIUIUpdateIsConnectedTime);
        // Like the other index queries above, this result is checked for null. A zero time is
        // skipped.
        if (lastModifiedTime != null && lastModifiedTime.Item1 != 0)
        {
          string lastTime = DoubleToDateTimeString(lastModifiedTime.Item1);
          _networkTopologyProperties.Add(new NameValuePairViewModel(LocalResources.NetworkPropertiesViewRes.LastUpdateIsConnectedTime, lastTime, true));
        }

        // Set only after every row has been added, so a throw from any query above makes the next
        // call rebuild the rows.
        _networkTopologyInitialized = true;
      }
      catch (Exception exc)
      {
        _networkTopologyInitialized = false;

        Trace.WriteLine("--- TraceNetworkModel.InitializeNetworkTopologyPropertiesAsync : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- TraceNetworkModel.InitializeNetworkTopologyPropertiesAsync : end ---");
      }
      return true;
    }

    /// <summary>
    /// Builds one attribute row for each network attribute and one assignment row for each
    /// assignment. A null array from either query adds no rows. Like the other initializers, it
    /// logs failures, keeps the flag false and returns true.
    /// </summary>
    internal async Task<bool> InitializeNetworkAttributePropertiesAsync(ArcGIS.Desktop.Mapping.Layer layer)
    {
      if (_networkAttributesInitialized)
      {
        return true;
      }
      try
      {
        _attributes = new System.Collections.ObjectModel.ObservableCollection<TNAttributeViewModel>();
        _assignments = new System.Collections.ObjectModel.ObservableCollection<TNAssignmentViewModel>();

        IUNAttributeInterop[] attributes = await MappingModule.GetBaseNetworkAttributesAsync(layer.ProjectID, layer.Map.URI, layer.URI);
        if (attributes != null)
        {
          foreach (IUNAttributeInterop natt in attributes)
          {
            string dataType = string.Empty;
            string fieldType = string.Empty;
            string nullable = string.Empty;
            string apportionable = string.Empty;
            string embedded = string.Empty;
            // A data type other than the four listed leaves the text empty.
            switch (natt.GetAttributeDataType())
            {
              case AttributeDataType.esriNADTInteger:
                dataType = LocalResources.NetworkPropertiesViewRes.Integer;
                break;
              case AttributeDataType.esriNADTFloat:
                dataType = LocalResources.NetworkPropertiesViewRes.Float;
                break;
              case AttributeDataType.esriNADTDouble:
                dataType = LocalResources.NetworkPropertiesViewRes.Double;
                break;
              case AttributeDataType.esriNADTBoolean:
                dataType = LocalResources.NetworkPropertiesViewRes.Boolean;
                break;
              default:
                break;
            }

            // Labels follow the field size: a small integer is shown as Integer and an integer as
            // Long. Any other field type leaves the text empty.
            switch (natt.GetAttributeFieldType())
            {
              case AttributeFieldType.esriFieldTypeSmallInteger:
                fieldType = LocalResources.NetworkPropertiesViewRes.Integer;
                break;
              case AttributeFieldType.esriFieldTypeInteger:
                fieldType = LocalResources.NetworkPropertiesViewRes.Long;
                break;
              case AttributeFieldType.esriFieldTypeDouble:
                fieldType = LocalResources.NetworkPropertiesViewRes.Double;
                break;
              case AttributeFieldType.esriFieldTypeDate:
                fieldType = LocalResources.NetworkPropertiesViewRes.Date;
                break;
              default:
                break;
            }

            // =strNullable
            if (natt.GetAttributeIsNullable())
              nullable = LocalResources.NetworkPropertiesViewRes.True;
            else
              nullable = LocalResources.NetworkPropertiesViewRes.False;

            // =strApportionable
            if (natt.GetAttributeIsApportionable())
              apportionable = LocalResources.NetworkPropertiesViewRes.True;
            else
              apportionable = LocalResources.NetworkPropertiesViewRes.False;

            // =strEmbedded
            if (natt.GetAttributeIsEmbedded())
            {
              // The size shown includes one extra bit when the attribute is nullable. For example,
              // a 3-bit nullable attribute gives the localized word for True followed by (4).
              long bitSize = natt.GetAttributeBitSize();

              if (natt.GetAttributeIsNullable())
                ++bitSize;  // Null value indicator

              embedded = LocalResources.NetworkPropertiesViewRes.True + " (";
              embedded = embedded + bitSize.ToString();
              embedded = embedded + ")";
            }
            else
              embedded = LocalResources.NetworkPropertiesViewRes.False;

            // Attribute rows keep the order of the returned array.
            _attributes.Add(new TNAttributeViewModel(natt.GetAttributeId(),
                                          natt.GetAttributeName(),
                                          string.Empty,
                                          fieldType,
                                          dataType,
                                          natt.GetAttributeDomainName(),
                                          natt.GetCreationTime(),
                                          natt.GetNetworkAttributeToSubstitute(),
                                          nullable,
                                          apportionable,
                                          embedded,
                                          0,
                                          0,
                                          true));
          }
        }

        IUNAssignmentInterop[] assignments = await MappingModule.GetBaseNetworkAssignmentsAsync(layer.ProjectID, layer.Map.URI, layer.URI);
        if (assignments != null)
        {
          foreach (IUNAssignmentInterop nass in assignments)
          {
            string sourceType = nass.GetSourceName();
            // Keeps only the text after the last dot, so x.y.Lines gives Lines. With no dot,
            // LastIndexOf returns -1 and the whole name is kept.
            sourceType = sourceType.Substring(sourceType.LastIndexOf('.') + 1);

            _assignments.Add(new TNAssignmentViewModel(nass.GetAttributeName(),
                                            sourceType,
                                            nass.GetIsFieldEvaluator(),
                                            nass.GetFieldName(),
                                            true));
          }
        }

        _networkAttributesInitialized = true;
      }
      catch (Exception exc)
      {
        _networkAttributesInitialized = false;

        Trace.WriteLine("--- TraceNetworkModel.InitializeNetworkAttributePropertiesAsync : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- TraceNetworkModel.InitializeNetworkAttributePropertiesAsync : end ---");
      }
      return true;
    }
    #endregion Public methods
    #region Reference Counting
    /// <summary>
    /// Releases one reference and drops the shared instance once the count is zero. This also
    /// happens when the count is already zero before the call. The static collections are not
    /// cleared here.
    /// </summary>
    internal static void Reset()
    {
      // Reference counted change, clear everything
      if (_traceNetworkModel == null)
        return;

      _traceNetworkModel.ReleaseRef();
      if (_traceNetworkModel._refCount == 0)
        _traceNetworkModel = null;
    }

    /// <summary>
    /// Goes through Instance, so it creates the shared instance first if none exists.
    /// </summary>
    internal static void AddRef()
    {
      // Increase reference count
      Instance._refCount++;
    }

    #endregion Reference Counting
    #region Private duration conversion methods
    /// <summary>
    /// Divides by 1000 and rounds to the nearest hundredth using integer steps. For example, 12345
    /// becomes (12345 + 5) / 10 = 1235, then 12.35. For non-negative input, halves round up, so
    /// 1995 gives 2.00.
    /// </summary>
    private double RoundingOff(long tmpDuration)
    {
      tmpDuration = (tmpDuration + 5) / 10;
      return tmpDuration / 100.0;
    }

    /// <summary>
    /// Treats time as seconds after midnight on 1 January 1970. The DateTime has unspecified kind,
    /// so ToLocalTime converts it as if it were UTC. For example, 86400 is 1970-01-02 00:00:00 UTC;
    /// it is then shifted to the local zone and formatted as yyyy-MM-dd HH:mm:ss on a 24-hour
    /// clock.
    /// </summary>
    private string DoubleToDateTimeString(double time)
    {
      DateTime dateTetwork = new DateTime(1970, 1, 1, 0, 0, 0);
      dateTetwork = dateTetwork.AddSeconds(time);
      dateTetwork = dateTetwork.ToLocalTime();
      return $"{dateTetwork:yyyy}-{dateTetwork:MM}-{dateTetwork:dd} {dateTetwork:HH}:{dateTetwork:mm}:{dateTetwork:ss}";
    }
    #endregion
    #region Private properties
    /// <summary>
    /// The instance that Instance returns. It is null until first access and again after Reset
    /// drops it.
    /// </summary>
    private static TraceNetworkPropertiesModel _traceNetworkModel;
    #endregion Private properties
    #region Private methods
    /// <summary>
    /// Lowers the count but never below zero, so extra Reset calls cannot make it negative.
    /// </summary>
    private void ReleaseRef()
    {
      // With negative levels pieces won't go away...
      if (_refCount > 0)
        _refCount--;
    }

    #endregion Private methods
    #region Member variables
    /// <summary>
    /// Number of page view models holding the instance. AddRef raises it and Reset lowers it.
    /// </summary>
    private int _refCount;
    /// <summary>
    /// Each flag is set only when its initializer completes, and once set it makes later calls to
    /// that initializer return at once.
    /// </summary>
    private bool _generalInitialized;
    private bool _networkTopologyInitialized;
    private bool _networkAttributesInitialized;
    /// <summary>
    /// Static, so every instance shares them and they keep their last rows after an instance is
    /// dropped. Each initializer assigns new collections instead of clearing these.
    /// </summary>
    private static ObservableCollection<NameValuePairViewModel> _generalProperties;
    private static ObservableCollection<NameValuePairViewModel> _featureClassProperties;
    private static ObservableCollection<NameValuePairViewModel> _networkTopologyProperties;

    private static ObservableCollection<TNAttributeViewModel> _attributes;
    private static ObservableCollection<TNAssignmentViewModel> _assignments;
    #endregion
  }
}
