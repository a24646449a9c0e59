/*
 * Checks that cloning a column row copies its values but not its PropertyChanged subscribers.
 */
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class ConfigureColumnsRowTests
  {
    [Fact]
    public void ACopyTakenBeforeTheDialogKeepsTheValuesAndNotTheSubscribers()
    {
      var row = new CustomColumnDataHolder { Name = "source", Type = quaraRel.esriFieldType.esriFieldTypeString, IsVisible = true, IsAlwaysVisible = true, DefaultValue = 3 };
      int changes = 0;
      row.PropertyChanged += (s, e) => changes++;

      // Changing the copy raises nothing on the original's handler and leaves the original
      // visible.
      var copy = (CustomColumnDataHolder)row.Clone();
      copy.IsVisible = false;

      Assert.Equal(0, changes);
      Assert.True(row.IsVisible);
      // Name, type, always-visible flag and default value all carry over.
      Assert.Equal(("source", quaraRel.esriFieldType.esriFieldTypeString, true, (object)3), (copy.Name, copy.Type.Value, copy.IsAlwaysVisible, copy.DefaultValue));
    }
  }
}
