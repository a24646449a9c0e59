/*
 * Provides two geoprocessing parameter controls that split one composite string value into
 * sub-fields and join it back together. The vertical-transformation control has a fixed catalog of
 * transformation methods. The constructor links each method to a subset of one shared parameter
 * array. The chosen method is written as its type followed by its parameter values, joined with
 * '|', and setValueRaw reads that form back, with '#' marking an empty entry. Its dataset
 * parameter opens a file browse dialog that starts in a folder found through the registry and
 * remembers the last folder used. The linear-referencing event control splits a '; '-separated
 * route, event type and measure string into three fields, and rebuilds it in refresh when the
 * event type changes or UpdateValue is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace Geoprocessing.Controls
{
    using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

    /// <summary>
    /// Lists vertical transformation methods and shows the parameters of the selected one; the
    /// method's Type string is the first '|' token of the serialized value.
    /// </summary>
    [gpControl("component/gpVerticalTransformation.xaml")]
    internal class gpVerticalTransformation : fixed_group_control
    {
        /// <summary>
        /// Dataset parameter: a file name chosen by typing or through a browse dialog, and written
        /// as "#" when empty.
        /// </summary>
        internal sealed class param_text : paramBase
        {
            public override string Validate(string str)
            {
                // The pattern must match the whole string, and because of '*' an empty string
                // passes; any other mismatch throws with the user-facing message instead of
                // returning a corrected value.
                if (Regex.IsMatch(str, @"^[\p{L}\p{M}\d_\s-\.]*$") == false)
                    throw new Exception("The value cannot contain special characters.");

                return str;
            }

            public override string ToString()
            {
                // An empty dataset is written as "#" so that its '|' slot in the serialized method
                // string is still there; setValueRaw strips the '#' again on read.
                if (String.IsNullOrEmpty(_value))
                    return "#";

                return base.ToString();
            }

            /// <summary>
            /// One static command is shared by all instances; the command parameter picks the
            /// target, so only a param_text argument starts a browse.
            /// </summary>
            public static ICommand OnBrowse { get; private set; } = new RelayCommand(
            new Action<object>(o =>
            {
                if (o is param_text f)
                    f.handle_browse_button();
            }),
            new Func<object, bool>(o =>
                {
                    return true;
                }),
            false);

            /// <summary>
            /// Static, so the last browsed folder is shared by every dataset parameter for the life
            /// of the process.
            /// </summary>
            private static string _lastBrowseLocation;
            private void handle_browse_button()
            {
                // The filter lets the dialog list files of any extension as plain files.
                var filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
                filter.BrowsingFilesMode = true;
                filter.BlockAllFileIdentification = true;
                filter.FileExtension = "*.*";

                BrowseEnvironment env = new BrowseEnvironment(filter);
                var pedataDirectory = string.Empty;

                var pedataPath = string.Empty;
                // Three registry locations are tried in order, and the next one is read only when
                // the previous key is missing, not when its folder is missing; InstallDir is
                // joined to the subfolder name with no separator added, and the folder is used
                // only if it exists.
                var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\ESRI\Data\CoordinateSystemsData");
                if (key is not null)
                {
                    pedataPath = key.GetValue("InstallDir")?.ToString() + "pedata";
                    if (!string.IsNullOrEmpty(pedataPath) && Directory.Exists(pedataPath))
                        pedataDirectory = pedataPath;
                }
                else
                {
                    key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\WOW6432Node\ESRI\Data\CoordinateSystemsData");
                    if (key is not null)
                    {
                        pedataPath = key.GetValue("InstallDir")?.ToString() + "pedata";
                        if (!string.IsNullOrEmpty(pedataPath) && Directory.Exists(pedataPath))
                            pedataDirectory = pedataPath;
                    }
                    else
                    {
                        key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\ESRI\ElraVo");
                        if (key is not null)
                        {
                            pedataPath = key.GetValue("InstallDir")?.ToString() + @"Resources\pedata";
                            if (!string.IsNullOrEmpty(pedataPath) && Directory.Exists(pedataPath))
                                pedataDirectory = pedataPath;
                        }
                    }
                }
                // Only the key object held last is disposed here.
                key?.Dispose();

                env.Title = Properties.Resources.gpVT_datasetBrowseTitle;
                env.SelectedText = _value;
                env.IsSaveMode = false;
                // With no remembered folder, the dialog is forced to start in the registry folder
                // if one was found, and in the project home folder otherwise; after the first
                // successful browse it starts in the remembered folder.
                if (string.IsNullOrEmpty(_lastBrowseLocation))
                {
                    if (string.IsNullOrEmpty(pedataDirectory))
                        env.InitialLocation = !string.IsNullOrEmpty(_lastBrowseLocation) ? _lastBrowseLocation : Project.Current.HomeFolderPath;
                    else
                        env.InitialLocation = pedataDirectory;

                    env.AlwaysUseInitialLocation = true;
                }
                else
                {
                    env.InitialLocation = _lastBrowseLocation;
                }
                env.SaveLocation = true;
                var ok = BrowseDialog.ShowDialog(env);
                if (ok != true)
                    return;

                // The parent folder is remembered only when the dialog was confirmed.
                if (env.SelectedParent != null)
                    _lastBrowseLocation = env.SelectedParent.Path;

                var item = env.SelectedItems.FirstOrDefault();
                // Only the file name is stored; for example a selection of C:\grids\g.gtx sets
                // Value to "g.gtx".
                if (!String.IsNullOrEmpty(item?.Path))
                    Value = Path.GetFileName(item?.Path);
            }
        }

        /// <summary>
        /// Interpolation choice; each pair holds the value written to the tool (Key) and the
        /// localized display text (Value).
        /// </summary>
        internal sealed class InterpType : paramBase
        {
            public KeyValuePair<string, string>[] Items => _list;
            /// <summary>
            /// Static, so one list of choices is shared by every instance.
            /// </summary>
            private static KeyValuePair<string, string>[] _list = new[]
            {
                new KeyValuePair<string,string>("Bilinear",Properties.Resources.gaVT_INTERP_Bilinear),
                new KeyValuePair<string,string>("Natural Spline",Properties.Resources.gaVT_INTERP_NaturalSpline),
                new KeyValuePair<string,string>("Biquadratic",Properties.Resources.gaVT_INTERP_Biquadratic),
                new KeyValuePair<string,string>("Biquadratic Geocon",Properties.Resources.gaVT_INTERP_BiquadraticGeocon),
                new KeyValuePair<string,string>("Bicubic",Properties.Resources.gaVT_INTERP_Bicubic),
                new KeyValuePair<string,string>("Bicubic Hermite Spline",Properties.Resources.gaVT_INTERP_BicubicHermiteSpline),
                new KeyValuePair<string,string>("Bicubic Natural Spline 4x4",Properties.Resources.gaVT_INTERP_Bicubic_Natural_Spline_4x4),
                new KeyValuePair<string,string>("Bicubic Natural Spline 6x6",Properties.Resources.gaVT_INTERP_Bicubic_Natural_Spline_6x6)};
            public override string Validate(string str) => str;
            /// <summary>
            /// Writes the stored key, such as "Bilinear", not the display text.
            /// </summary>
            public override string ToString() => $"{Value}";
        }

        internal sealed class vtmethod : fixed_param_group
        {
            /// <summary>
            /// Serializes as Type, then each parameter in Params order; for example GEOID with
            /// dataset "g.gtx" and interpolation Bilinear gives "GEOID|g.gtx|Bilinear", an empty
            /// dataset gives "GEOID|#|Bilinear", and Null gives just "Null".
            /// </summary>
            public override string ToString()
            {
                if (Params.Length == 0)
                    return $"{Type}";

                return $"{Type}|{string.Join("|", Params.Select(it => it.ToString()))}".TrimEnd(' ');
            }
        }

        /// <summary>
        /// Adds to the generated JSON schema the same character pattern that param_text.Validate
        /// checks, unless a pattern is already present.
        /// </summary>
        [gpControlSchemaAttribute]
        public static Dictionary<string, object> CreateAISkillSchema(Dictionary<string, object> jsonSchema, XElement a)
        {
            if(jsonSchema?.ContainsKey("pattern") == true)
                return jsonSchema;

            jsonSchema.Add("pattern", @"^[\p{L}\p{M}\d_\s-\.]*$");
            return jsonSchema;
        }

        /// <summary>
        /// Reverses vtmethod.ToString: for example "GEOID|#|Bilinear" selects GEOID, sets the
        /// dataset to "" and the interpolation to "Bilinear". Params beyond the tokens supplied are
        /// cleared, and values are set without validation.
        /// </summary>
        public override void setValueRaw(string val)
        {
            var vals = val.Split('|');
            var name = vals[0];
            var g1 = Items.SingleOrDefault(it => it.Type == name);

            // The flag stays raised while the selection and parameters are written, and the
            // finally block clears it even when an exception is thrown.
            _block = true;
            try
            {
                // An unknown type name leaves g1 null and CurSel -1; the parameter loop then
                // throws, and the empty catch discards the exception.
                CurSel = Array.IndexOf(Items, g1);
                notify(() => CurSel);
                int ii = 0;
                for (; ii < vals.Length - 1; ii++)
                {
                    // TrimStart('#') turns the "#" placeholder back into an empty value.
                    g1.Params[ii].setValue_NoValidate(vals[ii + 1].TrimStart('#'));
                }

                for (; ii < g1.Params.Length; ii++)
                {
                    g1.Params[ii].setValue_NoValidate(string.Empty);
                }
            }
            catch { }
            finally
            {
                _block = false;
            }
        }

        /// <summary>
        /// Shared parameter instances. Indexes: 0 dataset, 1 vertical offset, 2 and 3 east and
        /// north inclination, 4 and 5 latitude and longitude of evaluation, 6 interpolation type.
        /// Methods that share an instance also share its value, so it is kept when the user
        /// switches method.
        /// </summary>
        paramBase[] _all_params = new paramBase[]{
                    new param_text()        { Name = Properties.Resources.gpVT_Dataset,                     Value=string.Empty,  },
                    new simpleNumberT<double>()  { Name = Properties.Resources.gpVT_Vertical_Offset_param,   _value=zerro_double,},
                    new simpleNumberT<double>()  { Name = Properties.Resources.gpVT_Inclination_East,        _value=zerro_double,},
                    new simpleNumberT<double>()  { Name = Properties.Resources.gpVT_Inclination_North,       _value=zerro_double,},
                    new simpleNumberT<double>()  { Name = Properties.Resources.gpVT_Latitude_Of_Evaluation,  _value=zerro_double,},
                    new simpleNumberT<double>()  { Name = Properties.Resources.gpVT_Longitude_Of_Evaluation, _value=zerro_double,},
                    new InterpType()        { Name = Properties.Resources.gpVT_Interpolation_Type, Key = "Interpolation_Type",_value="Bilinear",},
        };

        /// <summary>
        /// Each Type string is the method's serialized token, and setValueRaw finds a method by
        /// matching it exactly.
        /// </summary>
        vtmethod[] _all_vtmethod = new[]
        {
            new vtmethod { Type = "EGM84", Name = Properties.Resources.gpVT_EGM84,},
            new vtmethod { Type = "EGM84_Natural_Spline", Name = Properties.Resources.gpVT_EGM84_Natural_Spline,},
            new vtmethod { Type = "EGM96", Name = Properties.Resources.gpVT_EGM96,},
            new vtmethod { Type = "EGM96_Natural_Spline", Name = Properties.Resources.gpVT_EGM96_Natural_Spline,},
            new vtmethod { Type = "GEOID", Name = Properties.Resources.gpVT_GEOID,},
            new vtmethod { Type = "Height_Depth_Reversal", Name = Properties.Resources.gpVT_Height_Depth_Reversal,},
            new vtmethod { Type = "Null", Name = Properties.Resources.gpVT_Null,},
            new vtmethod { Type = "Unit_Change", Name = Properties.Resources.gpVT_Unit_Change,},
            new vtmethod { Type = "VDATUM", Name = Properties.Resources.gpVT_VDATUM,},
            new vtmethod { Type = "VERTCON", Name = Properties.Resources.gpVT_VERTCON,},
            new vtmethod { Type = "VERTCON3", Name = Properties.Resources.gpVT_VERTCON3,},
            new vtmethod { Type = "Vertical_Offset", Name = Properties.Resources.gpVT_Vertical_Offset,},
            new vtmethod { Type = "Vertical_Offset_and_Slope", Name = Properties.Resources.gpVT_Vertical_Offset_and_Slope,},
            new vtmethod { Type = "Vertical_Offset_with_Grid", Name = Properties.Resources.gpVT_Vertical_Offset_with_Grid,},
            new vtmethod { Type = "Zero_Tide_to_Mean_Tide_EVRF2019", Name = Properties.Resources.gpVT_Zero_Tide_to_Mean_Tide_EVRF2019,},
        };

        /// <summary>
        /// Items is empty until the constructor has wired every method's parameters and assigns the
        /// full list.
        /// </summary>
        vtmethod[] _vtmethod_subset = new vtmethod[0];
        public override fixed_param_group[] Items => _vtmethod_subset;
        /// <summary>
        /// Static, so it is set before the instance initializer of _all_params reads it.
        /// </summary>
        static readonly string zerro_double = (0.0).ToString();
        /// <summary>
        /// The index into _all_vtmethod must follow the order of the array above, and each Params
        /// order is the order of the serialized '|' tokens; for Vertical_Offset_and_Slope the
        /// offset comes after the two inclinations and the evaluation latitude and longitude.
        /// </summary>
        public gpVerticalTransformation()
        {
            _all_vtmethod[0].Params = new paramBase[] { _all_params[0], };
            _all_vtmethod[1].Params = new paramBase[] { _all_params[0], };
            _all_vtmethod[2].Params = new paramBase[] { _all_params[0], };
            _all_vtmethod[3].Params = new paramBase[] { _all_params[0], };
            _all_vtmethod[4].Params = new paramBase[] { _all_params[0], _all_params[6], };
            _all_vtmethod[5].Params = new paramBase[] { };
            _all_vtmethod[6].Params = new paramBase[] { };
            _all_vtmethod[7].Params = new paramBase[] { };
            _all_vtmethod[8].Params = new paramBase[] { _all_params[0], _all_params[6], };
            _all_vtmethod[9].Params = new paramBase[] { _all_params[0], };
            _all_vtmethod[10].Params = new paramBase[] { _all_params[0], _all_params[6], };
            _all_vtmethod[11].Params = new paramBase[] { _all_params[1], };
            _all_vtmethod[12].Params = new paramBase[] { _all_params[2], _all_params[3], _all_params[4], _all_params[5], _all_params[1], };
            _all_vtmethod[13].Params = new paramBase[] { _all_params[0], _all_params[6], };
            _all_vtmethod[14].Params = new paramBase[] { };
            // Items is set and bind_params is called only after every Params array has been
            // assigned.
            _vtmethod_subset = _all_vtmethod;
            bind_params();
        }
    }

    /// <summary>
    /// Edits a linear-referencing event as "route; LINE; from; to" or "route; POINT; measure", with
    /// one field for each part.
    /// </summary>
    [gpControl("component/lr/lrEventProperties.xaml"),]
    class lrEventProperties : ValueControlBase, IValueEdit
    {
        /// <summary>
        /// Indexes: 0 route id, 1 measure or from-measure, 2 to-measure, which is used only for
        /// line events.
        /// </summary>
        gpField[] field_list = new[] { new gpField(), new gpField(), new gpField(), };
        public gpField routeIdField { get { return field_list[0]; } }
        public gpField measureField { get { return field_list[1]; } }
        public gpField toMeasureField { get { return field_list[2]; } }
        private const string pointString = "POINT";
        private const string lineString = "LINE";
        readonly List<string> _eventTypes = new List<string>() { "POINT", "LINE" };
        int _eventType = 0;

        /// <summary>
        /// Each field gets this control's parameter XML before it is filled, so the fields read the
        /// same definition.
        /// </summary>
        public override void setValueRaw(string val)
        {
            foreach (var f in field_list)
                f._valueXml = _valueXml;

            // Only 3 or 4 tokens with POINT or LINE (in any letter case) second are accepted; for
            // example "R1; POINT; 5" gives route "R1" and measure "5", and any other shape clears
            // all three fields but leaves EventType as it was.
            var splitted = val.Split(new string[] { "; "}, StringSplitOptions.None);
            if (splitted.Length > 2 && splitted.Length < 5 &&
                (string.Equals(splitted[1], lineString, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(splitted[1], pointString, StringComparison.OrdinalIgnoreCase)))
            {
                routeIdField.Value = splitted[0];
                measureField.Value = splitted[2];

                routeIdField.setValueRaw(splitted[0]);
                measureField.setValueRaw(splitted[2]);

                if (string.Equals(splitted[1], lineString, StringComparison.OrdinalIgnoreCase))
                {
                    // A line value with only three tokens gets an empty to-measure.
                    var toMeasure = splitted.Length > 3 ? splitted[3] : string.Empty;
                    toMeasureField.Value = toMeasure;
                    toMeasureField.setValueRaw(toMeasure);
                    // When this changes the event type, the setter calls refresh and rebuilds
                    // Value from the fields before base.setValueRaw receives the raw string.
                    EventType = (int)EventTypeEnum.line;
                }
                else
                    EventType = (int)EventTypeEnum.point;
            }
            else
            {
                routeIdField.Value = string.Empty;
                measureField.Value = string.Empty;
                toMeasureField.Value = string.Empty;
                routeIdField.setValueRaw(string.Empty);
                measureField.setValueRaw(string.Empty);
                toMeasureField.setValueRaw(string.Empty);
            }

            base.setValueRaw(val);
        }
        private enum EventTypeEnum : int
        {
            point = 0,
            line = 1,
        }

        /// <summary>
        /// Binds each field with this control as its editor, then binds the control to the tool.
        /// </summary>
        public override void bind(IValueEdit toolViewModel)
        {
            foreach (var f in field_list)
                f.bind(this);

            base.bind(toolViewModel);
        }
        protected override void assignType(XElement typeXml)
        {
            base.assignType(typeXml);
            foreach (var f in field_list)
                f.assignType2(typeXml);
        }
        /// <summary>
        /// Rebuilds the composite value from the current fields; for example route "R1", from "0"
        /// and to "10" on a line give "R1; LINE; 0; 10", while a point leaves out the to-measure.
        /// </summary>
        private void refresh()
        {
            if (_eventType == (int)EventTypeEnum.line)
                Value = $"{routeIdField.Value}; {lineString}; {measureField.Value}; {toMeasureField.Value}";
            else
                Value = $"{routeIdField.Value}; {pointString}; {measureField.Value}";
        }
        public List<string> EventTypes => _eventTypes;
        public int EventType
        {
            get { return _eventType; }
            set
            {
                // Setting the current type again does nothing, so Value is not rebuilt and no
                // notification is raised.
                if (_eventType == value) return;
                _eventType = value;
                refresh();
                notify(() => EventType);
            }
        }
        /// <summary>
        /// Value lookup and add_many are passed to the hosting control.
        /// </summary>
        public System.Threading.Tasks.Task<string> GetValueAsync(IValueControl paramViewModel)
        {
            return _host.GetValueAsync(this);
        }
        public void UpdateValue(IValueControl param)
        {
            refresh();
        }
        public System.Threading.Tasks.Task<string> getMetadataAsync(string paramName)
        {
            // Always completes at once with a null result.
            return System.Threading.Tasks.Task.FromResult<string>(null);
        }
        public bool NoLabels() => true;
        public bool add_many(IValueControl param, string[] values)
        {
            return _host.add_many(param, values);
        }

        void IValueEdit.SetBusy(bool busy)
        {
        }
    }
}
