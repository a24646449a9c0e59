/*
 * Reads an S-57 product mapping from XML in the install's Maritime resources folder and builds
 * lookups between S-57 object names, geodatabase feature classes, subtypes, fields and attribute
 * bindings. ReadConfig must run first, because GetS57FeaturesToAttributeBinding and
 * ReadDomainsFromGdb only read or change the bindings it creates. ReadDomainsFromGdb then swaps in
 * coded value domains from a geodatabase as the allowed values of list-type attributes. The data
 * dictionary is loaded only once per instance, and its attribute entries are created or updated
 * while each product is read.
 */
using System;
using System.IO;
using System.Collections.Generic;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

using System.Xml.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Realtime;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using S57AttributeBinding = ArcGIS.Desktop.Internal.Maritime.S57AttributeBinding;
using S57DataDictionary = ArcGIS.Desktop.Internal.Maritime.S57DataDictionary;
using AttributeGroup = ArcGIS.Desktop.Internal.Maritime.AttributeGroup;
using S57Attribute = ArcGIS.Desktop.Internal.Maritime.S57Attribute;
using IntMagnitudeComparer = ArcGIS.Desktop.Internal.Maritime.IntMagnitudeComparer;


namespace ArcGIS.Desktop.Maritime
{
internal class S57Config
{
    /// <summary>
    /// Keys are S-57 object names. Each value is a list because one S-57 object can map to several
    /// feature class and subtype pairs.
    /// </summary>
    Dictionary<string, List<Tuple<string, string>>> S57FeatureToFeatureClassSybtype { get; } = new Dictionary<string, List<Tuple<string, string>>>();
    /// <summary>
    /// Maps a GDB attribute name to its S-57 attribute code; if a name appears again later, its
    /// code overwrites the earlier one.
    /// </summary>
    Dictionary<string, int> GDBNameToAttributeCode { get; } = new Dictionary<string, int>();
    /// <summary>
    /// A SortedSet, so bindings the set's comparer treats as equal are kept once, in comparer
    /// order.
    /// </summary>
    public Dictionary<string, SortedSet<S57AttributeBinding>> S57FeatureToAttributesBinding { get; } = new Dictionary<string, SortedSet<S57AttributeBinding>>();
    /// <summary>
    /// For each feature class, holds the union of the bindings of every S-57 object mapped to it.
    /// </summary>
    public Dictionary<string, SortedSet<S57AttributeBinding>> FeatureClassToAttributesBinding { get; } = new Dictionary<string, SortedSet<S57AttributeBinding>>();
    /// <summary>
    /// If the same subtype name appears in more than one OBJECTMAP, the last S-57 object read wins.
    /// </summary>
    public Dictionary<string, string> SubtypeNameToS57Feature { get; } = new Dictionary<string, string>();
    public Dictionary<string, AttributeGroup> FieldToGroup { get; private set; } = new Dictionary<string, AttributeGroup>();
    public S57DataDictionary DataDictionary { get; private set; }
    /// <summary>
    /// Loads "{product}_product.xml", e.g. product "ENC" reads "ENC_product.xml". A missing
    /// required element or attribute throws NullReferenceException, and a non-numeric attribute
    /// code throws FormatException from int.Parse.
    /// </summary>
    public void ReadConfig(string product)
    {
        string installVersionPath = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath + @"\Resources\Maritime\";

        // Later calls reuse the dictionary, so attributes added or changed by an earlier product
        // stay in it.
        if (DataDictionary == null)
        {
            DataDictionary = new S57DataDictionary(installVersionPath + @"S57DataDictionary.xml");
        }

        XElement xdoc =  XElement.Load(installVersionPath + $"{product}_product.xml");

        // Read attribute groups
        Dictionary<string, AttributeGroup> idToAttributeGroup = new Dictionary<string, AttributeGroup>();
        var xGroups = xdoc.Element("ATTRIBUTE_GROUPS");
        if (xGroups is not null)
        {
            // Only groups with both id and name use up an index. For example, groups A, one
            // without a name, then B get orders 0 and 1.
            int orderIndex = 0;
            foreach (var xGroup in xGroups.Elements("GROUP"))
			{
                string id = xGroup.Attribute("id")?.Value;
                string groupName = xGroup.Attribute("name")?.Value;
                if (id is not null && groupName is not null)
                {
                    idToAttributeGroup[id] = new AttributeGroup() { Name = groupName, Order = orderIndex++};
                }
            }
            // Falling back to an empty string keeps the key non-null, because
            // Dictionary.TryGetValue throws on a null key. If no group matches, the static default
            // is left as it was.
            string defaultAttributeGroupId = xGroups.Attribute("default_group_id")?.Value ?? string.Empty;
            idToAttributeGroup.TryGetValue(defaultAttributeGroupId, out AttributeGroup defaultAttributeGroup);
            if (defaultAttributeGroup is not null)
                AttributeGroup.DefaultAttributesGroup = defaultAttributeGroup;
            
            string s57AttributeGroupId = xGroups.Attribute("s57_group_id")?.Value ?? string.Empty;
            idToAttributeGroup.TryGetValue(s57AttributeGroupId, out AttributeGroup s57AttributeGroup);
            if (s57AttributeGroup is not null)
                AttributeGroup.S57AttributesGroup = s57AttributeGroup;
        }

        // Read fields to groups
        foreach (var xElement in xdoc.Elements("COMMONFIELDS").Elements("COMMONFIELD"))
        {
            // "field" is required. A missing group_id, or one that names no known group, leaves
            // the field without a group.
            string fieldName = xElement.Attribute("field").Value;
            string groupId = xElement.Attribute("group_id")?.Value;
            if (groupId is not null && idToAttributeGroup.TryGetValue(groupId, out AttributeGroup attrbuteGroup))
                FieldToGroup[fieldName] = attrbuteGroup;

        }

        // PRODUCTMAP must exist, since Element returns null otherwise and Elements would then
        // throw.
        foreach (var xObjectMap in xdoc.Element("PRODUCTMAP").Elements("OBJECTMAP")) 
        {
            string s57Feature = xObjectMap.Element("S57OBJECT").Attribute("name").Value;

            var xGdbClass = xObjectMap.Element("GDBOBJECT");
            string gdbFeatureClass = xGdbClass.Attribute("name").Value;
            string gdbSubtypeName = xGdbClass.Attribute("subtype").Value;

            // S57 object with its list of feature classes including subtypes,
            // as S57 Misceallaneous are mapped multiple times in each dataset.
            if(!S57FeatureToFeatureClassSybtype.ContainsKey(s57Feature))
                S57FeatureToFeatureClassSybtype[s57Feature] = new List<Tuple<string, string>>();
            // The same class and subtype pair is added again if it repeats, because nothing checks
            // for duplicates.
            S57FeatureToFeatureClassSybtype[s57Feature].Add(Tuple.Create(gdbFeatureClass, gdbSubtypeName));

            // Subtype name to S57 Object name
            SubtypeNameToS57Feature[gdbSubtypeName] = s57Feature;

            // Each OBJECTMAP builds a new set. If an S-57 object appears in several maps, the
            // assignment after the loop keeps only the last map's bindings.
            SortedSet<S57AttributeBinding> attributeBindingSet = new SortedSet<S57AttributeBinding>();
            foreach (var xItem in xObjectMap.Elements("ATTRIBUTEMAP"))
            {
                int code = int.Parse(xItem.Element("S57ATTRIBUTE").Attribute("code").Value);
                string s57Name = xItem.Element("S57ATTRIBUTE").Attribute("name").Value;
                // A missing "set" attribute gives an empty string.
                string setName = xItem.Element("S57ATTRIBUTE").Attribute("set")?.Value?.Trim() ?? "";
                // Both checks are case-sensitive. Mandatory only when the value is exactly "true",
                // and unknown values are allowed unless it is exactly "false", so a missing
                // attribute means allowed.
                bool mandatory = xItem.Element("S57ATTRIBUTE").Attribute("mandatory")?.Value == "true";
                bool unknownAllowed = xItem.Element("S57ATTRIBUTE").Attribute("unknown_allowed")?.Value != "false";

                
                string gdnAttributeName = xItem.Element("GDBATTRIBUTE").Attribute("name").Value;
                GDBNameToAttributeCode[gdnAttributeName] = code;
                // Get already existing attribute or create one
                if (!DataDictionary.AttributeCodeToS57Attribute.TryGetValue(code, out S57Attribute attribute))
                {
                    attribute = new S57Attribute { Acronym = s57Name, Code = code };
                    DataDictionary.AttributeCodeToS57Attribute.Add(code, attribute);
                }
                // Set a value for attribute SET for all attributes in S57 file
                attribute.Set = setName;

                // The same S57Attribute is shared by all features; the binding holds the
                // per-feature data such as the GDB attribute name.
                var attributeBinding = new S57AttributeBinding(attribute) {
                    GDBAttributeName = gdnAttributeName,
                    IsMandatory = mandatory,
                    IsUnknownAllowed = unknownAllowed,
                    AllowedCodeValuesPairs = attribute.AllCodeValuesPairs
                };
                attributeBindingSet.Add(attributeBinding);
            }
            S57FeatureToAttributesBinding[s57Feature] = attributeBindingSet;
        }

        // Runs after all maps are read, so each feature class gets bindings from every S-57 object
        // mapped to it. The subtype plays no part in this step.
        foreach (var kvs57Fc in S57FeatureToFeatureClassSybtype)
        {
            var s57Feature = kvs57Fc.Key;
            foreach (var fc in kvs57Fc.Value)
            {
                var featureClass = fc.Item1;
                var subtype = fc.Item2;
                if(!FeatureClassToAttributesBinding.ContainsKey(featureClass))
                    FeatureClassToAttributesBinding[featureClass] = new SortedSet<S57AttributeBinding>();
                // UnionWith drops bindings the comparer already holds in the class's set.
                FeatureClassToAttributesBinding[featureClass].UnionWith(S57FeatureToAttributesBinding[s57Feature]);
            }
        }


    }

