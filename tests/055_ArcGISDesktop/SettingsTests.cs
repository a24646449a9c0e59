/*
 * Reads administrator settings from inline XML and checks lookups by path: values, lock flags,
 * string collections, and per-assembly settings converted to a requested type. It also checks
 * whether a locked administrator value overrides a user's value. Load builds a new settings object
 * on each call, so no test sees another's state.
 */
using System.Collections.Specialized;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class SettingsTests
  {
    private static AdministratorSettings Load()
    {
      var settings = new AdministratorSettings();
      settings.Initialize(XDocument.Parse(@"
<AdminSettings xmlns='urn:arcgis-desktop-admin-settings'>
  <Display>
    <RenderingMode isLocked='true'>DirectX</RenderingMode>
    <AntialiasingMode>Fast</AntialiasingMode>
  </Display>
  <Project><Folders><CollItem>C:\a</CollItem><CollItem>C:\b</CollItem></Folders></Project>
  <Assemblies>
    <Assembly name='ArcGIS.Desktop.Mapping'>
      <Setting name='MaxResults' isLocked='true'>250</Setting>
      <Setting name='ShowTips'>false</Setting>
    </Assembly>
  </Assemblies>
</AdminSettings>"));
      return settings;
    }

    [Fact]
    public void ReadSetting_FindsTheAdministratorsValueAndLock()
    {
      AdministratorSettings settings = Load();

      AdministratorSetting<string> rendering = settings.ReadSetting<string>("Display/RenderingMode");
      // GetSetting is given a path already qualified with the document's namespace through
      // AddXmlNamespace; ReadSetting takes the bare path.
      AdministratorSetting<string> antialiasing = settings.GetSetting<string>(AdministratorSettings.AddXmlNamespace("Display/AntialiasingMode"));

      Assert.Equal("DirectX", rendering.GetValue());
      Assert.True(rendering.IsLocked);
      Assert.Equal("Fast", antialiasing.GetValue());
      Assert.False(antialiasing.IsLocked);
      // Matches is expected to ignore case: "directx" matches the stored "DirectX".
      Assert.True(rendering.Matches("directx"));
      Assert.Null(settings.ReadSetting<string>("Display/StereoscopicMode"));
      // The bare path passed to GetSetting finds nothing, since the document's elements are in a
      // namespace.
      Assert.Null(settings.GetSetting<string>("Display/AntialiasingMode"));
      // Each CollItem becomes one string of the collection, in document order.
      Assert.Equal(new[] { @"C:\a", @"C:\b" }, ToArray(settings.ReadSetting<StringCollection>("Project/Folders").GetValue()));
    }

    [Fact]
    public void AssemblySettings_AreConvertedToTheSettingsTypeAndLockedOnesCannotBeUpdated()
    {
      AdministratorSettings settings = Load();

      AssemblySetting maxResults = settings.GetAdminSetting("ArcGIS.Desktop.Mapping", "MaxResults", typeof(int));

      // The stored text 250 is expected back as the int 250 because typeof(int) was requested.
      Assert.Equal(250, maxResults.Value);
      Assert.False(settings.CanUpdateSetting("ArcGIS.Desktop.Mapping", "MaxResults"));
      Assert.True(settings.CanUpdateSetting("ArcGIS.Desktop.Mapping", "ShowTips"));
      // Locks belong to an assembly and a name: the same name under an assembly with no entries
      // can be updated.
      Assert.True(settings.CanUpdateSetting("ArcGIS.Desktop.Editing", "MaxResults"));
      // A name that the assembly doesn't list gives null.
      Assert.Null(settings.GetAdminSetting("ArcGIS.Desktop.Mapping", "Other", typeof(int)));
    }

    [Fact]
    public void IsSettingEnabled_ALockedAdministratorValueWinsOverTheUsersValue()
    {
      var settingsWithBool = new AdministratorSettings();
      // This document has no namespace, so the bare paths below find its elements.
      settingsWithBool.Initialize(XDocument.Parse("<AdminSettings><Editing><Snap isLocked='true'>true</Snap><Tips>true</Tips></Editing></AdminSettings>"));

      // A locked true beats the user's false. The unlocked Tips gives way to the user's false, but
      // with no user value (null) its true is used. With neither setting nor user value the result
      // is null.
      Assert.True(AssemblySetting.IsSettingEnabled(settingsWithBool.ReadSetting<bool>("Editing/Snap"), false));
      Assert.False(AssemblySetting.IsSettingEnabled(settingsWithBool.ReadSetting<bool>("Editing/Tips"), false));
      Assert.True(AssemblySetting.IsSettingEnabled(settingsWithBool.ReadSetting<bool>("Editing/Tips"), null));
      Assert.Null(AssemblySetting.IsSettingEnabled((AdministratorSetting<bool>)null, null));
    }

    private static string[] ToArray(StringCollection collection)
    {
      // The array is sized from Count so CopyTo from index 0 fills it exactly.
      var values = new string[collection.Count];
      collection.CopyTo(values, 0);
      return values;
    }
  }
}
