/*
 * Options page state for three language choices: the UI language, the online help language and the
 * spelling dictionary culture. The constructor fills the three lists and picks the current
 * selections, wrapping programmatic assignments in _wasSetFromWith so the setters don't mark the
 * page modified. While online help follows the default, choosing a UI language also moves the
 * online selection to the best match, and a missing match raises the online error flag.
 * CommitAsync handles the UI choice on every call, and the online and spelling choices only when
 * they were changed. CancelAsync drops the temporary spelling culture.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Core.Language
{
  /// <summary>
  /// ViewModel for Languages Options
  /// </summary>
  internal class LanguageVM : Page
  {

    /// <summary>
    /// Each list is keyed by culture name, for example "en-US" or "fr", with the matching
    /// CultureInfo as value.
    /// </summary>
    private Dictionary<string, CultureInfo> _localeList = new Dictionary<string, CultureInfo>();
    private Dictionary<string, CultureInfo> _spellDict = new Dictionary<string, CultureInfo>();
    private Dictionary<string, CultureInfo> _onlineLocaleList = new Dictionary<string, CultureInfo>();

    /// <summary>
    /// Turns false when the online help language list cannot be loaded or parsed.
    /// </summary>
    private bool _isOnlineHelpAvailable = true;

    private CultureInfo _selectedItem = null;
    private CultureInfo _selectedSpellingItem = null;
    private CultureInfo _initialSpellingCulture = null;
    private CultureInfo _onlineSelectedItem = null;
    private bool _useDefault = false;
    private bool _useOnlineDefault = false;
    private bool _useSpellingDefault = false;

    private bool _showRestartText = false;
    /// <summary>
    /// While true, the selection setters only store and notify. They skip IsModified, the restart
    /// text, the temporary spelling culture and the online remapping.
    /// </summary>
    private bool _wasSetFromWith = false;

    /// <summary>
    /// CommitAsync writes the online and spelling choices only when these flags were set by a user
    /// change.
    /// </summary>
    private bool _onlineModified = false;
    private bool _spellingModified = false;
    private bool _hasOnlineError = false;

    #region DllImports

    [DllImport("UIFrameworkUtil.dll", EntryPoint = "QueryKeyboardLanguages")]
    static extern int QueryKeyboardLanguages([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] outAry);

    #endregion DllImports

    /// <summary>
    /// Create a new instance of LanguagesVM
    /// </summary>
    public LanguageVM()
    {
      // The order matters. InitLocaleList chooses _selectedItem first, and setting
      // UseOnlineDefault inside InitOnlineHelpLocaleList maps that culture into the online list.
      InitLocaleList();
      InitSpellingList();
      InitOnlineHelpLocaleList();

    }
    #region Properties

    /// <summary>
    /// Update the selected culture for spelling 
    /// </summary>
    public CultureInfo SelectedSpellingItem
    {
      get
      {
        return _selectedSpellingItem;
      }
      set
      {
        // CultureInfo has no == operator, so this compares references, and another instance of the
        // same culture still counts as a change.
        if (_selectedSpellingItem != value)
        {
          _selectedSpellingItem = value;
          if (!_wasSetFromWith)
          {
            IsModified = true;
            // The choice is stored in DictionaryCultureTemp right away; CancelAsync resets it to
            // null.
            FrameworkApplication.ApplicationProperties.DictionaryCultureTemp = _selectedSpellingItem;
            _spellingModified = true;
          }
          this.NotifyPropertyChanged(new PropertyChangedEventArgs("SelectedSpellingItem"));
        }
      }
    }


    /// <summary>
    /// Update the selected culture
    /// </summary>
    public CultureInfo SelectedItem
    {
      get
      {
        return _selectedItem;
      }
      set
      {
        if (_selectedItem != value)
        {
          _selectedItem = value;

          if (!_wasSetFromWith)
          {
            _showRestartText = true;
            IsModified = true;
            this.NotifyPropertyChanged(new PropertyChangedEventArgs("ShowRestartText"));

            // While online help follows the default, a new UI language also picks the closest
            // online help language.
            if (UseOnlineDefault)
              UpdateOnlineList(_selectedItem);
          }

          this.NotifyPropertyChanged(new PropertyChangedEventArgs("SelectedItem"));
        }
      }
    }

    /// <summary>
    /// Show the online error flag
    /// </summary>
    public bool ShowOnlineError { get; set; }

    /// <summary>
    /// Not showing the online error flag
    /// </summary>
    public bool NotShowOnlineError
    {
      get
      {
        return !ShowOnlineError;
      }
    }

    /// <summary>
    /// Update the selected culture
    /// </summary>
    public CultureInfo OnlineSelectedItem
    {
      get
      {
        return _onlineSelectedItem;
      }
      set
      {
        // There is no equality check here. Every assignment raises the notifications, and outside
        // initialization it marks the page modified.
        _onlineSelectedItem = value;
        if (!_wasSetFromWith)
        {
          _onlineModified = true;
          IsModified = true;
        }
        this.NotifyPropertyChanged(new PropertyChangedEventArgs("OnlineSelectedItem"));
        // The error shows only when online help follows the default and the UI culture had no
        // match in the online list.
        if (_hasOnlineError && _useOnlineDefault)
        {
          ShowOnlineError = true;
        }
        else
        {
          ShowOnlineError = false;
        }
        this.NotifyPropertyChanged(new PropertyChangedEventArgs("ShowOnlineError"));
        this.NotifyPropertyChanged(new PropertyChangedEventArgs("NotShowOnlineError"));
      }
    }

    /// <summary>
    /// Update the available locales
    /// </summary>
    public Dictionary<string, CultureInfo> LocaleList
    {
      get
      {
        return _localeList;
      }
      set
      {
        if (_localeList != value)
        {
          _localeList = value;
        }
      }
    }

    /// <summary>
    /// Update the available locales for spell check
    /// </summary>
    public Dictionary<string, CultureInfo> SpellDict
    {
      get
      {
        return _spellDict;
      }
      set
      {
        if (_spellDict != value)
        {
          _spellDict = value;
        }
      }
    }

    /// <summary>
    /// Update the available locales for Online Help
    /// </summary>
    public Dictionary<string, CultureInfo> OnlineLocaleList
    {
      get
      {
        return _onlineLocaleList;
      }
      set
      {
        if (_onlineLocaleList != value)
        {
          _onlineLocaleList = value;
        }
      }
    }

    /// <summary>
    /// Show the restart text flag
    /// </summary>
    public bool ShowRestartText
    {
      get 
      {
        return _showRestartText;
      }
    }

    /// <summary>
    /// Indicate whether the Online Help is available.
    /// </summary>
    public bool IsOnlineHelpAvailable
    {
      get { return _isOnlineHelpAvailable; }
    }

    /// <summary>
    /// Instantiate a command for the help button
    /// </summary>
    public ICommand HelpCmd
    {
      get
      {
        // A new command is created on each read.
        return new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120001217"), false);
      }
    }

    #endregion Properties

    #region Private Methods
    /// <summary>
    /// Initialize the list of Spelling Cultures
    /// </summary>
    private void InitSpellingList()
    {
      string[] result;
      // The native call fills result with culture names. Duplicates by Name are skipped when the
      // dictionary is filled.
      QueryKeyboardLanguages(out result);

      foreach (string cul in result)
      {
        CultureInfo ci = new CultureInfo(cul);
        if (ci != null && !this.SpellDict.ContainsKey(ci.Name))
        {
          this.SpellDict.Add(ci.Name, ci);
        }
      }

      CultureInfo spellCulture = FrameworkApplication.ApplicationProperties.DictionaryCulture;
      _wasSetFromWith = true;
      // Null or the default UI locale's name both count as default. A stored "fr-FR" with default
      // "en-US" keeps UseSpellingDefault false.
      if (spellCulture == null || spellCulture.Name == FrameworkApplication.DefaultUILocale.Name)
      {
        this.UseSpellingDefault = true;
        spellCulture = FrameworkApplication.DefaultUILocale;
      }
      else
      {
        this.UseSpellingDefault = false;
      }
      _wasSetFromWith = false;

      //the next block is a complicated way to select the current OS spell check language
      if (this.SpellDict.ContainsKey(spellCulture.Name))
      {
        this.InitSpelling(this.SpellDict[spellCulture.Name]);
        return;
      }
      else if (this.SpellDict.ContainsKey(spellCulture.TwoLetterISOLanguageName))
      {
        this.InitSpelling(this.SpellDict[spellCulture.TwoLetterISOLanguageName]);
        return;
      }
    }

    /// <summary>
    /// Indicating whether the OS version is newer than Windows
    /// </summary>
    public bool IsNewerOS
    {
      get
      {
        return FrameworkApplication.IsOSOK;
      }
    }

    /// <summary>
    /// Assign the initial spelling culture
    /// </summary>
    /// <param name="ci">CultureInfo object created from a string</param>
    private void InitSpelling(CultureInfo ci)
    {
      // Assigns the field directly, bypassing the setter, so nothing is marked modified and no
      // temporary culture is written.
      _selectedSpellingItem = ci;
      _initialSpellingCulture = ci;
      this.NotifyPropertyChanged(new PropertyChangedEventArgs("SelectedSpellingItem"));
    }

    /// <summary>
    /// Initialize the list of culture languages based on what the user is allowed to select
    /// </summary>
    private void InitLocaleList()
    {
      // With no stored UI language, the UI and spelling choices follow the defaults.
      if (!LanguageModel.HasUIKey)
      {
        this._wasSetFromWith = true;
        this.UseDefault = true;
        this.UseSpellingDefault = true;
        this._wasSetFromWith = false;
      }

      string baseDir = LanguageModel.GetInstallDir();

      if (!string.IsNullOrEmpty(baseDir))
      {
        // Each install subfolder whose name is an existing culture becomes an entry. A name that
        // CultureInfo rejects is skipped by the empty catch.
        foreach (string dir in Directory.EnumerateDirectories(baseDir))
        {
          string name = Path.GetFileName(dir);
          try
          {
            if (LanguageModel.DoesCultureExist(name))
            {
              CultureInfo ci = new CultureInfo(name);
              LocaleList.Add(name, ci);
            }
          }
          catch
          {
          }
        }
      }

      //default to English if nothing else
      if (!LocaleList.ContainsKey("en-US"))
      {
        CultureInfo ci = new CultureInfo("en-US");
        LocaleList.Add("en-US", ci);
        
        //Sort the list to display alphabetically
        var myList = LocaleList.OrderBy(key => key.Key);
        LocaleList = myList.ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
      }

      //select the current language
      _wasSetFromWith = true;
      CultureInfo uiCulture = null;

      if (UseDefault)
      {
        uiCulture = LanguageModel.DefaultCulture;
      }
      else
        uiCulture = LanguageModel.GetUICulture();

      // Falls back from the full name to the two-letter language. For example, stored "pt-BR" with
      // only "pt" listed selects "pt". With no match, the stored locale is removed and
      // CurrentUICulture is shown, even if it is not in the list.
      if (LocaleList.ContainsKey(uiCulture.Name))
        SelectedItem = LocaleList[uiCulture.Name];
      else if (LocaleList.ContainsKey(uiCulture.TwoLetterISOLanguageName))
        SelectedItem = LocaleList[uiCulture.TwoLetterISOLanguageName];
      else
      {
        // The UseDefault setter selects DefaultCulture first; the next lines override that
        // selection.
        UseDefault = true;
        LanguageModel.RemoveCurrentLocale(null);
        SelectedItem = CultureInfo.CurrentUICulture;
      }
      _wasSetFromWith = false;
    }

    /// <summary>
    /// Initialize the list of culture languages based on what the user is allowed to select for Online Help
    /// </summary>
    private void InitOnlineHelpLocaleList()
    {
      string url = @"http://pro.arcgis.com/app-settings/online_help_languages.xml ";

      try
      {
        // Entries whose text is not a valid culture name are skipped. Any load or parse failure
        // leaves the list as it was and marks online help unavailable.
        var xdoc = XDocument.Load(url);

        var root = from el in xdoc.Root.Elements("Language") select el;
        if (root != null)
        {
          foreach (var item in root)
          {
            try
            {
              string lang = item.Value;
              CultureInfo cul = new CultureInfo(lang);
              OnlineLocaleList.Add(lang, cul);
            }
            catch (Exception)
            {
            }
          }
        }
      }
      catch (Exception)
      {
        _isOnlineHelpAvailable = false;
        this.NotifyPropertyChanged(new PropertyChangedEventArgs("IsOnlineHelpAvailable"));
      }

      _wasSetFromWith = true;
      CultureInfo uiCulture = null;

      // With no stored online language, online help follows the UI choice. The setter maps
      // _selectedItem into the list and may raise the online error.
      if (!LanguageModel.HasOnlineKey)
      {
        UseOnlineDefault = true;
      }

      // The stored or derived online culture is then matched by full name and then by two-letter
      // language. For example, "es-MX" selects "es" when only "es" is listed.
      uiCulture = LanguageModel.GetOnlineHelpCulture();

      if (OnlineLocaleList.ContainsKey(uiCulture.Name))
        OnlineSelectedItem = OnlineLocaleList[uiCulture.Name];
      else if (OnlineLocaleList.ContainsKey(uiCulture.TwoLetterISOLanguageName))
        OnlineSelectedItem = OnlineLocaleList[uiCulture.TwoLetterISOLanguageName];
      else
      {
        // The stored online locale is removed only when the list actually loaded, so a failed load
        // does not clear it.
        if (_isOnlineHelpAvailable)
          LanguageModel.RemoveOnlineLocale();

        //set it to English since we don't know what the locale is for the user       
        if (OnlineLocaleList.ContainsKey("en"))
          OnlineSelectedItem = OnlineLocaleList["en"];
      }
      _wasSetFromWith = false;
    }

    #endregion Private Methods

    #region Internal Properties

    internal bool UseDefault
    {
      get
      {
        return _useDefault;
      }
      set
      {
        // Setting either true or false resets the UI selection to DefaultCulture.
        _useDefault = value;
        SelectedItem = LanguageModel.DefaultCulture;
      }
    }

    internal bool UseOnlineDefault
    {
      get
      {
        return _useOnlineDefault;
      }
      set
      {
        // Setting either value remaps the online selection from the current UI culture.
        _useOnlineDefault = value;
        UpdateOnlineList(_selectedItem);
      }
    }

    internal bool UseSpellingDefault
    {
      get
      {
        return _useSpellingDefault;
      }
      set
      {
        _useSpellingDefault = value;
        // Turning the default off leaves the current spelling selection unchanged.
        if (value)
        {
          SelectedSpellingItem = LanguageModel.DefaultCulture;
        }
      }
    }
    #endregion

    #region Internal Methods
    /// <summary>
    /// Update the online help culture to one that is supported
    /// </summary>
    /// <param name="ci">CultureInfo</param>
    internal void UpdateOnlineList(CultureInfo ci)
    {
      // Picks the exact name, then the two-letter language, for example "fr-CA" selects "fr".
      // Otherwise it flags the online error and falls back to "en" if listed; if "en" is absent
      // too, the selection stays as it was.
      if (OnlineLocaleList.ContainsKey(ci.Name))
      {
        _hasOnlineError = false;
        OnlineSelectedItem = OnlineLocaleList[ci.Name];
      }
      else if (OnlineLocaleList.ContainsKey(ci.TwoLetterISOLanguageName))
      {
        _hasOnlineError = false;
        OnlineSelectedItem = OnlineLocaleList[ci.TwoLetterISOLanguageName];
      }
      else
      {
        _hasOnlineError = true;

        //set it to English since we don't know what the locale is for the user       
        if (OnlineLocaleList.ContainsKey("en"))
          OnlineSelectedItem = OnlineLocaleList["en"];
      }
    }

    #endregion Internal Methods

    #region Overrides
    /// <summary>
    /// Clears the temporary spelling culture if it has been modified
    /// </summary>
    protected internal override Task CancelAsync()
    {
       // Only a user change wrote the temporary culture, so only then is it cleared.
       if (_spellingModified)
          FrameworkApplication.ApplicationProperties.DictionaryCultureTemp = null;

      return base.CancelAsync();
    }

    /// <summary>
    /// Call Commit
    /// </summary>
    protected internal override Task CommitAsync()
    {
      string newCultureName = string.Empty;
      // The default removes the stored locale. Otherwise the name is taken from the list key whose
      // value is this very instance, then from a name or two-letter match. This covers a
      // CurrentUICulture fallback that is not itself a list value.
      if (UseDefault)
      {
        LanguageModel.RemoveCurrentLocale(null);
      }
      else if (this.SelectedItem != null)
      {
        if (this.SelectedItem.Name == "en-US")
        {
          newCultureName = "en-US";
        }
        else
        {
          newCultureName = this.LocaleList.FirstOrDefault(x => x.Value == SelectedItem).Key;
          if (newCultureName == null && this.LocaleList.ContainsKey(SelectedItem.Name))
            newCultureName = SelectedItem.Name;
          else if (newCultureName == null && this.LocaleList.ContainsKey(SelectedItem.TwoLetterISOLanguageName))
            newCultureName = SelectedItem.TwoLetterISOLanguageName;
        }

        LanguageModel.WriteUICulture(newCultureName);
      }

      //online culture
      if (_onlineModified)
      {
        if (UseOnlineDefault)
        {
          LanguageModel.RemoveOnlineLocale();
        }
        else if (OnlineSelectedItem != null)
        {
          // The key is found by reference, so this relies on OnlineSelectedItem being one of the
          // list's own CultureInfo values.
          newCultureName = OnlineLocaleList.FirstOrDefault(x => x.Value == OnlineSelectedItem).Key;
          LanguageModel.WriteOnlineHelpCulture(newCultureName);
        }
      }

      //spelling
      if (_spellingModified)
      {
        // Null means default, matching InitSpellingList, which reads a null DictionaryCulture as
        // the default.
        if (UseSpellingDefault)
        {
          FrameworkApplication.ApplicationProperties.DictionaryCulture = null;
        }
        else
        {
          FrameworkApplication.ApplicationProperties.DictionaryCulture = _selectedSpellingItem;
        }
      }

      // All work above is synchronous, so an already completed task is returned.
      return Task.FromResult(0);
    }

    #endregion Overrides
  }

  }