    /// <summary>
    /// Looks each name up in S57FeatureToAttributesBinding, so the names must be S-57 object names.
    /// Names not found are skipped, and an empty input returns an empty set.
    /// </summary>
    public SortedSet<S57AttributeBinding> GetS57FeaturesToAttributeBinding(HashSet<string> featureClasses)
    {
        SortedSet<S57AttributeBinding> attributes = new SortedSet<S57AttributeBinding>();
        foreach (var featureClass in featureClasses)
        {
            if (S57FeatureToAttributesBinding.TryGetValue(featureClass, out SortedSet<S57AttributeBinding> attributeBindings))
            {
                attributes.UnionWith(attributeBindings);
            }
        }
        return attributes;
    }

    internal void ReadDomainsFromGdb(Datastore datastore)
    {
        // Throws InvalidCastException if the datastore is not a Geodatabase.
        IReadOnlyList<Domain> domains = ((Geodatabase)datastore).GetDomains();
        var domainToCodeValuePairs = new Dictionary<string, List<KeyValuePair<string, string>>>();
        foreach (var domain in domains)
        {       
            string name = domain.GetName();
            if (domain is CodedValueDomain cvd)
            {        
                List<KeyValuePair<string, string>> codeValuePairs = new List<KeyValuePair<string, string>>();
                foreach (var codeValuePair in cvd.GetCodedValuePairs())
                {
                    // Codes become strings through ToString, e.g. an integer code 3 becomes "3".
                    codeValuePairs.Add(new KeyValuePair<string, string>(codeValuePair.Key.ToString(), codeValuePair.Value));
                }
                domainToCodeValuePairs[name] = codeValuePairs;
                
            }
        }    

        foreach (var s57Attributes in S57FeatureToAttributesBinding.Values)
        {
            foreach (var attrBinding in s57Attributes)
            {
                
                if (attrBinding.S57Attribute.Type == Internal.Maritime.S57AttributeType.List)
                {
                    // Looks up the domain by prefixing the GDB attribute name, e.g. attribute
                    // "COLOUR" looks for domain "NAUTICAL_COLOUR". If none is found, the values
                    // from the data dictionary stay.
                    if (domainToCodeValuePairs.TryGetValue("NAUTICAL_" + attrBinding.GDBAttributeName,
                                                           out List<KeyValuePair<string, string>> codeValuePairs))
                    {
                        attrBinding.AllowedCodeValuesPairs = codeValuePairs;
                    }
                    // Sorts even when no domain matched, so the list inherited from the data
                    // dictionary is sorted in place with IntMagnitudeComparer.
                    attrBinding.AllowedCodeValuesPairs.Sort(IntMagnitudeComparer.Instance);
                   
                }
                
                    
            }
        }



    }    
}

}// ArcGIS.Desktop.Maritime
