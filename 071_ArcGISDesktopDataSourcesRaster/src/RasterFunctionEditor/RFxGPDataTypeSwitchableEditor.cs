/*
 * Lets the user choose which kind of value an argument holds (a typed constant, an item from a
 * named choice list, a table field or a linear unit) and edit it through a matching nested child
 * editor. InitializeAsync reads a pipe-separated type spec from Attributes and builds the children
 * it names, plus a data-type picker that lists them. Each child's change handler writes straight
 * into this editor's ArgumentValue and sets IsModified. Commit then copies the value from
 * whichever child the picker names, and Uninitialize releases every child that was built.
 */
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    class RFxGPDataTypeSwitchableEditor : RFxUniValueEditorBase
    {
        /// <summary>
        /// Sentinel key that becomes the picker's only entry when the spec yields no usable type;
        /// Commit returns early on it, so nothing is written.
        /// </summary>
        private const string MissingValueTag = "__!?MISSING?!__";

        public RFxArgTypeEnumEditor DataTypePicker { get; private set; }
        public RFxArgTypeEnumEditor ChoiceList { get; private set; }
        public RFxTableFieldsPicker TableFieldPicker { get; private set; }
        public RFxGPLinearUnitEditor LinearUnitEditor { get; private set; }
        public RFxPrimitiveTypesEditorBase ValueEditor { get; private set; }

        /// <summary>
        /// Tokens are handled left to right and the first token of each kind wins, so "long|string"
        /// builds only the long constant editor. The picker starts on the first kind whose child
        /// already holds a non-null value, else on the first kind listed.
        /// </summary>
        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);

            // A null spec becomes empty; splitting "" yields one empty token that matches no kind,
            // which leads to the sentinel entry below.
            Attributes = Attributes ?? string.Empty;
            string[] types = Attributes.Trim().Split('|');
            string selDataType = string.Empty;
            var dataTypes = new List<RasterEnumItemInfo>();

            // Adds a picker entry with key k and a label looked up from resource id r. It also
            // selects that entry if its child's value av is non-null and nothing has been selected
            // yet.
            Action<string, string, object> addDataType = (k, r, av) =>
            {
                dataTypes.Add(new RasterEnumItemInfo() { Key = k, Value = Host.GetResourceString(r) });
                if (av != null && string.IsNullOrEmpty(selDataType))
                {
                    selDataType = k;
                }
            };

            foreach (string tt in types)
            {
                string type = tt.Trim();

                if ((type == "string" || type == "long" || type == "double"))
                {
                    // The constant editor and the choice list share one slot: whichever comes
                    // first blocks the other, so "double|list(long:X)" yields only the double
                    // constant.
                    if (ValueEditor == null && ChoiceList == null)
                    {
                        if (type == "string")
                        {
                            ValueEditor = await CreatePrimitiveTypeEditorAsync<string>(type);
                        }
                        else if (type == "long")
                        {
                            // "long" maps to an int editor, so values are limited to the Int32
                            // range.
                            ValueEditor = await CreatePrimitiveTypeEditorAsync<int>(type);
                        }
                        else
                        {
                            ValueEditor = await CreatePrimitiveTypeEditorAsync<double>(type);
                        }
                        if (ValueEditor != null)
                        {
                            addDataType("constant", "{rfx_" + type + "}", ValueEditor.ArgumentValue);
                        }
                    }
                }
                else if (type.IsList())
                {
                    if (ValueEditor == null && ChoiceList == null)
                    {
                        // The enclosed content is split on ':' into element type and enumeration
                        // id, e.g. "long:X" gives "long" and "X". Fewer than two parts, or an
                        // element type other than string, long or double, adds no entry.
                        string lst = type.ExtractEnclosedContent("list");
                        string[] lstFieldsinTable = lst.Split(':');
                        if (lstFieldsinTable.Length >= 2)
                        {
                            lstFieldsinTable[0] = lstFieldsinTable[0].Trim();
                            lstFieldsinTable[1] = lstFieldsinTable[1].Trim();

                            if (lstFieldsinTable[0] == "string")
                            {
                                ChoiceList = await CreateChoiceListAsync<string>(lstFieldsinTable[0], lstFieldsinTable[1]);
                            }
                            else if (lstFieldsinTable[0] == "long")
                            {
                                ChoiceList = await CreateChoiceListAsync<int>(lstFieldsinTable[0], lstFieldsinTable[1]);
                            }
                            else if (lstFieldsinTable[0] == "double")
                            {
                                ChoiceList = await CreateChoiceListAsync<double>(lstFieldsinTable[0], lstFieldsinTable[1]);
                            }
                            if (ChoiceList != null)
                            {
                                addDataType("list", "{rfx_" + lstFieldsinTable[0] + "}", ChoiceList.ArgumentValue);
                            }
                        }
                    }
                }
                else if (type.IsTableFieldsList())
                {
                    // Only the first table-fields token builds a picker; later ones are ignored.
                    if (TableFieldPicker == null)
                    {
                        TableFieldPicker = await CreateTableFieldsPickerAsync(type);
                        if (TableFieldPicker != null)
                        {
                            addDataType("field", "{rfx_Field}", TableFieldPicker.ArgumentValue);
                        }
                    }
                }
                else if ((type == "linearUnit") && LinearUnitEditor == null)
                {
                    LinearUnitEditor = await CreateLinearUnitEditorAsync();
                    if (LinearUnitEditor != null)
                    {
                        addDataType("linearUnit", "{rfx_LinearUnit}", LinearUnitEditor.ArgumentValue);
                    }
                }
            }

            // Guarantees dataTypes[0] exists for the fallback selection below and for the picker's
            // default value.
            if (dataTypes.Count <= 0)
            {
                addDataType(MissingValueTag, MissingValueTag, null);
            }
            selDataType = string.IsNullOrEmpty(selDataType) ? dataTypes[0].Key : selDataType;

            // Built last so its items are exactly the child kinds created above.
            this.DataTypePicker = await CreateDataTypePickerAsync(dataTypes, selDataType);
        }

        public override void Uninitialize()
        {
            if (DataTypePicker != null)
            {
                DataTypePicker.Uninitialize();
            }
            if (ChoiceList != null)
            {
                ChoiceList.Uninitialize();
            }
            if (ValueEditor != null)
            {
                ValueEditor.Uninitialize();
            }
            if (LinearUnitEditor != null)
            {
                LinearUnitEditor.Uninitialize();
            }
            if (TableFieldPicker != null)
            {
                TableFieldPicker.Uninitialize();
            }
            base.Uninitialize();
        }

        /// <summary>
        /// Child handlers already write ArgumentValue on every edit. Re-reading it from the
        /// selected child makes the picker's current kind win when the user switched kinds after
        /// editing another. An unrecognised type still reaches base.Commit with whatever value was
        /// last written.
        /// </summary>
        public override void Commit()
        {
            string type = DataTypePicker.ArgumentValue as string;

            // Skips the commit when nothing changed, no type is selected, or only the sentinel
            // exists.
            if (!this.IsModified || string.IsNullOrWhiteSpace(type) || type == MissingValueTag)
            {
                return;
            }

            if (type == "constant")
            {
                ArgumentValue = ValueEditor.ArgumentValue;
            }
            else if (type == "list")
            {
                ArgumentValue = ChoiceList.ArgumentValue;
            }
            else if (type == "field")
            {
                ArgumentValue = TableFieldPicker.ArgumentValue;
            }
            else if (type == "linearUnit")
            {
                ArgumentValue = LinearUnitEditor.ArgumentValue;
            }

            base.Commit();
        }

        /// <summary>
        /// The child gets the derived name "&lt;arg&gt;.Const_&lt;type&gt;" and this argument's
        /// default value.
        /// </summary>
        private async Task<RFxPrimitiveTypesEditor<T>> CreatePrimitiveTypeEditorAsync<T>(string type)
        {
            var valueEditor = new RFxPrimitiveTypesEditor<T>();

            valueEditor.IsNestedChild = true;

            RFxArgumentInfo edtInfo = RasterFunctionsRegistry.CreateArgInfo(ArgumentInfo.Name + ".Const_" + type, DisplayName, new RFxArgumentDataType() { TypeID = type }, ArgumentInfo.DefaultValue, null, false);

            await valueEditor.InitializeAsync(Host, edtInfo);
            // A value that is already a T is used as is; otherwise its string form is parsed. With
            // T=int, "42" becomes boxed 42, while "abc" or a non-string value leaves null.
            object argVal = ArgumentValue is T ? ArgumentValue : null;
            if (argVal == null)
            {
                TryParse<T>(ArgumentValue as string, out argVal);
            }
            valueEditor.ArgumentValue = argVal;
            // Every edit writes through to this editor's value and marks it modified.
            valueEditor.SetValueChangedHandler((n, v) => { ArgumentValue = v; IsModified = true; });
            return valueEditor;
        }
        private async Task<RFxTableFieldsPicker> CreateTableFieldsPickerAsync(string domainInfo)
        {
            var tableFieldsPicker = new RFxTableFieldsPicker();
            tableFieldsPicker.ParentEditor = this;

            tableFieldsPicker.IsNestedChild = true;

            // The raw token is passed as the domain type, and the child's value type is always
            // string.
            RFxArgumentInfo edtInfo = RasterFunctionsRegistry.CreateArgInfo(ArgumentInfo.Name + ".Field_" + domainInfo, DisplayName, new RFxArgumentDataType() { TypeID = "string" }, null, new RFxArgumentDomain() { Type = domainInfo }, false);

            await tableFieldsPicker.InitializeAsync(Host, edtInfo);
            tableFieldsPicker.ArgumentValue = ArgumentValue as string;

            tableFieldsPicker.SetValueChangedHandler((n, v) => { ArgumentValue = v; IsModified = true; });
            return tableFieldsPicker;
        }
        private async Task<RFxGPLinearUnitEditor> CreateLinearUnitEditorAsync()
        {
            var linearUnitEditor = new RFxGPLinearUnitEditor();

            linearUnitEditor.IsNestedChild = true;

            RFxArgumentInfo edtInfo = RasterFunctionsRegistry.CreateArgInfo(ArgumentInfo.Name + ".LinearUnit", DisplayName, new RFxArgumentDataType() { TypeID = "string" }, ArgumentInfo.DefaultValue, null, false);

            // The value is assigned before InitializeAsync here, whereas the other children
            // receive it after initialization.
            linearUnitEditor.ArgumentValue = ArgumentValue as string;

            await linearUnitEditor.InitializeAsync(Host, edtInfo);
            linearUnitEditor.SetValueChangedHandler((n, v) => { ArgumentValue = v; IsModified = true; });
            return linearUnitEditor;
        }
        private async Task<RFxArgTypeEnumEditor> CreateChoiceListAsync<T>(string type, string listId)
        {
            var choiceList = new RFxArgTypeEnumEditor();

            choiceList.IsNestedChild = true;

            // Items come from the host enumeration named by listId and form the child's list
            // domain.
            IReadOnlyList<RasterEnumItemInfo> enumFields = Host.GetEnumeration(listId);
            RFxArgumentInfo choiceListArgInfo = RasterFunctionsRegistry.CreateArgInfo(ArgumentInfo.Name + ".ChoiceLst_" + type, DisplayName, new RFxArgumentDataType() { TypeID = type }, ArgumentInfo.DefaultValue,
                                                                new RFxArgumentDomain() { Type = "list", Items = enumFields.ToArray() }, false);

            await choiceList.InitializeAsync(Host, choiceListArgInfo);

            object argVal = ArgumentValue is T ? ArgumentValue : null;
            if (argVal == null)
            {
                TryParse<T>(ArgumentValue as string, out argVal);
            }
            if (argVal != null)
            {
                // Keeps the value only if its string form equals an item key, e.g. 3 against keys
                // "1","2","3" stays 3 while 4 becomes null. SingleOrDefault throws if two items
                // share that key.
                argVal = (choiceListArgInfo.Domain.Items.Where(i => (i.Key == argVal.ToString())).SingleOrDefault() == null ? null : argVal);
            }
            choiceList.ArgumentValue = argVal;
            choiceList.SetValueChangedHandler((n, v) => { ArgumentValue = v; IsModified = true; });
            return choiceList;
        }
        private async Task<RFxArgTypeEnumEditor> CreateDataTypePickerAsync(List<RasterEnumItemInfo> dataTypes, string argVal)
        {
            var dataTypePicker = new RFxArgTypeEnumEditor();

            dataTypePicker.IsNestedChild = true;

            // The default is the first entry's key, which is the sentinel when no kind was found.
            RFxArgumentInfo dtPickerArgInfo = RasterFunctionsRegistry.CreateArgInfo(ArgumentInfo.Name + ".DataType", DisplayName, new RFxArgumentDataType() { TypeID = "string" }, dataTypes[0].Key,
                                                                new RFxArgumentDomain() { Type = "list", Items = dataTypes.ToArray() }, false);

            await dataTypePicker.InitializeAsync(Host, dtPickerArgInfo);
            dataTypePicker.ArgumentValue = argVal;

            // Switching kinds only marks this editor modified; the value itself is taken from the
            // chosen child in Commit.
            dataTypePicker.SetValueChangedHandler((n, v) => { IsModified = true; });
            return dataTypePicker;
        }
               
        /// <summary>
        /// Returns false with a null result for null input or a failed parse, and for any T other
        /// than int, double or string; a string T always succeeds. The numeric parses use the
        /// current culture, so "1,5" may parse as a double in one locale and fail in another.
        /// </summary>
        private bool TryParse<T>(string valstr, out Object oObj)
        {
            oObj = null;

            if (valstr == null)
            {
                return false;
            }

            var bRet = false;

            if (typeof(T) == typeof(int))
            {
                if (bRet = Int32.TryParse(valstr, out var iVal))
                {
                    oObj = (Object)iVal;
                }
            }
            else if (typeof(T) == typeof(double))
            {
                if (bRet = Double.TryParse(valstr, out var dVal))
                {
                    oObj = (Object)dVal;
                }
            }
            else if (typeof(T) == typeof(string))
            {
                oObj = valstr;
                bRet = true;
            }
            return bRet;
        }   
    }
}
