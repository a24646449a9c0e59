/*
 * View model for the S-58 error manager options dialog. The constructor fills the regional rule
 * choices, loads the stored options through S58ErrorManagerOptionsModel and copies them into
 * bindable properties. The browse commands open a project browse dialog filtered by extension and
 * replace one path. The OK command is enabled only while every path check passes; it copies the
 * values back into the model, saves them and sets DialogResult to true. IDataErrorInfo reports
 * each non-blank path whose file is missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  class S58ErrorManagerOptionsViewModel : ViewModelBase, IDataErrorInfo
  {
    /// <summary>
    /// Stays null until OnOK completes successfully and sets it to true.
    /// </summary>
    private bool? _dialogResult;
    private string _productConfigFile;
    private string _scaminConfigFile;
    private string _ignoreListFile;
    private ICommand _browseProductConfigFileCmd;
    private ICommand _browseScaminConfigFileCmd;
    private ICommand _browseIgnoreListFileCmd;
    private ICommand _okCmd;
    /// <summary>
    /// Owns persistence: values are copied out in the constructor and back in OnOK, so edits reach
    /// Settings only through OK.
    /// </summary>
    S58ErrorManagerOptionsModel _s58ErrMgrOptionsModel = new S58ErrorManagerOptionsModel();

    #region Construction
    public S58ErrorManagerOptionsViewModel()
    {
        // The order added here is the order of the choices, and these four keys are the only rules
        // SelectedRegionalRule can be matched to.
        this.IENCRegionalRules.Add(new KeyValuePair<IENCRegionRules, string>(IENCRegionRules.US, Resources.S58ErrorManagerRes.UnitedStates));
        this.IENCRegionalRules.Add(new KeyValuePair<IENCRegionRules, string>(IENCRegionRules.EU, Resources.S58ErrorManagerRes.Europe));
        this.IENCRegionalRules.Add(new KeyValuePair<IENCRegionRules, string>(IENCRegionRules.BR, Resources.S58ErrorManagerRes.Brazil));
        this.IENCRegionalRules.Add(new KeyValuePair<IENCRegionRules, string>(IENCRegionRules.RU, Resources.S58ErrorManagerRes.RussianFederation));

        _s58ErrMgrOptionsModel.ReadSettings();
        this.ProductConfigFile = _s58ErrMgrOptionsModel.ProductConfigFile;
        this.ScaminConfigFile = _s58ErrMgrOptionsModel.ScaminConfigFile;
        this.IgnoreListFile = _s58ErrMgrOptionsModel.IgnoreListFile;
        // First throws InvalidOperationException if the stored rule is not one of the four keys
        // added above.
        this.SelectedRegionalRule = this.IENCRegionalRules.First(x => x.Key == _s58ErrMgrOptionsModel.IENCRegionRule);
        this.ClipAtM_CSCL = _s58ErrMgrOptionsModel.ClipAtM_CSCL;
    }
    #endregion // Construction

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => this.DialogResult);
      }
    }

    public string ProductConfigFile
    {
      get { return _productConfigFile; }
      set
      {
        SetProperty(ref _productConfigFile, value, () => this.ProductConfigFile);
      }
    }

    public string ScaminConfigFile
    {
      get { return _scaminConfigFile; }
      set
      {
        SetProperty(ref _scaminConfigFile, value, () => this.ScaminConfigFile);
      }
    }

    public string IgnoreListFile
    {
      get { return _ignoreListFile; }
      set
      {
        SetProperty(ref _ignoreListFile, value, () => this.IgnoreListFile);
      }
    }

    public bool IsIENCWorkspace
    {
      get;set;
    }

    public List<KeyValuePair<IENCRegionRules, string>> IENCRegionalRules
    {
      get;
    } = new List<KeyValuePair<IENCRegionRules, string>>();

    /// <summary>
    /// Starts as US, the same as the model's default rule, until the constructor replaces it with
    /// the stored choice.
    /// </summary>
    KeyValuePair<IENCRegionRules, string> _selectedRegionalRule = new KeyValuePair<IENCRegionRules, string>(IENCRegionRules.US, Resources.S58ErrorManagerRes.UnitedStates);
    public KeyValuePair<IENCRegionRules, string> SelectedRegionalRule
    {
        get { return _selectedRegionalRule; }
        set
        {
            SetProperty(ref _selectedRegionalRule, value, () => this.SelectedRegionalRule);
        }
    }

    bool _clipAtM_CSCL = false;
    public bool ClipAtM_CSCL
    {
        get
        {
            return _clipAtM_CSCL;
        }
        set
        {
            this.SetProperty(ref _clipAtM_CSCL, value, () => ClipAtM_CSCL);
        }
    }

    public ICommand BrowseProductConfigFileCmd
    {
      get
      {
        // Created on first access and reused, so every binding gets the same command instance.
        if (_browseProductConfigFileCmd == null)
          _browseProductConfigFileCmd = new RelayCommand(() => this.BrowseProductConfigFile(), true);

        return _browseProductConfigFileCmd;
      }
    }

    public void BrowseProductConfigFile()
    {
      // set up the item filter
      var browseProjectFilter = new BrowseProjectFilter()
      {
        Name = "ProductConfigFile",
        FileExtension = "*.xml",
        BrowsingFilesMode = true
      };
      browseProjectFilter.AddMustNotBeFlag(BrowseProjectFilter.FilterFlag.All);

      // specify filter to dialog
      var browseDialog = new Internal.Core.BrowseEnvironment(browseProjectFilter)
      {
        Title = Resources.S58ErrorManagerRes.ProductConfigFile,
        IsMultipleSelect = false,
        SaveLocation = true
      };

      // Only an explicit true result with a selected item changes the path. Cancel or an empty
      // selection leaves the current path as it was.
      var result = Internal.Core.BrowseDialog.ShowDialog(browseDialog);
      if (true == result)
      {
        var browsedItem = browseDialog.SelectedItems?.FirstOrDefault();
        if (null != browsedItem)
          ProductConfigFile = browsedItem.Path;
      }
    }

    public ICommand BrowseScaminConfigFileCmd
    {
      get
      {
        if (_browseScaminConfigFileCmd == null)
          _browseScaminConfigFileCmd = new RelayCommand(() => this.BrowseScaminConfigFile(), true);

        return _browseScaminConfigFileCmd;
      }
    }

    /// <summary>
    /// Same flow as BrowseProductConfigFile, with the SCAMIN title, and it sets ScaminConfigFile.
    /// </summary>
    public void BrowseScaminConfigFile()
    {
      // set up the item filter
      var browseProjectFilter = new BrowseProjectFilter()
      {
        Name = "ScaminConfigFile",
        FileExtension = "*.xml",
        BrowsingFilesMode = true
      };
      browseProjectFilter.AddMustNotBeFlag(BrowseProjectFilter.FilterFlag.All);

      // specify filter to dialog
      var browseDialog = new Desktop.Internal.Core.BrowseEnvironment(browseProjectFilter)
      {
        Title = Resources.S58ErrorManagerRes.ScaminConfigFile,
        IsMultipleSelect = false,
        SaveLocation = true
      };

      var result = Internal.Core.BrowseDialog.ShowDialog(browseDialog);
      if (true == result)
      {
        var browsedItem = browseDialog.SelectedItems?.FirstOrDefault();
        if (null != browsedItem)
          ScaminConfigFile = browsedItem.Path;
      }
    }

    public ICommand BrowseIgnoreListFileCmd
    {
      get
      {
        if (_browseIgnoreListFileCmd == null)
          _browseIgnoreListFileCmd = new RelayCommand(() => this.BrowseIgnoreListFile(), true);

        return _browseIgnoreListFileCmd;
      }
    }

    /// <summary>
    /// Same flow as the other browse methods, but it filters for *.txt files rather than *.xml and
    /// sets IgnoreListFile.
    /// </summary>
    public void BrowseIgnoreListFile()
    {
      // set up the item filter
      var browseProjectFilter = new BrowseProjectFilter()
      {
        Name = "IgnoreListFile",
        FileExtension = "*.txt",
        BrowsingFilesMode = true
      };
      browseProjectFilter.AddMustNotBeFlag(BrowseProjectFilter.FilterFlag.All);

      // specify filter to dialog
      var browseDialog = new Desktop.Internal.Core.BrowseEnvironment(browseProjectFilter)
      {
        Title = Resources.S58ErrorManagerRes.IgnoreListFile,
        IsMultipleSelect = false,
        SaveLocation = true
      };

      var result = Internal.Core.BrowseDialog.ShowDialog(browseDialog);
      if (true == result)
      {
        var browsedItem = browseDialog.SelectedItems?.FirstOrDefault();
        if (null != browsedItem)
          IgnoreListFile = browsedItem.Path;
      }
    }
    
    // OK Cmd
    public ICommand OKCmd
    {
      get
      {
        if (_okCmd == null)
          _okCmd = new RelayCommand(async () => await OnOK(), () => OKEnabled(), true, true);
        return _okCmd;
      }
    }

    public async Task OnOK()
    {
      // Checked again because OnOK is public and can be called without going through the command's
      // can-execute check.
      if (!OKEnabled())
        return;

      _s58ErrMgrOptionsModel.ProductConfigFile = ProductConfigFile;
      _s58ErrMgrOptionsModel.ScaminConfigFile = ScaminConfigFile;
      _s58ErrMgrOptionsModel.IgnoreListFile = IgnoreListFile;
      // Only the key of the selected pair is stored; the display text is rebuilt from resources
      // each time the dialog opens.
      _s58ErrMgrOptionsModel.IENCRegionRule = this.SelectedRegionalRule.Key;
      _s58ErrMgrOptionsModel.ClipAtM_CSCL = this.ClipAtM_CSCL;
      // Saving comes before DialogResult is set, so an exception from Save leaves DialogResult
      // unchanged.
      _s58ErrMgrOptionsModel.SaveSettings();

      DialogResult = true;
    }

    public bool OKEnabled()
    {
      // Any path check that returns non-empty disables OK. Blank paths pass, so all three paths
      // may be left empty.
      if (string.Empty != this["ProductConfigFile"] || string.Empty != this["ScaminConfigFile"] || string.Empty != this["IgnoreListFile"])
        return false;
      return true;
    }

    #region IDataErrorInfo implementation
    /// <summary>
    /// There is no object-level error; each property is checked only through the indexer.
    /// </summary>
    public string Error
    {
      get
      {
        return string.Empty;
      }
    }
    public string this[string columnName]
    {
      get
      {
        // Same rule as the model's indexer, but it reads the unsaved dialog values: a non-blank
        // path whose file is missing yields "error", which IDataErrorInfo bindings report as a
        // validation error.
        if ("ProductConfigFile" == columnName)
        {
          if (!string.IsNullOrEmpty(this.ProductConfigFile) && !File.Exists(this.ProductConfigFile))
            return "error";
        }
        else if ("ScaminConfigFile" == columnName)
        {
          if (!string.IsNullOrEmpty(this.ScaminConfigFile) && !File.Exists(this.ScaminConfigFile))
            return "error";
        }
        else if ("IgnoreListFile" == columnName)
        {
          if (!string.IsNullOrEmpty(this.IgnoreListFile) && !File.Exists(this.IgnoreListFile))
            return "error";
        }
        return string.Empty;
      }
    }
    #endregion
  }
}
