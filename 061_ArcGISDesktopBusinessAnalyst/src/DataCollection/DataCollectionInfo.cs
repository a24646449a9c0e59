using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Tools;
using ArcGIS.Desktop.BusinessAnalyst.Services;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// A data collection of the engine's data collection service as the data browser lists it: its
  /// header, its filters and its fields (those not hidden from the data browser) as variables.
  /// </summary>
  internal class DataCollectionInfo : IDataCollectionInfo<DCField>
  {
    private readonly List<FieldItem> _variables;

    public DataCollectionInfo(IDataCollection dc, ICollectionID id)
    {
      Header = new DataCollectionHeader(dc, id);
      var filters = dc.Filters;
      var enumFilters = filters == null ? new List<IEnumerableFilter>() : EnumerableTools.MakeSequence(filters.EnumFilterCount, filters.GetEnumFilter)
        .Select(f => (IEnumerableFilter)new EnumerableFilter(f.id, f.alias ?? f.name, f.enumvalues ?? new string[0])).ToList();
      var rangeFilters = filters == null ? new List<IRangeFilter>() : EnumerableTools.MakeSequence(filters.RangeFilterCount, filters.GetRangeFilter)
        .Select(f => (IRangeFilter)new Common.RangeFilter(f.id, f.alias ?? f.name, f.rangemin, f.rangemax)).ToList();
      EnumerableFilters = enumFilters;
      RangeFilters = rangeFilters;
      Filters = FiltersImpl.Create(enumFilters.Cast<IFilter>().Concat(rangeFilters));
      _variables = ReadFields(dc.Fields, id).ToList();
    }

    /// <summary>
    /// The fields as variables of the collection; a field's tags are its filter values.
    /// </summary>
    internal static IEnumerable<FieldItem> ReadFields(IDCFields fields, ICollectionID id)
    {
      if (fields == null)
        return Enumerable.Empty<FieldItem>();
      return EnumerableTools.MakeSequence(fields.Count, fields.GetField)
        .Where(field => !field.FieldInfo.hideInDataBrowser)
        .Select(field => new FieldItem(field, ReadTags(field.Tags), id));
    }

    private static IEnumerable<IFilteredValue> ReadTags(ITags tags)
    {
      if (tags == null)
        return Enumerable.Empty<IFilteredValue>();
      return EnumerableTools.MakeSequence(tags.Count, tags.GetTag).Select(tag => (IFilteredValue)new EnumerableFilteredValue(tag.id, tag.value)).ToList();
    }

    public IDataCollectionHeader Header { get; }

    public IList<IEnumerableFilter> EnumerableFilters { get; }

    public IList<IRangeFilter> RangeFilters { get; }

    public IFilters Filters { get; }

    public IList<IDataItem<DCField>> Variables => _variables.ToList<IDataItem<DCField>>();

    IList<IDataItem<object>> IDataCollectionInfo.Variables => _variables.ToList<IDataItem<object>>();

    public IFilter GetFilter(string id) => Filters.GetFilter(id);

    /// <summary>
    /// A field of a data collection: its description, its filter values and its id in the collection
    /// (the engine's standard id of the collection and the field).
    /// </summary>
    internal class FieldItem : IDataItem<DCField>
    {
      public FieldItem(IDCField field, IEnumerable<IFilteredValue> filterValues, ICollectionID collectionID)
      {
        Field = new DCField(field);
        FilterValues = filterValues.ToList();
        Similarity = field.Similarity;
        ID = new DataItemID(collectionID, Field.FieldInfo.name,
          DataCollectionItemIdManager.Instance.CreateStandardId(collectionID.Value, Field.FieldInfo.name));
      }

      public DCField Field { get; }

      public IList<IFilteredValue> FilterValues { get; }

      public IDataItemID ID { get; }

      public DCField Data => Field;

      object IItem.Data => Field;

      public string Alias => Field.FieldInfo.alias;

      public ICategory Category => new BaseCategory(Field.FieldInfo.category);

      public int Popularity => Field.FieldInfo.popularity;

      public double Similarity { get; }

      public int Decimals => Field.FieldInfo.decimals;

      public bool NewAndNotable => Field.FieldInfo.newAndNotable;
    }
  }
}
