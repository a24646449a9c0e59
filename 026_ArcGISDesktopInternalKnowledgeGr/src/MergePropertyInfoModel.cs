/*
 * Model for one property row in a merge. It holds the candidate values (AvailablePropertyValues)
 * and the chosen CurrentValue, and the constructor seeds both with the original value.
 * ProcessProperties creates one row per schema property of an entity or relationship, reading each
 * value from parallel name and value lists by index. A property missing from the lists becomes a
 * row with a null value. Geometry properties are always read-only and show a text label rather
 * than the raw geometry. ResetProperty switches back to the first value that is not new.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using esriDataSourcesGDB;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class MergePropertyInfoModel : PropertyChangedBase
  {
    public MergePropertyInfoModel(MergePropertyValueInfoModel originalValue)
    {
      // The original value becomes the first entry, which is why ResetProperty can find it again
      // with FirstOrDefault on non-new values.
      AvailablePropertyValues.Add(originalValue);
      this._currentValue = originalValue;
    }

    #region Properties

    public bool IsNew
    {
      get { return _isNew; }
      set
      {
        _isNew = value;
        NotifyPropertyChanged(() => IsNew);
      }
    }

    public bool IsReadOnly
    {
      get { return _isReadOnly; }
      set
      {
        _isReadOnly = value;
        NotifyPropertyChanged(() => IsReadOnly);
      }
    }

    public bool IsNullable
    {
      get { return _isNullable; }
      set
      {
        _isNullable = value;
        NotifyPropertyChanged(() => IsNullable);
      }
    }

    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        NotifyPropertyChanged(() => Name);
      }
    }

    public esriFieldType DataType
    {
      get { return _dataType; }
      set
      {
        _dataType = value;
        NotifyPropertyChanged(() => DataType);
        // DisplayFormatString derives from DataType, so its notification has to be raised here as
        // well.
        NotifyPropertyChanged(() => DisplayFormatString);
      }
    }

    /// <summary>
    /// Until ProcessProperties assigns the schema type, the row reports integer and
    /// DisplayFormatString returns string.Empty.
    /// </summary>
    private esriFieldType _dataType = esriFieldType.esriFieldTypeInteger;

    public string DisplayFormatString
    {
      get
      {
        // Only the four date and time types get a format string from Utilities; every other type
        // returns string.Empty.
        switch (DataType)
        {
          case esriFieldType.esriFieldTypeDateOnly:
            return Utilities.GetFormatStringForDateOnly();
          case esriFieldType.esriFieldTypeDate:
            return Utilities.GetFormatStringForDateTime();
          case esriFieldType.esriFieldTypeTimeOnly:
            return Utilities.GetFormatStringForTimeOnly();
          case esriFieldType.esriFieldTypeTimestampOffset:
            return Utilities.GetFormatStringForDateTimeOffset();
          default:
            return string.Empty;
        }
      }
    }

    public MergePropertyValueInfoModel CurrentValue
    {
      get { return _currentValue; }
      set
      {
        // Membership in AvailablePropertyValues is not checked, so any value object can be
        // assigned.
        _currentValue = value;
        NotifyPropertyChanged(() => CurrentValue);
      }
    }
    private MergePropertyValueInfoModel _currentValue;

    public ObservableCollection<MergePropertyValueInfoModel> AvailablePropertyValues
    {
      get { return _availablePropertyValues; }
      set
      {
        // Replacing the collection raises a notification. ResetProperties in the owning models
        // operates on whatever collection is current.
        _availablePropertyValues = value;
        NotifyPropertyChanged(() => AvailablePropertyValues);
      }
    }
    private ObservableCollection<MergePropertyValueInfoModel> _availablePropertyValues = new ObservableCollection<MergePropertyValueInfoModel>();

    public bool AddProperty
    {
      get { return _addProperty; }
      set
      {
        _addProperty = value;
        NotifyPropertyChanged(() => AddProperty);
      }
    }
    private bool _addProperty;

    public bool IsEditing
    {
      get { return _isEditing; }
      set
      {
        _isEditing = value;
        NotifyPropertyChanged(() => IsEditing);
      }
    }
    private bool _isEditing;

    public void ResetProperty()
    {
      // If every value is new, or the list is empty, CurrentValue is left unchanged.
      var orgPropVal = _availablePropertyValues.FirstOrDefault(pv => !pv.IsNew);
      if (orgPropVal != null)
      {
        this.CurrentValue = orgPropVal;
      }
    }

    #endregion Properties

    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// The loop runs over the schema list, so the output follows its order and count. Names present
    /// only in propertyNames are ignored. propertyValues must line up with propertyNames by index,
    /// and when a name appears more than once, IndexOf uses the first occurrence.
    /// </summary>
    public static IEnumerable<MergePropertyInfoModel> ProcessProperties(IGraphNamedObjectValue ent_or_rel, string displayName, List<IGraphProperty> namedObjectProps, List<string> propertyNames, List<object> propertyValues, List<string> reservedSystemProperties)
    {
      List<MergePropertyInfoModel> properties = new List<MergePropertyInfoModel>();
      foreach (var graphProperty in namedObjectProps)
      {
        MergePropertyInfoModel mp = null;
        var namedObjectPropertyIndex = propertyNames.IndexOf(graphProperty.Name);
        if (namedObjectPropertyIndex >= 0)
        {
          var propName = propertyNames[namedObjectPropertyIndex];
          var propVal = propertyValues[namedObjectPropertyIndex];
          // A property is read-only when its name is reserved by the system or the schema marks it
          // as not editable.
          bool isReadOnly = reservedSystemProperties.Contains(propName) || graphProperty.Editable == false;

          MergePropertyValueInfoModel mpVal = null;
          if (graphProperty.Type == esriFieldType.esriFieldTypeGeometry)
          {
            isReadOnly = true;
            var gGeometryType = Utilities.GetGeometryString(graphProperty);
            // The label is the geometry type string followed by the display name in parentheses,
            // for example "<type> (Site A)" when displayName is Site A.
            var geometryValue = $"{gGeometryType} ({displayName})";
            // Geometry values use the second constructor. It records the property name and the
            // entity or relationship object as the original value, which sets HasOriginalValue.
            mpVal = new MergePropertyValueInfoModel(false, graphProperty.Type, graphProperty.Name, ent_or_rel, geometryValue)
            {
              ParentName = displayName
            };
          }
          else
          {
            // A null or DBNull value is normalized by the constructor to DBNull.Value, with
            // IsNullValue set to true.
            mpVal = new MergePropertyValueInfoModel(false, graphProperty.Type, propVal);
          }
          // The object initializer runs after the constructor, so DataType is assigned after the
          // original value is already stored.
          mp = new MergePropertyInfoModel(mpVal)
          {
            IsNew = false,
            IsReadOnly = isReadOnly,
            IsNullable = graphProperty.IsNullable,
            AddProperty = true,
            DataType = graphProperty.Type,
            Name = propName
          };
        }
        else // add properties from the source entities that do not exist in the survivor entity
        {
          // Uses the schema name directly because there is no matching entry in propertyNames.
          bool isReadOnly = reservedSystemProperties.Contains(graphProperty.Name) || graphProperty.Editable == false;

          MergePropertyValueInfoModel mpVal = null;
          if (graphProperty.Type == esriFieldType.esriFieldTypeGeometry)
          {
            isReadOnly = true;
            // The value passed in is the non-null NullValueText label, so the constructor sees a
            // value. IsNullValue is therefore forced to true on the next line.
            mpVal = new MergePropertyValueInfoModel(false, graphProperty.Type, graphProperty.Name, ent_or_rel, NullValueText);
            mpVal.IsNullValue = true;
            mpVal.ParentName = displayName;
          }
          else
          {
            // A null value is stored as DBNull.Value with IsNullValue true.
            mpVal = new MergePropertyValueInfoModel(false, graphProperty.Type, null);
          }
          mp = new MergePropertyInfoModel(mpVal)
          {
            IsNew = false,
            IsReadOnly = isReadOnly,
            IsNullable = graphProperty.IsNullable,
            AddProperty = true,
            DataType = graphProperty.Type,
            Name = graphProperty.Name
          };
        }
        properties.Add(mp);
      }
      return properties;
    }

    #region Variables

    /// <summary>
    /// Shared with MergePropertyValueInfoModel.ToString, which shows this text for null values.
    /// </summary>
    internal static readonly string NullValueText = Resources.Merge_NullValueText;
    private bool _isNew;
    private bool _isReadOnly;
    private bool _isNullable;
    private string _name;

    #endregion Variables
  }
}
