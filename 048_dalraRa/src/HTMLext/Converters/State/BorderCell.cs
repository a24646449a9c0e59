/*
 * Parses CSS-like border declarations into per-side Border objects and renders them back as inline
 * HTML style text. BorderCell.SetStyle splits "property: value" and creates the matching Border on
 * first use. That Border's SetStyle then reads space-separated keywords and widths. Clone copies
 * each set Border, so a clone and its source do not share side objects.
 */
using dalraRa.ReportingCoreBase;
using System;

namespace HTMLext.Converters.State;
internal class Border : ICloneable
{
	internal float width;

	internal string style;

	internal string color;

	internal Border()
	{
		width = 0f;
		style = "solid";
		color = "black";
	}

	/// <summary>
	/// Only "none", "solid" and tokens that Utilities.TryParse reads as a float are applied; any
	/// other token, such as a color name, is ignored and color stays black. Returns true if at
	/// least one token was applied. Later tokens overwrite earlier ones, so "1 solid 2" ends with
	/// width 2.
	/// </summary>
	internal bool SetStyle(string style)
	{
		var attibs = style.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		var result = false;
		if (attibs.Length == 0) return false;
		foreach (var attrib in attibs)
		{
			if (attrib == "none" || attrib == "solid")
			{
				this.style = attrib;
				result = true;
			}
			else if (Utilities.TryParse(attrib, out float parsedw))
			{
				width = parsedw;
				result = true;
			}
		}
		return result;
	}

	public object Clone()
	{
		return MemberwiseClone();
	}

	public string GetHtmlStyle()
	{
		return width.ToString() + "pt " + style + " " + color + ";";
	}
}

public class BorderCell : ICloneable
{
	private Border all;

	private Border top;

	private Border left;

	private Border right;

	private Border bottom;

	public BorderCell() { }

	public bool SetStyle(string style)
	{
		var temp = style.Split(':');
		// The input must hold exactly one colon, as in "border-top: 1 solid"; anything else
		// returns false.
		if (temp.Length != 2) return false;

		var attrib = temp[0].Trim();
		var attribValue = temp[1].Trim();
		if (attrib == "border")
		{
			if (all == null)
				all = new Border();
			// The result of Border.SetStyle is ignored, so a recognized property returns true even
			// when its value has no usable token. The Border is still created, with width 0.
			all.SetStyle(attribValue);
			return true;
		}
		if (attrib == "border-top")
		{
			if (top == null)
				top = new Border();
			top.SetStyle(attribValue);
			return true;
		}
		if (attrib == "border-left")
		{
			if (left == null)
				left = new Border();
			left.SetStyle(attribValue);
			return true;
		}
		if (attrib == "border-right")
		{
			if (right == null)
				right = new Border();
			right.SetStyle(attribValue);
			return true;
		}
		if (attrib == "border-bottom")
		{
			if (bottom == null)
				bottom = new Border();
			bottom.SetStyle(attribValue);
			return true;
		}
		return false;
	}

	public bool IsSet()
	{
		return all != null;
	}

	/// <summary>
	/// These width getters throw NullReferenceException when that side is unset, so call the
	/// matching IsSet method first.
	/// </summary>
	public float BorderWidth => all.width;

	public bool IsSetTop()
	{
		return top != null;
	}

	public float BorderWidthTop => top.width;

	public bool IsSetLeft()
	{
		return left != null;
	}

	public float BorderWidthLeft => left.width;

	public bool IsSetRight()
	{
		return right != null;
	}

	public float BorderWidthRight => right.width;

	public bool IsSetBottom()
	{
		return bottom != null;
	}

	public float BorderWidthBottom => bottom.width;

	public object Clone()
	{
		var result = (BorderCell)MemberwiseClone();
		if (all != null) result.all = (Border)all.Clone();
		if (top != null) result.top = (Border)top.Clone();
		if (left != null) result.left = (Border)left.Clone();
		if (right != null) result.right = (Border)right.Clone();
		if (bottom != null) result.bottom = (Border)bottom.Clone();
		return result;
	}

	public string GetHtmlStyle()
	{
		var result = string.Empty;

		// Each part already ends in ';' from Border.GetHtmlStyle, so plain concatenation gives
		// text like "border: 1pt solid black;border-top: 0pt none black;".
		if (all != null) result += "border: " + all.GetHtmlStyle();
		if (top != null) result += "border-top: " + top.GetHtmlStyle();
		if (left != null) result += "border-left: " + left.GetHtmlStyle();
		if (right != null) result += "border-right: " + right.GetHtmlStyle();
		if (bottom != null) result += "border-bottom: " + bottom.GetHtmlStyle();
		return result;
	}
}
