/*
 * Paged preview table: row count, fields, a page by start and size, and sorting on one field.
 */
using System.Collections.Generic;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.BusinessAnalyst.BusinessListings.Models
{
  internal interface IPreviewTableModel
  {
    int GetRowCount();
    IReadOnlyList<PreviewTableField> GetFieldsQT();
    List<PreviewTableRow> GetPageQT(int pageStart, int pageSize);
    void SortQT(string fieldName, SortOrder sortOrder);
  }
}
