/*
 * Keeps the observable list of attribute mappings that make up a step's "getAttribute" element.
 * The list is loaded from child "attribute" elements and written back by AsXElement. Clone copies
 * the object through that same XML round trip. Validate checks each mapping against the map active
 * for the step and adds error items for unknown layer keys, null field names and fields missing
 * from the layer. ChangeResource and RemoveResource keep the mappings in step when a symbol-table
 * key is renamed or deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using System.Threading.Tasks;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal class TaskAssistantGetAttribute : TaskAssistantXMLObject
    {
        /// <summary>
        /// Dispose sets this to null, so the object must not be used after Dispose.
        /// </summary>
        ObservableCollection<TaskAssistantAttribute> _attributes;

        #region Properties
        public ObservableCollection<TaskAssistantAttribute> Attributes
        {
            get
            {
                return _attributes;
            }
        }
        #endregion

        internal TaskAssistantGetAttribute()
        {
            _attributes = new ObservableCollection<TaskAssistantAttribute>();
        }

        internal TaskAssistantGetAttribute(XElement p)
            : this()
        {
            // p must not be null, since p.Element is called on it. An element without "attribute"
            // children leaves the empty list built by this().
            if (p.Element("attribute") != null)
            {
                _attributes.Clear();
                foreach (XElement x in p.Elements("attribute"))
                    _attributes.Add(new TaskAssistantAttribute(x));
            }
        }

        public virtual void Dispose()
        {
            if (_attributes != null)
            {
                _attributes.Clear();
                _attributes = null;
            }
        }

        internal XElement AsXElement()
        {
            XElement _root = new XElement("getAttribute");

            // With no attributes the result is a bare "getAttribute" element; otherwise each
            // attribute becomes one child in list order.
            if (_attributes.Count > 0)
                _root.Add(from item in _attributes
                          select item.AsXElement());

            return _root;
        }

        public override object Clone()
        {
            // The copy is rebuilt from XML, so IsSelected, which is not serialized, comes back as
            // false in the clone.
            return new TaskAssistantGetAttribute(this.AsXElement());
        }

        internal IList<string> AttributeSetNames
        {
            get
            {
                List<string> _list = new List<string>();
                // One entry is added per attribute, with empty names and duplicates kept: two
                // attributes in set "A" give ["A", "A"].
                foreach (TaskAssistantAttribute att in _attributes.Safe())
                    _list.Add(att.AttributeSetName);

                return _list;
            }
        }

        #region Validate
        internal async Task Validate(List<ValidationItemViewModel> validationItems, List<string> validationSets,
            TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent)
        {
            // The parent's type and name only fill the error messages; if the parent is neither a
            // task nor a palette, both stay empty.
            var parentTask = parent as TaskAssistantTask;
            var parentPalette = parent as TaskAssistantPalette;
            string parentName = "";
            string parentType = "";

            if (parentTask != null)
            {
                parentType = ValidateResultsViewRes.TaskLabel;
                parentName = parentTask.Name;
            }
            else if (parentPalette != null)
            {
                parentType = ValidateResultsViewRes.PaletteLabel;
                parentName = parentPalette.Name;
            }

            //  Map Resources
            var symbols = TaskAssistantSymbolTable.CurrentSymbols;
            // Without an active map, every attribute fails the layer check below.
            var map = TaskUtil.GetActiveMapFromStep(step);

            foreach (TaskAssistantAttribute att in Attributes)
            {
                MapMember mbr = null;
                if (map != null)
                {
                    if (symbols?.ContainsKey(att.MapMemberKey) == true)
                    {
                        var path = symbols[att.MapMemberKey].Path;
                        // Layers are searched first, then standalone tables, so a key may point to
                        // either.
                        mbr = map.FindLayer(path, true);
                        if (mbr == null)
                            mbr = map.FindStandaloneTable(path);
                    }
                }

                if (mbr == null)
                {
                    validationItems.Add(new ValidationItemViewModel(
                        String.Format(ValidateResultsViewRes.StepGetAttributeWithInvalidLayer, step.Name, 
                                                                parentType.ToLower(), parentName, att.MapMemberKey),
                        ValidationItemType.Error,
                        ValidateResultsViewRes.StepGetAttributeWithInvalidLayer_Fix, step, parent, gParent, hasSR: true));

                    // The first missing layer or null field name ends validation for the remaining
                    // attributes. A field that is not found only adds an error, and the loop goes
                    // on.
                    return;
                }

                // Only null is caught here; an empty field name goes on to the field lookup.
                if (att.FieldName == null)
                {
                    validationItems.Add(new ValidationItemViewModel(
                        String.Format(ValidateResultsViewRes.StepGetAttributeWithInvalidFieldName, step.Name, parentType.ToLower(), parentName),
                        ValidationItemType.Error,
                        ValidateResultsViewRes.StepGetAttributeWithInvalidFieldName_Fix, step, parent, gParent, hasSR: true));

                    return;
                }

                //This validates the list of fields on the layer even if the layer does not have any rows definitions in the Inspector
                // try and match the field case
                var fields = await TaskUtil.GetFields(mbr);
                Field inspectorField = null;
                if (fields is not null)
                {
                    // An exact name match is tried first, then a match that ignores case through
                    // ToLower, so a stored "objectid" still matches a field named "OBJECTID". If
                    // no fields are returned, the field counts as missing.
                    inspectorField = fields.FirstOrDefault(f => f.Name == att.FieldName);

                    if (inspectorField is null)
                        inspectorField = fields.FirstOrDefault(f => f.Name.ToLower() == att.FieldName.ToLower());
                }

                if (inspectorField is null)
                {
                    validationItems.Add(new ValidationItemViewModel(
                        String.Format(ValidateResultsViewRes.StepGetAttributeWithInvalidField, step.Name, parentType.ToLower(), parentName, att.FieldName),
                        ValidationItemType.Error,
                        ValidateResultsViewRes.StepGetAttributeWithInvalidField_Fix, step, parent, gParent, hasSR: true));
                }
            }
        }
        #endregion

        internal void ChangeResource(string oldKey, string newKey)
        {
            //  Map Resources
            if (TaskAssistantSymbolTable.CurrentSymbols == null)
                return;

            foreach (var att in Attributes)
            {
                // Matching is by exact string equality, and nothing changes when no symbol table
                // exists.
                if (att.MapMemberKey == oldKey)
                    att.MapMemberKey = newKey;
            }
        }

        internal void RemoveResource(string key)
        {
            // The loop walks backwards so that RemoveAt shifts only indexes already visited;
            // removing index 3 leaves indexes 0 to 2 unchanged.
            for (int i = Attributes.Count() - 1; i >= 0; i--)
            {
                if (Attributes[i].MapMemberKey == key)
                    Attributes.RemoveAt(i);
            }
        }


    }
}
