/*
 * Backs the General panel, where a data engineering input and output are chosen. The input is
 * either an entry picked by index from the active map's layers and standalone tables, which
 * LocalMap lists as parallel source objects and display names, or a disk path from a browse
 * dialog. The SourceSelected setter then proposes a default output in the project's default
 * geodatabase. OutputString checks the output path, and CheckLoadData combines both choices into
 * CanLoadData. AddData hands the chosen source and output to the active data engineering pane on
 * the queued task thread.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class DEGeneralSourceViewModel : DEPanelViewModelBase
    {

        #region Constructors
        /// <summary>
        /// The active map goes into the field directly, so the layer lists stay empty until
        /// LocalMap is assigned, for example through updateCurrentMap.
        /// </summary>
        public DEGeneralSourceViewModel()
        {
            if (ArcGIS.Desktop.Mapping.MapView.Active != null)
            {
                _localMap = ArcGIS.Desktop.Mapping.MapView.Active.Map;
            }
        }
        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Returns name of this panel
        /// </summary>
        public override string DisplayName
        {
            get { return "General"; }
        }
        #endregion Overrides

        public List<DESelectorSource> ListFCTable
        {
            get { return _listFCTable; }
            set
            {
            SetProperty(ref _listFCTable, value, () => ListFCTable);
            }
        }

        public List<string> ListFCTableStr
        {
            get { return _listFCTableStr; }
            set
            {
                SetProperty(ref _listFCTableStr, value, () => ListFCTableStr);
            }
        }

        /// <summary>
        /// For disk sources only the last path segment is shown, e.g. C:\data\roads.gdb\streets
        /// shows as streets, while RealFCString keeps the full path.
        /// </summary>
        public string SourceSelected
        {
            get
            {
                if(_isDiskSource)
                {
                    if(_sourceSelected != string.Empty) {
                        string[] _sourceSelectedTable = _sourceSelected.Split(Path.DirectorySeparatorChar);
                        return _sourceSelectedTable[_sourceSelectedTable.Count() - 1];
                    }
                    return _sourceSelected;
                }
                return _sourceSelected;
            }
            set
            {
                SetProperty(ref _sourceSelected, value, () => SourceSelected);
                // The full value is stored in the field without raising RealFCString, because the
                // getter above may shorten it.
                _realFCString = value;
                // A SelectedIndex below zero means no map entry is chosen, so the value is treated
                // as a path on disk.
                if (SelectedIndex < 0)
                {
                    // The map is refreshed first so that the source built below uses the current
                    // active map.
                    updateCurrentMap();
                    string str = "";
                    // The match is a case-insensitive substring test anywhere in the path, so a
                    // geodatabase folder, a shapefile or a dBASE table is accepted.
                    if ( value.ToLower().Contains(".gdb") || 
                         value.ToLower().Contains(".shp") ||                          
                         value.ToLower().Contains(".dbf"))
                    {
                        IsDiskSource = true;
                        
                        _source = new DESelectorSource(value, LocalMap);                       
                        try {
                            string[] _sourceSelectedTable = value.Split(Path.DirectorySeparatorChar);
                            // The default output name comes from the last segment, e.g.
                            // C:\d\roads.shp becomes DataEngineering_roads.
                            str = "DataEngineering_" + _sourceSelectedTable[_sourceSelectedTable.Count() - 1];
                            str = str.Replace(".shp", "").Replace(".dbf", "");
                        }
                        catch { }
                        // A default output is proposed only while none is set, so an output the
                        // user already chose survives a change of source.
                        if ( _outputString == "")
                        {
                            OutputString = System.IO.Path.Combine(ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath, str);
                        }                        
                    } else {
                        
                        // An unrecognized path clears the source and recomputes CanLoadData
                        // instead of proposing an output.
                        _source = null;                        
                        CheckLoadData();
                        return;
                    }
                }
                else if(_listFCTableStr.Contains(value))
                {
                    // For a map entry, a grouped layer listed as Group\Layer contributes only its
                    // layer part, e.g. Roads\Streets gives DataEngineering_Streets.
                    string str = "DataEngineering_";
                    if (value.Contains( '\\'))
                    {
                        str += value.Split('\\')[1];
                    } else
                    {
                        str += value;
                    }
                    if ( _outputString == "")
                    {
                        OutputString = System.IO.Path.Combine(ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath, str);
                    } else
                    {
                        // An output given as a bare name, with no separators and other than None,
                        // is moved into the project's default geodatabase.
                        if ( _outputString != "None" && !_outputString.Contains("\\") && !_outputString.ToLower().Contains("/") )
                        {
                            OutputString = System.IO.Path.Combine(ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath, _outputString);
                        }
                    }
                    // The first source whose Name equals the value becomes the input; without a
                    // match, _source keeps its previous value.
                    foreach (DESelectorSource ds in _listFCTable) {
                        if(ds.Name == value)
                        {
                            _source = ds;
                            return;
                        }
                    }

                }
                
            }
        }
        public string RealFCString
        {
            get { return _realFCString; }
            set
            {
                SetProperty(ref _realFCString, value, () => RealFCString);
            }
        }

        public string OutputString
        {
            get { return _outputString;  }
            set
            {
                
                // The value is stored before any checks, so the view shows it even when
                // CanLoadData ends up false.
                SetProperty(ref _outputString, value, () => OutputString);
                if (value=="")
                {
                    CanLoadData = false; _output = null; return;
                }
                try
                {
                    // Any exception from parsing the path, such as one caused by illegal path
                    // characters, lands in the catch and disables loading.
                    string dir = System.IO.Path.GetDirectoryName(value);
                    string filename = System.IO.Path.GetFileName(value);
                    // An output inside an existing folder ending in .gdb is treated as a
                    // geodatabase dataset name: a .shp name is refused, and the character rule is
                    // checked next.
                    if (System.IO.Directory.Exists(dir) && dir.ToLower().EndsWith(".gdb"))
                    {
                        // The regex finds every run of characters outside that set; a run that
                        // is exactly "_" is accepted, but longer runs such as "__" are not.
                        Match m = Regex.Match(filename, @"[^0-9a-zA-Z:,]+" );
                        if ( filename.ToLower().EndsWith(".shp") )
                        {
                            CanLoadData = false;
                        } else if ( Regex.Matches(filename, @"[^0-9a-zA-Z:,]+").Cast<Match>().Any(x => x.Value != "_") )
                        {
                            CanLoadData = false;
                        }
                        else
                        {
                           
                            CanLoadData = true;                     
                            _output = new DESelectorSource(value, LocalMap);
                        }

                    }
                    else if (System.IO.Directory.Exists(dir) && !dir.ToLower().Contains(".gdb") && filename.ToLower().EndsWith(".shp"))
                    {
                        // For a shapefile in an existing ordinary folder, each run of characters
                        // other than letters, digits, colon and comma, including the dot before
                        // shp, becomes one underscore before the check below; the output itself is
                        // built from value.
                        filename = Regex.Replace(filename, @"[^0-9a-zA-Z:,]+", "_");
                        string str = System.IO.Path.Combine(dir, filename);
                        Match m = Regex.Match(filename, @"[^0-9a-zA-Z:,]+");
                        if (m.Success && m.Value != "_")
                        {
                            CanLoadData = false;
                        }
                        else
                        {
                            CanLoadData = true;
                            _output = new DESelectorSource(value, LocalMap);                         
                                                     
                        }
                    }
                    else if (value!="" && !value.Contains("\\") && !value.Contains("/") && !value.Contains(".") && value != "None")
                    {
                        // A bare name such as roads2 becomes the default geodatabase path plus
                        // roads2 and is stored again; this branch enables loading without building
                        // _output. None matches no branch and leaves CanLoadData as it was.
                        value = System.IO.Path.Combine(ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath, value);
                        SetProperty(ref _outputString, value, () => OutputString);
                        CanLoadData = true;
                    }
                } catch
                {
                    CanLoadData = false;
                }
            }
        }

        public bool IsDiskSource
        {
            get { return _isDiskSource; }
            set { SetProperty(ref _isDiskSource, value, () => IsDiskSource); }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // The index is stored before SourceSelected is set, so that setter takes the
                // map-list branch rather than the disk-path one.
                SetProperty(ref _selectedIndex, value, () => SelectedIndex);
                // Only values of zero or more select an entry, and they must lie within
                // ListFCTable; -1 leaves the current source untouched.
                if(value > -1)
                {
                    _source = ListFCTable[value];
                    IsDiskSource = false;
                    SourceSelected = _source.Name;                    
                    CheckLoadData();
                }
                
            }
        }

        public Map LocalMap
        {
            get { return _localMap; }
            set
            {
                SetProperty(ref _localMap, value, () => LocalMap);
                // A null map skips the rebuild, so the previous entries are published again below.
                if( value != null)
                {
                    // Both lists are rebuilt side by side, with one entry each per layer
                    // implementing IDisplayTable and per standalone table, so an index into
                    // ListFCTableStr picks the matching ListFCTable item.
                    _listFCTable.Clear();
                    _listFCTableStr.Clear();
                    IReadOnlyList<Layer> iReladOnlyLayer = value.GetLayersAsFlattenedList();
                    if (iReladOnlyLayer!=null)
                    {
                        foreach(Layer l in iReladOnlyLayer)
                        {
                            if (l is IDisplayTable)
                            {
                                _listFCTable.Add(new DESelectorSource(l));
                                if (l != null)
                                {
                                    Layer layer = l as Layer;
                                    // Only the immediate parent group is prefixed, so a layer
                                    // nested two groups deep shows as InnerGroup\Layer.
                                    if (layer.Parent != null)
                                    {
                                        GroupLayer gl = layer.Parent as GroupLayer;
                                        if (gl != null)
                                        {
                                            _listFCTableStr.Add(gl.Name + "\\" + l.Name);
                                            continue;
                                        }
                                    }
                                    _listFCTableStr.Add(l.Name);
                                   
                                }
                            }
                        }
                    }

                    // add the standalone tables
                    foreach (StandaloneTable t in value.StandaloneTables)
                    {
                        if (t != null) {
                            _listFCTable.Add(new DESelectorSource(t));
                            _listFCTableStr.Add(t.Name);
                        }
                            
                    }

                }

                // The lists are changed in place, so fresh copies are handed to the view.
                ListFCTable = new List<DESelectorSource>(_listFCTable);
                ListFCTableStr = new List<string>(_listFCTableStr);
                NotifyPropertyChanged(() => ListFCTableStr);
            }
        }

        private string _sourceSelected;
        private bool _isDiskSource;

        private Map _localMap;
        private List<DESelectorSource> _listFCTable = new List<DESelectorSource>();
        private List<string> _listFCTableStr = new List<string>();

        /// <summary>
        /// Holds the full source path or layer name that CheckLoadData tests for data extensions.
        /// </summary>
        public string _realFCString = "";

        /// <summary>
        /// The output starts empty so that the first chosen source proposes a default; None is a
        /// value that CheckLoadData accepts.
        /// </summary>
        private string _outputString = "";

        #region Buttons
        public ICommand OpenData
        {
            get
            {
                // The command is created once on first access, and its can-execute check returns
                // true whenever the command exists.
                return _openData ?? (_openData = new RelayCommand(() => OnOpenBrowser(), () => {
                    if (_openData != null) { return true; }
                    return false;
                }, true, true));
            }
           
        }

        public ICommand SaveData
        {
            get
            {
                return _saveData ?? (_saveData = new RelayCommand(() => OnSaveData(), () =>
                {
                    if (_saveData != null) { return true; }
                    return false;
                }, true, true));
            }
        }
        internal void OnOpenBrowser()
        {
            // The last browse location is restored before the dialog shows and saved after an
            // accepted choice, and the save dialog does the same.
            BrowseProjectFilter projectFilter = BrowseProjectFilter.GetFilter("GPTableView");
            var browseFilters = new List<BrowseProjectFilter>();
            browseFilters.Add(projectFilter);
            BrowseEnvironment browserDialog = FiltersUtil.createBrowserDialog(browseFilters, true);
            browserDialog.Title = "Add dataset in data engineering";
            browserDialog.SaveLocation = true;
            browserDialog.IsMultipleSelect = false;
            browserDialog.IsSaveMode = false;

            DEPaneViewModel.RestoreLocation(browserDialog);
            var result = BrowseDialog.ShowDialog(browserDialog);
            if (result != null && result == true)
            {
                // _isDiskSource is set on the field before SourceSelected so the getter shortens
                // the path; the setter treats the value as a disk path only while SelectedIndex is
                // below zero.
                updateCurrentMap();
                _isDiskSource = true;
                _source = new DESelectorSource(browserDialog.SelectedItems.FirstOrDefault()?.Path, LocalMap);
                SourceSelected = browserDialog.SelectedItems.FirstOrDefault()?.Path;
                NotifyPropertyChanged(() => SourceSelected);
                DEPaneViewModel.SaveLocation(browserDialog);
            }
        }

        internal void OnSaveData()
        {
            BrowseProjectFilter projectFilter = BrowseProjectFilter.GetFilter("GPTableView");
            var browseFilters = new List<BrowseProjectFilter>();
            browseFilters.Add(projectFilter);
            BrowseEnvironment browserDialog = FiltersUtil.createBrowserDialog(browseFilters, true);
            browserDialog.Title = "Save dataset";
            browserDialog.SaveLocation = true;
            browserDialog.IsMultipleSelect = false;
            browserDialog.IsSaveMode = true;

            DEPaneViewModel.RestoreLocation(browserDialog);
            var result = BrowseDialog.ShowDialog(browserDialog);
            if (result != null && result == true)
            {

                // Text typed in the dialog wins over a selected item. The path goes into the
                // field, which skips the OutputString setter's checks, so CheckLoadData alone sets
                // CanLoadData.
                if (browserDialog.SelectedText != "")
                {
                    _outputString = browserDialog.SelectedText;
                }
                else { if (browserDialog.SelectedItems.Count() > 0) { _outputString = browserDialog.SelectedItems.First().Path; } }
                _output = new DESelectorSource(_outputString, LocalMap);
                NotifyPropertyChanged(() => OutputString);
                DEPaneViewModel.SaveLocation(browserDialog);
                CheckLoadData();
            }
        }

        #endregion Buttons

        #region Methods

        private ICommand _openData;
        private ICommand _saveData;
        private DESelectorSource _source;
        private DESelectorSource _output;
        /// <summary>
        /// -1 means no map entry is selected.
        /// </summary>
        private int _selectedIndex = -1;
        #endregion Methods

        #region Commands
        /// <summary>
        /// Command to Add a data source
        /// </summary>
        public ICommand AddDataCommand
        {
            get
            {
                return _addDataCommand ?? (_addDataCommand = new RelayCommand(() => AddData(), () =>
                {
                    if (_addDataCommand != null) { return true; }
                    return false;
                }, true, true));
            }
            
        }
        #endregion Commands
        public void updateCurrentMap()
        {
            if (ArcGIS.Desktop.Mapping.MapView.Active != null)
            {
                LocalMap = ArcGIS.Desktop.Mapping.MapView.Active.Map;
            }
        }

        #region Private Members
        private ICommand _addDataCommand;       
        private bool _canLoadData;


        internal async void AddData()
        {
            // CanLoadData is recomputed here so it reflects the current fields rather than
            // whichever setter ran last.
            CheckLoadData();
            if (CanLoadData == false) { return; }

            // Nothing happens unless the active pane is a DEPaneViewModel.
            Pane pane = FrameworkApplication.Panes.ActivePane;
            DEPaneViewModel panel = pane as DEPaneViewModel;
            if (panel != null)
            {
                // Activate the pane
                (panel as Pane).Activate();
                
                // The output is copied to a local before the queued lambda so the background work
                // uses the value at click time.
                string tmpOutputLocal = OutputString;               
                if ( _source != null && _source.URI !="" && tmpOutputLocal!="")
                {
                    // QueuedTask.Run executes AddDataMapControl on ArcGIS Pro's worker thread; the
                    // dock pane refresh and the header switch run only after it finishes.
                    await QueuedTask.Run(() =>
                    {
                        panel.AddDataMapControl(_source, tmpOutputLocal);

                    });
                    (FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_dataEngineeringDockPaneFunction") as DEDockPaneFunctionViewModel).UpdateFunctionList();
                    panel.SelectedPanelHeaderIndex = 1;
                }

            }

        }

        public void CheckLoadData()
        {

            // With None as the output, any selected source is loadable at once and the extension
            // checks are skipped.
            if (_sourceSelected != "" && _outputString =="None")
            {
                CanLoadData = true;
                return;
            }
            // isValid scores one point for a usable source and one for an output containing .gdb
            // or .shp, and both are needed. For example, source C:\d\roads.shp with output
            // C:\p\Default.gdb\out scores 2, while the output C:\tmp\out scores 1 and disables
            // loading.
            int isValid = 0;
            if (_isDiskSource)
            {
                if (_realFCString.ToLower().Contains(".gdb") ||
                    _realFCString.ToLower().Contains(".shp") ||                    
                    _realFCString.ToLower().Contains(".dbf"))
                {
                    isValid += 1;
                }
            } else if (_listFCTableStr.Contains(_sourceSelected)) 
            { 
                // A map source counts only by its display name in ListFCTableStr.
                isValid += 1; 
            }
            if ( _outputString.ToLower().Contains(".gdb") || _outputString.ToLower().Contains(".shp"))
            {
                isValid += 1;
            }                
            if (isValid==2 ) { 
                CanLoadData = true;
            } else { CanLoadData = false; }
        }

        public bool CanLoadData
        {
            get { return _canLoadData; }
            set { SetProperty(ref _canLoadData, value, () => CanLoadData); }
        }
        #endregion Private Members
    }
}
