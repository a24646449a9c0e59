/*
 * Checks that quick-access-toolbar settings written with rewrite on are read back by a new
 * configuration object, and that a write with rewrite off changes only the values held by the
 * object it is called on. The settings file is named after the test assembly and subclass and is
 * deleted before and after the run, so each run starts with no file.
 */
using System.IO;
using ArcGIS.Desktop.Framework;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class ConfigurationSettingsTests
  {
    /// <summary>
    /// An empty subclass whose type name gives the settings file its name.
    /// </summary>
    private sealed class KeptSettingsConfiguration : ConfigurationManager { }

    [Fact]
    public void KeptQuickAccessToolbarIsReadBackAndASessionOnlyChangeLeavesTheFile()
    {
      var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
        typeof(KeptSettingsConfiguration).Assembly.GetName().Name, nameof(KeptSettingsConfiguration) + ".Settings.xml");
      if (File.Exists(path))
        File.Delete(path);
      try
      {
        // No settings file yet: reading fails, which the application's start tolerates.
        Assert.ThrowsAny<IOException>(() => new KeptSettingsConfiguration().ReadSettings());

        new KeptSettingsConfiguration().WriteXML("cmd_a;cmd_b", 1, true);
        var session = new KeptSettingsConfiguration();
        session.ReadSettings();
        Assert.Equal("cmd_a;cmd_b", session.QatCommandIDs);
        Assert.Equal(1, session.QatPosition);

        // doRewrite false changes only this object's values, so the next object reading the file
        // still gets cmd_a;cmd_b at position 1.
        session.WriteXML("cmd_save", 0, doRewrite: false);
        Assert.Equal("cmd_save", session.QatCommandIDs);
        Assert.Equal(0, session.QatPosition);
        var next = new KeptSettingsConfiguration();
        next.ReadSettings();
        Assert.Equal("cmd_a;cmd_b", next.QatCommandIDs);
        Assert.Equal(1, next.QatPosition);
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
