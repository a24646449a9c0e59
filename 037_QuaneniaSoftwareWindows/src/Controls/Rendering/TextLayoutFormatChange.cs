namespace QuaneniaSoftware.Windows.Controls.Rendering {
  using System.Globalization;

  /// <summary>
  /// Represents a change in formatting for the text layout.
  /// </summary>
  internal struct TextLayoutFormatChange {

    // Member variables
    private int characterIndex;
    /// <summary>
    /// Only the constructor assigns these fields, so every copy of this struct keeps the index and
    /// format it was built with.
    /// </summary>
    private TextLayoutFormat format;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextLayoutFormatChange"/> structure. 
    /// </summary>
    public TextLayoutFormatChange(int characterIndex, TextLayoutFormat format) {
      // The index is stored as given, with no range check, so a negative index is also accepted.
      this.characterIndex = characterIndex;
      this.format = format;
    }

    /// <summary>
    /// Returns the character index.
    /// </summary>
    public int CharacterIndex {
      get {
        return this.characterIndex;
      }
    }

    /// <summary>
    /// Returns the text format.
    /// </summary>
    public TextLayoutFormat Format {
      get {
        return this.format;
      }
    }

    /// <summary>
    /// Returns the string representation of the instance.
    /// </summary>
    /// <returns>
    /// A <see cref="string"/> representing the object instance.
    /// </returns>
    public override string ToString() {
      // Invariant culture keeps the index digits the same whatever the current culture is.
      return string.Format(CultureInfo.InvariantCulture, "[{0}: {1}]", this.characterIndex, this.format);
    }

  }

}
