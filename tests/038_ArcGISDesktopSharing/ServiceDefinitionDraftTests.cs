using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Desktop.Sharing;
using GISClient;
using Xunit;

namespace Tests.ArcGISDesktopSharing
{
  // A sharing draft (.sddraft) as the part writes it (the GISClient serializer, as FacadeManifest.SaveManifest
  // does) and reads it back (an XmlSerializer of SVCManifest, as SharingAccess.UpdateManifest does).
  public class ServiceDefinitionDraftTests
  {
    private static SVCManifest WriteAndRead(SVCManifest manifest)
    {
      string xml = new GISClientSerializer().SerializeObject(manifest);
      using var reader = new XmlTextReader(new StringReader(xml)) { XmlResolver = null };
      return (SVCManifest)new XmlSerializer(typeof(SVCManifest)).Deserialize(reader);
    }

    [Fact]
    public void Draft_KeepsItsSettingsWithTheirTypes()
    {
      var manifest = new SVCManifest
      {
        Name = "Roads",
        ServerType = esriSVCServerType.esriSVCServerType_FullServer,
        ItemInfo = new ItemInfo { Title = "Roads", Tags = new[] { "roads", "network" }, MinScale = 50000 },
        Configurations = new[]
        {
          new SVCConfiguration
          {
            Name = "Roads", TypeName = "MapServer",
            Definition = new SVCServiceDefinition
            {
              Info = new PropertySet { PropertyArray = new[] { new PropertySetProperty { Key = "webCapabilities", Value = "Query,Map" } } },
              Extensions = new[] { new SVCExtension { TypeName = "FeatureServer", Enabled = true } },
            },
          },
        },
        StagingSettings = new PropertySet
        {
          PropertyArray = new[]
          {
            new PropertySetProperty { Key = "PackageIsPublic", Value = true },
            new PropertySetProperty { Key = "PackageCategories", Value = new[] { "/Categories/Transport" } },
          },
        },
      };

      SVCManifest read = WriteAndRead(manifest);

      Assert.Equal("Roads", read.Name);
      Assert.Equal(esriSVCServerType.esriSVCServerType_FullServer, read.ServerType);
      Assert.Equal(new[] { "roads", "network" }, read.ItemInfo.Tags);
      Assert.Equal(50000, read.ItemInfo.MinScale);
      Assert.Equal("MapServer", read.Configurations[0].TypeName);
      Assert.Equal("Query,Map", read.Configurations[0].Definition.Info.PropertyArray[0].Value);
      Assert.True(read.Configurations[0].Definition.Extensions[0].Enabled);
      // The staging values come back typed, so the sharing options read them as flags and category lists.
      Assert.Equal(true, read.StagingSettings.PropertyArray[0].Value);
      Assert.Equal(new[] { "/Categories/Transport" }, read.StagingSettings.PropertyArray[1].Value);
    }

    [Fact]
    public void Draft_TaggedItemInfoAsSaveManifestWritesIt_ReadsBack()
    {
      var manifest = new SVCManifest { Name = "Parcels", ItemInfo = new ItemInfo { Title = "Parcels" } };
      // SaveManifest tags the item info with its schema type before the draft goes to disk.
      string xml = new GISClientSerializer().SerializeObject(manifest).Replace("<ItemInfo>", "<ItemInfo xsi:type='typens:ItemInfo'>");
      using var reader = new XmlTextReader(new StringReader(xml)) { XmlResolver = null };

      var read = (SVCManifest)new XmlSerializer(typeof(SVCManifest)).Deserialize(reader);

      Assert.Equal("Parcels", read.ItemInfo.Title);
    }

    [Fact]
    public void Draft_TellsAnOverwriteKeepsTheCacheOnlyWhenItDoes()
    {
      var serializer = new GISClientSerializer();
      string kept = serializer.SerializeObject(new SVCManifest { Name = "Roads", KeepExistingMapCache = true });
      string notKept = serializer.SerializeObject(new SVCManifest { Name = "Roads" });

      Assert.True(WriteAndRead(new SVCManifest { Name = "Roads", KeepExistingMapCache = true }).KeepExistingMapCache);
      Assert.Contains("KeepExistingMapCache", kept);
      Assert.DoesNotContain("KeepExistingMapCache", notKept);
    }

    // A draft's staging settings copied into another draft (as an overwrite takes the old settings): a later change
    // to the copy leaves the source draft as it was.
    [Fact]
    public void CopiedStagingSettings_ChangedInTheCopy_LeaveTheSourceAlone()
    {
      var source = new FacadeManifest();
      source.Initialize(new SVCManifest { StagingSettings = new PropertySet { PropertyArray = new[] { new PropertySetProperty { Key = "PackageLayerList", Value = "0;1" } } } });
      var copy = new FacadeManifest();
      copy.Initialize(new SVCManifest { StagingSettings = new PropertySet() });

      Assert.True(copy.CopyAllProperties(source, ePropertySet.ePropertySetStagingSettings));
      copy.SetProperty("PackageLayerList", ePropertySet.ePropertySetStagingSettings, "2");

      Assert.Equal("0;1", source.GetProperty("PackageLayerList", ePropertySet.ePropertySetStagingSettings));
      Assert.Equal("2", copy.GetProperty("PackageLayerList", ePropertySet.ePropertySetStagingSettings));
    }

    // A draft whose staging settings hold no entries yet (as SharingAccess.UpdateManifest meets it): a setting
    // reads as absent, and setting it adds it.
    [Fact]
    public void EmptyStagingSettings_ReadAsAbsent_AndTakeANewSetting()
    {
      var manifest = new FacadeManifest();
      manifest.Initialize(new SVCManifest { StagingSettings = new PropertySet() });

      Assert.Null(manifest.GetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings));
      Assert.True(manifest.SetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings, "3"));
      Assert.Equal("3", manifest.GetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings));
    }
  }
}
