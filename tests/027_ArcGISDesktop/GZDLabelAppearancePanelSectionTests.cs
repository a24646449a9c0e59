/*
 * Feeds grid lines to a section one at a time, then calls FinalizeSectionValues. Only after that
 * call are the merged values read and their change notices raised, so the tests keep this order.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using Xunit;

namespace Tests.Layouts
{
  // The GZD label appearance section gathers the selected GZD label lines' values and publishes the
  // merged result to the panel's fields.
  public class GZDLabelAppearancePanelSectionTests
  {
    /// <summary>
    /// Each line gets a symbol (or null) and a visible vertical top label position with the given X
    /// offset, the two values the tests compare.
    /// </summary>
    private static CIMGZDLabelGridLine Line(CIMSymbolReference symbol, double topOffsetX) => new CIMGZDLabelGridLine
    {
      Symbol = symbol,
      VerticalTopPosition = new CIMGridZoneLabelPosition { Visible = true, OffsetX = topOffsetX }
    };

    [Fact]
    public void ALaterLineWithoutASymbolMergesAsAMixedSymbol()
    {
      var section = new GZDLabelAppearancePanelSection(null) { Visible = true };

      // Both lines share offset 2 but differ in symbol, one set and one null. The offset agrees
      // and stays 2, while the symbols differ, so LabelSymbol comes out null as the mixed value.
      section.SetComponentValuesAsync(Line(new CIMSymbolReference(), 2), null, GridElementType.Grid);
      section.SetComponentValuesAsync(Line(null, 2), null, GridElementType.Grid);
      section.FinalizeSectionValues();

      Assert.Null(section.LabelSymbol);
      Assert.Equal(2, section.VerticalTopXOffset);
    }

    [Fact]
    public void PublishingTheGatheredValuesNotifiesTheFields()
    {
      var section = new GZDLabelAppearancePanelSection(null) { Visible = true };
      var changed = new List<string>();
      // Records every property name raised; a null or empty name means all properties changed,
      // which the assertion accepts too.
      section.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

      section.SetComponentValuesAsync(Line(null, 5), null, GridElementType.Grid);
      section.FinalizeSectionValues();

      Assert.Equal(5, section.VerticalTopXOffset);
      Assert.Contains(changed, name => string.IsNullOrEmpty(name) || name == nameof(section.VerticalTopXOffset));
    }
  }
}
