using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Maritime;
using ArcGIS.Desktop.Internal.Maritime.Controls;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Maritime
{
  // The relationship manager's tree: structures, their equipment and collections per workspace, as its FREL pass,
  // its matching of selected equipment and its adding to a collection read them.
  [Collection("Framework model")]
  public class RelationshipManagerTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // The configuration declares the module under the id its code finds it by, and the dock panes its command
    // handlers open.
    [Fact]
    public void ConfigurationDeclaresTheModuleAndTheDockPanesItOpens()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "028_ArcGISDesktop", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Maritime.dll"));

      Assert.Equal(typeof(MaritimeModule).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeModule, "esri_maritime_maritimeModule")?.ClassName);
      Assert.Equal(typeof(RelationshipManagerVM).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_relationshipManagerDockPane")?.ClassName);
      Assert.Equal(typeof(S58ErrorManagerVM).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_s58ErrorManagerDockPane")?.ClassName);
      Assert.Equal(typeof(S57ProductManagerVM).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_s57ProductManagerDockPane")?.ClassName);
      Assert.Equal(typeof(MCSDisplayPropertiesVM).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_mcsDisplayProperties")?.ClassName);
      Assert.Equal(typeof(AssociationManagerVM).FullName, Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_associationManagerDockPane")?.ClassName);
    }

    // Job: a selected equipment feature is matched to the structures that list a feature of its layer, in its own
    // workspace; a structure's candidates are found by OID.
    [Fact]
    public void SelectedEquipmentIsMatchedToTheStructuresThatListItsLayer()
    {
      var gdb = new S57GdbRelationships("GDB=a", @"C:\charts\a.gdb", "NAUTICAL", @"C:\charts\a.gdb");
      var first = new S57Master("Light", "LIGHTS", "Lights", "", -1) { GUID = Guid.NewGuid(), ParentS57GdbRelationships = gdb };
      var second = new S57Master("Light", "LIGHTS", "Lights", "", -1) { GUID = Guid.NewGuid(), ParentS57GdbRelationships = gdb };
      gdb.Masters.Add(first);
      gdb.AddMaster(second);
      var candidate = new S57RelationshipChild { OID = 5, ParentS57GdbRelationships = gdb };
      var equipment = new S57RelationshipChild { OID = 7, ParentS57GdbRelationships = gdb };
      first.AddCandidateSlave(candidate);
      second.AddSlave(equipment);

      Assert.Same(candidate, first.MapCandidateSlaves[5]);
      var paths = candidate.AllRelationshipFullPaths.ToList();
      Assert.Equal(2, paths.Count);
      Assert.Contains(paths, path => path.Item1 == "GDB=a" && path.Item2 == first.GUID && path.Item3 == 5);
      Assert.Contains(paths, path => path.Item2 == second.GUID && path.Item3 == 7);
      Assert.True(gdb.Masters.TryGetValue(second.GUID, out S57Master found) && found == second);
      Assert.Empty(new S57RelationshipChild { OID = 5 }.AllRelationshipFullPaths);
    }

    // Job: the FREL pass merges structures of one relationship type: the second's equipment joins the first, once.
    [Fact]
    public void StructuresOfOneTypeAreMergedByName()
    {
      var gdb = new S57GdbRelationships("GDB=a", "", "", "");
      var kept = new S57Master("Buoy", "BOYLAT", "Buoys", "", -1) { ParentS57GdbRelationships = gdb };
      gdb.Masters.Add(kept);
      var shared = new S57RelationshipChild { OID = 1 };
      kept.AddSlave(shared);
      var again = new S57Master("Buoy", "BOYLAT", "Buoys", "", -1) { ParentS57GdbRelationships = gdb };
      again.AddSlave(shared);
      again.AddSlave(new S57RelationshipChild { OID = 2 });

      Assert.True(gdb.Masters.TryGetValue(again.Name, out S57Master entry));
      entry.AddSlaves(again.Slaves.ToHashSet());
      Assert.Same(kept, entry);
      Assert.Equal(2, kept.Slaves.ToList().Count);
      Assert.Single(gdb.Masters);
    }

    // Job: adding members to an existing collection makes its row in each workspace that does not hold one yet.
    [Fact]
    public void ACollectionHasARowInItsOwnWorkspaceAndInThoseItWasAddedTo()
    {
      var own = new S57GdbRelationships("GDB=a", "", "", "");
      var collection = new S57Collection { S57CollectionType = S57Collection.CollectionType.eAssociation, ParentS57GdbRelationships = own };
      Assert.True(collection.IsAssociation());
      Assert.True(collection.ContainsConnectionString("GDB=a"));
      Assert.False(collection.ContainsConnectionString("GDB=b"));
      collection.AddRowToDictionary(-1, "GDB=b");
      Assert.True(collection.ContainsConnectionString("GDB=b"));
    }

    // Layers and relationship types are matched to one workspace by path, whatever the case and the slashes.
    [Fact]
    public void ConnectionPathsMatchWhateverTheCaseAndSlashes()
    {
      Assert.True(MaritimeUtilities.HasSameConnectionPath(@"C:\Charts\nis.gdb\", "c:/charts/NIS.gdb"));
      Assert.False(MaritimeUtilities.HasSameConnectionPath(@"C:\charts\nis.gdb", @"C:\charts\other.gdb"));
      Assert.False(MaritimeUtilities.HasSameConnectionPath("", ""));
    }
  }
}
