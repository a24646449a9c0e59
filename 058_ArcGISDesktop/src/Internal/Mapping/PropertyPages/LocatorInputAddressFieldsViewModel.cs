/*
 * Shows the locator's input address fields and writes them back into the locator definition.
 * InitializeAsync takes the first find provider with a non-empty definition, loads section 3's
 * name and its IAF_InputFields fields, and hooks each field's PropertyChanged so any edit sets
 * IsModified. CommitAsync rebuilds that section as an XML string from the current fields and hands
 * it to LocatorPropertiesManager for the same first provider. The internal overloads let callers
 * supply the manager and run both steps directly.
 */
using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  internal class LocatorInputAddressFieldsViewModel : LocatorPropertyPage
  {
    #region Private members
    /// <summary>
    /// Selects the section that InitializeAsync reads and CommitAsync rewrites, so both always use
    /// the same section.
    /// </summary>
    private int _sectionID;
    private ObservableCollection<LocatorField> _inputFields = new ObservableCollection<LocatorField>();
    private LocatorField _curField;
    /// <summary>
    /// Stays empty until InitializeAsync reads a definition, so a commit before that writes an
    /// empty name element.
    /// </summary>
    private string _sectionName = "";
    #endregion

    #region Constructor
    /// <summary>
    /// The Address fields
    /// </summary>
    public LocatorInputAddressFieldsViewModel()
      : base()
    {
      _sectionID = 3;	// Address fields
      // Starting as modified means CommitAsync rewrites the section even when the user changed
      // nothing.
      IsModified = true;
    }

    /// <summary>
    /// Clean up.
    /// </summary>
    ~LocatorInputAddressFieldsViewModel()
    {
      // Detaches the per-field handlers added by InitializeNotification from the current
      // collection.
      UninitializeNotification();
    }

    #endregion Constructors

    #region Properties
    public ObservableCollection<LocatorField> InputFields
    {
      get { return _inputFields; }
    }

    public LocatorField CurField
    {
      get
      {
        return _curField;
      }
      set
      {
        // SetProperty returns true only when the value changes, so reselecting the same field
        // leaves IsModified alone.
        if (SetProperty(ref _curField, value, () => CurField))
          IsModified = true;
      }
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Initialize the property page.
    /// </summary>
    /// <returns></returns>
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      // Without a manager or any provider the method returns before hooking fields, raising
      // notifications or enabling the page.
      if ((LocatorPropertiesManager == null) || (LocatorPropertiesManager.FindProviders == null) || (LocatorPropertiesManager.FindProviders.Count < 1))
        return;

      _inputFields.Clear();

      foreach (ArcGIS.Desktop.Internal.Catalog.FindProvider provider in LocatorPropertiesManager.FindProviders)
      {
        string locatorDef = LocatorPropertiesManager.GetLocatorDefinitionToModify(provider);
        if ((locatorDef != null) && (locatorDef.Length > 0))
        {
          PropertiesXml = locatorDef;
          _sectionName = GetSectionName(_sectionID);
          // Replaces the collection instance rather than filling it, which is why InputFields is
          // raised after the loop.
          _inputFields = GetPropertyFields(_sectionID, "IAF_InputFields");
          // Assigned to the field directly to skip the IsModified side effect of the CurField
          // setter; its notification is raised after the loop.
          if ((_inputFields != null) && (_inputFields.Count > 0))
            _curField = _inputFields[0];

          // Only the first provider with a non-empty definition is read; CommitAsync stops at the
          // same provider.
          break;
        }
      }

      InitializeNotification();

      NotifyPropertyChanged(() => InputFields);
      NotifyPropertyChanged(() => CurField);

      IsEnabled = true;
    }

    private void InitializeNotification()
    {
      if ((_inputFields != null) && (_inputFields.Count > 0))
      {
        foreach (LocatorField item in _inputFields)
        {
          item.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
        }
      }
    }

    private void UninitializeNotification()
    {
      if ((_inputFields != null) && (_inputFields.Count > 0))
      {
        foreach (LocatorField item in _inputFields)
        {
          // A new delegate still removes the earlier one because delegates compare equal by target
          // and method.
          item.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
        }
      }
    }

    void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // A change to any property of any field counts, whichever property or field it is.
        IsModified = true;
    }

    /// <summary>
    /// Apply the changes made to the locator definition.
    /// </summary>
    /// <returns></returns>
    protected override Task CommitAsync()
    {
      if ((!IsModified) || (LocatorPropertiesManager == null))
        return Task.FromResult(0);

      if ((LocatorPropertiesManager == null) || (LocatorPropertiesManager.FindProviders == null) || (LocatorPropertiesManager.FindProviders.Count < 1))
        return Task.FromResult(0);

      foreach (ArcGIS.Desktop.Internal.Catalog.FindProvider provider in LocatorPropertiesManager.FindProviders)
      {
        string locatorDef = LocatorPropertiesManager.GetLocatorDefinitionToModify(provider);
        if ((locatorDef != null) && (locatorDef.Length > 0))
        {
          // For a field named Street with parsed items A and B, the loop below emits <field
          // name="Street" value="A;B" />; a field with no parsed items gets an empty value.
          string sectionString = "<section>";
          sectionString += string.Format("<name>{0}</name>", _sectionName);
          sectionString += string.Format("<sectionid>{0}</sectionid>", _sectionID);

          // Built by string concatenation; field names and values are XML-escaped.
          sectionString += string.Format("<property ref=\"IAF_InputFields\" value=\"\">");
          //update all the fields
          if ((_inputFields != null) && (_inputFields.Count > 0))
          {
            sectionString += string.Format("<fields>");
            foreach (LocatorField field in _inputFields)
            {
              string ruleString = string.Empty;
              if ((field.ParsedValue != null) && (field.ParsedValue.Count > 0))
              {
                foreach (LocatorField.row_item item in field.ParsedValue)
                {
                  // The separator goes before every item except the first.
                  if (ruleString.Length > 0)
                    ruleString += ";";
                  ruleString += item.Name;
                }
              }

              sectionString += string.Format("<field name=\"{0}\" value=\"{1}\" />", System.Security.SecurityElement.Escape(field.Name), System.Security.SecurityElement.Escape(ruleString));
            }
            sectionString += string.Format("</fields>");
          }
          sectionString += string.Format("</property>");
          sectionString += string.Format("</section>");

          LocatorPropertiesManager.UpdateLocatorDefinitionToModify(provider, _sectionID, sectionString, false);
          LocatorDefinitionModified = true;

          break;
        }
      }

      return Task.FromResult(0);
    }

    /// <summary>
    /// Internal overload that assigns the property manager.
    /// </summary>
    /// <param name="locatorPropertiesManager"></param>
    /// <returns></returns>
    internal async Task InitializeAsync(LocatorPropertyManager locatorPropertiesManager)
    {
      // The manager must be set before InitializeAsync runs, because that method returns early
      // when the manager is null.
      LocatorPropertiesManager = locatorPropertiesManager;
      await InitializeAsync();
    }

    internal async Task CommitAsyncInternal()
    {
      await CommitAsync();
    }

    #endregion Public Methods
  }
}
