/*
 * Edits a raster function argument held as one space-separated string: a factor type token
 * followed by numbers, or "TABLE" followed by a file path. Initialization reads two host
 * enumerations, picked by the Horizontal or Vertical attribute, that list the factor types and,
 * for each type, its ordered "Name=Default" parameters. It then builds a type picker, one nested
 * double editor per parameter name, and a file editor. Changing the type rebuilds the active
 * parameter list, Commit writes the string from the active editors, and setting ArgumentValue
 * parses it back, so both directions rely on the same parameter order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal class RFxGPFactorFunctionEditor : RFxUniValueEditorBase
    {
        /// <summary>
        /// Member names must match the text before '=' in the host enumeration and also form
        /// resource keys and argument names; a name that fails Enum.TryParse becomes ZeroFactor
        /// (0).
        /// </summary>
        enum ParameterNames
        {
            ZeroFactor = 0,
            CutAngle = 1,
            SideFactor = 2,
            Slope = 3,
            LowCutAngle = 4,
            HighCutAngle = 5,
            CosPower = 6,
            SecPower = 7,
        }

        /// <summary>
        /// If Attributes does not parse, this defaults to Horizontal; its name is spliced into both
        /// enumeration keys.
        /// </summary>
        enum HorizontalOrVertical
        {
            Horizontal, // 0
            Vertical, // 1
        }

        /// <summary>
        /// One entry of a factor type's parameter list; array position decides where its value sits
        /// in the argument string.
        /// </summary>
        struct NameAndDefault
        {
            public ParameterNames Name;
            public double Default;
        }

        public class NumericParameter
        {
            /// <summary>
            /// Parent and Name must be set first, since both feed the nested argument name, e.g.
            /// "&lt;parent&gt;.Slope.Const_double".
            /// </summary>
            public async Task InitializeAsync()
            {
                Editor = new RFxPrimitiveTypesEditor<double>() { IsNestedChild = true };
                var argInfo = RasterFunctionsRegistry.CreateArgInfo(
                    Parent.ArgumentInfo.Name + "." + Name + ".Const_double",
                    DisplayName,
                    new RFxArgumentDataType() { TypeID = "double" },
                    null, null, false);
                await Editor.InitializeAsync(Parent.Host, argInfo);
            }

            public RFxGPFactorFunctionEditor Parent { get; set; }
            public string DisplayName => Parent.Host.GetResourceString("{rfx_" + Name + "}");
            public string Name { get; set; }
            public RFxPrimitiveTypesEditor<double> Editor { get; set; }
            public double Value
            {
                // The cast assumes the nested editor holds a boxed double.
                get => (double)Editor.ArgumentValue;
                set => Editor.ArgumentValue = value;
            }
            /// <summary>
            /// True only while this parameter belongs to the current factor type's active list.
            /// </summary>
            public bool Active
            {
                get
                {
                    return Parent.ActiveNumericParameters.Contains(this);
                }
            }
        }

        public RFxArgTypeEnumEditor FactorTypePicker { get; private set; }
        /// <summary>
        /// Holds an editor for every ParameterNames member, whether or not the current type uses
        /// it.
        /// </summary>
        private Dictionary<ParameterNames, NumericParameter> NumericParameters { get; set; }
        private Dictionary<string, NameAndDefault[]> NumericParametersByFactorType { get; set; }
        public RFxArgTypeFileEditor TablePathEditor { get; private set; }
        /// <summary>
        /// Subset of NumericParameters, in the current type's parameter order.
        /// </summary>
        public ObservableCollection<NumericParameter> ActiveNumericParameters { get; private set; }

        /// <summary>
        /// Resets the value to the type's default before exposing it, so earlier edits to this
        /// parameter are discarded.
        /// </summary>
        private void Activate(ParameterNames name, double defaultVal)
        {
            var param = NumericParameters[name];
            param.Value = defaultVal;
            ActiveNumericParameters.Add(param);
        }

        public bool IsTable
        {
            // Empty after a switch to TABLE, since no parameters are activated for it.
            get => ActiveNumericParameters.Count == 0;
        }
        public override object ArgumentValue
        {
            get => base.ArgumentValue;
            set
            {
                base.ArgumentValue = value;
                // Strings with fewer than two tokens are kept only in the base value and leave the
                // child editors untouched.
                var tokens = (value as string)?.Split(' ');
                if (tokens == null || tokens.Count() < 2)
                {
                    return;
                }
                var factorFunctionType = tokens[0];
                // The numbers are written after this assignment, so if the picker's change handler
                // runs and applies defaults, the parsed values replace them.
                FactorTypePicker.ArgumentValue = factorFunctionType;
                if (factorFunctionType == "TABLE")
                {
                    // The path is taken from the raw string rather than the tokens, so "TABLE a
                    // b.txt" keeps "a b.txt" whole.
                    TablePathEditor.ArgumentValue = (value as string).Substring("TABLE ".Length);
                    return;
                }
                var parameterValues = tokens.Skip(1).Select((token) =>
                {
                    // A token that does not parse becomes 0; invariant culture matches the format
                    // Commit writes.
                    double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var result);
                    return result;
                }).ToArray();
                // Values map to parameters by position in the type's parameter list; tokens
                // beyond that list's entries are ignored.
                for (var i = 0; i < Math.Min(parameterValues.Length, NumericParametersByFactorType[factorFunctionType].Length); ++i)
                {
                    // E.g. a type with two entries and "T 2 3" sets the first to 2 and the second
                    // to 3; with only "T 2" the second keeps its current value.
                    var pname = NumericParametersByFactorType[factorFunctionType][i].Name;
                    NumericParameters[pname].Value = parameterValues[i];
                }
            }
        }

        public RFxGPFactorFunctionEditor()
        {
            // NumericParametersByFactorType and the child editors are created only in
            // InitializeAsync, so the setter and Commit need initialization first.
            NumericParameters = new Dictionary<ParameterNames, NumericParameter>();
            ActiveNumericParameters = new ObservableCollection<NumericParameter>();
        }

        public override async Task InitializeAsync(IRFxArgumentsEditor host, ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor.RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);
            Enum.TryParse(this.Attributes, out HorizontalOrVertical hv);
            // Each item's Key is a factor type and its Value is a list such as "Slope=1
            // CutAngle=90", split on spaces and then on '='.
            NumericParametersByFactorType = Host.GetEnumeration(
                $"rfxEnum_gpsa{hv}FactorParameters").ToDictionary(
                    (item) => item.Key,
                    (item) => item.Value.Split(' ').Select(nameAndDefault =>
                    {
                        Enum.TryParse(nameAndDefault.Split('=')[0], out ParameterNames name);
                        double.TryParse(nameAndDefault.Split('=')[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var defaultValue);
                        return new NameAndDefault()
                        {
                            Name = name,
                            Default = defaultValue
                        };
                    }).ToArray());
            FactorTypePicker = new RFxArgTypeEnumEditor() { IsNestedChild = true };
            // Every type offered here except TABLE must also be a key of the parameters
            // enumeration, or the dictionary lookups in the change handler and Commit throw.
            var factorFunctionTypes = Host.GetEnumeration($"rfxEnum_gpsa{hv}FactorTypes");
            var factorFunctionTypeArgInfo = RasterFunctionsRegistry.CreateArgInfo(
                  ArgumentInfo.Name + ".FactorFunctionType.ChoiceLst_string",
                  Host.GetResourceString("{rfx_FactorFunctionType}"),
                  new RFxArgumentDataType() { TypeID = "string" },
                  null,
                  new RFxArgumentDomain()
                  {
                      Type = "list",
                      Items = factorFunctionTypes.ToArray()
                  }, false);
            await FactorTypePicker.InitializeAsync(Host, factorFunctionTypeArgInfo);
            // Editors exist for all names up front; switching types only changes which are active.
            foreach (ParameterNames name in Enum.GetValues(typeof(ParameterNames)))
            {
                var param = new NumericParameter() { Parent = this, Name = name.ToString(), };
                await param.InitializeAsync();
                NumericParameters.Add(name, param);
            }
            TablePathEditor = new RFxArgTypeFileEditor() { IsNestedChild = true };
            var tablePathArgInfo = RasterFunctionsRegistry.CreateArgInfo(
                  ArgumentInfo.Name + ".TablePath.ChoiceLst_string",
                  Host.GetResourceString("{rfx_TablePath}"),
                  new RFxArgumentDataType() { TypeID = "string", Attributes = "file(Factor Files (*.*)|*.*)" },
                  null, null, false);
            await TablePathEditor.InitializeAsync(Host, tablePathArgInfo);
            // Starts on BINARY, so that key must exist; handlers are attached afterwards, so this
            // setup does not mark the editor modified.
            FactorTypePicker.ArgumentValue = "BINARY";
            foreach (var nameAndDefault in NumericParametersByFactorType["BINARY"])
            {
                Activate(nameAndDefault.Name, nameAndDefault.Default);
            }
            // Any child edit sets IsModified, which Commit requires before it writes.
            TablePathEditor.SetValueChangedHandler((n, v) => { IsModified = true; });
            foreach (var np in NumericParameters.Values)
            {
                np.Editor.SetValueChangedHandler((n, v) => { IsModified = true; });
            }
            FactorTypePicker.SetValueChangedHandler(FactorFunctionType_ValueChanged);
        }

        void FactorFunctionType_ValueChanged(string n, object v)
        {
            // Cleared then refilled with defaults, so values typed for the previous type are lost.
            ActiveNumericParameters.Clear();
            var factorFunctionType = FactorTypePicker.ArgumentValue as string;
            if (factorFunctionType != "TABLE")
            {
                foreach (var nameAndDefault in NumericParametersByFactorType[factorFunctionType])
                {
                    Activate(nameAndDefault.Name, nameAndDefault.Default);
                }
            }
            // Lets the view switch between the file editor and the numeric list.
            NotifyPropertyChanged("IsTable");
            IsModified = true;
        }

        public override void Uninitialize()
        {
            // Child editors are null-checked because they exist only after InitializeAsync;
            // NumericParameters itself exists from the constructor.
            if (FactorTypePicker != null)
            {
                FactorTypePicker.Uninitialize();
            }
            foreach (var np in NumericParameters.Values)
            {
                if (np.Editor != null)
                {
                    np.Editor.Uninitialize();
                }
            }
            if (TablePathEditor != null)
            {
                TablePathEditor.Uninitialize();
            }
            base.Uninitialize();
        }

        public override void Commit()
        {
            var factorFunctionType = FactorTypePicker.ArgumentValue as string;
            // With no change or no type chosen, the stored string stays as it was.
            if (!IsModified || string.IsNullOrWhiteSpace(factorFunctionType))
            {
                return;
            }
            if (factorFunctionType == "TABLE")
            {
                ArgumentValue = $"TABLE {TablePathEditor.ArgumentValue}";
            }
            else
            {
                var value = factorFunctionType;
                foreach (var nameAndDefault in NumericParametersByFactorType[factorFunctionType])
                {
                    // Written in the type's list order with invariant culture, e.g. values 1.5 and
                    // 90 give "T 1.5 90", which the setter parses back by position.
                    value += " " + NumericParameters[nameAndDefault.Name].Value.ToString(CultureInfo.InvariantCulture);
                }
                // This goes through the overridden setter, which re-parses the same string into
                // the child editors.
                ArgumentValue = value;
            }
            base.Commit();
        }
    }
}
