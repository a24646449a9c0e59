namespace QuaneniaSoftware.Windows.Controls.Rendering {
  using System.Windows;
  using System.Windows.Media.TextFormatting;

  /// <summary>
  /// Represents a spacer that occupies a specific space within a flow of text.
  /// </summary>
  internal class TextSpacer : ITextSpacer {

    /// <summary>
    /// Initializes a new instance of the <see cref="TextSpacer"/> class.
    /// </summary>
    /// <param name="characterIndex">The absolute character index within the text document where the spacer begins.</param>
    /// <param name="key">An object that represents a key for the text spacer so it can be uniquely identified.</param>
    /// <param name="size">The size of the spacer.</param>
    /// <param name="baseline">The position in the text spacer where text is aligned; relative to the bottom.</param>
    public TextSpacer(int characterIndex, object key, Size size, double baseline) {
      // Every value is stored as given; none is checked, and the key may be null. The private
      // setters keep a spacer unchanged once it is built.
      this.CharacterIndex = characterIndex;
      this.Key = key;
      this.Size = size;
      // The baseline is measured up from the bottom edge. For example, a height of 20 and a
      // baseline of 4 align text 4 units above the bottom.
      this.Baseline = baseline;
    }

    /// <summary>
    /// Gets the position in the text spacer where text is aligned; relative to the bottom.
    /// </summary>
    public double Baseline { get; private set; }

    /// <summary>
    /// Gets the character index at which this spacer begins.
    /// </summary>
    public int CharacterIndex { get; private set; }

    /// <summary>
    /// Gets an object that represents a key for the text spacer so it can be uniquely identified.
    /// </summary>
    public object Key { get; private set; }

    /// <summary>
    /// Gets the size of the spacer.
    /// </summary>
    public Size Size { get; private set; }

  }

}
