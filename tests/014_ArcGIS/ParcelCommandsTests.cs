using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopEditing
{
  // The parcel fabric's commands as the ribbon finds them: by their configuration's ids.
  [Collection("Framework model")]
  public class ParcelCommandsTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // The configuration declares the build command beside the validate commands, by the class that the build holds.
    [Fact]
    public void ConfigurationDeclaresTheParcelBuildCommand()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "014_ArcGIS", "src", "ADEditing.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Editing.dll"));

      var record = Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, "esri_editing_ParcelBuildCommand");
      Assert.Equal("ArcGIS.Desktop.Editing.ParcelBuildCommand", record?.ClassName);
      Assert.NotNull(Type.GetType(record.ClassName + ", ArcGIS.Desktop.Editing"));
    }
  }
}
