using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Represents an element with a CIMTextGraphic object
  /// </summary>
  public class TextElement : GraphicElement
  {
    /// <summary>
    /// Internal constructor
    /// </summary>
    /// <param name="parent">Parent element container, if any</param>
    /// <param name="container">Hosting element container</param>
    internal TextElement(IElementContainer parent, IElementContainer container) : base(parent, container) { }

    #region Public properties

    /// <summary>
    /// Properties of the text graphic
    /// </summary>
    public TextProperties TextProperties
    {
      get
      {
        string text = ((this.CIMElement as CIMGraphicElement).Graphic as CIMTextGraphicBase).Text;
        string font = ((this.CIMElement as CIMGraphicElement).Graphic.Symbol.Symbol as CIMTextSymbol).FontFamilyName;
        double fontSize = ((this.CIMElement as CIMGraphicElement).Graphic.Symbol.Symbol as CIMTextSymbol).Height;
        string fontStyle = ((this.CIMElement as CIMGraphicElement).Graphic.Symbol.Symbol as CIMTextSymbol).FontStyleName;
        return new TextProperties(text, font, fontSize, fontStyle);
      }
    }

    /// <summary>
    /// Updates the text and text-related properties of the text element
    /// </summary>
    public void SetTextProperties(TextProperties textProperties)
    {
      // The thread check comes first, so no field is read or changed off the CIM thread.
      LayoutUtil.EnsureCIMThread();
      // An empty font or a size of zero or less drops the whole update silently, so the text, font
      // and style stay unchanged as well.
      if (String.IsNullOrEmpty(textProperties.Font) || textProperties.FontSize <= 0)
        return;
      ElementUtil.UpdateElement(_host, this.Name, Resources.OperationUpdateTexts, (CIMElement cimElement) =>
      {
        CIMGraphicElement gel = cimElement as CIMGraphicElement;
        // The lambda exits without changes when the element does not hold a text graphic with a
        // text symbol.
        if (gel.Graphic is not CIMTextGraphicBase textGraphic)
          return;
        if (gel.Graphic.Symbol.Symbol is not CIMTextSymbol textSym)
          return;
        textGraphic.Text = textProperties.Text;
        textSym.FontFamilyName = textProperties.Font;
        textSym.Height = textProperties.FontSize;
        textSym.FontStyleName = textProperties.FontStyle;
      });
    }

    internal CIMTextSymbol TextSymbol
    {
      get
      {
        return this.Symbol as CIMTextSymbol;
      }
    }

    internal void SetTextSymbol(CIMTextSymbol textSym)
    {
      LayoutUtil.EnsureCIMThread();
      SetSymbol(textSym);
    }

    /// <summary>
    /// Null when the graphic is not a text graphic.
    /// </summary>
    internal string Text => (this.Graphic as CIMTextGraphicBase)?.Text;

    internal void SetText(string text)
    {
      LayoutUtil.EnsureCIMThread();
      ElementUtil.UpdateElement(_host, this.Name, Resources.OperationUpdateTexts, (CIMElement cimElement) =>
      {
        if ((cimElement as CIMGraphicElement).Graphic is not CIMTextGraphicBase textGraphic)
          return;
        textGraphic.Text = text;
      });
    }

    internal void AdjustFrame()
    {
      LayoutUtil.EnsureCIMThread();
      // Nothing is done when the element already fits its frame.
      if (this.DoesFitFrame)
        return;
      // Any failure from the element service is swallowed and leaves the frame as it was.
      try
      {
        LayoutsModule.ElementService.ApplyElementGeometry(InternalProjectExtensions.GetID(Project.Current), (_host as IElementContainerInternal)?.URI, new string[] { this.Name }, "AdjustFrame", false, LayoutsModule.GetActiveMapScale());
      }
      catch (Exception){}
    }
    #endregion

    #region Paragraph Text Properties and Functions

    /// <summary>
    /// Gets the font fitting strategy being applied (paragraph text only).
    /// </summary>
    internal ParagraphFittingStrategy FittingStrategy
    {
      get
      {
        ParagraphFittingStrategy fittingStrategy = ParagraphFittingStrategy.None;
        if (this.Graphic is not CIMParagraphTextGraphic)
          return fittingStrategy;
        // Only paragraph text reads the stored option. Other text always reports None.
        string customProp = this.GetCustomProperty("paragraphFitting");
        if (String.IsNullOrEmpty(customProp))
          return fittingStrategy;
        // The stored value is treated as an index below the number of enum names. With three
        // names, "3", "-1" or "abc" all fall back to None.
        if (Int32.TryParse(customProp, out int fittingInt) && 0 <= fittingInt && fittingInt < Enum.GetNames(typeof(ParagraphFittingStrategy)).Length)
          fittingStrategy = (ParagraphFittingStrategy)fittingInt;
        return fittingStrategy;
      }
    }

    /// <summary>
    /// Sets the strategy to use to fit the paragraph text within its frame (paragraph text only).
    /// </summary>
    /// <param name="strategy"></param>
    internal void SetFittingStrategy(ParagraphFittingStrategy strategy)
    {
      LayoutUtil.EnsureCIMThread();
      // Stored as integer text, which the getter parses back.
      this.SetCustomProperty("paragraphFitting", ((int)strategy).ToString());
    }

    /// <summary>
    /// Gets the mimimum font size to use when shrinking paragraph text to fit.
    /// </summary>
    internal double MinimumFontSize
    {
      get
      {
        // The default of 4 applies to non-paragraph text and to missing, unparsable or
        // non-positive stored values. For example, "0" reads back as 4.
        double minimumFontSize = 4;
        if (this.Graphic is not CIMParagraphTextGraphic)
          return minimumFontSize;
        string customProp = this.GetCustomProperty("paragraphMinSize");
        if (String.IsNullOrEmpty(customProp))
          return minimumFontSize;
        if (Double.TryParse(customProp, out double minSizeDbl) && 0 < minSizeDbl)
          minimumFontSize = minSizeDbl;
        return minimumFontSize;
      }
    }

    /// <summary>
    /// Sets the minimum font size to use when shrinking paragraph text to fit.
    /// </summary>
    /// <param name="size"></param>
    internal void SetMinimumFontSize(double size)
    {
      LayoutUtil.EnsureCIMThread();
      // Any value is stored as given, and the getter ignores values of zero or less.
      this.SetCustomProperty("paragraphMinSize", size.ToString());
    }

    #endregion
  }

#if TEXT_PROPERTIES_STRUCT
  // Another version's read-only TextProperties struct; the class of TextProperties.cs is the one built.
  #region Text Properties
  /// <summary>
  /// Properties of a text graphic
  /// </summary>
  public struct TextProperties
  {
    public TextProperties(string text, string font, double fontSize, string fontStyle)
    {
      Text = text;
      Font = font;
      FontSize = fontSize;
      FontStyle = fontStyle;
    }
    #region Properties
    /// <summary>
    /// The text string of the text graphic
    /// </summary>
    public string Text { get; }

    /// <summary>
    /// Font of the text
    /// </summary>
    public string Font { get; }

    /// <summary>
    /// Font size of the text
    /// </summary>
    public double FontSize { get; }

    /// <summary>
    /// Font style of the text
    /// </summary>
    public string FontStyle { get; }

    #endregion
  }
  #endregion
#endif
}
