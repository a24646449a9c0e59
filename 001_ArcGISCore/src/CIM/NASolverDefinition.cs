using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM.NAXSerialize;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents ArcGIS network analysis solver definition.
  /// This is an abstract base classe.</summary>
  /// <remarks>
  /// ArcGIS network analysis solver definitions define metadata and settings for particular network analysis function, and input features to be processed.<para />
  /// This class defines general metadata properties such as what travel mode was used to impose the impedance type, restriction attributes etc.<para />
  /// An additional hierarchy-related metadata properties are also defined: ResetHierarchyRangesOnBind, UseHierarchy.<para />
  /// Subclasses of this class in addition deal with function-specific tool inputs and analysis settings.<para />
  /// 
  /// <seealso cref="NASolverLayerDocument" />, <seealso cref="NASolverAnalysisResult" />.<para />
  /// </remarks>
  [Serializable] [DataContract] [XmlType]
  public abstract class NASolverDefinition : CIMObject
  {
    #region Cim XML element name constants

    //XML element names
    private const string XmlElementNameAccumulateAttributeNames = "AccumulateAttributeNames";

    //internal/protected
    private protected const string XmlElementNameTimeOfDayIsUTC = "TimeOfDayIsUTC";
    private const string XmlElementNameAppliedTravelModeJSON = "AppliedTravelModeJSON";
    private const string XmlElementNameAttributeNames = "AttributeNames";
    private protected const string XmlElementNameDateTimeSynchronizeUsage = "DateTimeSynchronizeUsage";
    private const string XmlElementNameAttributeParameterValues = "AttributeParameterValues";
    private protected const string XmlElementNameCreateTraversalResult = "CreateTraversalResult";
    private protected const string XmlElementNameDefaultCutoff = "DefaultCutoff";
    private const string XmlElementNameHierarchyAttributeName = "HierarchyAttributeName";
    private const string XmlElementNameHierarchyLevelCount = "HierarchyLevelCount";
    private const string XmlElementNameHierarchyMaxValues = "HierarchyMaxValues";
    private const string XmlElementNameHierarchyNumTransitions = "HierarchyNumTransitions";
    private const string XmlElementNameIgnoreInvalidLocations = "IgnoreInvalidLocations";
    private protected const string XmlElementNameInputDateTimeFieldsAreUTC = "InputDateTimeFieldsAreUTC";
    private const string XmlElementNameImpedanceAttributeName = "ImpedanceAttributeName";
    private const string XmlElementNameOutputGeometryPrecision = "OutputGeometryPrecision";
    private const string XmlElementNameOutputGeometryPrecisionUnits = "OutputGeometryPrecisionUnits";
    private protected const string XmlElementNameOutputLines = "OutputLines";
    private const string XmlElementNameRestrictionAttributeNames = "RestrictionAttributeNames";
    private const string XmlElementNameRestrictUTurns = "RestrictUTurns";
    private const string XmlElementNameResetHierarchyRangesOnBind = "ResetHierarchyRangesOnBind";
    private const string XmlElementNameUseHierarchy = "UseHierarchy";
    private const string XmlElementNameNetworkBuildHash = "NetworkBuildHash";
    private protected const string XmlElementNameTimeOfDay = "TimeOfDay";
    private protected const string XmlElementNameTimeOfDayUsage = "TimeOfDayUsage";
    private const string XmlElementNameSolverOverrides = "SolverOverrides";
    private protected const string XmlElementNameTravelDirection = "TravelDirection";

    //JSON elements names
    private const string JsonElementNameAccumulateAttributeNames = "accumulateAttributeNames";

    //internal/protected
    private protected const string JsonElementNameTimeOfDayIsUTC = "timeOfDayIsUTC";
    private const string JsonElementNameAppliedTravelModeJSON = "appliedTravelModeJSON";
    private const string JsonElementNameAttributeNames = "attributeNames";
    private protected const string JsonElementNameDateTimeSynchronizeUsage = "dateTimeSynchronizeUsage";
    private const string JsonElementNameAttributeParameterValues = "attributeParameterValues";
    private protected const string JsonElementNameCreateTraversalResult = "createTraversalResult";
    private protected const string JsonElementNameDefaultCutoff = "defaultCutoff";
    private const string JsonElementNameHierarchyAttributeName = "hierarchyAttributeName";
    private const string JsonElementNameHierarchyLevelCount = "hierarchyLevelCount";
    private const string JsonElementNameHierarchyMaxValues = "hierarchyMaxValues";
    private const string JsonElementNameHierarchyNumTransitions = "hierarchyNumTransitions";
    private const string JsonElementNameIgnoreInvalidLocations = "ignoreInvalidLocations";
    private protected const string JsonElementNameInputDateTimeFieldsAreUTC = "inputDateTimeFieldsAreUTC";
    private const string JsonElementNameImpedanceAttributeName = "impedanceAttributeName";
    private const string JsonElementNameOutputGeometryPrecision = "outputGeometryPrecision";
    private const string JsonElementNameOutputGeometryPrecisionUnits = "outputGeometryPrecisionUnits";
    private protected const string JsonElementNameOutputLines = "outputLines";
    private const string JsonElementNameRestrictionAttributeNames = "restrictionAttributeNames";
    private const string JsonElementNameRestrictUTurns = "restrictUTurns";
    private const string JsonElementNameResetHierarchyRangesOnBind = "resetHierarchyRangesOnBind";
    private const string JsonElementNameUseHierarchy = "useHierarchy";
    private const string JsonElementNameNetworkBuildHash = "networkBuildHash";
    private protected const string JsonElementNameTimeOfDay = "timeOfDay";
    private protected const string JsonElementNameTimeOfDayUsage = "timeOfDayUsage";
    private const string JsonElementNameSolverOverrides = "solverOverrides";
    private protected const string JsonElementNameTravelDirection = "travelDirection";

    #endregion Cim XML element name constants

    #region Private/internal constants

    /// <summary>
    /// Zero stands for "no precision set". The setter turns a converted zero into null, and both
    /// writers leave the precision element out unless the stored value is above zero. So zero and
    /// negative precisions never reach XML or JSON output.
    /// </summary>
    private const double SentinelDoubleValueForNull = 0.0;

    private static DateTime _defaultDateTime;

    /// <summary>
    /// Builds a fallback date of today at 08:00 with DateTimeKind.Unspecified and caches it on
    /// first read. Every later read returns that same value, even after midnight. For example, a
    /// first read at 23:30 yields that day's 08:00 for the rest of the process. The cache is a
    /// plain static field with no locking.
    /// </summary>
    internal static DateTime DefaultDateTime
    {
      get
      {
        DateTime result = _defaultDateTime;
        if (result == default(DateTime))
        {
          result = DateTime.Today;
          result = DateTime.SpecifyKind(result.Add(TimeSpan.FromHours(8)), DateTimeKind.Unspecified);
        }
        else
          result = _defaultDateTime;
        _defaultDateTime = result;

        return result;
      }
    }

    #endregion Private/internal constants

    #region Instance variables

    private string _appliedTravelModeJSON,
                   _impedanceAttributeName;
    private string[] _accumulateAttributeNames,
                     _attributeNames,
                     _restrictionAttributeNames;
    private bool _isUseHierarchyMode;
    private esriNetworkForwardStarBacktrack _restrictUTurnsEnumValue;
    private string _hierarchyAttributeName;
    private int _hierarchyLevelCount;
    private int[] _hierarchyMaxValues,
                  _hierarchyNumTransitions;
    private bool _isIgnoreInvalidLocationsMode;
    private bool _isResetHierarchyRangesOnBindMode;
    private NAAttributeParameterValue[] _attributeParameterValues;
    private Nullable<double> _nullableDoubleOutputGeometryPrecision;
    private esriUnits _outputGeometryPrecisionUnitsEnumValue;
    /// <summary>Hash from a network dataset build result. The hash is used to detect discrepancies between the network dataset used by a solver definition and the network dataset used by a solver.</summary>
    private int _networkBuildHash;
    /// <summary>It provides the ability to set various solver settings in a generic way using a string/object pair.</summary>
    /// <remarks>Do not use this property unless you are certain that the runtime has code to read the appropriate value. No exceptions will be thrown if the key is not supported.</remarks>
    private Dictionary<string, object> _solverOverrides;

    #endregion Instance variables

    #region Public surface

    // ***** general properties *****

    /// <summary>Gets and sets travel mode that was used to impose the impedance type.</summary>
    /// <remarks>This is necessary to identify legend symbology.  It's also passed to UI dialogs to be shown as the analysis settings.<para />
    /// Setting this property will update the impedance type and restriction settings settings; for route/svc area solvers will also update hierarchy use setting.
    /// </remarks>
    public NetworkTravelMode AppliedTravelMode
    {
      get
      {
        string travelModeJSON = _appliedTravelModeJSON;
        if (!string.IsNullOrEmpty(travelModeJSON))
        {
          try
          {
            // A new NetworkTravelMode is parsed from the stored JSON on every get. Changing the
            // returned object has no effect on this definition unless it is assigned back.
            return NetworkTravelMode.FromJson(travelModeJSON);
          }
          catch { throw; }
        }
        // An empty or null stored JSON string reads as no travel mode rather than as a parse
        // failure.
        return null;
      }
      set
      {
        NetworkTravelMode nll = value;
        if (nll != null)
        {
          string valueJSON;
          try
          {
            valueJSON = nll.ToJson();
          }
          catch { throw; }

          try
          {
            // Hierarchy is copied only when the travel mode's value differs from the current one.
            // On a service area solver it is never copied, even when it differs.
            var useHierarchy = (nll.UseHierarchy != this.UseHierarchy);
            if (useHierarchy && this is NAServiceAreaSolver)
              useHierarchy = false; //leave hierarchy as is on service area solver, since hierarchy per se has no effect for svc area

            //NOTE: we're setting primitive properties rather than our dedicated API setters on this object to avoid recursion and repeated pushes of property values at each
            //      travel mode parameter to the native side. We're instead relying on AppliedTravelModeJSON to bring in all of the parameters at once.
            this.ImpedanceAttributeName = nll.ImpedanceAttributeName;
            this.RestrictionAttributeNames = nll.RestrictionAttributeNames;
            this.RestrictUTurns = nll.RestrictUTurns;

            if (useHierarchy)
              this.UseHierarchy = nll.UseHierarchy;

            this.OutputGeometryPrecision = nll.OutputGeometryPrecision;
            this.OutputGeometryPrecisionUnits = nll.OutputGeometryPrecisionUnits;

            //AttributeParameterValues SHOULD MATCH between an analysis request and a solver definition. They cannot be added, or removed - just reordered and changed values.
            //If they do not match, trying to process the analysis will fail in the network analysis actuator. This means that after setting the analysis-level travel mode
            //from the definition, if some of these do not match we won't be able to call Document.Update. Invoking Document.Update isn't needed for CIM specs anyway
            //(no method exists to push property values to the native side) so leaving it out. Also leaving out native side getters, since they'll ultimately
            //not be able to update the settings on the managed side anyway.
            if (AttributeParameterValues != null && nll.AttributeParameterValues != null && AttributeParameterValues.Length > 0 && nll.AttributeParameterValues.Length > 0)
            {
              bool anyParamChanged = false;
              #region update solver-level parameter values with the travel mode values (only if convertible to the existing variant type)
              // Works on a copy of the array so the property can be reassigned as a whole
              // afterwards. The elements in the copy are the same objects as in the current array.
              int numNP = AttributeParameterValues.Length;
              var newNPVals = new NAAttributeParameterValue[numNP];
              System.Array.Copy(AttributeParameterValues, newNPVals, numNP);
              // Entries are keyed by the (AttributeName, ParameterName) pair. The key compares
              // ordinal and case-sensitive, so names differing only in case count as different
              // parameters.
              var stdPnToModelNP = new Dictionary<Tuple<string, string>, NAAttributeParameterValue>();
              foreach (var np in newNPVals)
              {
                Tuple<string, string> t = new Tuple<string, string>(np.AttributeName, np.ParameterName);
                // With duplicate pairs, only the last entry in array order is found by the lookup
                // and updated.
                stdPnToModelNP[t] = np; // overwrite duplicate entries with the latest
              }
              foreach (var nt in nll.AttributeParameterValues)
              {
                Tuple<string, string> t = new Tuple<string, string>(nt.AttributeName, nt.ParameterName);
                NAAttributeParameterValue np;
                object newParamValObj;
                // A travel mode value changes a solver parameter only when that pair already
                // exists here and the value converts to the parameter's existing VarType. Pairs
                // the solver lacks are ignored, and a failed conversion leaves the old value
                // untouched. In both cases anyParamChanged stays false.
                if (stdPnToModelNP.TryGetValue(t, out np)
                  && VariantSerializer.ConvertValue(nt.Value, out newParamValObj, (System.Runtime.InteropServices.VarEnum)np.VarType, VariantUsageType.Property, VariantFormatType.Json, VariantOverrideTypes.None))
                {
                  anyParamChanged = true;
                  np.Value = newParamValObj;
                }
              }
              // assign a new array so the change is raised for the whole property
              if (anyParamChanged)
                AttributeParameterValues = newNPVals;
              #endregion update solver-level parameter values with the travel mode values (only if convertible to the existing variant type)
            }

            //Finally, set AppliedTravelModeJSON
            this.AppliedTravelModeJSON = valueJSON;
          }
          catch { throw; }
        }
        else
          this.AppliedTravelModeJSON = null;
      }
    }
    /// <summary>
    /// Set only through AppliedTravelMode or by deserialization. It holds the exact JSON produced
    /// by NetworkTravelMode.ToJson at assignment time.
    /// </summary>
    public string AppliedTravelModeJSON
    {
      get { return _appliedTravelModeJSON; }
      private set
      {
        _appliedTravelModeJSON = value;
        RaisePropertyChanged(XmlElementNameAppliedTravelModeJSON);
      }
    }

    /// <summary>Gets network element attribute name used as impedance type, as applied per travel mode settings.</summary>
    /// <value>Network element attribute name.</value>
    public string ImpedanceAttributeName
    {
      get { return _impedanceAttributeName; }
      private set
      {
        _impedanceAttributeName = value;
        RaisePropertyChanged(XmlElementNameImpedanceAttributeName);
      }
    }

    /// <summary>Gets and sets a list of network attribute names that will have result values accumulated.</summary>
    /// <value>Array of strings for network element attribute names.</value>

    public string[] AccumulateAttributeNames
    {
      get { return _accumulateAttributeNames; }
      set
      {
        _accumulateAttributeNames = value;
        RaisePropertyChanged(XmlElementNameAccumulateAttributeNames);
      }
    }

    /// <summary>Gets a list of algorithmic network attribute names applied during a network analysis.</summary>
    /// <remarks>Algorithmic network attribute names include impedance attribute, restriction attributes, hierarchy attribute.</remarks>
    /// <value>Array of strings for local network element attribute names.</value>

    public string[] AttributeNames
    {
      get { return _attributeNames; }
      private set
      {
        _attributeNames = value;
        RaisePropertyChanged(XmlElementNameAttributeNames);
      }
    }

    /// <summary>Gets network attribute names that the solver uses to restrict network travel.</summary>
    /// <value>An array of network attribute names used as restriction attribute names.</value>
    public string[] RestrictionAttributeNames
    {
      get { return _restrictionAttributeNames; }
      private set
      {
        _restrictionAttributeNames = value;
        RaisePropertyChanged(XmlElementNameRestrictionAttributeNames);
      }
    }

    /// <summary>Gets gets a value indicating whether to use hierarchy in performing the analysis.</summary>
    /// <remarks>Tool inputs UseHierarchy argument corresponds to this solver definition setting.</remarks>
    /// <value><c>true</c> if hierarchy should be used in performing the analysis; <c>false</c> otherwise.</value>
    public bool UseHierarchy
    {
      get { return _isUseHierarchyMode; }
      private set
      {
        _isUseHierarchyMode = value;
        RaisePropertyChanged(XmlElementNameUseHierarchy);
      }
    }

    /// <summary>Gets how the solver handles U-turns.</summary>
    /// <value>The type of how the solver should handle U-turns in traversing the network.</value>
    public esriNetworkForwardStarBacktrack RestrictUTurns
    {
      get { return _restrictUTurnsEnumValue; }
      private set
      {
        _restrictUTurnsEnumValue = value;
        RaisePropertyChanged(XmlElementNameRestrictUTurns);
      }
    }

    /// <summary>Gets the computed attribute that is created to perform a network analysis using hierarchy.</summary>
    /// <remarks>For more information see remarks for the <see cref="UseHierarchy"/> property.</remarks>
    /// <value>Network element attribute name that is used as the computed attribute name for performing analysis using hierarchy.</value>
    public string HierarchyAttributeName
    {
      get { return _hierarchyAttributeName; }
      private set
      {
        _hierarchyAttributeName = value;
        RaisePropertyChanged(XmlElementNameHierarchyAttributeName);
      }
    }

    /// <summary>Gets the number of hierarchy levels created from network to perform an analysis using hierarchy.</summary>
    /// <remarks>For more information see remarks for the <see cref="UseHierarchy"/> property.</remarks>
    /// <value>Integer value for the hierarchy level count.</value>
    public int HierarchyLevelCount
    {
      get { return _hierarchyLevelCount; }
      private set
      {
        _hierarchyLevelCount = value;
        RaisePropertyChanged(XmlElementNameHierarchyLevelCount);
      }
    }

    /// <summary>Gets the maximum value a hierarchy level holds (per level) in the created hierarchy from network to perform an analysis using hierarchy.</summary>
    /// <remarks>For more information see remarks for the <see cref="UseHierarchy"/> property.</remarks>
    /// <value>Array of the integer values that represents max value each hierarchy level holds.</value>
    public int[] HierarchyMaxValues
    {
      get { return _hierarchyMaxValues; }
      private set
      {
        _hierarchyMaxValues = value;
        RaisePropertyChanged(XmlElementNameHierarchyMaxValues);
      }
    }

    /// <summary>Gets the number of times levels in the created (computed, using source network hierarchy attribute) hierarchy from network to perform an analysis using hierarchy.</summary>
    /// <remarks>For more information see remarks for the <see cref="UseHierarchy"/> property.</remarks>
    /// <value>Array of the integer values that represents total number of times each hierarchy level is used.</value>
    public int[] HierarchyNumTransitions
    {
      get { return _hierarchyNumTransitions; }
      private set
      {
        _hierarchyNumTransitions = value;
        RaisePropertyChanged(XmlElementNameHierarchyNumTransitions);
      }
    }

    /// <summary>Gets the value indicating whether to ignore invalid locations during the analysis.</summary>
    /// <value><c>true</c> if invalid locations will be ignored during the analysis; <c>false</c> otherwise.</value>
    public bool IgnoreInvalidLocations
    {
      get { return _isIgnoreInvalidLocationsMode; }
      set
      {
        _isIgnoreInvalidLocationsMode = value;
        RaisePropertyChanged(XmlElementNameIgnoreInvalidLocations);
      }
    }

    /// <summary>Gets or sets the value indicating if the min-max hierarchy ranges should be reset when binding the network... and a <c>Document.Bind</c> is triggered to the analysis instance.</summary>
    /// <value>A logical value indicating whether the hierarchy ranges (if the network is currently using hierarchy) should be reset when binding the network.</value>
    public bool ResetHierarchyRangesOnBind
    {
      get { return _isResetHierarchyRangesOnBindMode; }
      private set
      {
        _isResetHierarchyRangesOnBindMode = value;
        RaisePropertyChanged(XmlElementNameResetHierarchyRangesOnBind);
      }
    }

    /// <summary>Gets an array of <c>NAAttributeParameterValue</c> objects - parameter values that network attributes in use TAKE ON when a solver is performing an analysis.</summary>
    /// <value>NAAttributeParameterValue objects used to influence network dataset analysis.</value>
    public NAAttributeParameterValue[] AttributeParameterValues
    {
      get { return _attributeParameterValues; }
      private set
      {
        _attributeParameterValues = value;
        RaisePropertyChanged(XmlElementNameAttributeParameterValues);
      }
    }

    /// <summary>Gets the geometry precision (tolerance) of the output geometry in units produced by <c>OutputGeometryPrecisionUnits</c> setting.</summary>
    /// <value>The output geometry precision.</value>
    public object OutputGeometryPrecision
    {
      // A null precision reads as 0.0. Callers cannot tell "not set" from zero through this
      // getter.
      get { return (double)_nullableDoubleOutputGeometryPrecision.GetValueOrDefault(); }
      private set
      {
        // Any object is accepted. Strings are parsed with the invariant culture, and other
        // IConvertible values are converted. Anything unconvertible becomes 0.0 and is then stored
        // as null. For example, "0.5" stores 0.5, while "abc", 0 and null all store null.
        _nullableDoubleOutputGeometryPrecision = ConvertToNullable(ConvertToDouble(value, SentinelDoubleValueForNull), SentinelDoubleValueForNull);
        RaisePropertyChanged(XmlElementNameOutputGeometryPrecision);
      }
    }

    /// <summary>Gets the units used to specify the <c>OutputGeometryPrecision</c> for a <c>RouteSolverDefinition</c>.</summary>
    /// <remarks>The <c>OutputGeometryPrecision</c> property is specified in the units described in the <c>OutputGeometryPrecisionUnits</c>.</remarks>
    /// <value>The units of output geometry precision tolerance.</value>
    public esriUnits OutputGeometryPrecisionUnits
    {
      get { return _outputGeometryPrecisionUnitsEnumValue; }
      private set
      {
        _outputGeometryPrecisionUnitsEnumValue = value;
        RaisePropertyChanged(XmlElementNameOutputGeometryPrecisionUnits);
      }
    }

    /// <summary>Gets and sets the hash from a network dataset build result.</summary>
    public int NetworkBuildHash
    {
      get { return _networkBuildHash; }
      set
      {
        _networkBuildHash = value;
        RaisePropertyChanged(XmlElementNameNetworkBuildHash);
      }
    }

    /// <summary>Gets and sets a dictionary provides the ability to set various solver settings in a generic way using a string/object pair.</summary>
    /// <remarks>Do not use this property unless you are certain that the runtime has code to read the appropriate value. No exceptions will be thrown if the key is not supported.</remarks>
    public Dictionary<string, object> SolverOverrides
    {
      get { return _solverOverrides; }
      set
      {
        _solverOverrides = value;
        RaisePropertyChanged(XmlElementNameSolverOverrides);
      }
    }


    // ***** end of public/published properties ******

    #endregion Public surface

    #region Cim XML element handling (read and write)

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Elements known to the base class are handled there first. Returning false tells the caller
      // the element was not recognized here.
      if (base.ReadXmlElement(reader) == true)
        return true;

      if (reader.Name == XmlElementNameAppliedTravelModeJSON)
        _appliedTravelModeJSON = reader.ReadBasicElement<string>();
      else if (reader.Name == XmlElementNameImpedanceAttributeName)
        _impedanceAttributeName = reader.ReadBasicElement<string>();
      else if (reader.Name == XmlElementNameAccumulateAttributeNames)
        _accumulateAttributeNames = reader.ReadCIMSimpleArrayElement<string>();
      else if (reader.Name == XmlElementNameAttributeNames)
        _attributeNames = reader.ReadCIMSimpleArrayElement<string>();
      else if (reader.Name == XmlElementNameRestrictionAttributeNames)
        _restrictionAttributeNames = reader.ReadCIMSimpleArrayElement<string>();
      else if (reader.Name == XmlElementNameUseHierarchy)
        _isUseHierarchyMode = reader.ReadBasicElement<bool>();
      else if (reader.Name == XmlElementNameRestrictUTurns)
        _restrictUTurnsEnumValue = reader.ReadBasicElement<esriNetworkForwardStarBacktrack>();
      else if (reader.Name == XmlElementNameHierarchyAttributeName)
        _hierarchyAttributeName = reader.ReadBasicElement<string>();
      else if (reader.Name == XmlElementNameHierarchyLevelCount)
        _hierarchyLevelCount = reader.ReadBasicElement<int>();
      else if (reader.Name == XmlElementNameHierarchyMaxValues)
        _hierarchyMaxValues = reader.ReadCIMSimpleArrayElement<int>();
      else if (reader.Name == XmlElementNameHierarchyNumTransitions)
        _hierarchyNumTransitions = reader.ReadCIMSimpleArrayElement<int>();
      else if (reader.Name == XmlElementNameIgnoreInvalidLocations)
        _isIgnoreInvalidLocationsMode = reader.ReadBasicElement<bool>();
      else if (reader.Name == XmlElementNameResetHierarchyRangesOnBind)
        _isResetHierarchyRangesOnBindMode = reader.ReadBasicElement<bool>();
      else if (reader.Name == XmlElementNameAttributeParameterValues)
        _attributeParameterValues = reader.ReadCIMArrayElement<NAAttributeParameterValue>();
      else if (reader.Name == XmlElementNameOutputGeometryPrecision)
        _nullableDoubleOutputGeometryPrecision = reader.ReadBasicElement<double>();
      else if (reader.Name == XmlElementNameOutputGeometryPrecisionUnits)
        _outputGeometryPrecisionUnitsEnumValue = reader.ReadBasicElement<esriUnits>();
      else if (reader.Name == XmlElementNameNetworkBuildHash)
        _networkBuildHash = reader.ReadBasicElement<int>();
      else if (reader.Name == XmlElementNameSolverOverrides)
        _solverOverrides = reader.ReadCIMPropertySetElement();
      else
        return false;
      return true;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(XmlElementNameAppliedTravelModeJSON, _appliedTravelModeJSON);
      writer.WriteElement(XmlElementNameImpedanceAttributeName, _impedanceAttributeName);
      writer.WriteArrayElement(XmlElementNameAccumulateAttributeNames, _accumulateAttributeNames);
      // Null or empty name arrays are not written. On reading, a missing element leaves the field
      // at its current value, so an empty array does not round-trip as empty.
      if (_attributeNames?.Any() == true)
        writer.WriteArrayElement(XmlElementNameAttributeNames, _attributeNames);
      if (_restrictionAttributeNames?.Any() == true)
        writer.WriteArrayElement(XmlElementNameRestrictionAttributeNames, _restrictionAttributeNames);
      writer.WriteElement(XmlElementNameUseHierarchy, _isUseHierarchyMode);
      writer.WriteElement(XmlElementNameRestrictUTurns, _restrictUTurnsEnumValue);
      writer.WriteElement(XmlElementNameHierarchyAttributeName, _hierarchyAttributeName);
      writer.WriteElement(XmlElementNameHierarchyLevelCount, _hierarchyLevelCount);
      writer.WriteArrayElement(XmlElementNameHierarchyMaxValues, _hierarchyMaxValues);
      writer.WriteArrayElement(XmlElementNameHierarchyNumTransitions, _hierarchyNumTransitions);
      writer.WriteElement(XmlElementNameIgnoreInvalidLocations, _isIgnoreInvalidLocationsMode);
      writer.WriteElement(XmlElementNameResetHierarchyRangesOnBind, _isResetHierarchyRangesOnBindMode);
      writer.WriteArrayElement(XmlElementNameAttributeParameterValues, _attributeParameterValues);
      // Only positive precisions are written, so a stored 0.0 or a negative value disappears from
      // the output.
      if (_nullableDoubleOutputGeometryPrecision.HasValue && _nullableDoubleOutputGeometryPrecision.Value > SentinelDoubleValueForNull)
        writer.WriteElement(XmlElementNameOutputGeometryPrecision, _nullableDoubleOutputGeometryPrecision.Value);
      writer.WriteElement(XmlElementNameOutputGeometryPrecisionUnits, _outputGeometryPrecisionUnitsEnumValue);
      // A hash of zero is treated as unset and omitted in both XML and JSON.
      if (_networkBuildHash != default(int))
        writer.WriteElement(XmlElementNameNetworkBuildHash, _networkBuildHash);
      // Overrides are written only when the dictionary has at least one entry. An empty dictionary
      // comes back as whatever the field held before reading.
      if (_solverOverrides?.Any() == true)
        writer.WritePropertySet(XmlElementNameSolverOverrides, _solverOverrides);
    }

    #endregion Cim XML element handling (read and write)

    #region Cim Json element handling (read and write)

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(NASolverDefinition.JsonElementNameAppliedTravelModeJSON, _appliedTravelModeJSON, true);
      jObject.AddValueProperty(NASolverDefinition.JsonElementNameImpedanceAttributeName, _impedanceAttributeName, true);
      jObject.AddSimpleArrayProperty(NASolverDefinition.JsonElementNameAccumulateAttributeNames, _accumulateAttributeNames);
      // As with XML, empty or null name arrays are left out of the JSON.
      if (_attributeNames?.Any() == true)
        jObject.AddSimpleArrayProperty(NASolverDefinition.JsonElementNameAttributeNames, _attributeNames);
      if (_restrictionAttributeNames?.Any() == true)
        jObject.AddSimpleArrayProperty(NASolverDefinition.JsonElementNameRestrictionAttributeNames, _restrictionAttributeNames);
      jObject.AddValueProperty(NASolverDefinition.JsonElementNameUseHierarchy, _isUseHierarchyMode, null, settings);
      // Enums are written as their member names rather than numbers. TrySetEnumMember reads them
      // back on deserialization.
      jObject[NASolverDefinition.JsonElementNameRestrictUTurns] = _restrictUTurnsEnumValue.ToString();
      jObject.AddValueProperty(NASolverDefinition.JsonElementNameHierarchyAttributeName, _hierarchyAttributeName, true);
      jObject.AddValueProperty(NASolverDefinition.JsonElementNameHierarchyLevelCount, _hierarchyLevelCount, null, settings);
      jObject.AddSimpleArrayProperty(NASolverDefinition.JsonElementNameHierarchyMaxValues, _hierarchyMaxValues);
      jObject.AddSimpleArrayProperty(NASolverDefinition.JsonElementNameHierarchyNumTransitions, _hierarchyNumTransitions);
      jObject.AddValueProperty(NASolverDefinition.JsonElementNameIgnoreInvalidLocations, _isIgnoreInvalidLocationsMode, null, settings);
      jObject.AddValueProperty(NASolverDefinition.JsonElementNameResetHierarchyRangesOnBind, _isResetHierarchyRangesOnBindMode, null, settings);
      jObject.AddCIMObjectArrayProperty(NASolverDefinition.JsonElementNameAttributeParameterValues, _attributeParameterValues, settings);
      // As with XML, only a precision above zero is emitted.
      if (_nullableDoubleOutputGeometryPrecision.HasValue && _nullableDoubleOutputGeometryPrecision.Value > SentinelDoubleValueForNull)
        jObject.AddValueProperty(NASolverDefinition.JsonElementNameOutputGeometryPrecision, _nullableDoubleOutputGeometryPrecision.Value, null, settings);
      // Written by member name, the same way as RestrictUTurns.
      jObject[NASolverDefinition.JsonElementNameOutputGeometryPrecisionUnits] = _outputGeometryPrecisionUnitsEnumValue.ToString();
      if (_networkBuildHash != default(int))
        jObject.AddValueProperty(NASolverDefinition.JsonElementNameNetworkBuildHash, _networkBuildHash, null, settings);
      if (_solverOverrides?.Any() == true)
        jObject.AddDictionaryProperty(NASolverDefinition.JsonElementNameSolverOverrides, _solverOverrides, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameAppliedTravelModeJSON, ref _appliedTravelModeJSON);
      jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameImpedanceAttributeName, ref _impedanceAttributeName);
      jObject.TrySetSimpleArrayMember(NASolverDefinition.JsonElementNameAccumulateAttributeNames, ref _accumulateAttributeNames);
      jObject.TrySetSimpleArrayMember(NASolverDefinition.JsonElementNameAttributeNames, ref _attributeNames);
      jObject.TrySetSimpleArrayMember(NASolverDefinition.JsonElementNameRestrictionAttributeNames, ref _restrictionAttributeNames);
      jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameUseHierarchy, ref _isUseHierarchyMode);
      jObject.TrySetEnumMember(NASolverDefinition.JsonElementNameRestrictUTurns, ref _restrictUTurnsEnumValue);
      jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameHierarchyAttributeName, ref _hierarchyAttributeName);
      jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameHierarchyLevelCount, ref _hierarchyLevelCount);
      jObject.TrySetSimpleArrayMember(NASolverDefinition.JsonElementNameHierarchyMaxValues, ref _hierarchyMaxValues);
      jObject.TrySetSimpleArrayMember(NASolverDefinition.JsonElementNameHierarchyNumTransitions, ref _hierarchyNumTransitions);
      jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameIgnoreInvalidLocations, ref _isIgnoreInvalidLocationsMode);
      jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameResetHierarchyRangesOnBind, ref _isResetHierarchyRangesOnBindMode);
      jObject.TrySetCIMObjectArrayMember(NASolverDefinition.JsonElementNameAttributeParameterValues, ref _attributeParameterValues, settings);
      // Precision is cleared before reading, so a JSON object without the property always leaves
      // it null. Other fields keep their prior values when absent. A present 0.0 is stored as a
      // non-null zero.
      double val_OutputGeometryPrecision = SentinelDoubleValueForNull;
      _nullableDoubleOutputGeometryPrecision = null;
      if (jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameOutputGeometryPrecision, ref val_OutputGeometryPrecision))
        _nullableDoubleOutputGeometryPrecision = val_OutputGeometryPrecision;
      jObject.TrySetEnumMember(NASolverDefinition.JsonElementNameOutputGeometryPrecisionUnits, ref _outputGeometryPrecisionUnitsEnumValue);
      jObject.TrySetSimpleMember(NASolverDefinition.JsonElementNameNetworkBuildHash, ref _networkBuildHash);
      jObject.TrySetDictionaryMember(NASolverDefinition.JsonElementNameSolverOverrides, ref _solverOverrides, settings);
    }

    #endregion Cim Json element handling (read and write)

    #region Private utility functions

    /// <summary>
    /// Returns null when the value compares equal to the sentinel, otherwise the value itself. For
    /// example, (0.0, 0.0) gives null and (2.5, 0.0) gives 2.5.
    /// </summary>
    internal static Nullable<T> ConvertToNullable<T>(T value, T nullSentinelValue) where T : struct, IComparable
    {
      if (value.CompareTo(nullSentinelValue) == 0)
        return null;
      return value;
    }

    /// <summary>
    /// Never throws. Null, non-convertible objects and any conversion failure, including overflow,
    /// all give defaultValue. Strings always go through invariant-culture parsing, never the
    /// current culture.
    /// </summary>
    internal static double ConvertToDouble(object obj, double defaultValue = SentinelDoubleValueForNull)
    {
      double value = defaultValue;
      try
      {
        if (obj != null)
        {
          if (obj is string)
            value = ConvertInvariantStringToDouble(obj as string);
          else if(obj is IConvertible)
            value = ((IConvertible)obj).ToDouble(null);
        }
        else
          return defaultValue;
      }
      catch
      { value = defaultValue; }
      return value;
    }

    /// <summary>
    /// Never throws, and failures return defaultValue. Doubles are rounded to the nearest integer
    /// with ties going to even, so 3.7 gives 4 and 2.5 gives 2. Values outside the Int32 range,
    /// such as 3e10, fall back to defaultValue.
    /// </summary>
    internal static int ConvertToInt(object obj, int defaultValue = default(int))
    {
      int value = defaultValue;
      try
      {
        if (obj != null)
        {
          if (obj is string)
            value = ConvertInvariantStringToInt(obj as string);
          else if (obj is IConvertible)
            value = ((IConvertible)obj).ToInt32(null);
        }
        else
          return defaultValue;
      }
      catch
      { value = defaultValue; }
      return value;
    }

    /// <summary>
    /// Blank or whitespace-only input returns defaultValue without attempting a parse. Only integer
    /// syntax is accepted, so "1,000" and "1.5" fail and return defaultValue, while " 42 " parses
    /// to 42.
    /// </summary>
    private static int ConvertInvariantStringToInt(string s, int defaultValue = default(int))
    {
      if (string.IsNullOrWhiteSpace(s))
        return defaultValue;

      try
      {
        return Int32.Parse(s, CultureInfo.InvariantCulture);
      }
      catch
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// Uses the invariant culture, so "." is the decimal separator and "," is a thousands
    /// separator. For example, "1,234.5" gives 1234.5, while "1,5" gives 15. Unparsable or blank
    /// input gives defaultValue.
    /// </summary>
    private static double ConvertInvariantStringToDouble(string s, double defaultValue = SentinelDoubleValueForNull)
    {
      if (string.IsNullOrWhiteSpace(s))
        return defaultValue;

      try
      {
        return double.Parse(s, CultureInfo.InvariantCulture);
      }
      catch
      {
        return defaultValue;
      }
    }

    #endregion Private utility functions
  }
}
