/*
 * Holds one mapping from a map member's field to an attribute row: a symbol-table key, field name,
 * optional alias, attribute set name, tooltip and initial value. An instance is built empty or
 * from an XML element, and AsXElement writes it back as an "attribute" element. IsSelected,
 * DisplayString and HasError serve a bound view. AddAttributeToInspector turns the key into a
 * layer or table through the current symbol table and adds a matching row to an Inspector.
 */
using System;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using System.Xml.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal class TaskAssistantAttribute : TaskAssistantXMLObject
    {
        /// <summary>
        /// A key into TaskAssistantSymbolTable.CurrentSymbols, not a layer path;
        /// AddAttributeToInspector gets the path through that table.
        /// </summary>
        string _mapMemberKey;
        string _fieldName;
        string _fieldAlias;
        string _attributeSetName;
        string _tooltip;
        string _initialValue;

        #region Properties
        public string MapMemberKey
        {
            get
            {
                return this._mapMemberKey;
            }

            // The setter is internal, so only code in this assembly, such as ChangeResource, can
            // repoint an attribute to another key.
            internal set
            {
                this._mapMemberKey = value;
            }
        }

        public string FieldName
        {
            get
            {
                return this._fieldName;
            }

            internal set
            {
                this._fieldName = value;
            }
        }

        public string FieldAlias
        {
            get
            {
                return this._fieldAlias;
            }

            internal set
            {
                this._fieldAlias = value;
            }
        }

        public string AttributeSetName
        {
            get
            {
                return this._attributeSetName;
            }

            internal set
            {
                this._attributeSetName = value;
            }
        }

        public string Tooltip
        {
            get
            {
                return this._tooltip;
            }

            internal set
            {
                this._tooltip = value;
            }
        }

        public string InitialValue
        {
            get
            {
                return this._initialValue;
            }

            internal set
            {
                this._initialValue = value;
            }
        }


        #endregion

        internal TaskAssistantAttribute()
        {
            // Default Constructor
            this._mapMemberKey = "";
            // Every field starts as an empty string, so AsXElement has text to write for the
            // fieldName, fieldAlias and attributeSet attributes it always adds.
            this._fieldName = "";
            this._fieldAlias = "";
            this._attributeSetName = "";
            this._tooltip = "";
            this._initialValue = "";
        }

        public TaskAssistantAttribute(XElement p)
        {
            // With a null element all fields stay null, unlike with the default constructor, which
            // sets them to empty strings.
            if (p == null)
                return;

            // The XML names differ from the property names: "layer" feeds the map member key,
            // "attributeSet" the set name and "initValue" the initial value.
            this._mapMemberKey = ReadString(p, "layer");
            this._fieldName = ReadString(p, "fieldName");
            this._fieldAlias = ReadString(p, "fieldAlias");
            this._attributeSetName = ReadString(p, "attributeSet");
            this._tooltip = ReadString(p, "tooltip");
            this._initialValue = ReadString(p, "initValue");
        }

        public XElement AsXElement()
        {
            XElement e = new XElement("attribute");

            // Layer, tooltip and initValue are written only when they are non-empty. fieldName,
            // fieldAlias and attributeSet are always written, so they survive a round trip even
            // when empty.
            if (!String.IsNullOrEmpty(MapMemberKey))
                e.Add(new XAttribute("layer", MapMemberKey));

            e.Add(new XAttribute("fieldName", FieldName));
            e.Add(new XAttribute("fieldAlias", FieldAlias));

            if (!String.IsNullOrEmpty(Tooltip))
                e.Add(new XAttribute("tooltip", Tooltip));

            if (!String.IsNullOrEmpty(InitialValue))
                e.Add(new XAttribute("initValue", InitialValue));

            e.Add(new XAttribute("attributeSet", AttributeSetName));

            return e;
        }
        #region Binding
        public bool IsSelected { get; set; }

        public string DisplayString
        {
            // The resource format string takes the alias as argument 0 and the set name as
            // argument 1.
            get { return string.Format(LocalResources.StepCopyAttributeViewRes.AttributeDisplayString, FieldAlias, AttributeSetName); }
        }
        #endregion

        #region Validate
        public bool HasError
        {
            get
            {
                // Valid only when both field name and attribute set name are non-empty; the layer
                // key and alias are not checked. For example, FieldName "X" with AttributeSetName
                // "" gives true.
                if (!String.IsNullOrEmpty(FieldName) && !String.IsNullOrEmpty(AttributeSetName))
                    return false;

                return true;
            }
        }
        #endregion

        internal async Task<ArcGIS.Desktop.Editing.Attributes.Attribute> AddAttributeToInspector(Inspector inspector)
        {
            // Null is returned when there is no map, when the key is missing from the symbol
            // table, when the path finds no member, or when alias and field name are both empty.
            if (TaskAssistantModule.TheMap == null)
                return null;

            MapMember mbr = null;
            var symbols = TaskAssistantSymbolTable.CurrentSymbols;
            // The null-conditional call compared with true treats a missing symbol table and a
            // missing key alike as no match.
            if (symbols?.ContainsKey(MapMemberKey) == true)
            {
                mbr = TaskUtil.FindMapMemberByPath(symbols[MapMemberKey].Path);
            }

            if (mbr != null)
            {
                var strAlias = FieldAlias;
                bool isDirectlyEditable = true;
                // When there is no alias, the field name is used and the row is marked not
                // directly editable; only an explicit alias gives an editable row. The same string
                // is passed as both the name and the label.
                if (string.IsNullOrEmpty(strAlias))
                {
                    strAlias = FieldName;
                    isDirectlyEditable = false;
                }
                if (!string.IsNullOrEmpty(strAlias))
                    return await inspector.AddAttributeAsync(strAlias, mbr, strAlias, isDirectlyEditable, Tooltip);
            }
            return null;
        }

    }
}
