/*
 * View model for a dialog that lists an LRS layer's attribute fields and shows the distinct values
 * of the chosen one. A constructor loads the feature class on a queued task and publishes its
 * fields, leaving out the length, shape, global ID and object ID fields. Choosing a field builds a
 * fresh list of values. A null entry comes first if any row is null. Then come subtype codes for
 * the subtype field, code and name pairs from a coded value domain, or else the results of a
 * distinct, sorted query. Replacing UniqueValues refreshes the two visibility flags, and the Add
 * command closes the dialog by setting DialogResult to true.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// View model for the unique values dialog.
  /// </summary>
  internal class UniqueValuesViewModel : ViewModelBase
  {
    /// <summary>
    /// Set to true by the Add command; the view observes it through DialogResult.
    /// </summary>
    private bool? _dialogResult;
    private RelayCommand _onAddPressedCmd;

    /// <summary>
    /// Picks the map layer to read. When it is null, the SelectedField setter runs no queries.
    /// </summary>
    private LrsLayerInfo _layer;
    /// <summary>
    /// Set by the constructor's queued task, the same task that fills Fields. The SelectedField
    /// setter reads subtypes and field definitions from it.
    /// </summary>
    private FeatureClass _featureClass;


    private string _dialogTitle;
    private Field _selectedField;

    /// <summary>
    /// Template collections passed in by the constructors. Each constructor sets only one of them,
    /// and this class does not read either one.
    /// </summary>
    public ObservableCollection<TemplateLengthField> LengthFields = new ObservableCollection<TemplateLengthField>();
    public ObservableCollection<TemplateFeatureCountField> FeatureCountFields = new ObservableCollection<TemplateFeatureCountField>();
    private ObservableCollection<UniqueValue> _uniqueValues = new ObservableCollection<UniqueValue>();
    private ObservableCollection<Field> _fields = new ObservableCollection<Field>();

    private bool _hideControls = true;
    private bool _hideMessage = true;

    /// <summary>
    /// Constructor required for the UI designer only.
    /// </summary>
    public UniqueValuesViewModel() { }

    /// <summary>
    /// Constructor for unique values for length fields.
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="lengthFields"></param>
    public UniqueValuesViewModel(LrsLayerInfo layer, ObservableCollection<TemplateLengthField> lengthFields)
    {
      _layer = layer;
      LengthFields = lengthFields;

      // The field list loads on a queued task after the constructor returns, so Fields starts
      // empty and is then replaced wholesale. With no active map it stays empty.
      QueuedTask.Run(async () =>
      {
        if (MapUtilities.ActiveMap != null)
        {
          var fc = await ExtendsLayer.GetFeatureClass(MapUtilities.ActiveMap.GetLayer(layer.LayerId));
          _featureClass = fc;

          var fields = _featureClass.Fields().ToList();
          var def = _featureClass.GetDefinition();

          // Walks backwards so RemoveAt never shifts an index not yet visited; with five fields,
          // removing index 3 leaves indexes 0 to 2 in place. Names are matched against the four
          // system fields ignoring case.
          for (var i = fields.Count - 1; i > -1; i--)
          {
            var name = fields[i].Name;
            if (name.Equals(def.GetLengthField(), StringComparison.CurrentCultureIgnoreCase) ||
              name.Equals(def.GetShapeField(), StringComparison.CurrentCultureIgnoreCase) ||
              name.Equals(def.GetGlobalIDField(), StringComparison.CurrentCultureIgnoreCase) ||
              name.Equals(def.GetObjectIDField(), StringComparison.CurrentCultureIgnoreCase)
              )
            {
              fields.RemoveAt(i);
            }
          }
          Fields = new ObservableCollection<Field>(fields);
        }
      });

      _onAddPressedCmd = new RelayCommand(() => OnAddPressed(), () => true);
    }

    /// <summary>
    /// Constructor for unique value for feature counts.
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="featureCountFields"></param>
    public UniqueValuesViewModel(LrsLayerInfo layer, ObservableCollection<TemplateFeatureCountField> featureCountFields)
    {
      _layer = layer;
      FeatureCountFields = featureCountFields;

      QueuedTask.Run(async () =>
      {
        if (MapUtilities.ActiveMap != null)
        {
          var fc = await ExtendsLayer.GetFeatureClass(MapUtilities.ActiveMap.GetLayer(layer.LayerId));
          _featureClass = fc;

          var fields = _featureClass.Fields().ToList();
          var def = _featureClass.GetDefinition();
          for (var i = fields.Count - 1; i > -1; i--)
          {
            var name = fields[i].Name;
            if (name.Equals(def.GetLengthField(), StringComparison.CurrentCultureIgnoreCase) ||
              name.Equals(def.GetShapeField(), StringComparison.CurrentCultureIgnoreCase) ||
              name.Equals(def.GetGlobalIDField(), StringComparison.CurrentCultureIgnoreCase) ||
              name.Equals(def.GetObjectIDField(), StringComparison.CurrentCultureIgnoreCase)
              )
            {
              fields.RemoveAt(i);
            }
          }
          Fields = new ObservableCollection<Field>(fields);
        }
      });

      _onAddPressedCmd = new RelayCommand(() => OnAddPressed(), () => true);
    }

    /// <summary>
    /// Disconnects the Add command if a constructor created it. The parameterless constructor
    /// leaves the command null.
    /// </summary>
    ~UniqueValuesViewModel()
    {
      _onAddPressedCmd?.Disconnect();
    }

    public string DialogTitle
    {
      get { return _dialogTitle; }
      set { SetProperty(ref _dialogTitle, value, () => DialogTitle); }
    }

    public ObservableCollection<UniqueValue> UniqueValues
    {
      get { return _uniqueValues; }
      set
      {
        // Replacing the collection also raises change notices for HideControls and HideMessage,
        // because their getters are derived from it.
        SetProperty(ref _uniqueValues, value, () => UniqueValues);
        NotifyPropertyChanged("HideControls");
        NotifyPropertyChanged("HideMessage");
      }
    }

    public ObservableCollection<Field> Fields
    {
      get { return _fields; }
      set { SetProperty(ref _fields, value, () => Fields); }
    }

    public bool HideControls
    {
      get
      {
        // The controls stay hidden while there are no unique values.
        return UniqueValues.Count == 0;
      }
      set { SetProperty(ref _hideControls, value, () => HideControls); }
    }

    public bool HideMessage
    {
      get
      {
        // The empty-result message shows only when a field is selected and it produced no values.
        return SelectedField == null || UniqueValues.Count > 0;
      }
      set { SetProperty(ref _hideMessage, value, () => HideMessage); }
    }

    public Field SelectedField
    {
      get
      {
        return _selectedField;
      }
      set
      {
        // Queries run only when the selection actually changes, and only when there is an active
        // map and a layer.
        if (SetProperty(ref _selectedField, value, () => SelectedField))
        {
          if (MapUtilities.ActiveMap != null && _layer != null)
          {
            QueuedTask.Run(async () =>
            {
              var results = new ObservableCollection<UniqueValue>();

              var fc = await ExtendsLayer.GetFeatureClass(MapUtilities.ActiveMap.GetLayer(_layer.LayerId));

              // The null-count query runs first, so the null entry leads the list whenever any row
              // has a null in this field.
              var queryFilter = new QueryFilter { WhereClause = SelectedField.Name + " IS NULL", SubFields = SelectedField.Name };
              if (fc.GetCount(queryFilter) > 0)
              {
                results.Add(new UniqueValue(DataTemplateViewRes.NullValue, DataTemplateViewRes.NullName));
              }


              var subtypes = _featureClass.GetDefinition().GetSubtypes();
              var hasSubtypes = subtypes != null && subtypes.Count > 0;

              var subtypeFieldName = (string)null;
              if (hasSubtypes)
              {
                subtypeFieldName = _featureClass.GetDefinition().GetSubtypeField();
              }

              var selectedFieldDef = _featureClass.GetDefinition().GetFields().FindFieldByName(SelectedField.Name);

              // For the subtype field, each subtype's code becomes the value and its name becomes
              // the label.
              if (hasSubtypes && selectedFieldDef.Name.Equals(subtypeFieldName, StringComparison.CurrentCultureIgnoreCase))
              {
                //add sub types
                foreach (var subtype in subtypes)
                {
                  results.Add(new UniqueValue(subtype.GetCode().ToNullableString(), subtype.GetName()));
                }
              }
              else
              {
                // Reads the selected field's domain. A coded value domain adds its code and name
                // pairs, and any other domain adds nothing beyond the null entry. Only a field
                // with no domain falls through to the distinct-value query.
                var domain = value.GetDomain(null);
                if (domain != null)
                {
                  if (domain is CodedValueDomain)
                  {
                    var cvDomains = (domain as CodedValueDomain).GetCodedValuePairs();
                    for (var i = 0; i < cvDomains.Count; i++)
                    {
                      results.Add(new UniqueValue(cvDomains.Keys[i].ToNullableString(), cvDomains.Values[i].ToNullableString()));
                    }
                  }
                }
                else
                {
                  // Asks the database for the distinct values of this one field, sorted in
                  // ascending order.
                  queryFilter = new QueryFilter
                  {
                    PrefixClause = "DISTINCT",
                    PostfixClause = "ORDER BY " + SelectedField.Name + " ASC",
                    SubFields = SelectedField.Name
                  };

                  using (var rc = fc.Search(queryFilter, true))
                  {
                    while (rc.MoveNext())
                    {
                      // Reading stops at the first row that is not a Feature.
                      if (!(rc.Current is Feature feature))
                      {
                        break;
                      }

                      var value = feature[SelectedField.Name].ToNullableString();
                      // Null values map to the null marker, so they match the entry that may have
                      // been added earlier.
                      value = value == null ? DataTemplateViewRes.NullValue : value;

                      // Skips values already listed, compared ignoring case. With rows Main then
                      // MAIN, only Main is kept, and a null here never duplicates the earlier null
                      // entry.
                      if (results.ToList().Count((item) => item.Value.Equals(value, StringComparison.CurrentCultureIgnoreCase)) == 0)
                      {
                        UniqueValue result = null;

                        if (value == DataTemplateViewRes.NullValue)
                        {
                          result = new UniqueValue(DataTemplateViewRes.NullValue, DataTemplateViewRes.NullName);
                        }
                        else
                        {
                          result = new UniqueValue(value, value);
                        }

                        results.Add(result);
                      }
                    }
                  }
                }
              }

              // Assigning the new collection in one step updates the list and both visibility
              // flags together.
              UniqueValues = results;
            });
          }
        }
      }
    }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public ICommand OnAddPressedCmd
    {
      get { return _onAddPressedCmd; }
    }

    private void OnAddPressed()
    {
      DialogResult = true;
    }
  }
}
