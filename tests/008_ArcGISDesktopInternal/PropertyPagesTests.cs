/*
 * Tests how boolean group flags expand into per-item view models, collapse back, and turn into
 * one-based positions of the true flags, and how a name-value row marks itself edited.
 */
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using Xunit;

namespace Tests.Catalog
{
  public class PropertyPagesTests
  {
    [Fact]
    public void GroupFlagsRoundTripToOneBasedPositions()
    {
      var flags = new[] { true, false, true, true };
      var viewModels = ViewModelOfBoolValue.ExpandValues(flags);

      Assert.Equal(flags, ViewModelOfStructValueBase<bool>.CollapseValues(viewModels));
      // True flags sit at indices 0, 2 and 3, so their one-based positions are 1, 3 and 4.
      Assert.Equal(new[] { 1, 3, 4 }, ViewModelOfBoolValue.ViewModelsToPosArray(viewModels));

      viewModels[1].Value = true;
      viewModels[3].Value = false;
      // Indices 0, 1 and 2 are now true, giving positions 1, 2 and 3.
      Assert.Equal(new[] { 1, 2, 3 }, ViewModelOfBoolValue.ViewModelsToPosArray(viewModels));
    }

    [Fact]
    public void NoFlagsGiveNoPositions()
    {
      Assert.Empty(ViewModelOfBoolValue.ExpandValues(null));
      Assert.Empty(ViewModelOfBoolValue.ViewModelsToPosArray(null));
      Assert.Empty(ViewModelOfBoolValue.ViewModelsToPosArray(ViewModelOfBoolValue.ExpandValues(new[] { false, false })));
    }

    [Fact]
    public void RowIsEditedOnlyWhenItsValueChanges()
    {
      var row = new NameValuePairViewModel("Owner", "gis");
      string changed = null;
      bool editedWhenNotified = false;
      row.PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == nameof(NameValuePairViewModel.PropertyValue))
        {
          changed = e.PropertyName;
          // Recorded inside the handler to show that HasEdits is already set when the value change
          // is announced.
          editedWhenNotified = row.HasEdits;
        }
      };

      // This is the same value the row was built with, so the test expects no edit and no event.
      row.PropertyValue = "gis";
      Assert.False(row.HasEdits);
      Assert.Null(changed);

      row.PropertyValue = "dba";
      Assert.True(row.HasEdits);
      Assert.True(editedWhenNotified);
      Assert.Equal("dba", row.PropertyValue);
    }
  }
}
