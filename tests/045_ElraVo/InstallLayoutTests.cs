using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Core.Extensions;
using Newtonsoft.Json;
using Xunit;

namespace Tests.ElraVo
{
  public class InstallLayoutTests
  {
    // The launcher's part folder, from this file's place in the repository (tests/045_ElraVo).
    private static string PartFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "045_ElraVo"));

    // The start reads InstallDependencies.json as ProApp.LoadJsonExtensions does and opens every
    // folder it names (a missing one ends the start); the launcher's build lays out those folders.
    [Fact]
    public void InstallDependencies_NameTheFoldersAndAssembliesThatTheBuildLaysOut()
    {
      var extensions = JsonConvert.DeserializeObject<ProExtensions>(File.ReadAllText(Path.Combine(PartFolder(), "InstallDependencies.json")));
      var listed = extensions.Installation.Folders
        .SelectMany(f => f.Assemblies.Select(a => f.Path + "|" + a.Name)).OrderBy(s => s).ToList();

      var project = XDocument.Load(Path.Combine(PartFolder(), "ElraVo.csproj"));
      var laidOut = project.Descendants("ExtensionPart")
        .Select(p => @"Extensions\" + (string)p.Attribute("Folder") + "|" + (string)p.Attribute("AssemblyName")).OrderBy(s => s).ToList();

      Assert.Equal(@"Extensions\Core", extensions.Installation.Folders[0].Path);
      Assert.Equal("ArcGIS.Desktop.Core", extensions.Installation.Folders[0].Assemblies.Single().Name);
      Assert.Equal(laidOut, listed);
    }
  }
}
