using System;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using quaraRel;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  // A provenance value of a provenance row, joined to its row as the provenance page joins them.
  public class ProvenancePropertyTests
  {
    private static ProvenanceProperty Value(InstanceProvenance row, esriFieldType type) =>
      new ProvenanceProperty { Name = "Comment", Type = type, IsNullAllowed = true, Parent = row, BulkUpdateHelper = row };

    // Job: on an empty date and time with offset value, the user picks a positive offset before a date.
    [Fact]
    public void APositiveOffsetOnAnEmptyTimestampOffsetValueIsKept()
    {
      var value = Value(new InstanceProvenance(), esriFieldType.esriFieldTypeTimestampOffset);

      value.Offset = TimeSpan.FromHours(5);

      Assert.Equal(TimeSpan.FromHours(5), value.Offset);
    }

    // Job: the page writes values silently; the row's bulk update setting is left as it was each time.
    [Fact]
    public void ASilentUpdateLeavesTheRowsBulkUpdateSettingAsItWas()
    {
      var row = new InstanceProvenance { CanBulkUpdate = true };
      var value = Value(row, esriFieldType.esriFieldTypeString);

      value.SilentUpdateValue("first");
      Assert.True(row.CanBulkUpdate);
      row.CanBulkUpdate = false;
      value.SilentUpdateValue("second");

      Assert.False(row.CanBulkUpdate);
      Assert.Equal("second", value.Value);
    }
  }
}
