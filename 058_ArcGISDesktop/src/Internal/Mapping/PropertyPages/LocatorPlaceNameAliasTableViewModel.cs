/*
 * Edits the alias table part of a locator definition's place-name section. InitializeAsync takes
 * the definition XML of the first find provider that has a non-empty one, builds one AliasTable
 * per entry of the PNAT_AliasTable domain, and marks the entry matching the stored value as
 * current, with its alias and address fields. SetAliasTable lets the user browse for a table,
 * fetches fresh properties XML for it and rebuilds the list in the same way. Field change events
 * are subscribed so that edits trigger validation, and they are removed before the list is
 * cleared. CommitAsync writes the current choice back as section XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  internal class LocatorPlaceNameAliasTableViewModel : LocatorPropertyPage
  {
    #region Private Members
    /// <summary>
    /// Filled in InitializeAsync from the section id and written as the &lt;name&gt; of the
    /// committed section; it stays empty if no provider had a definition.
    /// </summary>
    private string _sectionName = "";
    /// <summary>
    /// The same id is passed to every property lookup and is written as &lt;sectionid&gt; on
    /// commit.
    /// </summary>
    private int _sectionID;
    /// <summary>
    /// After a rebuild this is the entry of _aliasTableDomain whose name matches the stored value,
    /// or null when no entry matches.
    /// </summary>
    private AliasTable _curAliasTable;
    private ObservableCollection<AliasTable> _aliasTableDomain = new ObservableCollection<AliasTable>();
    private ObservableCollection<LocatorField> _addressFields = new ObservableCollection<LocatorField>();

    private RelayCommand _setAliasTableCmd;

    /// <summary>
    /// Set to the provider whose definition was loaded; SetAliasTable stops after the dialog while
    /// this is still null.
    /// </summary>
    private ArcGIS.Desktop.Internal.Catalog.FindProvider _currentFindProvider = null;
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    public LocatorPlaceNameAliasTableViewModel()
    {
      _sectionID = 2;

      // init commands
      _setAliasTableCmd = new RelayCommand(async () => { await SetAliasTable(); }
                      , () => { return true; }
                      , true, true);

      // Starts unmodified; InitializeAsync later sets IsModified to true.
      this.IsModified = false;
    }

    /// <summary>
    /// Finalizer
    /// </summary>
    ~LocatorPlaceNameAliasTableViewModel()
    {
      _setAliasTableCmd.Disconnect();

      UninitializeNotification();
    }
    #endregion

    #region Command Methods
    public ICommand SetAliasTableCmd
    {
      get
      {
        return _setAliasTableCmd;
      }
    }
    #endregion

    #region SourceViewModel Functions
    /// <summary>
    /// Shows the table browse dialog and, for a chosen item, asks the catalog find manager for
    /// alias table properties for that path, the project, the active view and the current provider.
    /// It then replaces PropertiesXml and rebuilds the table list from it. Any exception is only
    /// written to Trace, and state changed before the exception stays as it is.
    /// </summary>
    internal async Task SetAliasTable()
    {
      try
      {
        BrowseEnvironment bEnv = new BrowseEnvironment("esri_browseDialogFilters_tables_all");
        bEnv.Title = MapFindRes.AliasTableTitle;

        bool? dlgRes = BrowseDialog.ShowDialog(bEnv);
        // The result is nullable; only an explicit true goes on, so a cancelled or unresolved
        // dialog changes nothing.
        if (dlgRes == true)
        {
          // get the selected filter expression
          Item selItem = bEnv.SelectedItems.FirstOrDefault();
          if (selItem != null)
          {
            string pathsAndParsList = selItem.Path;

            int projID = Project.Current.GetID();

            string mapURI = String.Empty;
            // When there is no active map view, -1 and an empty map URI are passed.
            int viewerID = -1;
            if (MappingModule.ActiveMapViewInternal != null)
            {
              viewerID = MappingModule.ActiveMapViewInternal.ViewerID;

              if (MappingModule.ActiveMapViewInternal.Map != null)
                mapURI = MappingModule.ActiveMapViewInternal.Map.URI;
            }

            if (_currentFindProvider == null)
              return;

            string findURI = _currentFindProvider.Path;
            string findName = _currentFindProvider.Name;
            string propertyXml = await MappingModule.Internal.CatalogFindManager.QueryAliasTableProperties(projID, viewerID, mapURI, pathsAndParsList, findURI, findName, Progressor.None);

            this.PropertiesXml = propertyXml;

            this.SetSection(null);

            // Unsubscribing before the clear is needed because UninitializeNotification walks
            // _aliasTableDomain; once it is cleared, the old fields could no longer be detached.
            UninitializeNotification();
            _aliasTableDomain.Clear();

            List<DomainValue> aliasTableDomain = this.GetPropertyDomain(_sectionID, "PNAT_AliasTable");
            string aliasTable = this.GetPropertyValue(_sectionID, "PNAT_AliasTable", "value");
            string aliasTablePath = String.Empty;
            // The path is read only when a real table is selected.
            if (aliasTable != "<None>")
            {                
              aliasTablePath = this.GetPropertyValue(_sectionID, "PNAT_AliasTable", "path");
            }

            {
              foreach (DomainValue dv in aliasTableDomain)
              {

                AliasTable at = new AliasTable();

                at.Name = dv.Value;
                if (dv.Value == "<None>")
                  at.DisplayName = MapFindRes.NoneValue;
                else
                  at.DisplayName = at.Name;

                // Only the selected table gets a path and fields. As in InitializeAsync, every
                // entry is added to the rebuilt _aliasTableDomain.
                if (dv.Value == aliasTable)
                {
                  at.Path = aliasTablePath;

                  ObservableCollection<LocatorField> aliasField = GetPropertyFields(_sectionID, "PNAT_AliasField");
                  if (aliasField.Count > 0)
                    at.AliasField = aliasField[0];
                  // Each carried-over address field below gets the same raw domain as the new
                  // alias field.
                  ObservableCollection<DomainValue> aliasFieldRawdomain = null;
                  if (at.AliasField != null)
                    aliasFieldRawdomain = at.AliasField.RawDomain;

                  ObservableCollection<LocatorField> addressFields = new ObservableCollection<LocatorField>();


                  // When the previous current table had address fields, their names and IsRequired
                  // flags are kept and each value is reset to "<None>". For example, a required
                  // "City" field becomes a new required "City" field with value "<None>".
                  // Otherwise the address fields come from the new XML.
                  if (CurAliasTable != null && CurAliasTable.AddressFields != null && CurAliasTable.AddressFields.Count > 0)
                  {
                    foreach (LocatorField lf in CurAliasTable.AddressFields)
                    {
                      LocatorField newAddressField = new LocatorField(lf.Name, "<None>", lf.IsRequired);
                      newAddressField.SetRawDomain(aliasFieldRawdomain);
                      addressFields.Add(newAddressField);
                    }
                    at.AddressFields = addressFields;
                  }
                  else
                    at.AddressFields = GetPropertyFields(_sectionID, "PNAT_AddressFields");
                  // Assigning the field directly skips the CurAliasTable setter, so no validation
                  // or notification happens here; both are done after the loop.
                  _curAliasTable = at;
                }
                _aliasTableDomain.Add(at);
              }

              // Subscribing only after the list is complete attaches the handler to every new
              // field exactly once.
              InitializeNotification();

              NotifyPropertyChanged(() => CurAliasTable);
              NotifyPropertyChanged(() => AliasTableDomain);

              // Unlike the setter, this sets IsModified to false when validation fails.
              if (ValidateProperty("CurAliasTable"))
                this.IsModified = true;
              else
                this.IsModified = false;
            }
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- SourceViewModel SetDataSource failed : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- SourceViewModel SetDataSource failed : end ---");
      }
    }
    #endregion

    #region Base Overrides
    /// <summary>
    /// After base initialization, this loads the first find provider whose definition to modify is
    /// non-empty and builds the table list from it. Later providers are ignored because the loop
    /// breaks.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      // the locator properties manager may not be initialized correctly
      //  an exception may have been thrown in disp;ay the message box.
      if (LocatorPropertiesManager == null || LocatorPropertiesManager.FindProviders == null || LocatorPropertiesManager.FindProviders.Count < 1)
        return;

      _aliasTableDomain.Clear();
      _curAliasTable = null;

      foreach (ArcGIS.Desktop.Internal.Catalog.FindProvider findProvider in LocatorPropertiesManager.FindProviders)
      {
        string propValue = LocatorPropertiesManager.GetLocatorDefinitionToModify(findProvider); // it could be end up with binding failures. But passes on initial empty template ....
        if (propValue != null && propValue.Length > 0)
        {
          // this is for place name's address section
          _currentFindProvider = findProvider;
          this.PropertiesXml = propValue;

          _sectionName = this.GetSectionName(_sectionID);
          List<DomainValue> aliasTableDomain = this.GetPropertyDomain(_sectionID, "PNAT_AliasTable");
          string aliasTable = this.GetPropertyValue(_sectionID, "PNAT_AliasTable", "value");
          string aliasTablePath = String.Empty;
          // The null and empty checks treat a missing value like "<None>": no path is read.
          if (aliasTable != null && aliasTable.Length > 0 && aliasTable != "<None>")
          {
            aliasTablePath = this.GetPropertyValue(_sectionID, "PNAT_AliasTable", "path");
          }
          foreach (DomainValue dv in aliasTableDomain)
          {

            AliasTable at = new AliasTable();

            at.Name = dv.Value;
            if (dv.Value == "<None>")
              at.DisplayName = MapFindRes.NoneValue;
            else
              at.DisplayName = at.Name;

            // If the stored value is not in the domain, no entry becomes current and
            // _curAliasTable stays null.
            if (dv.Value == aliasTable)
            {
              at.Path = aliasTablePath;
              ObservableCollection<LocatorField> aliasField = GetPropertyFields(_sectionID, "PNAT_AliasField");
              if (aliasField.Count > 0)
                at.AliasField = aliasField[0];

              at.AddressFields = GetPropertyFields(_sectionID, "PNAT_AddressFields");

              _curAliasTable = at;
            }
            _aliasTableDomain.Add(at);
          }

          break;

        }
      }

      // Runs even when no provider matched; the list is then empty and nothing is subscribed.
      InitializeNotification();

      NotifyPropertyChanged(() => CurAliasTable);
      NotifyPropertyChanged(() => AliasTableDomain);

      this.IsEnabled = true;
      this.IsModified = true; // this will cause the properties to say "modified", start validation
    }

    /// <summary>
    /// Attaches OnPropertyChanged to the alias field and address fields of every entry, not only
    /// the current one. Each call adds the handler again, so every call must be paired with
    /// UninitializeNotification on the same list.
    /// </summary>
    private void InitializeNotification()
    {
      foreach (AliasTable at in _aliasTableDomain)
      {
        if (at.AliasField != null)
          at.AliasField.PropertyChanged += OnPropertyChanged;

        if (at.AddressFields != null && at.AddressFields.Count > 0)
        {
          foreach (LocatorField lf in at.AddressFields)
          {
            lf.PropertyChanged += OnPropertyChanged;
          }
        }
      }
    }

    /// <summary>
    /// Removes the handlers that InitializeNotification added, walking the same entries; it must
    /// run while _aliasTableDomain still holds them.
    /// </summary>
    private void UninitializeNotification()
    {
      foreach (AliasTable at in _aliasTableDomain)
      {
        if (at.AliasField != null)
          at.AliasField.PropertyChanged -= OnPropertyChanged;

        if (at.AddressFields != null && at.AddressFields.Count > 0)
        {
          foreach (LocatorField lf in at.AddressFields)
          {
            lf.PropertyChanged -= OnPropertyChanged;
          }
        }
      }
    }

    /// <summary>
    /// Any change on a subscribed field reruns field validation; a pass sets IsModified to true,
    /// and a failure leaves it unchanged.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (ValidateProperty("LocatorField"))
        this.IsModified = true;
    }

    /// <summary>
    /// Called when the Property Page is to Commit all of its changes.
    /// </summary>
    /// <returns></returns>
    protected override Task CommitAsync()
    {
      // Nothing is written when the page is unmodified or has no manager; the completed task
      // returns at once.
      if (!IsModified || LocatorPropertiesManager == null)
        return Task.FromResult(0);

      // the locator properties manager may not be initialized correctly
      if (LocatorPropertiesManager == null || LocatorPropertiesManager.FindProviders == null || LocatorPropertiesManager.FindProviders.Count < 1)
        return Task.FromResult(0);

      // Uses the same first-non-empty-definition rule as InitializeAsync, so the section is
      // written back to the provider it was read from.
      foreach (ArcGIS.Desktop.Internal.Catalog.FindProvider findProvider in LocatorPropertiesManager.FindProviders)
      {
        string propValue = LocatorPropertiesManager.GetLocatorDefinitionToModify(findProvider);
        if (propValue != null && propValue.Length > 0)
        {
          // to generate the xml input

          this._currentFindProvider = findProvider;
          // With a table "T" at path "P", an alias field "A" and one address field "City" = "C",
          // the result is <section><name>…</name><sectionid>2</sectionid><property
          // ref="PNAT_AliasTable" value="T" path="P" /><property ref="PNAT_AliasField"
          // value=""><fields><field name="Alias Field" value="A" /></fields></property><property
          // ref="PNAT_AddressFields" value=""><fields><field name="City" value="C"
          // /></fields></property></section>.
          string alternateXml = "<section>";
          alternateXml += string.Format("<name>{0}</name>", _sectionName);
          alternateXml += string.Format("<sectionid>{0}</sectionid>", _sectionID);
          // With no table, only the table property is written as "<None>" and the field properties
          // are left out. The names and values are escaped.
          if (_curAliasTable == null || _curAliasTable.Name == "<None>")
          {
            alternateXml += string.Format("<property ref=\"PNAT_AliasTable\" value=\"&lt;None&gt;\" />");
          }
          else
          {
            // SecurityElement.Escape turns characters such as & and < into XML entities, so a name
            // like "A&B" is written as "A&amp;B".
            alternateXml += string.Format("<property ref=\"PNAT_AliasTable\" value=\"{0}\" path=\"{1}\" />", SecurityElement.Escape(_curAliasTable.Name), SecurityElement.Escape(_curAliasTable.Path));
            alternateXml += string.Format("<property ref=\"PNAT_AliasField\" value=\"\">");
            alternateXml += string.Format("<fields>");
            if (_curAliasTable.AliasField == null)
              alternateXml += string.Format("<field name=\"Alias Field\" value=\"&lt;None&gt;\" />");
            else
              alternateXml += string.Format("<field name=\"Alias Field\" value=\"{0}\" />", SecurityElement.Escape(_curAliasTable.AliasField.RawValue));
            alternateXml += string.Format("</fields>");
            alternateXml += string.Format("</property>");

            // The address fields property is left out entirely when the list is null or empty.
            if (_curAliasTable.AddressFields != null && _curAliasTable.AddressFields.Count() > 0)
            {
              alternateXml += string.Format("<property ref=\"PNAT_AddressFields\" value=\"\">");
              alternateXml += string.Format("<fields>");
              foreach (LocatorField lf in _curAliasTable.AddressFields)
              {
                alternateXml += string.Format("<field name=\"{0}\" value=\"{1}\" />", SecurityElement.Escape(lf.Name), SecurityElement.Escape(lf.RawValue));
              }
              alternateXml += string.Format("</fields>");
              alternateXml += string.Format("</property>");
            }
          }
          alternateXml += string.Format("</section>");
          // The whole section string is handed to the manager for this provider and section id.
          LocatorPropertiesManager.UpdateLocatorDefinitionToModify(findProvider, _sectionID, alternateXml, false);
          this.LocatorDefinitionModified = true;
          break;
        }
      }

      return Task.FromResult(0);
    }
    #endregion

    #region Internal Members

    /// <summary>
    /// Sets the manager first because InitializeAsync reads LocatorPropertiesManager straight away.
    /// </summary>
    internal async Task InitializeAsync(LocatorPropertyManager locatorPropertiesManager)
    {
      LocatorPropertiesManager = locatorPropertiesManager;
      await InitializeAsync();
    }

    internal async Task CommitAsyncInternal()
    {
      await CommitAsync();
    }

    /// <summary>
    /// The setter validates only when the value actually changes; a failed validation leaves
    /// IsModified as it was.
    /// </summary>
    public AliasTable CurAliasTable
    {
      get { return _curAliasTable; }
      set
      {
        if (SetProperty(ref _curAliasTable, value, () => CurAliasTable))
        {
          if (ValidateProperty("CurAliasTable"))
            this.IsModified = true;
        }
      }
    }

    /// <summary>
    /// Replacing the list marks the page modified without validation, and the old list's
    /// subscriptions are not touched here.
    /// </summary>
    public ObservableCollection<AliasTable> AliasTableDomain
    {
      get { return _aliasTableDomain; }
      set
      {
        if (SetProperty(ref _aliasTableDomain, value, () => AliasTableDomain))
        {
          this.IsModified = true;
        }
      }
    }
    #endregion

    #region private functions
    private bool RequiredSetNone(LocatorField lf)
    {
      bool res = false;
      if (lf.IsRequired)
      {
        string propVal = lf.Value;
        string noneValue = String.Empty;
        if (lf.Domain != null && lf.Domain.Count > 0)
        {
          noneValue = lf.Domain[0];
        }
        if (String.Compare(propVal, noneValue, StringComparison.CurrentCultureIgnoreCase) == 0)
        {
          res = true;
        }
      }
      return res;
    }
    #endregion

    #region Validation
    /// <summary>
    /// Resets IsValid to true, then checks by name; any other property name stays valid. For
    /// "CurAliasTable", fields are checked only when the current table's name differs from the
    /// first domain entry, which is treated as the no-table choice. For "LocatorField", a required
    /// alias field left at its first domain value fails; otherwise the first required address field
    /// left at its first domain value fails.
    /// </summary>
    private bool ValidateProperty(string propertyName)
    {
      IsValid = true;

      if (propertyName == "CurAliasTable")
      {
        // If the alias table is absent, none of the fields should be required. 
        // The address locator will interpret this as no place name compliemntary
        // data being available
        if (_aliasTableDomain != null && _aliasTableDomain.Count > 0 && _curAliasTable != null)
        {
          string curAliasTable = _curAliasTable.Name;
          string noneAliasTable = _aliasTableDomain[0].Name;
          if (String.Compare(curAliasTable, noneAliasTable, StringComparison.CurrentCultureIgnoreCase) != 0)
          {
            // The nested call also assigns IsValid, so the outer assignment only repeats its
            // result.
            IsValid = ValidateProperty("LocatorField");
          }
        }
      }
      else if (propertyName == "LocatorField")
      {
        if (_curAliasTable != null)
        {
          LocatorField aliasField = _curAliasTable.AliasField;
          if (aliasField == null || !RequiredSetNone(aliasField))
          {
            foreach (LocatorField af in _curAliasTable.AddressFields)
            {
              if (RequiredSetNone(af))
              {
                IsValid = false;
                break;
              }
            }
          }
          else
          {
            IsValid = false;
          }
        }
      }

      return IsValid; // this will be true until some one sets it otherwise
    }
    #endregion

  }
}
