using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using esriFieldType = ArcGIS.Core.CIM.esriFieldType;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  using DECs = DEFeatureSourceElementConstraintLibrary;

  /// <summary>
  /// One field of a data source as a field mapping lists it. The field lists of a data source start
  /// with the shared <see cref="UnmappedDataSourceField"/>, so list index = schema field index + 1.
  /// </summary>
  public sealed class DataSourceFieldViewModel : PropertyChangedBase
  {
    public DataSourceFieldViewModel(int index, string name, esriFieldType fieldType, bool isSubtype = false, string alias = null)
    {
      Index = index;
      Name = name;
      FieldType = fieldType;
      IsSubtype = isSubtype;
      Alias = alias ?? name;
    }

    public int Index { get; }

    public string Name { get; }

    public string Alias { get; }

    public esriFieldType FieldType { get; }

    public bool IsSubtype { get; }

    /// <summary>
    /// True for the entry that stands for "no field"; it sorts ahead of the fields.
    /// </summary>
    public bool IsUnmapped => Index < 0;

    private static DataSourceFieldViewModel _unmappedDataSourceField;

    /// <summary>
    /// The one entry (index -1, empty name) that stands for "no field mapped"; compared by reference.
    /// </summary>
    internal static DataSourceFieldViewModel UnmappedDataSourceField => _unmappedDataSourceField ??= UnmappedDataSourceFieldFactory();

    private static DataSourceFieldViewModel UnmappedDataSourceFieldFactory()
    {
      var alias = SourceSettingsPropertyPageViewRes.IndicatorOfUnsetStateSourceBaseFieldAlias;
      var wrapped = string.IsNullOrWhiteSpace(alias) ? string.Empty : string.Format(@"<{0}>", alias);
      return new DataSourceFieldViewModel(-1, string.Empty, default(esriFieldType), false, wrapped);
    }

    /// <summary>
    /// The unmapped entry first, then one entry for each field of the source's schema.
    /// </summary>
    internal static List<DataSourceFieldViewModel> QueryDataSourceFields(NDSchemaSource schemaSource)
    {
      var fields = new List<DataSourceFieldViewModel> { UnmappedDataSourceField };
      var names = schemaSource.FieldNames ?? new string[0];
      for (var i = 0; i < names.Length; i++)
      {
        var fieldType = (schemaSource.FieldTypes != null && i < schemaSource.FieldTypes.Length) ? (esriFieldType)schemaSource.FieldTypes[i] : default(esriFieldType);
        fields.Add(new DataSourceFieldViewModel(i, names[i], fieldType, i == schemaSource.SubtypeFieldIndex));
      }
      return fields;
    }

    internal static string[] OrderedGroupPropertyNames { get; } = null;

    internal static string[] OrderedSortPropertyNames { get; } = { nameof(IsUnmapped), nameof(Name) };

    /// <summary>
    /// The fields that the network dataset adds to its own tables; they are never mapped.
    /// </summary>
    internal static string[] KeywordFieldNames { get; } =
      {
        nameof(DECs.EdgeFCID),
        nameof(DECs.EdgeFID),
        nameof(DECs.EdgeFrmPos),
        nameof(DECs.EdgeToPos)
      };
  }
}
