using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using Xunit;

namespace Tests.Layouts
{
  // A feature guide field item's grid reference flag: clearing it on a field of another kind leaves
  // that kind as it is (SetValues clears it when copying from a field that is not a grid reference).
  public class FeatureGuideFieldItemTests
  {
    [Fact]
    public void ClearingTheGridReferenceFlagKeepsTheFieldsKind()
    {
      var item = new FeatureGuideFieldItem("STREET", "Street", null, eFeatureGuideFieldType.NameField);

      item.IsGridReference = false;

      Assert.Equal(eFeatureGuideFieldType.NameField, item.FieldType);
      Assert.False(item.IsGridReference);
    }
  }
}
