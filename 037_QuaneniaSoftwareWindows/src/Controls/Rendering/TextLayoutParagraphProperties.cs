namespace QuaneniaSoftware.Windows.Controls.Rendering {

  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows;
  using System.Windows.Media.TextFormatting;

  /// <summary>
  /// Represents a collection of properties for a paragraph.
  /// </summary>
  internal class TextLayoutParagraphProperties : TextParagraphProperties {
    // Member variables
    private double defaultIncrementalTab;
    private TextRunProperties defaultTextRunProperties;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextLayoutParagraphProperties"/> class.
    /// </summary>
    /// <param name="defaultTextRunProperties">
    /// The default <see cref="TextLayoutRunProperties"/> instance to use.
    /// </param>
    /// <param name="spaceWidth">
    /// The space width which is used for calculating the default incremental tab width.
    /// </param>
    /// <param name="tabSize">
    /// The number of spaces for a tab.
    /// </param>
    public TextLayoutParagraphProperties(TextLayoutRunProperties defaultTextRunProperties, double spaceWidth, double tabSize) {
      // Text runs resolve their unspecified properties from this default, so a null default is
      // rejected up front.
      if (defaultTextRunProperties == null)
        throw new ArgumentNullException(nameof(defaultTextRunProperties));
      this.defaultTextRunProperties = defaultTextRunProperties;
      // The tab width is measured in space widths. For example, a space width of 7.5 and a tab
      // size of 4 give tab stops every 30 units. Zero or negative inputs are not checked and pass
      // straight through.
      this.defaultIncrementalTab = spaceWidth * tabSize;
    }

    /// <summary>
    /// Calculates the default incremental tab width for this paragraph.
    /// </summary>
    public sealed override double DefaultIncrementalTab {
      get {
        return this.defaultIncrementalTab;
      }
    }

    /// <summary>
    /// Returns properties other settings from which a text run can resolve unspecified properties.
    /// </summary>
    public sealed override TextRunProperties DefaultTextRunProperties {
      get {
        return this.defaultTextRunProperties;
      }
    }

    /// <summary>
    /// Returns the value indicating whether first-line paragraph formatting applies.
    /// </summary>
    public sealed override bool FirstLineInParagraph {
      get {
        // Returning false means no line is treated as the first line of its paragraph.
        return false;
      }
    }

    /// <summary>
    /// Returns the flow direction of the paragraph.
    /// </summary>
    public sealed override FlowDirection FlowDirection {
      get {
        // Layout here is fixed to left-to-right, left-aligned text with no indent; the sealed
        // overrides stop subclasses from changing that.
        return FlowDirection.LeftToRight;
      }
    }

    /// <summary>
    /// Returns the indentation of paragraph.
    /// </summary>
    public sealed override double Indent {
      get {
        return 0;
      }
    }

    /// <summary>
    /// Returns the length of a line in a paragraph.
    /// </summary>
    public sealed override double LineHeight {
      get {
        return 0;
      }
    }

    /// <summary>
    /// Returns the alignment of text in a paragraph.
    /// </summary>
    public sealed override TextAlignment TextAlignment {
      get {
        return TextAlignment.Left;
      }
    }

    /// <summary>
    /// Returns marker settings for the text.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public sealed override TextMarkerProperties TextMarkerProperties {
      get {
        // Null means lines are drawn without a bullet or numbering marker.
        return null;
      }
    }

    /// <summary>
    /// Returns the text wrapping setting.
    /// </summary>
    public sealed override TextWrapping TextWrapping {
      get {
        // Lines wrap at the width given to the formatter, rather than running past it.
        return TextWrapping.Wrap;
      }
    }

  }

}
