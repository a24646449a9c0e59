/*
 * Builds an in-memory description of a geodatabase dataset from a nested native property set, then
 * answers questions about its fields. Initialize reads optional keys one at a time, so an absent
 * key leaves its property at the default. Nested field and domain-field sets are handed to
 * AviationDatasetField.Initialize. When Initialize found no field list, GetFieldsAsync fills
 * Fields from the charting service, and later calls reuse that list.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.Utilities
{
  internal class AviationDataset
  {
    public string QualifiedName { get; set; }
    public string Name { get; set; }
    public esriDatasetType Type { get; set; }
    public bool Versioned { get; set; }
    public bool IsAttributed { get; set; }
    public bool IsAnnotationFeatureClass { get; set; }
    public string OriginClassName { get; set; }
    public string DestinationClassName { get; set; }
    public mitaDorType GeometryType { get; set; }
    public List<AviationDatasetField> Fields { get; set; }
    public List<AviationDatasetField> FieldsHavingDomains { get; set; }
    public List<string> AnnotationClassNames { get; set; }
    /// <summary>
    /// Takes the short name from the last dot-separated part of datasetName, so "db.owner.Runway"
    /// yields "Runway". Flag keys use -1 for true, so any other number reads as false.
    /// </summary>
    public static AviationDataset Initialize(string datasetName, INativePropertySet datasetPropSet)
    {
      AviationDataset dataset = new AviationDataset();
      dataset.Name = datasetName.Split('.', StringSplitOptions.RemoveEmptyEntries).Last();

      if (datasetPropSet.ContainsKey("QUALIFIEDNAME"))
      {
        var qualifiedName = (string)datasetPropSet.GetValue("QUALIFIEDNAME");
        dataset.QualifiedName = qualifiedName;
      }

      if (datasetPropSet.ContainsKey("TYPE"))
      {
        var type = (string)datasetPropSet.GetValue("TYPE");
        // TYPE holds an enum member name as text, so it is parsed by name. Origin and destination
        // class names are read only for relationship classes.
        dataset.Type = (esriDatasetType)Enum.Parse(typeof(esriDatasetType), type);
        if (dataset.Type == esriDatasetType.esriDTRelationshipClass)
        {
          dataset.IsAttributed = ((int)datasetPropSet.GetValue("ISATTRIBUTED") == -1);
          if (datasetPropSet.ContainsKey("ORIGINCLASSNAME"))
          {
            dataset.OriginClassName = (string)datasetPropSet.GetValue("ORIGINCLASSNAME");
          }
          if (datasetPropSet.ContainsKey("DESTINATIONCLASSNAME"))
          {
            dataset.DestinationClassName = (string)datasetPropSet.GetValue("DESTINATIONCLASSNAME");
          }
        }
      }
      if (datasetPropSet.ContainsKey("VERSIONED"))
      {
        dataset.Versioned = ((int)datasetPropSet.GetValue("VERSIONED") == -1);
      }

      if (datasetPropSet.ContainsKey("SHAPETYPE"))
      {
        int shapeType = (int)datasetPropSet.GetValue("SHAPETYPE");
        // The integer is cast straight to the enum without a range check.
        dataset.GeometryType = (mitaDorType)shapeType;
      }

      // Fields stays null when FIELDS is absent. Each entry's key is the field name and its value
      // is a nested property set.
      if (datasetPropSet.ContainsKey("FIELDS"))
      {
        dataset.Fields = new List<AviationDatasetField>();
        var _fields = datasetPropSet.GetValue("FIELDS") as INativePropertySet;
        int count = _fields.Count();
        for (int i = 0; i < count; i++)
        {
          _fields.GetKeyValue(i, out string k, out object v);
          dataset.Fields.Add(AviationDatasetField.Initialize(k, v as INativePropertySet));
        }
      }

      if (datasetPropSet.ContainsKey("ISANNOTATION"))
      {
        // Convert.ToInt16 accepts whichever numeric type the property set holds.
        // AnnotationClassNames is created only for annotation classes and keeps the keys of
        // ANNOTATIONCLASSNAMES, ignoring their values.
        dataset.IsAnnotationFeatureClass = Convert.ToInt16(datasetPropSet.GetValue("ISANNOTATION")) == -1;
        if (dataset.IsAnnotationFeatureClass)
        {
          dataset.AnnotationClassNames = new List<string>();
          if (datasetPropSet.ContainsKey("ANNOTATIONCLASSNAMES"))
          {
            var _aClassNames = datasetPropSet.GetValue("ANNOTATIONCLASSNAMES") as INativePropertySet;
            int count = _aClassNames.Count();
            for (int i = 0; i < count; i++)
            {
              _aClassNames.GetKeyValue(i, out string k, out object v);
              dataset.AnnotationClassNames.Add(k);
            }
          }
        }
      }

      if (datasetPropSet.ContainsKey("FIELDSWITHDOMAINS"))
      {
        dataset.FieldsHavingDomains = new List<AviationDatasetField>();
        var _fieldsWithDomains = datasetPropSet.GetValue("FIELDSWITHDOMAINS") as INativePropertySet;
        int count = _fieldsWithDomains.Count();
        for (int i = 0; i < count; i++)
        {
          _fieldsWithDomains.GetKeyValue(i, out string k, out object v);
          dataset.FieldsHavingDomains.Add(AviationDatasetField.Initialize(k, v as INativePropertySet));
        }
      }
      return dataset;
    }

    /// <summary>
    /// With qualified set, each name is prefixed by QualifiedName and a dot, so "db.owner.Runway"
    /// and "NAME" give "db.owner.Runway.NAME".
    /// </summary>
    public List<string> GetFields(bool qualified = false)
    {
      return Fields.Select(f => qualified ? QualifiedName + "." + f.Name : f.Name).ToList();
    }

    /// <summary>
    /// Returns the cached Fields when present. Otherwise it asks the charting service for column
    /// names on the queued task, caches them as name-only fields and returns them; any exception
    /// yields an empty list.
    /// </summary>
    public async Task<List<string>> GetFieldsAsync(string dataConnection, bool qualified = false)
    {
      if (Fields != null)
      {
        return Fields.Select(f => qualified ? QualifiedName + "." + f.Name : f.Name).ToList();
      }
      try
      {
        var fields = await QueuedTask.Run(() =>
        {
          return AviationModule.AviationChartingService.GetTableFieldsFromConnection(dataConnection, Name);
        });
        Fields = new List<AviationDatasetField>();
        foreach (string field in fields)
        {
          Fields.Add(new AviationDatasetField { Name = field });
        }
        return Fields.Select(f => qualified ? QualifiedName + "." + f.Name : f.Name).ToList();
      }
      catch (Exception)
      {
        return new List<string>();
      }
    }

    /// <summary>
    /// A string entry must match a field name, ignoring case. A (string, string) tuple passes if
    /// either item matches, so ["NAME", ("LAT", "LATITUDE")] is true when NAME and one of LAT or
    /// LATITUDE exist. Entries of other types are skipped.
    /// </summary>
    public bool FieldsExist(IEnumerable<object> fields)
    {
      Func<string, bool> checkField = (field) =>
      {
        return Fields.Any(f => f.Name.Equals(field, StringComparison.InvariantCultureIgnoreCase));
      };
      foreach(var field in fields)
      {
        if(field.GetType() == typeof(string))
        {
          if(checkField(field as string))
          {
            continue;
          }
          return false;
        }
        else if (field.GetType() == typeof(ValueTuple<string, string>))
        {
          ValueTuple<string, string> tupleField = (ValueTuple<string, string>)field;
          if(!checkField(tupleField.Item1) && !checkField(tupleField.Item2))
          {
            return false;
          }
        }
      }
      return true;
    }
  }
}
