/*
 * Converts RTF text into a tagged markup string and can describe the first run's formatting as a
 * default text symbol. RtfToTagConverter.Convert loads the RTF into a WPF FlowDocument and walks
 * its paragraphs, lists, spans, runs and hyperlinks, appending escaped text to one growing string.
 * The TextTag classes each track one formatting attribute: the first value seen becomes that
 * attribute's default, and later changes emit opening and closing tags only where a run differs
 * from it. DefaultTextSymbolXml reads those defaults back, so it is meant to be read after
 * Convert. Numbered list markers are written as plain text by NumberMarkerToString; other lists
 * become nested LST and ITM tags.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
	internal partial class RichTextUtil
	{
		private static string[][] RomanNumerics = new string[2][]
		{
			new string[4] { "m??", "cdm", "xlc", "ivx" },
			new string[4] { "M??", "CDM", "XLC", "IVX" }
		};

		private const char NumberSuffix = '.';

		private const string DecimalNumerics = "0123456789";

		private const string LowerLatinNumerics = "abcdefghijklmnopqrstuvwxyz";

		private const string UpperLatinNumerics = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		/// <summary>
		/// Returns true when the RTF holds a shape group, or holds all three table control words
		/// (row definition, row end and cell); a table lacking any one of them is not reported.
		/// </summary>
		internal static bool ContainsUnsupportedCommands(string rtf)
		{
			if (rtf.Contains("{\\shp"))
			{
				return true;
			}
			if (rtf.Contains("\\trowd") && rtf.Contains("\\row") && rtf.Contains("\\cell"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True for exactly the five styles that NumberMarkerToString can render; ConvertList sends
		/// every other style, such as bullets, to the LST tag path.
		/// </summary>
		internal static bool IsKnownIndexMarkerStyle(TextMarkerStyle markerStyle)
		{
			if (markerStyle != TextMarkerStyle.Decimal && markerStyle != TextMarkerStyle.LowerLatin && markerStyle != TextMarkerStyle.UpperLatin && markerStyle != TextMarkerStyle.LowerRoman)
			{
				return markerStyle == TextMarkerStyle.UpperRoman;
			}
			return true;
		}

		/// <summary>
		/// Returns an empty string for any style outside the five handled ones; decimal markers
		/// count from zero and the Latin styles from one.
		/// </summary>
		internal static string NumberMarkerToString(TextMarkerStyle markerStyle, int counter)
		{
			string result = "";
			switch (markerStyle)
			{
				case TextMarkerStyle.Decimal:
					result = ConvertNumberToString(counter, false, "0123456789");
					break;
				case TextMarkerStyle.LowerLatin:
					result = ConvertNumberToString(counter, true, "abcdefghijklmnopqrstuvwxyz");
					break;
				case TextMarkerStyle.UpperLatin:
					result = ConvertNumberToString(counter, true, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
					break;
				case TextMarkerStyle.LowerRoman:
					result = ConvertNumberToRomanString(counter, false);
					break;
				case TextMarkerStyle.UpperRoman:
					result = ConvertNumberToRomanString(counter, true);
					break;
			}
			return result;
		}

		/// <summary>
		/// Writes the number in the given symbols with a "." suffix; decimal 12 runs the loop once,
		/// to symbolCount 2, then writes "2" and "1", giving "12.", while Latin counters 1 to 26
		/// take the short path, so 1 gives "a.".
		/// </summary>
		private static string ConvertNumberToString(int number, bool oneBased, string numericSymbols)
		{
			if (oneBased)
			{
				number--;
			}
			string result = "";
			int length = numericSymbols.Length;
			if (number < length)
			{
				result = result + numericSymbols[number] + ".";
				return result;
			}
			int zerolessOffset = (oneBased ? 1 : 0);
			int symbolCount = 1;
			long valuesCovered = length;
			long blockSize = length;
			// Sums the number of values each width can hold until it passes the number, so symbolCount
			// ends as the count of symbols to write; the long type keeps the running totals from
			// overflowing int before the loop stops.
			while (number >= valuesCovered)
			{
				blockSize *= length;
				valuesCovered = blockSize + valuesCovered * zerolessOffset;
				symbolCount++;
			}
			result += ".";
			for (int position = symbolCount - 1; position >= 0; position--)
			{
				result = result.Insert(0, char.ToString(numericSymbols[number % length]));
				// Subtracting zerolessOffset after each division shifts to the next symbol position with no
				// zero symbol; for Latin, counter 27 becomes 26, giving "a" then "a", so "aa.".
				number = number / length - zerolessOffset;
			}
			return result;
		}

		/// <summary>
		/// Appends one Roman digit from its one, five and ten symbols; 4 gives one then five, 9
		/// gives one then ten, 7 gives five then two ones, and values outside 1 to 9 append
		/// nothing.
		/// </summary>
		private static void AddRomanNumeric(StringBuilder builder, int number, string oneFiveTen)
		{
			if (number < 1 || number > 9)
			{
				return;
			}
			if (number == 4 || number == 9)
			{
				builder.Append(oneFiveTen[0]);
			}
			if (number == 9)
			{
				builder.Append(oneFiveTen[2]);
				return;
			}
			if (number >= 4)
			{
				builder.Append(oneFiveTen[1]);
			}
			for (int ones = number % 5; ones > 0 && ones < 4; ones--)
			{
				builder.Append(oneFiveTen[0]);
			}
		}

		/// <summary>
		/// Tracks one formatting attribute across consecutive runs and turns changes into tag text;
		/// whenever the current value is null, the next value is stored as both current and default
		/// without emitting any tag.
		/// </summary>
		internal class TextTag<T> where T : struct
		{
			protected string _tag;

			protected T? _value;

			protected T? _defaultValue;

			/// <summary>
			/// A value that, when it differs from the default, is shown with the "_"-prefixed tag
			/// instead of the plain one, marking an attribute switched off against an on default.
			/// </summary>
			private T? _unValue;

			/// <summary>
			/// True while a start tag has been emitted whose end tag is still owed.
			/// </summary>
			private bool _needsClose;

			protected string _startTag;

			protected string _endTag;

			private string _unStartTag;

			private string _unEndTag;

			internal T? DefaultValue => _defaultValue;

			private string StartTag
			{
				get
				{
					if (!_unValue.HasValue || !_value.Equals(_unValue))
					{
						return _startTag;
					}
					return _unStartTag;
				}
			}

			private string EndTag
			{
				get
				{
					if (!_unValue.HasValue || !_value.Equals(_unValue))
					{
						return _endTag;
					}
					return _unEndTag;
				}
			}

			/// <summary>
			/// The "_" tag pair exists only when an unValue is given, which StartTag and EndTag
			/// rely on.
			/// </summary>
			internal TextTag(string tag, Stack<object> closeStack, T? unValue = default(T?))
			{
				_tag = tag;
				_value = default(T?);
				_unValue = unValue;
				_startTag = "<" + tag + ">";
				_endTag = "</" + tag + ">";
				if (unValue.HasValue)
				{
					_unStartTag = "<_" + tag + ">";
					_unEndTag = "</_" + tag + ">";
				}
			}

			internal virtual void Update(T? newValue, ref List<string> startTags, ref List<string> endTags)
			{
				if (!_value.HasValue)
				{
					// The first value seen is the default; if it equals unValue, unValue is
					// dropped, so with a false default a true value opens the plain tag, while
					// with a true default a false value opens the "_" tag.
					_value = (_defaultValue = newValue);
					if (_unValue.Equals(_defaultValue))
					{
						_unValue = default(T?);
					}
					return;
				}
				if (newValue.Equals(_value))
				{
					return;
				}
				if (_needsClose)
				{
					// Inserting at the front makes the caller write end tags in reverse order of
					// opening, so tags stay properly nested.
					endTags.Insert(0, EndTag);
					_needsClose = false;
				}
				_value = newValue;
				// Returning to the default, or to null, only closes the tag; a start tag is added
				// just for a non-null value that differs from the default.
				if (newValue.HasValue && !_value.Equals(_defaultValue))
				{
					UpdateStartTag();
					startTags.Add(StartTag);
					_needsClose = true;
				}
			}

			/// <summary>
			/// Closes an open tag at a paragraph end and resets the value to the default, so the
			/// next run is compared against the default again.
			/// </summary>
			internal void CheckClose(ref string text)
			{
				if (_needsClose)
				{
					text += EndTag;
					_value = _defaultValue;
					_needsClose = false;
				}
			}

			protected virtual void UpdateStartTag()
			{
			}
		}

		/// <summary>
		/// Uses false as the unValue, so with a true default a non-bold run is written with
		/// "&lt;_BOL&gt;".
		/// </summary>
		internal class BoolTextTag : TextTag<bool>
		{
			internal BoolTextTag(string tag, Stack<object> closeStack)
				: base(tag, closeStack, (bool?)false)
			{
			}
		}

		internal class ColorTextTag : TextTag<Color>
		{
			internal ColorTextTag(string tag, Stack<object> closeStack)
				: base(tag, closeStack)
			{
			}

			/// <summary>
			/// Puts the channels in attributes, for example red as &lt;CLR red="255" green="0"
			/// blue="0" alpha="255"&gt;.
			/// </summary>
			protected override void UpdateStartTag()
			{
				if (_value.HasValue)
				{
					Color value = _value.Value;
					_startTag = "<" + _tag + " red=\"" + value.R + "\" green=\"" + value.G + "\" blue=\"" + value.B + "\" alpha=\"" + value.A + "\">";
				}
			}
		}

		internal struct FontTagInfo
		{
			internal string name;

			internal int size;
		}

		internal class FontTextTag : TextTag<FontTagInfo>
		{
			internal FontTextTag(string tag, Stack<object> closeStack)
				: base(tag, closeStack, default(FontTagInfo?))
			{
			}

			/// <summary>
			/// Builds a start tag carrying the font family name and the point size held in
			/// FontTagInfo.
			/// </summary>
			protected override void UpdateStartTag()
			{
				if (_value.HasValue)
				{
					FontTagInfo value = _value.Value;
					_startTag = "<" + _tag + " name=\"" + value.name + "\" size=\"" + value.size + "\">";
				}
			}
		}

		internal struct LinkTagInfo
		{
			internal string text;

			internal string address;
		}

		/// <summary>
		/// Writes each link as one complete element at once; the inherited change tracking is not
		/// used for links.
		/// </summary>
		internal class LinkTextTag : TextTag<LinkTagInfo>
		{
			internal LinkTextTag(string tag, Stack<object> closeStack)
				: base(tag, closeStack, default(LinkTagInfo?))
			{
			}

			protected void UpdateStartTagX()
			{
				if (_value.HasValue)
				{
					LinkTagInfo value = _value.Value;
					LinkTagInfo defaultInfo = _defaultValue.Value;
					if (string.IsNullOrEmpty(value.text))
					{
						_startTag = "<" + _tag + "\">";
					}
					else
					{
						_startTag = "<" + _tag + " url=\"" + value.address + "\">";
					}
				}
			}

			/// <summary>
			/// Like Update, but appends the link text only when it is non-empty.
			/// </summary>
			internal void UpdateX(LinkTagInfo newValue, ref string text)
			{
				if (!string.IsNullOrEmpty(newValue.address))
				{
					_value = newValue;
					UpdateStartTag();
					text += _startTag;
					if (!string.IsNullOrEmpty(newValue.text))
					{
						text = text + newValue.text;
					}
					text = text + _endTag;
				}
			}

			/// <summary>
			/// A link with empty text gets a bare start tag; otherwise the address goes into a url
			/// attribute.
			/// </summary>
			protected override void UpdateStartTag()
			{
				if (_value.HasValue)
				{
					LinkTagInfo? value = _value;
					_ = _defaultValue;
					if (string.IsNullOrEmpty(value.Value.text))
					{
						_startTag = "<" + _tag + ">";
					}
					else
					{
						_startTag = "<" + _tag + " url=\"" + value.Value.address + "\">";
					}
				}
			}

			/// <summary>
			/// Does nothing for an empty or null address; otherwise appends the start tag, the text
			/// and the end tag together.
			/// </summary>
			internal void Update(LinkTagInfo newValue, ref string text)
			{
				if (!string.IsNullOrEmpty(newValue.address))
				{
					_value = newValue;
					UpdateStartTag();
					text += _startTag;
					text = text + newValue.text + _endTag;
				}
			}
		}

		internal class ParagraphAlignmentTag : TextTag<TextAlignment>
		{
			internal ParagraphAlignmentTag(string tag, Stack<object> closeStack)
				: base(tag, closeStack, default(TextAlignment?))
			{
			}

			protected override void UpdateStartTag()
			{
				if (_value.HasValue)
				{
					TextAlignment? value = _value;
					_ = _defaultValue.Value;
					_startTag = "<" + _tag + " horizontal=\"" + GetTag(value.Value) + "\">";
				}
			}

			/// <summary>
			/// Any alignment outside right, center and justify is written as "left".
			/// </summary>
			private string GetTag(TextAlignment align)
			{
				switch (align)
				{
					default:
						return "left";
					case TextAlignment.Right:
						return "right";
					case TextAlignment.Center:
						return "center";
					case TextAlignment.Justify:
						return "justify";
					case TextAlignment.Left:
						return "left";
				}
			}
		}

		/// <summary>
		/// Emits a leading tag around a paragraph; its Update is a toggle rather than a change
		/// comparison.
		/// </summary>
		internal class LineLeadingTag : TextTag<int>
		{
			internal LineLeadingTag(string tag, Stack<object> closeStack)
				: base(tag, closeStack)
			{
			}

			protected override void UpdateStartTag()
			{
				if (_value.HasValue)
				{
					int value = _value.Value;
					_startTag = "<" + _tag + " leading=\"" + value + "\">";
				}
			}

			/// <summary>
			/// If a tag is open, this call closes it whatever newValue is; otherwise it opens one
			/// only for a positive value, so ConvertParagraph pairs a call with the margin and a
			/// later call with 0.
			/// </summary>
			internal void Update(int newValue, ref string text)
			{
				if (_value.HasValue)
				{
					text += _endTag;
					_value = default(int?);
				}
				else if (newValue > 0)
				{
					_value = newValue;
					UpdateStartTag();
					text += _startTag;
				}
			}
		}

		/// <summary>
		/// Holds the output string, the attribute tags and the list nesting state for one
		/// conversion at a time; the tag objects, with their recorded values and defaults, live as
		/// long as the converter.
		/// </summary>
		internal class RtfToTagConverter
		{
			private Stack<object> _closeStack;

			private string _text;

			private ParagraphAlignmentTag _align;

			private LineLeadingTag _leading;

			private FontTextTag _fontInfo;

			private BoolTextTag _bold;

			private BoolTextTag _italic;

			private BoolTextTag _underline;

			private BoolTextTag _allCaps;

			private BoolTextTag _smallCaps;

			private BoolTextTag _superscript;

			private BoolTextTag _subscript;

			private ColorTextTag _color;

			private ColorTextTag _bgColor;

			private LinkTextTag _linkInfo;

			private TextAlignment _textAlignment;

			private int _bottomMargin;

			private int _listLevel;

			/// <summary>
			/// Counts how deeply ConvertBlocks calls are nested, starting at -1 so the outermost
			/// call raises it to 0.
			/// </summary>
			private int _converting = -1;

			/// <summary>
			/// Starts from a 10-point default text symbol and overlays the default of each tag that
			/// has been seeded; before Convert runs, the tags are null and the plain symbol is
			/// returned.
			/// </summary>
			internal string DefaultTextSymbolXml
			{
				get
				{
					CIMSymbolReference cIMSymbolReference = SymbolUtil.WrapSymbol(SymbolUtil.CreateDefaultTextSymbol(10.0));
					CIMTextSymbol cIMTextSymbol = cIMSymbolReference.Symbol as CIMTextSymbol;
					if (cIMTextSymbol == null)
					{
						return null;
					}
					if (_align != null && _align.DefaultValue.HasValue)
					{
						switch (_align.DefaultValue.Value)
						{
							case TextAlignment.Left:
								cIMTextSymbol.HorizontalAlignment = ArcGIS.Core.CIM.HorizontalAlignment.Left;
								break;
							case TextAlignment.Right:
								cIMTextSymbol.HorizontalAlignment = ArcGIS.Core.CIM.HorizontalAlignment.Right;
								break;
							case TextAlignment.Center:
								cIMTextSymbol.HorizontalAlignment = ArcGIS.Core.CIM.HorizontalAlignment.Center;
								break;
							case TextAlignment.Justify:
								cIMTextSymbol.HorizontalAlignment = ArcGIS.Core.CIM.HorizontalAlignment.Justify;
								break;
						}
					}
					cIMTextSymbol.LineGap = 0.0;
					cIMTextSymbol.LineGapType = LineGapType.ExtraLeading;
					if (_fontInfo != null && _fontInfo.DefaultValue.HasValue)
					{
						cIMTextSymbol.FontFamilyName = _fontInfo.DefaultValue.Value.name;
						cIMTextSymbol.Height = _fontInfo.DefaultValue.Value.size;
					}
					string text = "";
					// Bold and italic together give the style name "BoldItalic".
					if (_bold != null && _bold.DefaultValue.HasValue && _bold.DefaultValue.Value)
					{
						text += "Bold";
					}
					if (_italic != null && _italic.DefaultValue.HasValue && _italic.DefaultValue.Value)
					{
						text += "Italic";
					}
					if (!string.IsNullOrEmpty(text))
					{
						cIMTextSymbol.FontStyleName = text;
					}
					if (_underline != null && _underline.DefaultValue.HasValue && _underline.DefaultValue.Value)
					{
						cIMTextSymbol.Underline = true;
					}
					if (_allCaps != null && _allCaps.DefaultValue.HasValue && _allCaps.DefaultValue.Value)
					{
						cIMTextSymbol.TextCase = TextCase.Allcaps;
					}
					if (_smallCaps != null && _smallCaps.DefaultValue.HasValue && _smallCaps.DefaultValue.Value)
					{
						cIMTextSymbol.SmallCaps = true;
					}
					if (_superscript != null && _superscript.DefaultValue.HasValue && _superscript.DefaultValue.Value)
					{
						cIMTextSymbol.FontEffects = FontEffects.Superscript;
					}
					// Checked after superscript, so when both defaults are true, subscript is
					// kept.
					if (_subscript != null && _subscript.DefaultValue.HasValue && _subscript.DefaultValue.Value)
					{
						cIMTextSymbol.FontEffects = FontEffects.Subscript;
					}
					if (_color != null && _color.DefaultValue.HasValue)
					{
						CIMSolidFill cIMSolidFill = new CIMSolidFill
						{
							Color = new CIMRGBColor
							{
								R = _color.DefaultValue.Value.R,
								G = _color.DefaultValue.Value.G,
								B = _color.DefaultValue.Value.B,
								Alpha = _color.DefaultValue.Value.A
							},
							Enable = true
						};
						cIMTextSymbol.Symbol = new CIMPolygonSymbol
						{
							SymbolLayers = new CIMSymbolLayer[1] { cIMSolidFill }
						};
					}
					return XmlUtil.SerializeCartoXObject(cIMSymbolReference);
				}
			}

			internal RtfToTagConverter()
			{
			}

			/// <summary>
			/// Creates the tags only on first use; later calls reset just the list level and the
			/// output text.
			/// </summary>
			private void Initialize()
			{
				if (_closeStack == null)
				{
					_closeStack = new Stack<object>();
					_leading = new LineLeadingTag("LIN", _closeStack);
					_bold = new BoolTextTag("BOL", _closeStack);
					_italic = new BoolTextTag("ITA", _closeStack);
					_underline = new BoolTextTag("UND", _closeStack);
					_allCaps = new BoolTextTag("ACP", _closeStack);
					_smallCaps = new BoolTextTag("SCP", _closeStack);
					_superscript = new BoolTextTag("SUP", _closeStack);
					_subscript = new BoolTextTag("SUB", _closeStack);
					_fontInfo = new FontTextTag("FNT", _closeStack);
					_color = new ColorTextTag("CLR", _closeStack);
					_bgColor = new ColorTextTag("BGD", _closeStack);
					_align = new ParagraphAlignmentTag("ALIGN", _closeStack);
					_linkInfo = new LinkTextTag("LINK", _closeStack);
				}
				_listLevel = -1;
				_text = null;
			}

			internal void Update(Span span, Run run)
			{
				// A call with both arguments null closes every open tag, in the reverse of the
				// order in which the run path below opens them.
				if (span == null && run == null)
				{
					_linkInfo.CheckClose(ref _text);
					_bgColor.CheckClose(ref _text);
					_color.CheckClose(ref _text);
					_underline.CheckClose(ref _text);
					_italic.CheckClose(ref _text);
					_subscript.CheckClose(ref _text);
					_superscript.CheckClose(ref _text);
					_smallCaps.CheckClose(ref _text);
					_allCaps.CheckClose(ref _text);
					_bold.CheckClose(ref _text);
					_fontInfo.CheckClose(ref _text);
					_align.CheckClose(ref _text);
					return;
				}
				List<string> startTags = new List<string>();
				List<string> endTags = new List<string>();
				// Every tag is updated before anything is written, so all end tags for this run
				// come before all of its start tags, followed by the escaped run text.
				_align.Update(_textAlignment, ref startTags, ref endTags);
				_fontInfo.Update(GetFontTagInfo(run?.FontFamily, run?.FontSize), ref startTags, ref endTags);
				_bold.Update(IsBold(run?.FontWeight), ref startTags, ref endTags);
				_allCaps.Update(IsAllCaps(run?.Typography?.Capitals), ref startTags, ref endTags);
				_smallCaps.Update(IsSmallCaps(run?.Typography?.Capitals), ref startTags, ref endTags);
				_superscript.Update(IsSuperscript(run?.Typography.Variants), ref startTags, ref endTags);
				_subscript.Update(IsSubscript(run?.Typography.Variants), ref startTags, ref endTags);
				_italic.Update(IsItalic(run?.FontStyle), ref startTags, ref endTags);
				// Underline is true when either the span or the run carries an underline, so this
				// attribute is never null.
				_underline.Update(IsUnderline(span?.TextDecorations) == true || IsUnderline(run?.TextDecorations) == true, ref startTags, ref endTags);
				_color.Update(GetColor(run?.Foreground), ref startTags, ref endTags);
				_bgColor.Update(GetColor(run?.Background), ref startTags, ref endTags);
				if (endTags != null && endTags.Any())
				{
					foreach (string endTag in endTags)
					{
						_text += endTag;
					}
				}
				if (startTags != null && startTags.Any())
				{
					foreach (string startTag in startTags)
					{
						_text += startTag;
					}
				}
				if (!string.IsNullOrEmpty(run?.Text))
				{
					_text += DynamicTextUtil.EncodeXml(run.Text);
				}
			}

			internal void Update(Hyperlink link)
			{
				// A new link tag for each hyperlink keeps no state between links.
				_linkInfo = new LinkTextTag("LINK", _closeStack);
				new List<string>();
				new List<string>();
				// Expects the first inline to be a Span and NavigateUri to be set; otherwise an
				// exception is thrown, and Convert catches it and returns null.
				Span span = link.Inlines.FirstInline as Span;
				string text = DynamicTextUtil.EncodeXml(new TextRange(span.ContentStart, span.ContentEnd).Text);
				LinkTagInfo newValue = new LinkTagInfo
				{
					text = text,
					address = link.NavigateUri.AbsoluteUri
				};
				_linkInfo.Update(newValue, ref _text);
			}

			internal void AppendText(string s)
			{
				if (s != null)
				{
					_text += s;
				}
			}

			private FontTagInfo? GetFontTagInfo(FontFamily fontFamily, double? fontSize)
			{
				if (fontFamily == null || !fontSize.HasValue)
				{
					return null;
				}
				FontTagInfo value = default(FontTagInfo);
				value.name = fontFamily.Source;
				// Converts WPF units of 1/96 inch to points; a size of 16 becomes 12.
				value.size = (int)Math.Round(fontSize.Value / 96.0 * 72.0);
				return value;
			}

			private LinkTagInfo? GetLinkTagInfo(Hyperlink link)
			{
				if (link == null)
				{
					return null;
				}
				Span span = link.Inlines.FirstInline as Span;
				TextRange textRange = new TextRange(span.ContentStart, span.ContentEnd);
				LinkTagInfo value = default(LinkTagInfo);
				value.text = textRange.Text;
				value.address = link.NavigateUri.AbsoluteUri;
				return value;
			}

			private bool? IsBold(FontWeight? weight)
			{
				if (!weight.HasValue)
				{
					return null;
				}
				// Medium and every heavier weight count as bold; Normal and lighter weights do
				// not.
				if ((weight == FontWeights.Medium || weight == FontWeights.DemiBold || weight == FontWeights.SemiBold || weight == FontWeights.Bold || weight == FontWeights.ExtraBold || weight == FontWeights.UltraBold || weight == FontWeights.Black || weight == FontWeights.Heavy || weight == FontWeights.ExtraBlack || weight == FontWeights.UltraBlack) ? true : false)
				{
					return true;
				}
				return false;
			}

			private bool? IsItalic(FontStyle? fontStyle)
			{
				if (!fontStyle.HasValue)
				{
					return null;
				}
				return fontStyle == FontStyles.Italic;
			}

			private bool? IsUnderline(TextDecorationCollection textDecorations)
			{
				if (textDecorations == null)
				{
					return null;
				}
				return textDecorations.Any((TextDecoration d) => d.Location == TextDecorationLocation.Underline);
			}

			private bool? IsAllCaps(FontCapitals? capitals)
			{
				if (!capitals.HasValue)
				{
					return null;
				}
				// Small caps and all small caps are mapped to the all-caps attribute.
				return capitals == FontCapitals.AllSmallCaps || capitals == FontCapitals.SmallCaps;
			}

			private bool? IsSmallCaps(FontCapitals? capitals)
			{
				if (!capitals.HasValue)
				{
					return null;
				}
				// Petite caps are mapped to the small-caps attribute.
				return capitals == FontCapitals.AllPetiteCaps || capitals == FontCapitals.PetiteCaps;
			}

			private bool? IsSuperscript(FontVariants? fontVariants)
			{
				if (!fontVariants.HasValue)
				{
					return null;
				}
				return fontVariants == FontVariants.Superscript;
			}

			private bool? IsSubscript(FontVariants? fontVariants)
			{
				if (!fontVariants.HasValue)
				{
					return null;
				}
				return fontVariants == FontVariants.Subscript;
			}

			private Color? GetColor(Brush brush)
			{
				// Only a SolidColorBrush yields a color; any other brush, or none, gives null.
				return (brush as SolidColorBrush)?.Color;
			}

			/// <summary>
			/// Converts paragraphs and lists and skips every other block type; it always returns
			/// true.
			/// </summary>
			private bool ConvertBlocks(BlockCollection blocks)
			{
				_converting++;
				foreach (Block block in blocks)
				{
					// Stored for the next run update, which reads it through the alignment tag.
					_textAlignment = block.TextAlignment;
					_bottomMargin = (int)Math.Round(block.Margin.Bottom / 96.0 * 72.0);
					if (block is Paragraph)
					{
						ConvertParagraph(block as Paragraph);
					}
					else if (block is List)
					{
						ConvertList(block as List);
					}
				}
				_converting--;
				return true;
			}

			private void ConvertParagraph(Paragraph p)
			{
				// Bottom margin in points, used as the leading value; 16 units becomes 12.
				int newValue = (int)Math.Round(p.Margin.Bottom / 96.0 * 72.0);
				_leading.Update(newValue, ref _text);
				// Walks only Hyperlinks and Spans at the top level, and Hyperlinks and Runs one
				// level inside a Span. Hyperlink is tested first because it is itself a Span.
				foreach (Inline inline in p.Inlines)
				{
					if (inline is Hyperlink)
					{
						Update(inline as Hyperlink);
					}
					else if (inline is Span)
					{
						Span span = inline as Span;
						foreach (Inline inline2 in span.Inlines)
						{
							if (inline2 is Hyperlink)
							{
								Update(inline2 as Hyperlink);
							}
							else if (inline2 is Run)
							{
								Update(span, inline2 as Run);
							}
						}
					}
				}
				// After the newline, every open attribute tag is closed and then the leading tag,
				// so no formatting crosses a paragraph.
				AppendText(Environment.NewLine);
				Update(null, null);
				_leading.Update(0, ref _text);
			}

			private void ConvertList(List list)
			{
				_listLevel++;
				// Numbered lists are written as plain text: four spaces per nesting level, the
				// marker and a space, so the third item at level 1 begins with four spaces and "3.
				// ".
				if (RichTextUtil.IsKnownIndexMarkerStyle(list.MarkerStyle))
				{
					int counter = 1;
					foreach (ListItem listItem in list.ListItems)
					{
						AppendText(new string(' ', _listLevel * 4));
						AppendText(RichTextUtil.NumberMarkerToString(list.MarkerStyle, counter++));
						AppendText(" ");
						ConvertBlocks(listItem.Blocks);
					}
				}
				else
				{
					StartList(_listLevel);
					// Nesting is read from the items' left margins; -1 is used when the list has
					// no items.
					double currentMargin = list?.ListItems?.FirstOrDefault()?.Margin.Left ?? (-1.0);
					Stack<int> stack = new Stack<int>();
					foreach (ListItem listItem in list.ListItems)
					{
						StartItem();
						ConvertBlocks(listItem.Blocks);
						Update(null, null);
						// A deeper next item opens a nested list inside the current item, leaving
						// the item open; with margins 20, 40, 20, the first item opens a circle
						// list, the second closes it with EndIndent, and the third is closed by
						// EndItem.
						if (listItem.NextListItem != null && currentMargin < listItem.NextListItem.Margin.Left)
						{
							stack.Push(_listLevel);
							StartIndent();
							currentMargin = listItem.NextListItem.Margin.Left;
						}
						else if (listItem.NextListItem != null && listItem.NextListItem.Margin.Left < currentMargin)
						{
							stack.Pop();
							EndIndent();
							currentMargin = listItem.NextListItem.Margin.Left;
						}
						else if (listItem.NextListItem == null && 0 < stack.Count)
						{
							// At the last item, one EndIndent runs for each nesting still open,
							// and the first of them also closes this item.
							foreach (int item in stack)
							{
								EndIndent();
							}
							stack.Clear();
						}
						else
						{
							EndItem();
						}
					}
					EndList();
				}
				_listLevel--;
			}

			private void StartIndent()
			{
				_listLevel++;
				StartList(_listLevel);
			}

			/// <summary>
			/// Closes the nested item, the nested list and the parent item that StartIndent left
			/// open.
			/// </summary>
			private void EndIndent()
			{
				_listLevel--;
				EndItem();
				EndList();
				EndItem();
			}

			private void StartItem()
			{
				_text += "<ITM>";
			}

			private void EndItem()
			{
				_text += "</ITM>";
			}

			private void StartList(int level)
			{
				string text = "";
				// The bullet type cycles with depth: 0 disc, 1 circle, 2 square, then disc again
				// at 3.
				switch (level % 3)
				{
					case 0:
						text = "disc";
						break;
					case 1:
						text = "circle";
						break;
					case 2:
						text = "square";
						break;
				}
				_text = _text + "<LST type=\"" + text + "\">";
			}

			private void EndList()
			{
				_text += "</LST>";
			}

			/// <summary>
			/// Returns null for empty input and for any exception raised while loading or
			/// converting; otherwise returns the tagged text.
			/// </summary>
			internal string Convert(string rtf)
			{
				if (string.IsNullOrEmpty(rtf))
				{
					return null;
				}
				try
				{
					// Drops anything after the last closing brace before the RTF is loaded.
					int lastBrace = rtf.LastIndexOf('}');
					if (lastBrace != -1)
					{
						rtf = rtf.Substring(0, lastBrace + 1);
					}
					Initialize();
					FlowDocument blocks = new FlowDocument();
					TextRange textRange = new TextRange(blocks.ContentStart, blocks.ContentEnd);
					// The RTF string is turned into bytes with the system default encoding and
					// loaded as RTF into the FlowDocument.
					using (MemoryStream stream = new MemoryStream(Encoding.Default.GetBytes(rtf)))
					{
						textRange.Load(stream, DataFormats.Rtf);
						if (ConvertBlocks(blocks.Blocks))
						{
							return _text;
						}
					}
				}
				catch (Exception)
				{
				}
				return null;
			}
		}
	}
}
