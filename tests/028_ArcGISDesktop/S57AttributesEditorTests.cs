using ArcGIS.Desktop.Internal.Maritime;
using Xunit;
using Settings = ArcGIS.Desktop.Internal.Maritime.Properties.Settings;

namespace Tests.Maritime
{
  public class S57AttributesEditorTests
  {
    // The editor saves its groups' expansion as "name@bool" joined by '!'; a group whose name holds a '!'
    // leaves an entry without '@' in the setting. The next editor skips that entry and is still made.
    [Fact]
    public void SavedEntryWithoutSeparator_IsSkipped()
    {
      string saved = Settings.Default.AttributeGroupsExpandedState;
      try
      {
        Settings.Default.AttributeGroupsExpandedState = "Lights!Buoys@False";

        var editor = new S57AttributesEditor();

        Assert.NotNull(editor);
      }
      finally
      {
        Settings.Default.AttributeGroupsExpandedState = saved;
      }
    }
  }
}
