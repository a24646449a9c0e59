/*
 * Reads a maritime product's XML configuration from the install's Resources\Maritime folder and
 * builds lookup tables from it. The tables cover attribute groups, common field definitions, S-57
 * object to geodatabase class/subtype mappings, and per-feature-class sets of S-57 attribute
 * bindings. ReadConfig must run first, because the lookup methods and ReadDomainsFromGdb only read
 * the dictionaries it fills. A static data dictionary, shared by all instances, supplies S-57
 * attribute definitions, and ReadConfig adds entries to it for codes it lacks. ReadDomainsFromGdb
 * can then replace the allowed code/value pairs of list-type bindings with coded-value domains
 * from a geodatabase.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// State builds up across calls. Running ReadConfig twice on one instance appends to the same
  /// lists and dictionaries, and the static AttributeGroup group references end up as the last
  /// config set them.
  /// </summary>
  internal class S57Config
  {
    #region Public Members

    /// <summary>
    /// "AML 3.0" and "NIS" map to the file prefixes "AML3" and "ENC"; any other product string is
    /// used as given. For example, "ENC" loads ENC_product.xml, and a missing file makes
    /// XElement.Load throw.
    /// </summary>
    public void ReadConfig( string product )
    {
      // Build path to the resources directory:
      string resRoot = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath + @"\Resources\Maritime\";

      // The dictionary is static, so it is loaded on the first call by any instance and reused
      // afterwards, even when a different product is read.
      if ( null == DataDictionary )
        DataDictionary = new S57DataDictionary( resRoot + "S57DataDictionary.xml" );  // One instance loaded once and shared by ParseENC subtypes instances

      if ( product == "AML 3.0" )
        product = "AML3";

      if ( product == "NIS" )
        product = "ENC";

      var productConfig = System.Xml.Linq.XElement.Load( resRoot + product + "_product.xml" );
      // The name is upper-cased, or empty if the attribute is absent. An empty name turns off the
      // product-specific domain names tried in ReadDomainsFromGdb.
      ProductName = productConfig.Attribute( "name" )?.Value.ToUpper() ?? "";

      System.Xml.Linq.XElement attributeGroups = productConfig.Element( "ATTRIBUTE_GROUPS" );
      if ( attributeGroups != null )
      {
        // Order counts only the groups that have both id and name, starting at 1. With three GROUP
        // elements where the second has no name, the orders are 1 and 2.
        int groupOrder = 1;
        foreach ( var group in attributeGroups.Elements( "GROUP" ) )
        {
          var id = group.Attribute( "id" )?.Value;
          var name = group.Attribute( "name" )?.Value;

          // A repeated id replaces the earlier group, and the replacement gets the later order
          // number.
          if ( id != null && name != null )
            AttributeGroups[id] = new AttributeGroup
            {
              ID = id,
              Name = name,
              Order = groupOrder++
            };
        }

        // Each of the three special group ids is resolved against the groups just parsed. A
        // missing or unknown id leaves the matching static AttributeGroup property unchanged.
        var s57AttributesGroupId = attributeGroups.Attribute( "s57_group_id" )?.Value ?? "";
        AttributeGroups.TryGetValue( s57AttributesGroupId, out var s57AttributesGroup );
        if ( s57AttributesGroup != null )
          AttributeGroup.S57AttributesGroup = s57AttributesGroup;

        var defaultgroupId = attributeGroups.Attribute( "default_group_id" )?.Value ?? "";
        AttributeGroups.TryGetValue( defaultgroupId, out var defaultAttributesGroup );
        if ( defaultAttributesGroup != null )
          AttributeGroup.DefaultAttributesGroup = defaultAttributesGroup;

        var hiddenGroupId = attributeGroups.Attribute( "hidden_group_id" )?.Value ?? "";
        AttributeGroups.TryGetValue( hiddenGroupId, out var hiddenAttributesGroup );
        if ( hiddenAttributesGroup != null )
          AttributeGroup.HiddenAttributeGroup = hiddenAttributesGroup;
      }


      var commonfields = productConfig.Element( "COMMONFIELDS" );
      // This is true only when the attribute reads "true" in any case after trimming. A missing
      // COMMONFIELDS element or attribute gives false.
      DisplayFieldAlias = ( commonfields?.Attribute( "display_field_alias" )?.Value.Trim().ToLower() ?? "false" ) == "true";
      if ( commonfields != null )
      {
        foreach ( var field in commonfields.Elements( "COMMONFIELD" ) )
        {
          var name = field.Attribute( "name" )?.Value.Trim() ?? String.Empty;
          var gdbField = field.Attribute( "field" )?.Value.Trim() ?? String.Empty;
          // Entries without both a name and a field attribute are skipped.
          if ( name.Length != 0 && gdbField.Length != 0 )
          {
            CommonField commonField = new CommonField( name, gdbField );
            commonField.GdbObjectSubtype = field.Attribute( "gdb_object_subtype" )?.Value.Trim();
            commonField.GdbObjectName = field.Attribute( "gdb_object_name" )?.Value.Trim();
            commonField.GroupID = field.Attribute( "group_id" )?.Value.Trim();
            commonField.DisplayName = field.Attribute( "display_name" )?.Value.Trim();
            // IsReadOnly and SupportUnknown are set only for TRUE or FALSE in any case. Any other
            // or missing value leaves the CommonField default in place.
            var isReadOnly = Convert.ToString( field.Attribute( "is_read_only" )?.Value.Trim().ToUpper() );
            if ( isReadOnly == "TRUE" ) commonField.IsReadOnly = true;
            else if ( isReadOnly == "FALSE" ) commonField.IsReadOnly = false;

            var supportUnknown = Convert.ToString( field.Attribute( "support_unknown" )?.Value.Trim().ToUpper() );
            if ( supportUnknown == "TRUE" ) commonField.SupportUnknown = true;
            else if ( supportUnknown == "FALSE" ) commonField.SupportUnknown = false;

            // Both the full type names and their one-letter forms are accepted. An unrecognised or
            // empty value leaves S57AttributeType unset.
            string s57AttributeType = field.Attribute( "s57_attribute_type" )?.Value?.Trim().ToUpper() ?? string.Empty;
            if ( s57AttributeType != null )
            {
              if ( s57AttributeType == "LIST" || s57AttributeType == "L" )
                commonField.S57AttributeType = Maritime.S57AttributeType.List;
              else if ( s57AttributeType == "ENUMERATED" || s57AttributeType == "E" )
                commonField.S57AttributeType = Maritime.S57AttributeType.Enumerated;
              else if ( s57AttributeType == "FLOAT" || s57AttributeType == "F" )
                commonField.S57AttributeType = Maritime.S57AttributeType.Float;
              else if ( s57AttributeType == "INTEGER" || s57AttributeType == "I" )
                commonField.S57AttributeType = Maritime.S57AttributeType.Integer;
              else if ( s57AttributeType == "CODED_STRING" || s57AttributeType == "A" )
                commonField.S57AttributeType = Maritime.S57AttributeType.CodedString;
              else if ( s57AttributeType == "FREE_TEXT" || s57AttributeType == "S" )
                commonField.S57AttributeType = Maritime.S57AttributeType.FreeText;
            }
            List<KeyValuePair<string, string>> allowedCodeValuesPairs = new();
            // Only List fields read their ExpectedInput children. Each child needs both code and
            // value attributes, or reading Value throws.
            if ( commonField.S57AttributeType is { } s57CommonFieldAttributeType )
            {
              if ( s57CommonFieldAttributeType == Maritime.S57AttributeType.List )
              {
                commonField.CodeValuesPairs = new List<KeyValuePair<string, string>>();
                foreach ( var element in field.Elements( "ExpectedInput" ) )
                {
                  var code = element.Attribute( "code" ).Value;
                  var value = element.Attribute( "value" ).Value;
                  allowedCodeValuesPairs.Add( new KeyValuePair<string, string>( code, value ) );
                }

                commonField.CodeValuesPairs = allowedCodeValuesPairs;
              }
            }


            // Several entries can share one path, so each key holds a list. Keys compare
            // case-insensitively.
            if ( !CommonFields.ContainsKey( commonField.FieldPath ) )
              CommonFields[commonField.FieldPath] = new List<CommonField>();
            
            CommonFields[commonField.FieldPath].Add( commonField );

            // The first definition of a field name wins in the name-to-geodatabase-field map.
            if ( !CommonFieldNameToField.ContainsKey( commonField.FieldName ) )
              CommonFieldNameToField[commonField.FieldName] = commonField.GDBFieldName;
          }
        }
      }

      // PRODUCTMAP is required. Each OBJECTMAP must have an S57OBJECT name and a GDBOBJECT name
      // and subtype, or reading .Value throws.
      var productMapping = productConfig.Element( "PRODUCTMAP" );
      foreach ( var objmap in productMapping.Elements( "OBJECTMAP" ) )
      {
        var S57FeatureName = objmap.Element( "S57OBJECT" ).Attribute( "name" ).Value;
        var gdbObject = objmap.Element( "GDBOBJECT" );
        var gdbObjectName = gdbObject.Attribute( "name" ).Value;
        var subtypeName = gdbObject.Attribute( "subtype" ).Value;

        // One S-57 object can map to several class/subtype pairs, which accumulate here.
        // SubtypeNameToS57Feature keeps only the last object seen for each subtype.
        if ( !S57FeatureToFeatureClassSubtype.ContainsKey( S57FeatureName ) )
          S57FeatureToFeatureClassSubtype[S57FeatureName] = new List<Tuple<string, string>>();

        S57FeatureToFeatureClassSubtype[S57FeatureName].Add( Tuple.Create( gdbObjectName, subtypeName ) );

        SubtypeNameToS57Feature[subtypeName] = S57FeatureName;

        var s57AttributesBinding = new SortedSet<S57AttributeBinding>();
        foreach ( var attrmap in objmap.Elements( "ATTRIBUTEMAP" ) )
        {
          // The code must parse as an integer or Int32.Parse throws. An attribute is mandatory
          // only when the value is exactly "true". Unknown values are allowed unless it is exactly
          // "false", so a missing attribute means allowed.
          var s57Code = Int32.Parse( attrmap.Element( "S57ATTRIBUTE" ).Attribute( "code" ).Value );
          var s57AttributeName = attrmap.Element( "S57ATTRIBUTE" ).Attribute( "name" ).Value;
          var s57AttributeSet = attrmap.Element( "S57ATTRIBUTE" ).Attribute( "set" )?.Value.Trim() ?? "";
          var isMandatory = attrmap.Element( "S57ATTRIBUTE" ).Attribute( "mandatory" )?.Value == "true";
          var isUnknownAllowed = attrmap.Element( "S57ATTRIBUTE" ).Attribute( "unknown_allowed" )?.Value != "false";

          var gdbAttributeName = attrmap.Element( "GDBATTRIBUTE" ).Attribute( "name" ).Value;

          // If the same geodatabase attribute name appears again, the last code read is kept.
          GDBNameToAttributeCode[gdbAttributeName] = s57Code;

          // A code not found in the shared dictionary gets a minimal definition built from this
          // mapping. It is added to the static dictionary, so later reads and other instances see
          // it.
          if ( !DataDictionary.AttributeCodeToS57Attribute.TryGetValue( s57Code, out var s57Attr ) )
          {
            s57Attr = new S57Attribute
            {
              Acronym = s57AttributeName,
              Code = s57Code,
              Description = "",
              Format = "",
              FormatIENC = ""
            };

            DataDictionary.AttributeCodeToS57Attribute.Add( s57Code, s57Attr );
          }

          // Set is written on the shared definition, so when several mappings use one code, the
          // last one read wins.
          s57Attr.Set = s57AttributeSet;

          // Allowed pairs start as the attribute's full list from the dictionary;
          // ReadDomainsFromGdb may replace them later.
          S57AttributeBinding s57AttrBinding = new S57AttributeBinding( s57Attr )
          {
            GDBAttributeName = gdbAttributeName,
            IsMandatory = isMandatory,
            IsUnknownAllowed = isUnknownAllowed,
            AllowedCodeValuesPairs = s57Attr.AllCodeValuesPairs
          };

          // The SortedSet keeps only one of any bindings its ordering treats as equal.
          s57AttributesBinding.Add( s57AttrBinding );
        }

        // A repeated S-57 object name replaces its earlier binding set, while its class/subtype
        // list above keeps growing.
        S57FeatureToAttributesBinding[S57FeatureName] = s57AttributesBinding;
      }

      // Build the precomputed look up table from Feature class name and subtype (may contain the same name multiple times)
      // to a set of S57 to GDB Attribute mapping:
      foreach ( var s57Feature in S57FeatureToFeatureClassSubtype )
      {
        string s57Name = s57Feature.Key;
        // For example, if objects A and B both map to class X, the set for X becomes the union of
        // A's and B's bindings.
        foreach ( var gdbFeatureClassSubtypes in s57Feature.Value )
        {
          var gdbFeatureClass = gdbFeatureClassSubtypes.Item1;
          var gdbFeatureSubtype = gdbFeatureClassSubtypes.Item2;

          if ( !FeatureClassToS57AttributesBinding.ContainsKey( gdbFeatureClass ) )
            FeatureClassToS57AttributesBinding[gdbFeatureClass] = new SortedSet<S57AttributeBinding>();

          FeatureClassToS57AttributesBinding[gdbFeatureClass].UnionWith( S57FeatureToAttributesBinding[s57Name] );
        }
      }
    }

    /// <summary>
    /// Gets the s57 features to attribute binding.
    /// </summary>
    /// <param name="featureClasses">The feature classes.</param>
    /// <returns></returns>
    public SortedSet<S57AttributeBinding> GetS57FeaturesToAttributeBinding( HashSet<string> featureClasses )
    {
      // Each string is looked up as an S-57 object name key of S57FeatureToAttributesBinding.
      // Unknown names are skipped, and empty input returns an empty new set.
      SortedSet<S57AttributeBinding> s57Attribute = new();

      foreach ( var featureClass in featureClasses )
        if ( S57FeatureToAttributesBinding.TryGetValue( featureClass, out var fcAttrs ) )
          s57Attribute.UnionWith( fcAttrs );

      return s57Attribute;
    }

    /// <summary>
    /// Reads domains from a personal/file geodatabase (or from the first geodatabase in any other datastore where this method does not apply) and sets the AllowedCodeValuePairs
    /// in the GDBLABEL_ attribute with the domains coded value lists.
    /// </summary>
    /// <param name="datastore">The datastore.</param>
    internal void ReadDomainsFromGdb( Datastore datastore )
    {
      // The cast throws if the datastore is not a Geodatabase.
      var domains = ( (ArcGIS.Core.Data.Geodatabase)datastore ).GetDomains();

      Dictionary<string, List<KeyValuePair<string, string>>> allowedDomainList = new();

      foreach ( var domain in domains )
      {
        // 'Slice' domain instances to the correct class instance for each datastore type:
        string domainName = domain.GetName();
        // Only coded-value domains are collected, with each code turned into a string. If a domain
        // name repeats, the last one read wins.
        if ( domain is CodedValueDomain codedValueDomain )
        {
          List<KeyValuePair<string, string>> codeValuesPairs = new();
          foreach ( KeyValuePair<object, string> keyValuePair in codedValueDomain.GetCodedValuePairs() )
            codeValuesPairs.Add( new KeyValuePair<string, string>( keyValuePair.Key.ToString(), keyValuePair.Value ) );

          allowedDomainList[domainName] = codeValuesPairs;
        }
      }

      foreach ( var s57featureAttributesBinding in S57FeatureToAttributesBinding )
      {
        foreach ( S57AttributeBinding s57AttributeBinding in s57featureAttributesBinding.Value )
        {
          // Only list-type attributes take domain values. If the owning object's acronym is
          // missing from the data dictionary, an error is logged and the binding is left as it
          // was.
          if ( s57AttributeBinding.S57Attribute.Type == S57AttributeType.List )
          {
            List<KeyValuePair<string, string>> allowedCodeValuesPairs;
            if ( !DataDictionary.FeatureAcronymToS57Object.TryGetValue( s57featureAttributesBinding.Key, out var obj ) )
            {
              if ( EventLog.ShouldLog( EventLog.EventType.Error ) )
                EventLog.Write( EventLog.EventType.Error, "Failed to find S57OBJECT name '" + s57featureAttributesBinding.Key + "' in S57DataDictionary.xml!", "ReadDomainsFromGdb", "S57Config" );

              continue;
            }

            // Objects with codes from 17000 to 19999 use "I" plus the upper-cased acronym. For
            // example, code 17005 with acronym "abc" gives "IABC", while code 100 keeps its
            // acronym.
            string s57Acronym = obj.Code < 17000 || obj.Code >= 20000 ? obj.Acronym : ( "I" + obj.Acronym.ToUpper() );
            // Names are tried from most to least specific. With product ENC, attribute FOO and
            // acronym BAR the order is NAUTICAL_ENC_FOO_BAR, then NAUTICAL_ENC_FOO, then
            // NAUTICAL_FOO. The first two are skipped when ProductName is empty, and if nothing
            // matches the existing pairs stay.
            if ( ProductName.Length > 0 && allowedDomainList.TryGetValue( $"NAUTICAL_{ProductName}_{s57AttributeBinding.GDBAttributeName}_{s57Acronym}", out allowedCodeValuesPairs ) )
              s57AttributeBinding.AllowedCodeValuesPairs = allowedCodeValuesPairs;
            else if ( ProductName.Length > 0 && allowedDomainList.TryGetValue( "NAUTICAL_" + ProductName + "_" + s57AttributeBinding.GDBAttributeName, out allowedCodeValuesPairs ) )
              s57AttributeBinding.AllowedCodeValuesPairs = allowedCodeValuesPairs;
            else if ( allowedDomainList.TryGetValue( "NAUTICAL_" + s57AttributeBinding.GDBAttributeName, out allowedCodeValuesPairs ) )
              s57AttributeBinding.AllowedCodeValuesPairs = allowedCodeValuesPairs;

            // The chosen list is sorted in place, whether it came from a domain or from the
            // attribute definition.
            s57AttributeBinding.AllowedCodeValuesPairs.Sort( IntMagnitudeComparer.Instance );
          }
        }
      }
    }

    public bool GetFieldConfigForGdbObjectAndSubtype( string gdbField, string gdbObjectSubtype, string gdbObjectName, out List<CommonField> commonField )
    {
      // The path is built with CommonField.ConstructPath and matched case-insensitively. On a miss
      // the method returns false and TryGetValue sets the list to null.
      string fieldPath = CommonField.ConstructPath( gdbField, gdbObjectSubtype, gdbObjectName );
      if ( CommonFields.TryGetValue( fieldPath, out commonField ) )
        return true;

      return false;
    }

    public bool GetGDBFieldForCommonFieldName( string name, out string gdbField )
    {
      // The match ignores case. On a miss the method returns false and gdbField is null.
      if ( CommonFieldNameToField.TryGetValue( name, out gdbField ) )
        return true;

      return false;
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Holds the geodatabase class/subtype pairs for each S-57 object name; ReadConfig reads it to
    /// build FeatureClassToS57AttributesBinding.
    /// </summary>
    private Dictionary<string, List<Tuple<string, string>>> S57FeatureToFeatureClassSubtype { get; } = new();
    private Dictionary<string, int> GDBNameToAttributeCode { get; } = new();

    public Dictionary<string, SortedSet<S57AttributeBinding>> S57FeatureToAttributesBinding { get; } = new();

    /// <summary>
    /// Keyed by geodatabase class name; each value is the union of the bindings of every S-57
    /// object mapped to that class.
    /// </summary>
    public Dictionary<string, SortedSet<S57AttributeBinding>> FeatureClassToS57AttributesBinding { get; } = new();

    public Dictionary<string, string> SubtypeNameToS57Feature { get; } = new();
    public Dictionary<string, AttributeGroup> AttributeGroups { get; private set; } = new();
    /// <summary>
    /// Both maps below use case-insensitive keys, unlike the other dictionaries here.
    /// </summary>
    public Dictionary<string, List<CommonField>> CommonFields { get; private set; } = new( StringComparer.OrdinalIgnoreCase );
    public Dictionary<string, string> CommonFieldNameToField { get; private set; } = new( StringComparer.OrdinalIgnoreCase );

    #endregion

    #region Static Member

    /// <summary>
    /// Static and null until the first ReadConfig call on any instance.
    /// </summary>
    public static S57DataDictionary DataDictionary { get; private set; }

    #endregion

    #region Properties

    public string ProductName { get; private set; } = "";

    #endregion

    #region Fields

    /// <summary>
    /// Set only by ReadConfig, from the COMMONFIELDS display_field_alias attribute.
    /// </summary>
    public bool DisplayFieldAlias;

    #endregion
  }
}
