using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopEditing
{
  // The editing module as the core and the extensions find it: by its configuration's id.
  [Collection("Framework model")]
  public class EditingModuleTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    private static object LoadModule()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "014_ArcGIS", "src", "ADEditing.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Editing.dll"));
      return Model.FindModule("esri_editing_EditingModule");
    }

    // Job: the select-topology command, found by its configuration's id, is disabled while editing must be enabled and is
    // not; once it is, the command is enabled again.
    [Fact]
    public async Task TheSelectTopologyCommandWaitsOnEditingBeingEnabled()
    {
      var editing = Assert.IsAssignableFrom<IInternalEditingModule>(LoadModule());
      var command = Assert.IsAssignableFrom<ArcGIS.Desktop.Framework.Contracts.Button>(Model.GetPlugInWrapper("esri_editing_SelectTopologyCommand"));
      editing.IsEditingEnabledRequired = true;
      Assert.True(await editing.SetIsEditingEnabled(false));
      command.Update(null);
      Assert.False(command.Enabled);

      Assert.True(await editing.SetIsEditingEnabled(true));
      command.Update(null);
      Assert.True(command.Enabled);
    }
  }
}
