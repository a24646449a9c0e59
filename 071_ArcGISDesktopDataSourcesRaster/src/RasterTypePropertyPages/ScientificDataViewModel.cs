/*
 * Drives a property page that lets the user choose which variables of a multidimensional
 * scientific raster (such as NetCDF or GRIB) are used, and sets vector roles, angle reference
 * system, scaling and interpolation options for each. InitializeAsync reads the saved settings
 * from the raster type's native property set, imports variable names from the current data source,
 * and builds the VariableInfo list. It then wires each VariableInfo's PropertyChanged to an
 * automatic interpolation cell size calculation. File imports merge GDAL metadata into
 * _gdalMetadata, which the cell-spacing lookup and the GRIB variable renaming both need.
 * CommitAsync writes everything back to the same property set, but only when the page has been
 * modified.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Core;
using System.Text.RegularExpressions;
using System.IO;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  internal class ScientificDataViewModel : RasterTypePropertyPageBase
  {
    /// <summary>
    /// Only ever assigned its initial empty value in this class.
    /// </summary>
    private string _activeType = string.Empty;
    private ObservableCollection<VariableInfo> _variableInfoCollection;
    /// <summary>
    /// Maps to the stored AngleReferenceSystem value, where 0 is geographic and 1 is the other
    /// system.
    /// </summary>
    private bool _isRefSystemGeographic = true;
    private bool _copyOriginalDimValues = false;
    private bool _allVariablesSelected = false;
    /// <summary>
    /// Set in OnLoaded when the item template is "Vector Field". It removes the elevation choice
    /// from VariableTypesList and is never reset to false.
    /// </summary>
    private bool _isVFTemplate = false;
    /// <summary>
    /// Metadata merged from every imported file, keeping the first value seen for each key. While
    /// it is null, the automatic cell size logic does nothing.
    /// </summary>
    private INativePropertySet _gdalMetadata;
    /// <summary>
    /// Caches the cell spacing per variable name, so GetCellSpacingAsync runs at most once per
    /// variable for each initialization.
    /// </summary>
    private Dictionary<string, double> _cellSizeDict;
    private string _interpolationCellSize = string.Empty;
    /// <summary>
    /// True while the user has typed a non-empty cell size. VariableInfo_PropertyChanged then stops
    /// replacing it.
    /// </summary>
    private bool _isInterpolationCellSizeModified = false;
    private bool _IgnoreScaling = false;

    private RelayCommand  _importVariablesCommand;
    
    private RelayCommand _onSelectAllVariables;

    public ObservableCollection<VariableInfo> VariableInfoCollection
    {
      get { return _variableInfoCollection; }
      set { SetProperty(ref _variableInfoCollection, value, () => this.VariableInfoCollection); IsModified = true; }      
    }

    public RelayCommand OnImportVariablesClick
    {
      get { return _importVariablesCommand; }      
    }

    public RelayCommand OnSelectAllVariables
    {
      get { return _onSelectAllVariables; }
    }

    /// <summary>
    /// Rebuilt on every read, so a change to _isVFTemplate shows up the next time the binding reads
    /// it. After sorting, the empty entry comes first, and it stands for "no vector role".
    /// </summary>
    public ReadOnlyObservableCollection<string> VariableTypesList
    {
      get
      {
        var varTypes = new List<string>();

        varTypes.Add(string.Empty);
        varTypes.Add(LocalResources.RasterResources.RTScientificDataVectorU);
        varTypes.Add(LocalResources.RasterResources.RTScientificDataVectorV);
        varTypes.Add(LocalResources.RasterResources.RTScientificDataVectorMag);
        varTypes.Add(LocalResources.RasterResources.RTScientificDataVectorDir);
        if (!_isVFTemplate)
        {
          varTypes.Add(LocalResources.RasterResources.RTScientificDataVectorElevation);
        }

        // The sort is by localized display text, so the order of the roles can differ between
        // languages.
        varTypes.Sort();

        return (new ReadOnlyObservableCollection<string>(new ObservableCollection<string>(varTypes)));
      }
    }

    public bool AllVariablesSelected
    {
      get { return _allVariablesSelected; }
      set { SetProperty(ref _allVariablesSelected, value, () => this.AllVariablesSelected); IsModified = true; }
    }

    public bool CopyOriginalDimensionValues
    {
      get { return _copyOriginalDimValues; }
      set { SetProperty(ref _copyOriginalDimValues, value, () => this.CopyOriginalDimensionValues); IsModified = true; }
    }

    public bool IsReferenceSystemGeographic
    {
      get { return _isRefSystemGeographic; }
      set { SetProperty(ref _isRefSystemGeographic, value, () => this.IsReferenceSystemGeographic); IsModified = true; }
    }

    public List<string> InterpolationMethods
    {
      get;
      private set;
    }

    public string InterpolationMethod
    {
      get;
      set;
    }

    /// <summary>
    /// This setter does not raise a change notification. Setting null or empty
    /// lets the automatic cell size take over again.
    /// </summary>
    public string InterpolationCellSize
    {
      get { return _interpolationCellSize; }
      set 
      { 
        _interpolationCellSize = value;
        IsModified = true;
        if (!String.IsNullOrEmpty(_interpolationCellSize))
        {
          // A non-empty user value freezes automatic updates until the field is cleared again.
          _isInterpolationCellSizeModified = true;
        }
        else
        {
          _isInterpolationCellSizeModified = false;
        }
      }
    }

    public bool IsIntepolationMethodVisible
    {
      get;
      private set;
    }

    public bool IgnoreScaling
    {
      get { return _IgnoreScaling; }
      set { SetProperty(ref _IgnoreScaling, value, () => this.IgnoreScaling); IsModified = true; }
    }

    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        if (this.RasterTypePropertiesManager == null)
          return;

        // GRIB hides the interpolation method. The handler then reacts only to selection changes
        // for GRIB variables.
        if (this.RasterTypePropertiesManager.RasterTypeName == "GRIB")
        {
          IsIntepolationMethodVisible = false;
        }
        else
        {
          IsIntepolationMethodVisible = true;
        }
        var nativePS = this.RasterTypePropertiesManager.GetRasterTypeProperties();

        if (nativePS == null)
          return;
                
        // check the raster dataset
        string dsPath = this.RasterTypePropertiesManager.DataSourcePaths;
        // InitializeVariablesFromDataSource is async void and is not awaited. Its file imports can
        // finish after the remaining steps of this method have run.
        if (!string.IsNullOrEmpty(dsPath))
        {
          InitializeVariablesFromDataSource(dsPath);
        }

        // get the reference system                
        var value = nativePS.GetValue("AngleReferenceSystem");
        if (value != null)
        {
          // Assigning through the property setter also sets IsModified, so loading a stored value
          // counts as a modification.
          IsReferenceSystemGeographic = ((int)value == 0);
        }

        // copy dimension values
        value = nativePS.GetValue("CopyOriginalDimensionValues");
        if (value != null)
        {
          CopyOriginalDimensionValues = ((bool)value);
        }

        // The stored arrays are parallel: the entries at index i in AllVariables, AllDescriptions
        // and AllVariableTypes describe the same variable. SelectedVariables is a name list
        // matched by value.
        string[] selectedVars = null;
        value = nativePS.GetValue("SelectedVariables");
        if (value != null)
        {
          selectedVars = (string[])value;
        }
        
        string[] allVars = null;
        value = nativePS.GetValue("AllVariables");
        if (value != null)
        {
          allVars  = (string[])value;
        }

        string[] allDescriptions = null;
        value = nativePS.GetValue("AllDescriptions");
        if (value != null)
        {
          allDescriptions = (string[])value;
        }

        string[] allVarTypes = null;
        value = nativePS.GetValue("AllVariableTypes");
        if (value != null)
        {
          allVarTypes = (string[])value;
        }

        // InterpolationMethods stays null until this point, so bindings read before initialization
        // see no list.
        this.InterpolationMethods = new List<string>();
        this.InterpolationMethods.Add(LocalResources.RasterResources.RTScientificInterpolationMethodNearestNeighbor);
        this.InterpolationMethods.Add(LocalResources.RasterResources.RTScientificInterpolationMethodBilinear);
        this.InterpolationMethods.Add(LocalResources.RasterResources.RTScientificInterpolationMethodLinearTinning);
        this.InterpolationMethods.Add(LocalResources.RasterResources.RTScientificInterpolationMethodNaturalNeighbor);

        this.InterpolationMethod = nativePS.GetValue("InterpolationMethod")  as string;
        // With no stored method, the first entry is used, which is nearest neighbor.
        if (this.InterpolationMethod == null)
        {
          this.InterpolationMethod = InterpolationMethods[0];
        }

        // get the interpolation grid cell size -- if there is no value, use the "Default"
        double iCellsSize = 0;
        // A missing, unparsable or zero value leaves 0, which shows the default text.
        Double.TryParse(Convert.ToString(nativePS.GetValue("InterpolationCellSize")), out iCellsSize);
        if (iCellsSize == 0)
        {
          // The field is written directly rather than through the setter, so loading does not mark
          // the page modified or set the user-override flag.
          _interpolationCellSize = LocalResources.RasterResources.RTScientificInterpolationCellSizeDefault;
        }
        else
        {
          _interpolationCellSize = Convert.ToString(iCellsSize);
        }

        // ignore scaling used for netCDF variables when read using GDAL
        value = nativePS.GetValue("IgnoreScaling");
        if (value != null)
        {
          IgnoreScaling = ((bool)value);
        }

        // OnLoaded is not awaited. It sets _isVFTemplate right away, but its rename pass only sees
        // variables that are already in the collection when it runs.
        OnLoaded();

        // set up prop change handlers
        this.FillVarInfoList(allVars, allDescriptions, allVarTypes, selectedVars);

        _importVariablesCommand = new RelayCommand(() =>
        {
          ImportVariables();
        }, true);

        // Copies the current state of the select-all checkbox onto every variable. Each assignment
        // raises VariableInfo_PropertyChanged, which can recompute the cell size.
        _onSelectAllVariables = new RelayCommand(() =>
        {
          foreach (var varInfo in this.VariableInfoCollection)
          {
            varInfo.IsSelected = this.AllVariablesSelected;
          }
        }, true);

        // The cache starts empty on every initialization. If an earlier step throws, it stays
        // null.
        _cellSizeDict = new Dictionary<string, double>();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("ScientificDataViewModel::InitializeAsync Failed");
        Trace.WriteLine(ex.Message);
      }
    }

    /// <summary>
    /// Disconnects both commands and unsubscribes from every VariableInfo, so the items no longer
    /// hold references back to this view model.
    /// </summary>
    protected override void Uninitialize()
    {
      base.Uninitialize();

      if (_importVariablesCommand != null)
        _importVariablesCommand.Disconnect();
      if (_onSelectAllVariables != null)
        _onSelectAllVariables.Disconnect();

      if (_variableInfoCollection != null)
      {
        foreach (var varInfo in _variableInfoCollection)
        {
          varInfo.PropertyChanged -= VariableInfo_PropertyChanged;
        }
      }
    }

    protected override Task CommitAsync()
    {
      try
      {
        // An unmodified page writes nothing, so the stored values stay exactly as loaded.
        if (!IsModified || this.RasterTypePropertiesManager == null)
          return Task.FromResult(0);

        var nativePS = this.RasterTypePropertiesManager.GetRasterTypeProperties();
        if (nativePS != null)
        {
          // angle reference system
          nativePS.SetValue("AngleReferenceSystem", IsReferenceSystemGeographic ? 0 : 1);
          nativePS.SetValue("CopyOriginalDimensionValues", CopyOriginalDimensionValues);
          nativePS.SetValue("IgnoreScaling", IgnoreScaling);
          var selList = new List<string>();
          var allList = new List<string>();
          var allDescs = new List<string>();
          var allTypes = new List<string>();
          // Builds the parallel arrays in collection order, so index i of each list describes the
          // same variable.
          foreach (var varInfo in this.VariableInfoCollection)
          {
            if (varInfo.IsSelected)
            {
              selList.Add(varInfo.VariableName);
            }

            allList.Add(varInfo.VariableName);
            allDescs.Add(varInfo.VariableDescription);

            // The localized display text is turned back into the fixed API tokens that
            // FillVarInfoList reads. Any other text, including empty, is stored as an empty
            // string.
            string apiVarType = "";
            if (varInfo.ActiveVarType != null)
            {
              if (varInfo.ActiveVarType == LocalResources.RasterResources.RTScientificDataVectorU)
              {
                apiVarType = "Vector-U";
              }
              else if (varInfo.ActiveVarType == LocalResources.RasterResources.RTScientificDataVectorV)
              {
                apiVarType = "Vector-V";
              }
              else if (varInfo.ActiveVarType == LocalResources.RasterResources.RTScientificDataVectorMag)
              {
                apiVarType = "Vector-Magnitude";
              }
              else if (varInfo.ActiveVarType == LocalResources.RasterResources.RTScientificDataVectorDir)
              {
                apiVarType = "Vector-Direction";
              }
            }

            allTypes.Add(apiVarType);
          }

          // An empty selection removes the key instead of storing an empty array, so on reload the
          // SelectedVariables value is null and no variable is selected.
          if (selList.Count() > 0)
          {
            nativePS.SetValue("SelectedVariables", selList.ToArray());
          }
          else
          {
            nativePS.RemoveKey("SelectedVariables");
          }

          if (allDescs.Count() > 0)
          {
            nativePS.SetValue("AllDescriptions", allDescs.ToArray());
          }

          if (allList.Count() > 0)
          {
            nativePS.SetValue("AllVariables", allList.ToArray());
          }

          if (allTypes.Count() > 0)
          {
            nativePS.SetValue("AllVariableTypes", allTypes.ToArray());
          }

          // interpolation method
          nativePS.SetValue("InterpolationMethod", this.InterpolationMethod);

          // interpolation cell size
          if (_interpolationCellSize != LocalResources.RasterResources.RTScientificInterpolationCellSizeDefault)
          {
            double iValue = 0;
            if (Double.TryParse(_interpolationCellSize, out iValue))
            {
              nativePS.SetValue("InterpolationCellSize", iValue);
            }
          }
          
          // Tells the manager that the raster type properties changed, so the caller can pick up
          // the new values.
          this.RasterTypePropertiesManager.PropertiesModified = true;
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("ScientificDataViewModel::CommitAysnc Failed");
        Trace.WriteLine(ex.Message);
      }
      
      return Task.FromResult(0);
    }

    /// <summary>
    /// Appends one VariableInfo per stored name, taking the description and type by the same index.
    /// A missing or shorter array leaves empty defaults for the remaining variables.
    /// </summary>
    private void FillVarInfoList(string[] allVarNames, string[] allDescriptions, string[] allVarTypes, string[] selectedVariables)
    {       
      if (_variableInfoCollection == null)
      {
        _variableInfoCollection = new ObservableCollection<VariableInfo>();
      }
      
      if (allVarNames != null)
      {
        int varCount = allVarNames.Count();
        for (int i = 0; i < varCount; i++)
        {
          string varName = allVarNames[i];

          var desc = string.Empty;
          var varType = string.Empty;          
          bool isSelected = false;

          if (allDescriptions != null && i < allDescriptions.Count())
          {
            desc = allDescriptions[i];
          }

          // Only the four vector tokens are recognized. Any other stored token leaves the role
          // empty.
          if (allVarTypes != null && i < allVarTypes.Count())
          {
            if (allVarTypes[i].Equals("Vector-U"))
            {
              varType = LocalResources.RasterResources.RTScientificDataVectorU;
            }
            else if (allVarTypes[i].Equals("Vector-V"))
            {
              varType = LocalResources.RasterResources.RTScientificDataVectorV;
            }
            else if (allVarTypes[i].Equals("Vector-Magnitude"))
            {
              varType = LocalResources.RasterResources.RTScientificDataVectorMag;
            }
            else if (allVarTypes[i].Equals("Vector-Direction"))
            {
              varType = LocalResources.RasterResources.RTScientificDataVectorDir;
            }
          }

          if (selectedVariables != null)
          {
            // Selection uses an exact, case-sensitive name match against the stored selected list.
            isSelected = !(System.Array.IndexOf(selectedVariables, varName) < 0);            
          }         

          var varInfo = new VariableInfo()
                        {
                          VariableName = varName,
                          VariableDescription = desc,
                          ActiveVarType = varType,
                          IsSelected = isSelected
                        };

          // Subscribing here connects each persisted variable to the automatic cell size
          // calculation.
          varInfo.PropertyChanged += this.VariableInfo_PropertyChanged;

          _variableInfoCollection.Add(varInfo);
        }
      }
    }

    /// <summary>
    /// Recomputes the suggested interpolation cell size whenever a variable changes. A single value
    /// is shown only if every selected variable with a cached spacing shares it. Otherwise the
    /// default text is shown.
    /// </summary>
    async void VariableInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // if the user has already modified the interpolation cell size, we don't want to do anything else 
      // updating depending on the variables included/excluded etc
      if (_isInterpolationCellSizeModified)
      {
        return;
      }

      // skip only if the interpolation method is hidden and the change is not to the selection
      if (this.IsIntepolationMethodVisible == false && e.PropertyName != "IsSelected")
      {
        return;
      }

      // Without merged GDAL metadata no spacing can be looked up, so the displayed size stays as
      // it is.
      if (_gdalMetadata == null)
      {
        return;
      }

      string varName = (sender as VariableInfo).VariableName;
      double iCellSize = 0d;

      // if the combo box is being updated
      if (varName != string.Empty && (sender as VariableInfo).IsSelected)
      {
        try
        {
          // check if the cell size dictionary has the value
          if (!_cellSizeDict.TryGetValue(varName, out iCellSize))
          {
            // On failure the exception is caught below. Nothing is cached, and iCellSize stays 0,
            // which usually leads to the default text.
            iCellSize = await DataSourcesRasterModule.GetCellSpacingAsync(varName, _gdalMetadata, Progressor.None);
            _cellSizeDict.Add(varName, iCellSize);
          }                    
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--- VariableInfo_PropertyChanged : begin ---");
          Trace.WriteLine(ex.Message);
          Trace.WriteLine("DataSourcesRasterModule.GetCellSpacingAsync failed - possibly because the variable is NOT irregular");
          Trace.WriteLine("--- VariableInfo_PropertyChanged : end ---");
        }

        // check the dictionary if all the "IsSelected" variable cell values
        // are the same
        foreach (var aVar in _cellSizeDict.Keys)
        {
          // Selected variables that have no cached spacing take no part in the comparison. For
          // example, with A=0.25 and B=0.25 both selected the result is "0.25", but with B=0.5 the
          // result is the default text.
          if (this._variableInfoCollection.Where(it => it.VariableName == aVar && it.IsSelected).Count() > 0)
          {
            double val = 0;
            _cellSizeDict.TryGetValue(aVar, out val);
            if (iCellSize != val)
            {
              iCellSize = 0;
              break;
            }
          }
        }

        if (iCellSize != 0)
        {
          _interpolationCellSize = iCellSize.ToString();
        }
        else
        {
          _interpolationCellSize = LocalResources.RasterResources.RTScientificInterpolationCellSizeDefault;
        }
      }
      else if (_variableInfoCollection.Where(it => it.IsSelected).Count() == 0)
      {
        _interpolationCellSize = LocalResources.RasterResources.RTScientificInterpolationCellSizeDefault;
      }
      else
      {
        foreach(var aVar in _cellSizeDict.Keys)
        {
          if (this._variableInfoCollection.Where(it => it.VariableName == aVar && it.IsSelected).Count() > 0)
          {
            double val = 0;
            _cellSizeDict.TryGetValue(aVar, out val);
            // A cached spacing of 0 never becomes the candidate; the next non-zero value takes its
            // place.
            if (iCellSize == 0)
            {
              iCellSize = val;
            }
            else
            {
              if (iCellSize != val)
              {
                iCellSize = 0;
                break;
              }
            }
          }
        }

        if (iCellSize != 0)
        {
          _interpolationCellSize = iCellSize.ToString();
        }
        else
        {
          _interpolationCellSize = LocalResources.RasterResources.RTScientificInterpolationCellSizeDefault;
        }
      }

      // The field was written directly so the user-override flag stays off, which means the view
      // has to be notified by hand.
      NotifyPropertyChanged("InterpolationCellSize");
    }

    /// <summary>
    /// Reads the item template to decide _isVFTemplate, then tries to rename variables using the
    /// temporary GRIB table. It runs at load time and again after each import.
    /// </summary>
    public async void OnLoaded()
    {
      var nativePS = this.RasterTypePropertiesManager.GetRasterTypeProperties();
      if (nativePS != null)
      {
        // A template chosen in the current session takes precedence over the saved active
        // template.
        var val = nativePS.GetValue("CurrentItemTemplate");
        if (val == null)
        {
          val = nativePS.GetValue("ActiveItemTemplate");
        }

        if (val != null)
        {
          if (val is string && ((string)val).Equals("Vector Field", StringComparison.OrdinalIgnoreCase))
          {
            _isVFTemplate = true;
          }            
        }
                    
        var varTabNames = nativePS.GetValue("GRIBTabTemp") as string;
        
        // Collects name-to-description pairs for variables that have both, ignoring repeated
        // names. These pairs are what the rename service receives.
        var ipVariables = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();

        if (_variableInfoCollection != null)
        {
          foreach(var it in _variableInfoCollection)
          {
            if (it.VariableName != null && it.VariableName != string.Empty && it.VariableDescription != null && it.VariableDescription != string.Empty)
            {
              if (!ipVariables.ContainsKey(it.VariableName))
              {
                ipVariables.AddKeyValue(it.VariableName, it.VariableDescription);
              }
            }
          }
        }

        // Renaming runs only when a temporary GRIB table is set and at least one variable
        // qualified.
        if (varTabNames != null && varTabNames != string.Empty && ipVariables.Count() > 0)
        {
          await DataSourcesRasterModule.GetUpdatedVariableNamesAsync(varTabNames, ipVariables, _gdalMetadata, Progressor.None);

          for (int i = 0; i < ipVariables.Count(); i++)
          {
            string key;
            object value;
            ipVariables.GetKeyValue(i, out key, out value);
            // A key in the form "old:new" renames the variable named old. For example, "VAR_1:TMP"
            // renames VAR_1 to TMP and replaces its description with the returned value. Keys
            // without exactly one colon are left alone.
            string[] sParts = key.Split(':');

            if (sParts.Count() == 2)
            {
              VariableInfo aVarInfo = _variableInfoCollection.Where(it => it.VariableName == sParts[0] ).First();
              aVarInfo.VariableName = sParts[1];
              aVarInfo.VariableDescription = value as string;
            }
          }

          NotifyPropertyChanged("VariableInfoCollection");
        }
      }
    }

    /// <summary>
    /// Queries each file for its variables and adds only names not already present, so importing
    /// the same file twice adds nothing new. A failure on one file does not stop the others.
    /// </summary>
    private async Task ImportFromFiles(string[] varFiles)
    {
      var nativePS = this.RasterTypePropertiesManager.GetRasterTypeProperties();
      if (nativePS == null)
      {
        return;
      }

      // query variables asynchronously
      var queryVarProperties = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();

      // Prefers the temporary GRIB table over the saved one, so the query uses the table the user
      // most recently chose.
      var val = nativePS.GetValue("GRIBTabTemp");
      if (val == null)
      {
        val = nativePS.GetValue("GRIBTab");
      }

      if (val != null)
      {
        queryVarProperties.SetValue("GRIBTab", val as string);
      }

      bool bFailedToImport = false;
      foreach (var varFile in varFiles)
      {
        INativePropertySet varProperties = null;
        try
        {
          varProperties = await DataSourcesRasterModule.QueryVariables(varFile, queryVarProperties, Progressor.None);                    
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--- QueryVariables : begin ---");
          Trace.WriteLine(ex.Message);
          Trace.WriteLine(string.Format("Failed to import variables from {0}", varFile));
          Trace.WriteLine("--- QueryVariables : end ---");
          // The file is skipped, and one error message is shown after all files have been tried.
          bFailedToImport = true;
          continue;
        }

        if (varProperties != null)
        {
          var gdalPS = varProperties.GetValue("GDAL_METADATA") as INativePropertySet;
          if (_gdalMetadata == null)
          {
            _gdalMetadata = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
          }

          var count = gdalPS.Count();          
          for (int i = 0; i < count; i++)
          {
            string key;
            object value;
            gdalPS.GetKeyValue(i, out key, out value);
            // For keys found in several files, the value from the first file wins.
            if (!_gdalMetadata.ContainsKey(key))
            {
              _gdalMetadata.AddKeyValue(key, value);
            }
          }

          object allVarValues = varProperties.GetValue("AllVariables");
          object allDescValues = varProperties.GetValue("AllDescriptions");

          string[] varList = null;
          if (allVarValues != null)
          {
            varList = (string[])allVarValues;
          }

          string[] descList = null;
          if (allDescValues != null)
          {
            descList = (string[])allDescValues;
          }

          var numVar = varList.Count();
          for (var i = 0; i < numVar; i++)
          {
            if (!String.IsNullOrEmpty(varList[i]))
            {
              var desc = string.Empty;
              // Descriptions are matched to names by position in the returned arrays.
              if (descList != null)
              {
                desc = descList[i];
              }

              // if the variable, doesn't not exist in the already added list
              if (string.IsNullOrEmpty(this._variableInfoCollection.Where(var_info => (var_info.VariableName == varList[i])).Select(var_info => var_info.VariableName).SingleOrDefault()))
              {
                var varInfo = new VariableInfo()
                {
                  VariableName = varList[i],
                  VariableDescription = desc
                };

                // New variables are subscribed like persisted ones, so selecting them updates the
                // cell size.
                varInfo.PropertyChanged += VariableInfo_PropertyChanged;

                _variableInfoCollection.Add(varInfo);
              }
            }
          }
        }

        varProperties = null;
      }

      if (bFailedToImport)
      {
        DialogManager.ShowMessageBox(LocalResources.RasterResources.FailedToImportVariables, 
                                    LocalResources.RasterResources.FailedToImportVariablesTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Shows a multi-select browse dialog filtered to the raster type's file pattern plus a
    /// composite type filter, then imports the chosen items.
    /// </summary>
    private async void ImportVariables()
    {
      var nativePS = this.RasterTypePropertiesManager.GetRasterTypeProperties();
      if (nativePS == null)
      {
        return;
      }

      var filter = string.Empty;
      var val = nativePS.GetValue("Filter");
      if (val != null)
      {
        if (val is string)
        {
          filter = val as string;
        }
      }

      var openFilter = new BrowseProjectFilter();
      // Builds the filter label from the raster type name and its pattern. For example, NetCDF
      // with "*.nc" gives "NetCDF Files (*.nc)".
      string filename = string.Format("{0} Files ({1})", this.RasterTypePropertiesManager.RasterTypeName, filter);

      openFilter.AddFilter(DataSourcesRasterUtils.CreateBrowseFilesFilter(filename, filter));

      string[] filterNames;

      // The raster type name is compared case-insensitively. NetCDF gets the netCDF filter, and
      // every other type gets the general raster filter.
      if (string.Compare(this.RasterTypePropertiesManager.RasterTypeName, "NetCDF", true) == 0)
      {
        filterNames = new string[2] { "esri_browseDialogFilters_acsFiles", "esri_browseDialogFilters_netcdf" };
      }
      else
      {
        filterNames = new string[2] { "esri_browseDialogFilters_acsFiles", "esri_browseDialogFilters_rasters" };
      }

      var compositeFilter = DataSourcesRasterUtils.CreateCompositeFilter(filterNames.ToArray());
      openFilter.AddFilter(compositeFilter);

      var browseProjectFilter = new BrowseEnvironment(openFilter)
      {
        Title = LocalResources.RasterResources.RTScientificDataImportVariablesTitle,
        IsMultipleSelect = true,
        IsSaveMode = false,
        SaveLocation = true
      };

      var result = BrowseDialog.ShowDialog(browseProjectFilter);
      if (result == true)
      { 
        var paths = new List<string>();
        foreach (Item item in browseProjectFilter.SelectedItems)
        {
          paths.Add(item.Path);
        }

        await ImportFromFiles(paths.ToArray());

        IsModified = true;
        // OnLoaded runs again so the new variables go through the GRIB rename pass.
        OnLoaded();
      }
    }

    /// <summary>
    /// Uses only the first entry of a comma- or semicolon-separated path list. A file or cloud path
    /// is imported directly, while a folder contributes its first file whose extension matches the
    /// raster type filter.
    /// </summary>
    private async void InitializeVariablesFromDataSource(string dsPaths)
    {
      if (string.IsNullOrEmpty(dsPaths))
      {
        return;
      }

      var paths = dsPaths.Split(new char[] { ',', ';' });      
      var files = new List<string>();

      if (await DataSourcesRasterModule.IsCloudStorage(paths[0]) || File.Exists(paths[0]))
      {        
        files.Add(paths[0]);
        await ImportFromFiles(files.ToArray());
      }
      else if (Directory.Exists(paths[0]))
      {
        var nativePS = this.RasterTypePropertiesManager.GetRasterTypeProperties();
        if (nativePS == null)
        {
          return;
        }

        var filter = string.Empty;
        var val = nativePS.GetValue("Filter");
        if (val != null)
        {
          if (val is string)
          {
            filter = val as string;
          }
        }

        // Turns the glob list into a regular expression. For example, "*.nc;*.grb" becomes
        // "\.nc|\.grb", which is matched case-insensitively against each file extension.
        filter = filter.Replace(';', '|');
        filter = filter.Replace("*.", "\\.");

        try
        {
          // An invalid pattern or an unreadable folder throws here and is only traced, which
          // leaves the variable list unchanged.
          Regex reSearchPattern = new Regex(filter, RegexOptions.IgnoreCase);
          var di = new DirectoryInfo(paths[0]);
          // Only the first matching file in enumeration order is imported.
          var file = di.EnumerateFiles("*.*").Where(s => reSearchPattern.IsMatch(s.Extension)).FirstOrDefault();
          if (file != null)
          {
            files.Add(file.FullName);
            await ImportFromFiles(files.ToArray());
          }
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--- InitializeVariablesFromDataSource : begin ---");
          Trace.WriteLine(ex.Message);
          Trace.WriteLine("--- InitializeVariablesFromDataSource : end ---");
        }
      }
    }
  }
}
