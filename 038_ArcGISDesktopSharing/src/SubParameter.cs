/*
 * Builds the view model for one column of a parent parameter from that parameter's XML node, and
 * writes a list of columns back to XML. The constructor uses the column index to read this
 * column's default values, choice list and input mode from the node. It then picks a selected
 * input mode from the modes the column allows and works out the convert-to-GP-string flags.
 * Changing the selected mode, or calling Refresh with a different server version, recomputes those
 * flags. The static methods write elements for choice lists, input modes and convert flags, one
 * child per column in list order, and the last one also updates each column's previous flag.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Sharing.Views;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace ArcGIS.Desktop.Sharing
{
    internal class SubParameter :ViewModelBase
    {
        #region Fields and Properties

        private readonly DataType _dataType;

        public List<ChoiceParameter> ChoiceList { get; private set; }
        public bool IsChoiceListVisible
        {
            get
            {
                // True only when the selected mode key is "choiceList" and the list has at least
                // one item.
                return SelectedInputMode?.Item1 == "choiceList" && ChoiceList != null && ChoiceList.Count > 0;
            }
        }

        private readonly string _inputMode;
        public string InputMode
        {
            get
            {
                return _inputMode;
            }
        }

        private Tuple<string, string> _selectedInputMode;
        public Tuple<string, string> SelectedInputMode
        {
            get
            {
                return _selectedInputMode;
            }
            set
            {
                SetProperty(ref _selectedInputMode, value, () => SelectedInputMode);
                // IsChoiceListVisible depends on the selected mode, so it is raised by hand here,
                // and the convert flags are then recomputed for the new mode.
                NotifyPropertyChanged("IsChoiceListVisible");
                CheckConvertToGPString();
            }
        }

        private bool _isOnlyUseDefaultLayers;
        public bool IsOnlyUseDefaultLayers
        {
            get
            {
                return _isOnlyUseDefaultLayers;
            }
            set
            {
                SetProperty(ref _isOnlyUseDefaultLayers, value, () => IsOnlyUseDefaultLayers);
                if (_isOnlyUseDefaultLayers)
                {
                    // Turning this on keeps only the choices marked as default selected; turning
                    // it off selects every choice.
                    ChoiceList.ForEach(item => item.IsSelected = item.IsDefault);
                }
                else
                {
                    ChoiceList.ForEach(item => item.IsSelected = true);
                }
            }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        private static readonly Tuple<string, string> _userDefinedValue = new Tuple<string, string>("userValue", SharingPaneViewRes.GPUserDefinedValue);
        private static readonly Tuple<string, string> _choiceListValue = new Tuple<string, string>("choiceList", SharingPaneViewRes.GPChoiceList);
        private static readonly Tuple<string, string> _constantValue = new Tuple<string, string>("constant", SharingPaneViewRes.GPConstantValue);
        /// <summary>
        /// Each tuple pairs a mode key, which is written to XML, with its display text; InputModes
        /// returns one of these fixed lists.
        /// </summary>
        private static readonly List<Tuple<string, string>> _inputModes0 = new List<Tuple<string, string>>(2) { _userDefinedValue, _choiceListValue };
        private static readonly List<Tuple<string, string>> _inputModes1 = new List<Tuple<string, string>>(1) { _userDefinedValue };
        private static readonly List<Tuple<string, string>> _inputModes2 = new List<Tuple<string, string>>(1) { _constantValue };
        private static readonly List<Tuple<string, string>> _inputModes3 = new List<Tuple<string, string>>(1) { _choiceListValue };

        public List<Tuple<string, string>> InputModes
        {
            get
            {
                // A dropped type offers only the constant mode. A defaulted string with choices
                // offers only the choice list. Other types with choices offer user value and
                // choice list, and any other column offers user value alone.
                if (IsDropped)
                    return _inputModes2;

                bool choiceList = (ChoiceList?.Count ?? 0) > 0;

                if (choiceList && _dataType.IsDefaultedStringVM)
                {
                    return _inputModes3;
                }

                if (choiceList)
                    return _inputModes0;

                return _inputModes1;
            }
        }

        public DataType DataType
        {
            get
            {
                return _dataType;
            }
        }

        public string DisplayName
        {
            get => _dataType.DisplayName;
            set
            {
                _dataType.DisplayName = value;
                NotifyPropertyChanged("DisplayName");
            }
        }

        private readonly long _index;
        public long Index => _index;

        public string EmptyDisplayNameLabel
        {
            // The doubled braces write literal braces, so column 2 shows as "{<Column text> 2}".
            get => $"{{{SharingPaneViewRes.Column} {_index}}}";
        }

        private readonly string _defaultValue;

        private List<string> _defaultValues = new List<string>();

        private double _serverVersion;

        private bool _isVisiblePerColumnDefaultValue = true;
        public string PerColumnDefaultValue
        {
            get
            {
                // Shows "<empty>" when hidden or when the joined defaults are blank; otherwise the
                // defaults are joined with " ; ".
                if (!_isVisiblePerColumnDefaultValue) return "<empty>";
                var defaultValue = string.Join(" ; ", _defaultValues);
                if (!string.IsNullOrWhiteSpace(defaultValue))
                    return defaultValue;

                return "<empty>";
            }
        }

        public bool IsVisiblePerColumnDefaultValue
        {
            get => _isVisiblePerColumnDefaultValue;
            set
            {
                SetProperty(ref _isVisiblePerColumnDefaultValue, value);
                NotifyPropertyChanged("PerColumnDefaultValue");
            }
        }

        public bool IsDropped
        {
            get
            {
                return _dataType.IsDropped;
            }
        }

        public bool IsConvertToGPStringVisible { get; private set; }

        private bool _privateConvertToGPString;
        private bool _prevConvertToGPString;
        public bool ConvertToGPString { get; set; }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="index"></param>
        /// <param name="parentParameterNode"></param>
        /// <param name="parentDataType"></param>
        /// <param name="serverVersion"></param>
        public SubParameter(DataType dataType,long index, XElement parentParameterNode, DataType parentDataType, double serverVersion)
        {
            _dataType = dataType;
            _index = index;
            _serverVersion = serverVersion;
            if (parentParameterNode.Element("defaultValue") != null)
            {
                _defaultValue = parentParameterNode.Element("defaultValue").Value;
                if (parentDataType.Name == "GPValueTable")
                {
                    try
                    {
                        // Each ';'-separated row is split on spaces and this column's part is
                        // taken. For example, "a 1;b 2" with index 1 gives ["1","2"]. If any row
                        // has too few parts the indexer throws, and the catch leaves no defaults.
                        _defaultValues = _defaultValue.Split(';').Select(x => x.Split(' ')[_index]).ToList();
                    }
                    catch
                    {
                        _defaultValues = new List<string>();
                    }
                }
            }
            if (parentParameterNode.Element("choiceListSubParameter") != null)
            {
                // Choice lists are positional, so the column index selects this column's list; if
                // there are fewer lists, the result is null and ChoiceList stays unset.
                var refChoiceList = parentParameterNode.Element("choiceListSubParameter")?.Elements("choiceList")?.ElementAtOrDefault((int)_index);
                if (refChoiceList!=null)
                {
                    // Each choice becomes a name, a value and a repeat flag, which is set only
                    // when the "repeat" attribute equals "true".
                    var items = refChoiceList.Elements("choice").Select(it => new Tuple<string, string, bool>(it.Element("name").Value, it.Element("value").Value, it.Attribute("repeat")?.Value == "true")).ToList();
                    if (parentDataType.Name == "GPValueTable")
                    {
                        // In a value table, a choice is default when its value matches any row's
                        // default for this column, ignoring case; repeat is forced off.
                        ChoiceList = items.Select(item => new ChoiceParameter(item.Item1, item.Item2, _defaultValues.Contains(item.Item2, StringComparer.InvariantCultureIgnoreCase), false)).ToList();
                    }
                    else
                    {
                        // Outside value tables, the whole raw default string is checked with
                        // containsItem, and the choice's own repeat flag is kept.
                        ChoiceList = items.Select(item => new ChoiceParameter(item.Item1, item.Item2, _defaultValue.containsItem(item.Item2), item.Item3)).ToList();
                    }
                }
            }
            if (parentParameterNode.Element("inputMode") != null)
            {
                var refInputMode = parentParameterNode.Element("inputMode")?.Elements("inputMode")?.ElementAtOrDefault((int)_index);
                _inputMode = refInputMode?.Value;
            }
            // The fields are assigned directly, so the setter's notifications don't run during
            // construction. If the stored key is not among the allowed modes, the first allowed
            // mode is used, so an unknown or missing key still yields a selection.
            _selectedInputMode =  InputModes.FirstOrDefault(x => x.Item1 == _inputMode);
            if ( _selectedInputMode == null && InputModes.Count>0)
            {
                _selectedInputMode = InputModes[0];
            }
            CheckConvertToGPString();

        }

        public void Refresh(double newServerVersion)
        {
            // An identical version leaves the flags as they are, so no change notification is
            // raised.
            if (newServerVersion == _serverVersion)
                return;

            _serverVersion = newServerVersion;
            CheckConvertToGPString();
        }

        public static XElement ChoiceListsToXml(ref List<SubParameter> columnList, ref DataType parentType, bool keepRepeats)
        {
            // Writes one choiceList per column in list order, so the constructor can read them
            // back by index. Only selected choices are kept, repeats are dropped unless
            // keepRepeats is set, and a column with no ChoiceList gives an empty element.
            return new XElement("choiceListSubParameter", columnList.Select(columnParam => new XElement("choiceList", columnParam.ChoiceList?.Where(it => it.IsSelected)?.Where(it => keepRepeats || !it.IsRepeat)?.Select(p => new XElement("choice", p.Name)))).ToArray());
        }

        public static XElement InputModesToXml(ref List<SubParameter> columnList)
        {
            // Writes the selected mode key, or the mode read from XML when nothing is selected.
            return new XElement("inputMode", columnList.Select(columnParam => new XElement("inputMode", columnParam.SelectedInputMode != null ? columnParam.SelectedInputMode.Item1 : columnParam.InputMode)).ToArray());
        }

        public static XElement ListOfConvertToGPStringToXml(ref List<SubParameter> columnList)
        {
            List<XElement> list = new List<XElement>();
            foreach (var item in columnList)
            {
                // When the option is shown, the user's ConvertToGPString is written; otherwise the
                // flag set internally by CheckConvertToGPString is written.
                bool value = item.IsConvertToGPStringVisible ? item.ConvertToGPString : item._privateConvertToGPString;
                // The attribute holds the value written by the previous call, and the next line
                // then stores the current value. A second call therefore writes a different
                // attribute, so the number of calls matters.
                XElement subParameterConvertToGP = new XElement("ConvertToGPString", value.ToString(), new XAttribute("prevConvertToGPString", item._prevConvertToGPString.ToString()));
                item._prevConvertToGPString = value;
                list.Add(subParameterConvertToGP);
            }

            return new XElement("ConvertToGPString", list);
        }

        private void  CheckConvertToGPString()
        {

            // Both flags start false. Only user-value mode with a type listed in
            // TaskParameter._GPTypeNameToVersion changes them. If the server version is at least
            // that type's threshold, the option is shown to the user; if it is lower, conversion
            // is forced on internally.
            IsConvertToGPStringVisible = false;
            _privateConvertToGPString = false;
            if (SelectedInputMode?.Item1 == "userValue")
            {
                var paramTypeName = _dataType?.Name;
                if (string.IsNullOrEmpty(paramTypeName))
                {
                    return;
                }

                if (TaskParameter._GPTypeNameToVersion.TryGetValue(paramTypeName, out double thresholdVersion))
                { 
                    if (_serverVersion >= thresholdVersion - Double.Epsilon)
                    {
                        IsConvertToGPStringVisible = true;
                    }
                    else
                    {
                        _privateConvertToGPString = true;
                    }
                }

            }   
            // Reached on every path except the early return for an empty type name.
            NotifyPropertyChanged("IsConvertToGPStringVisible");
        }

    }
}
