using QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions;
using Xunit;

namespace Tests.QuaneniaSoftwareWindowsControlsE
{
  public class MaskRegexTests
  {
    // Compiled as a masked text box compiles its mask.
    private static MaskRegexCode Compile(string mask, CaseSensitivity caseSensitivity = CaseSensitivity.Sensitive) =>
      MaskPattern.Compile(mask, caseSensitivity, '_');

    // What a masked text box keeps of a typed text: the text in the mask's form, or null when refused.
    private static string Take(string mask, string text, CaseSensitivity caseSensitivity = CaseSensitivity.Sensitive) =>
      MaskPattern.Coerce(Compile(mask, caseSensitivity), text);

    // A phone mask takes a whole number and the start of one, and refuses a letter.
    [Fact]
    public void PhoneMask_TakesWholeAndStartedNumbersAndRefusesLetters()
    {
      var code = Compile(@"\d{3}-\d{4}");
      var whole = code.Match("555-1234", false);
      Assert.True(whole.IsMatch);
      Assert.False(whole.IsPartialMatch);

      var started = code.Match("555-", false);
      Assert.True(started.IsMatch);
      Assert.True(started.IsPartialMatch);

      Assert.Equal("555-1234", Take(@"\d{3}-\d{4}", "555-1234"));
      Assert.Equal("555-", Take(@"\d{3}-\d{4}", "555-"));
      Assert.Null(Take(@"\d{3}-\d{4}", "55a"));
      Assert.Null(Take(@"\d{3}-\d{4}", "555-12345"));
      Assert.Equal(string.Empty, Take(@"\d{3}-\d{4}", string.Empty));
    }

    [Fact]
    public void Prompts_ShowTheLiteralsAndThePlacesStillToType()
    {
      var result = Compile(@"\d{3}-\d{4}").Match("55", true);
      Assert.Equal("55", result.MatchedText);
      Assert.Equal("_-____", result.PromptText);
    }

    [Fact]
    public void Alternation_TakesEitherWordAndOnlyThose()
    {
      var code = Compile("(yes|no)");
      Assert.False(code.Match("no", false).IsPartialMatch);
      Assert.True(code.Match("ye", false).IsPartialMatch);
      Assert.Null(Take("(yes|no)", "maybe"));
    }

    [Fact]
    public void CharacterClasses_MatchRangesNegationAndCorrectCase()
    {
      Assert.Equal("abcab", Take("[a-c]+", "abcab"));
      Assert.Null(Take("[a-c]+", "abd"));
      Assert.Null(Take("[^0-9]", "5"));
      Assert.Equal("x", Take("[^0-9]", "x"));

      // Insensitive classes take either case; auto-correct ones also turn the text to the pattern's case.
      Assert.Equal("aB", Take("[a-z][A-Z]", "aB", CaseSensitivity.Insensitive));
      Assert.Equal("AB", Take("[A-Z]{2}", "ab", CaseSensitivity.AutoCorrect));
      Assert.Null(Take("[A-Z]{2}", "ab"));

      // A Unicode category, alone or in a class, reads its one name.
      Assert.Equal("Q", Take(@"\p{Lu}", "Q"));
      Assert.Null(Take(@"\p{Lu}", "q"));
      Assert.Equal("q", Take(@"[\P{Lu}]", "q"));
    }

    [Fact]
    public void Quantifiers_KeepTheirBounds()
    {
      Assert.True(Compile(@"\d{2,3}").Match("1", false).IsPartialMatch);
      Assert.False(Compile(@"\d{2,3}").Match("12", false).IsPartialMatch);
      Assert.Null(Take(@"\d{2,3}", "1234"));
      Assert.False(Compile("ab?c").Match("ac", false).IsPartialMatch);
      Assert.Equal("abc", Take("ab?c", "abc"));
    }

    [Fact]
    public void CharClass_LookupStringFollowsTheClassAndItsNegation()
    {
      var charClass = new CharClass();
      charClass.Add('a', 'f');
      charClass.Add('c', 'k');
      charClass.Add('0');
      // The compiled mask holds the flag, then the merged intervals in order.
      Assert.Equal("\u0000" + "00ak", charClass.ToLookupString(false));
      Assert.True(CharClass.IsLookupStringMatch(charClass.ToLookupString(false), 'k'));
      Assert.False(CharClass.IsLookupStringMatch(charClass.ToLookupString(false), 'l'));
      Assert.True(CharClass.IsLookupStringMatch(charClass.ToLookupString(true), 'l'));

      var upper = new CharClass();
      upper.AddCategory("Lu", false);
      Assert.True(upper.Contains('Q'));
      Assert.False(upper.Contains('q'));
    }

    [Fact]
    public void Parser_RefusesBrokenPatterns()
    {
      Assert.Throws<InvalidRegexPatternException>(() => Compile("[abc"));
      Assert.Throws<InvalidRegexPatternException>(() => Compile("|a"));
      Assert.Throws<InvalidRegexPatternException>(() => Compile(@"\p{Xx}"));
    }

    [Fact]
    public void Wildcards_BecomePatterns()
    {
      Assert.Equal("a.*[^x-z]", RegexHelper.WildcardToRegexPattern("a*[!xzy]"));
    }
  }
}
