/*
 * Checks how field descriptions are compared by value and how table sort orders map to column sort
 * properties. The Field helper makes descriptions that differ only in visibility and rounding, so
 * each assertion isolates one property.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  public class TableCIMExtensionsTests
  {
    /// <summary>
    /// A description whose only variable parts are Visible and the number format's RoundingValue.
    /// </summary>
    private static CIMFieldDescription Field(bool visible, int roundingValue) => new CIMFieldDescription
    {
      FieldName = "AREA",
      Alias = "Area",
      Visible = visible,
      NumberFormat = new CIMNumericFormat { RoundingValue = roundingValue }
    };

    // Job: the table pane tells whether a field's description changed, visibility aside when asked.
    [Fact]
    public void FieldDescriptionsCompareByValueWithTheirNumberFormat()
    {
      Assert.True(Field(true, 2).ValuesEqual(Field(true, 2)));
      Assert.False(Field(true, 2).ValuesEqual(Field(true, 3)));
      Assert.False(Field(true, 2).ValuesEqual(Field(false, 2)));
      // With checkVisibility false, a difference in Visible alone still compares equal.
      Assert.True(Field(true, 2).ValuesEqual(Field(false, 2), checkVisibility: false));
      // SafeValuesEqual treats two nulls as equal, and a null against a description as unequal.
      Assert.True(TableCIMExtensions.SafeValuesEqual((CIMFieldDescription)null, null));
      Assert.False(TableCIMExtensions.SafeValuesEqual(null, Field(true, 2)));

      // A format of another type never matches, even a subclass of the same base.
      var percent = Field(true, 2);
      percent.NumberFormat = new CIMPercentageFormat { RoundingValue = 2 };
      Assert.False(Field(true, 2).ValuesEqual(percent));
    }

    [Fact]
    public void SortOrdersMapToTheColumnSortProperty()
    {
      // Each FieldSortInfo maps to the FieldSortProperty of the same name, and only the Case
      // variants count as case sensitive.
      Assert.Equal(FieldSortProperty.eDesc, FieldSortInfo.Desc.ToFieldSortProperty());
      Assert.Equal(FieldSortProperty.eAscCase, FieldSortInfo.AscCase.ToFieldSortProperty());
      Assert.Equal(FieldSortProperty.eDescCase, FieldSortInfo.DescCase.ToFieldSortProperty());
      Assert.Equal(FieldSortProperty.eAsc, FieldSortInfo.Asc.ToFieldSortProperty());
      Assert.True(FieldSortInfo.DescCase.IsCaseSensitive());
      Assert.False(FieldSortInfo.Desc.IsCaseSensitive());
    }
  }
}
