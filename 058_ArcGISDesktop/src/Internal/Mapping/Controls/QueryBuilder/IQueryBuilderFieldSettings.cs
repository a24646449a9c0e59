namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  ///<summary>
  ///Set <see cref="IQueryBuilderFieldSettings"/> before Query Builder panel is populated 
  ///</summary>
  public interface IQueryBuilderFieldSettings
  {
    ///<summary>
    ///Get or Set the <see cref="FieldSortDirection"/> for a field.
    ///</summary>
    FieldSortDirection  FieldSortDirection { get; set; }

    ///<summary>
    ///Get or Set the <see cref="FieldDisplayMemberPath"/> Option for a field.
    ///</summary>
    FieldDisplayMemberPath FieldDisplayMemberPath { get; set; }

    ///<summary>
    ///Get or Set the <see cref="FieldVisibility"/> Option for a field.
    ///</summary>
    FieldVisibility FieldVisibility { get; set; }

    ///<summary>
    ///Get or Set the <see cref="FieldValueFilter"/> Option for a field.
    ///</summary>
    FieldValueFilter FieldValueFilter { get; set; }
  }
}
