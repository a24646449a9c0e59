using Xunit;

namespace Tests.Layouts
{
  // Text of a text element is checked before it is applied: a formatting tag closed out of order
  // closes the tags opened inside it, tags left open are closed at the end, and the text between
  // tags is XML-encoded.
  public class TagValidatorTests
  {
    [Fact]
    public void MisnestedAndOpenTagsAreClosedAndTextEncoded()
    {
      Assert.Equal("<BOL><ITA>a &amp; b</ITA></BOL><UND>c</UND>", ArcGISTagValidator.Validate("<BOL><ITA>a & b</BOL><UND>c"));
    }

    [Fact]
    public void StrayClosingTagIsDroppedAndOpenTagsStillClosed()
    {
      Assert.Equal("<BOL><ITA>ab</ITA></BOL>", ArcGISTagValidator.Validate("<BOL><ITA>a</UND>b"));
    }
  }
}
