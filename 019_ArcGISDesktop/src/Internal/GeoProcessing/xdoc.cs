/*
 * Turns XML help markup into WPF flow-document elements, and turns a FlowDocument back into a
 * small XML form. The forward direction runs in two passes. The recursive convert walks the XML
 * and builds a tree of sp records, each holding its kind, its source element, its text and its
 * children, and collects the top-level blocks in a list. makeTextElement then maps each record to
 * a Paragraph, List, Table, Span, Run, Hyperlink or image container, with styling read through
 * read_attr and parse_style. Images are built by dynImage, and hyperlinks route to doNavigate.
 * document2xdoc walks Blocks and Inlines and writes p, ul/li, span, i, b, sup, sub and a elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

using ArcGIS.Desktop.Framework;
using System.Collections;
using System.Windows.Navigation;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using System.Xml;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>
  /// Stateless static helpers. Each public call builds its own intermediate list, so separate
  /// conversions share nothing.
  /// </summary>
  internal static class xdoc
  {
    /// <summary>
    /// Node kinds of the intermediate tree. is_inline picks the kinds that become WPF Inline
    /// objects, and sp.can_add_block picks the kinds that may hold a nested block container.
    /// </summary>
    private enum type
    {
      eText,
      eLink,
      eLineBreak,
      eSpan,
      eParagraph,
      eHR,
      eListItem,
      eList,
      eImage,
      eImageInline,
      eTable, // table
      eThead, // thead
      eTrow,  // row
      eTbody, // tbody
      eNote,
      eFigure,
      eFigcaption,
      eNoteP,
    }

    /// <summary>
    /// One node of the intermediate tree, with a back pointer to its container. Only make_block,
    /// make_inline and make_link create a children list. Images, breaks, text and notes have a null
    /// items list, so nothing may be added under them; convert returns right after creating images
    /// and notes.
    /// </summary>
    private sealed record sp
    {
      private xdoc.sp _parent;
      private xdoc.type _t;
      private System.Xml.Linq.XElement _e;

      private sp(in xdoc.sp parent, xdoc.type t, in System.Xml.Linq.XElement e)
      {
        _parent = parent;
        _t = t;
        _e = e;
      }

      // this bypasses the encapsulation built into c#, but I
      // got to the point with the cast/is stuff where I need to
      // have direct access to the fields
      public ref xdoc.sp parent => ref _parent;
      /// <summary>
      /// Returns a reference to the stored element, so assigning through it replaces the node's
      /// element.
      /// </summary>
      public ref XElement e => ref _e;
      public xdoc.type type => _t;

      /// <summary>
      /// Used by convert to climb past nodes that cannot hold a new block container. eParagraph is
      /// not listed, so a p nested in a p, span or link climbs to the nearest list item, row,
      /// figure or alert paragraph, or to the root.
      /// </summary>
      public bool can_add_block => _t == xdoc.type.eListItem
                                || _t == xdoc.type.eTrow
                                || _t == xdoc.type.eFigure
                                || _t == xdoc.type.eNoteP
                                ;

      /// <summary>
      /// Set only for eText nodes, which have no element.
      /// </summary>
      public string txt { get; init; } = default;
      public List<xdoc.sp> items { get; init; } = default;

      /// <summary>
      /// make_block and make_inline build the same shape, an empty children list. Only the kind
      /// they are given differs.
      /// </summary>
      public static xdoc.sp make_block(in xdoc.sp parent, xdoc.type t, in System.Xml.Linq.XElement e) =>
        new sp(in parent, t, in e) with { items = new List<xdoc.sp>() };

      public static xdoc.sp make_inline(in xdoc.sp parent, xdoc.type t, in System.Xml.Linq.XElement e) =>
        new sp(in parent, t, in e) with { items = new List<xdoc.sp>() };

      public static xdoc.sp make_image_inline(in xdoc.sp parent, in System.Xml.Linq.XElement e) =>
        new sp(in parent, xdoc.type.eImageInline, in e);

      public static xdoc.sp make_image(in xdoc.sp parent, in System.Xml.Linq.XElement e) =>
        new sp(in parent, xdoc.type.eImage, in e);

      public static xdoc.sp make_link(in xdoc.sp parent, in System.Xml.Linq.XElement e) =>
        make_inline(in parent, xdoc.type.eLink, in e);

      public static xdoc.sp make_br(in xdoc.sp parent, in System.Xml.Linq.XElement e) =>
        new sp(in parent, xdoc.type.eLineBreak, in e);

      /// <summary>
      /// Stores the raw text as read. makeTextElement collapses newlines and repeated spaces when
      /// it builds the Run.
      /// </summary>
      public static xdoc.sp make_txt(in xdoc.sp parent, string txt) =>
        // not a great way to do this, but preserving the xdoc structure is more complexity than I want to offer in these
        // conversions (html/html5, xdoc, & various flowdocument formats - mostly from word)
        new sp(in parent, xdoc.type.eText, null) with { txt = txt };

      /// <summary>
      /// Has no children list. The note element's child content is never converted; toNote builds
      /// the output from its type attribute alone.
      /// </summary>
      public static xdoc.sp make_note(in xdoc.sp parent, in System.Xml.Linq.XElement e) =>
        new sp(in parent, xdoc.type.eNote, in e);
    }

    /// <summary>
    /// The kinds that map to Inline objects. toInlines emits these directly and flattens every
    /// other kind into a line break followed by its children.
    /// </summary>
    private static bool is_inline(in type e)
    {
      switch (e)
      {
        case type.eSpan:
        case type.eLink:
        case type.eLineBreak:
        case type.eText:
        case type.eImageInline:
          return true;

        default:
          return false;
      }
    }

    private static bool is_inline(this sp self)
    {
      var t = self.type;
      return is_inline(in t);
    }

    /// <summary>
    /// Parses a CSS-like style string into typed values. Declarations are split on ';' and then on
    /// ':', and each one sits in its own try, so a malformed declaration (no colon, unparsable
    /// number, unknown color) is dropped while the rest still apply. Names and values are not
    /// trimmed, so "font-weight: bold" is not recognized. Example: "width:120px;font-weight:bold"
    /// gives width=120.0, bold=true and font-weight=Bold.
    /// </summary>
    private static Dictionary<string, object> parse_style(string str)
    {
      Dictionary<string, object> result = new Dictionary<string, object>();

      foreach (var item in str.Split(';'))
      {
        try
        {
          var _item = item.Split(':');
          switch (_item[0])
          {
            case "width":
              // TrimEnd removes any trailing 'p' or 'x' characters, so "120px" becomes "120".
              // double.Parse uses the current culture.
              result["width"] = double.Parse(_item[1].TrimEnd('p', 'x'));
              break;

            case "height":
              result["height"] = double.Parse(_item[1].TrimEnd('p', 'x'));
              break;

            case "font-size":
              // Trims trailing 'p'/'t', so "12pt" parses as 12.
              result["font-size"] = double.Parse(_item[1].TrimEnd('p', 't'));
              break;

            case "font-weight":
              // Also sets the plain "bold" flag, which toSpan checks to pick a Bold element.
              if (_item[1] == "bold")
              {
                result["bold"] = true;
                result["font-weight"] = FontWeights.Bold;
              }
              break;

            case "font-style":
              if (_item[1] == "italic")
              {
                result["italic"] = true;
                result["font-style"] = FontStyles.Italic;
              }
              break;

            case "font-family":
              result["font-family"] = _item[1];
              break;

            case "text-decoration":
              // The decoration value itself becomes the key. "text-decoration:underline" stores
              // "underline"=true, which toSpan checks.
              result[_item[1]] = true;
              break;

            case "color":
              {
                var color_str = _item[1];
                // Values with this prefix are looked up as application resources, and the
                // resource's string form is parsed as a color. When the lookup finds nothing,
                // ToString on null throws and only this declaration is dropped.
                if (color_str.StartsWith("Esri_"))
                  color_str = (Application.Current.TryFindResource(color_str)).ToString();
                result["rgb"] = (Color)ColorConverter.ConvertFromString(color_str);
                break;
              }

            case "text-indent":
              // Parsed with no unit stripping, so "10px" fails and is skipped.
              result["indent"] = double.Parse(_item[1]);
              break;

            case "text-align":
              // Any value other than center, right or justify is stored as Left.
              switch (_item[1].ToLower())
              {
                case "center":
                  result["align"] = TextAlignment.Center;
                  break;

                case "right":
                  result["align"] = TextAlignment.Right;
                  break;

                case "justify":
                  result["align"] = TextAlignment.Justify;
                  break;

                case "left":
                default:
                  result["align"] = TextAlignment.Left;
                  break;
              }
              break;

            case "vertical-align":
              // top and bottom map to superscript and subscript, which matches what toXElement
              // writes for such runs. Values not listed add nothing.
              switch (_item[1].ToLower())
              {
                case "baseline":
                  result["vertical-align"] = BaselineAlignment.Baseline;
                  break;

                case "super":
                case "top":
                  result["sup"] = true;
                  result["vertical-align"] = BaselineAlignment.Superscript;
                  break;

                case "sub":
                case "bottom":
                  result["sub"] = true;
                  result["vertical-align"] = BaselineAlignment.Subscript;
                  break;
              }
              break;
          }
        }
        catch { }
      }
      return result;
    }

    /// <summary>
    /// Returns the typed value, or null when the key is absent or the conversion throws. A value
    /// already stored as T, such as a Color or enum placed by parse_style, passes through.
    /// </summary>
    private static T? get_style<T>(IReadOnlyDictionary<string, object> attr, string key) where T : struct
    {
      try
      {
        if (attr.TryGetValue(key, out var value) == true)
          return (T)Convert.ChangeType(value, typeof(T));
      }
      catch 
      {
      }
      return null;
    }

    /// <summary>
    /// Leaves the caller's value untouched and returns false when the key is missing or the
    /// conversion fails. The caller's initial value is therefore only a placeholder and is never
    /// applied.
    /// </summary>
    private static bool try_style<T>(IReadOnlyDictionary<string, object> attr, string key, ref T value)
    {
      try
      {
        if (attr.TryGetValue(key, out var v) == true)
        {
          value = (T)Convert.ChangeType(v, typeof(T));
          return true;
        }
      }
      catch { }
      return false;
    }

    public static void doNavigate(object sender, RequestNavigateEventArgs e)
    {
      if (e.Uri.Scheme == "helpid")
      {
        string hostname = e.Uri.Host;

        // Helpid URLS always start with a 6 digit numeric string; however if that string
        // starts with ZERO, then the URL omits the leading zero (since it is invalid).
        // Here we check for that condition, and if true, convert back to 6-digit topic ID.
        if (hostname.All(char.IsAsciiDigit))
          hostname = hostname.PadLeft(6, '0');

        ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic(hostname);
      }
      else
      {
        try
        {
          // Any other scheme is opened through the shell. A failure to start the process is
          // swallowed.
          Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }
        catch { }
      }
      // Marks the event handled on both paths, so the hosting element does not also try to
      // navigate.
      e.Handled = true;
    }

    /// <summary>
    /// Recursive first pass. e is the node to visit, all collects top-level blocks, and cur is the
    /// container that new nodes and text attach to. For an element, the switch may create a node
    /// and make it cur, then the children are visited with that cur. Cases that return skip the
    /// child loop. Apart from block containers, hr, table and data, the cases dereference cur, so
    /// those elements need a container above them; the root call passes null.
    /// </summary>
    private static void convert(in XNode e, List<sp> all, sp cur)
    {
      if (e == null)
        return;

      if (e is System.Xml.Linq.XElement node)
      {
        var prv = cur;
        // Element names are matched in lowercase with the invariant culture.
        var name = node.Name.LocalName.ToLower(CultureInfo.InvariantCulture);
        // An unrecognized name matches no case, so cur is unchanged and its children are flattened
        // into the current container.
        switch (name)
        {
          case "xdoc":
          case "para":
          case "dialogreference":
          case "summary":
          case "div":
          case "pre":
          case "bulletlist":
          case "ul":
          case "ol":
          case "figure":
          case "p":
            {
              type t = type.eParagraph;
              if (name == "bulletlist" || name == "ul" || name == "ol")
                t = type.eList;
              else if (name == "figure")
                t = type.eFigure;
              // A class beginning with "alert" turns any of these containers, lists included, into
              // an alert paragraph. toNoteP later parses that class value.
              var attrib = node.Attribute("class");
              if (attrib != null && attrib.Value.StartsWith("alert"))
                t = type.eNoteP;

              // at end of all this we don't want to accidentially add a paragraph
              // to a conformed type like a table. if the parent can't conform to
              // this type, add this container node at root.
              while (prv?.can_add_block == false)
                prv = prv.parent;

              // The new block hangs from the climbed ancestor. With no ancestor left, it becomes a
              // top-level entry in all.
              cur = sp.make_block(in prv, t, in node);
              if (prv == null)
                all.Add(cur);
              else
                prv.items?.Add(cur);
              break;
            }

          case "hr":
            // Horizontal rules always go to the top level, even when nested. Their children are
            // still visited under the rule but toHR ignores them.
            cur = sp.make_block(in cur, type.eHR, in node);
            all.Add(cur);
            break;

          case "figcaption":
            // Only a figcaption directly under a figure gets its own node. Elsewhere, its children
            // fall into the current container.
            if (cur?.type == type.eFigure)
            {
              var fcap = sp.make_block(in cur, type.eFigcaption, in node);
              cur.items.Add(fcap);
              cur = fcap;
              break;
            }
            break;

          case "li":
          case "bullet_item":
            {
              // List items attach to whatever cur is, which must be a node with a children list.
              var bp = sp.make_block(in cur, type.eListItem, in node);
              cur.items.Add(bp);
              cur = bp;
              break;
            }

          // Expects CALS layout: tgroup containing thead/row/entry and tbody/row/entry. A missing
          // tgroup, thead, row or tbody throws out of convert. The table always goes to the top
          // level. For each entry, only the first child node and its subtree are converted; later
          // siblings in the entry are not visited.
          case "table":
            {
              // xml equiv: https://tools.oasis-open.org/version-control/browse/wsvn/html-cals-interoperability/trunk/cals-table-2-51.xml
              var table = sp.make_block(in cur, type.eTable, in node);
              all.Add(table);

              var grp = node.Element("tgroup");
              var th = grp.Element("thead");
              var thead = sp.make_block(in table, type.eThead, in th);
              table.items.Add(thead);

              var thr = th.Element("row");
              var hdr_row = sp.make_block(in thead, type.eTrow, in thr);
              thead.items.Add(hdr_row);
              foreach (var me in thr.Elements("entry"))
              {
                var next_me = me.FirstNode;
                convert(in next_me, all, hdr_row);
              }

              var tbdy = grp.Element("tbody");
              var tbody = sp.make_block(in table, type.eTbody, in th);
              table.items.Add(tbody);
              foreach (var row in tbdy.Elements("row"))
              {
                var trow = sp.make_block(in tbody, type.eTrow, in row);
                tbody.items.Add(trow);
                foreach (var me in row.Elements("entry"))
                {
                  var next_me = me.FirstNode;
                  convert(in next_me, all, trow);
                }
              }
              // Returns because the table's content was already walked above. The generic child
              // loop would add it a second time.
              return;
            }

          case "note":
            {
              // A note inside a list item stays with the item; anywhere else it becomes top-level.
              // Its children are not visited.
              var note = sp.make_note(in cur, in node);
              if (cur.type == type.eListItem)
                cur.items.Add(note);
              else
                all.Add(note);
              return;
            }

          // All of these become spans. read_attr later tells them apart by element name, for
          // example bold for b and h5, and a theme color for code and strong.
          case "code":
          case "span":
          case "sup":
          case "sub":
          case "h5":
          case "strong":
          case "b":
          case "i":
            {
              var span = sp.make_inline(in cur, type.eSpan, in node);
              cur.items.Add(span);
              cur = span;
              break;
            }

          case "a":
            {
              var link = sp.make_inline(in cur, type.eLink, in node);
              cur.items.Add(link);
              cur = link;
              break;
            }

          case "br":
            cur.items.Add(sp.make_br(in cur, in node));
            break;

          case "data":
          case "toolillust":
            // data and toolillust are block images at the top level. Their content is not walked,
            // because toImage reads data's base64 text straight from the element.
            cur = sp.make_image(in cur, in node);
            all.Add(cur);
            return;

          case "img":
            // Inline image inside the current container, with no children of its own.
            cur.items.Add(sp.make_image_inline(in cur, in node));
            return;
        }

        // Siblings are visited in document order. Each call gets this level's cur, so one child's
        // container change does not leak to the next sibling.
        for (XNode n = node.FirstNode; n != null; n = n.NextNode)
        {
          if (node is System.Xml.Linq.XComment)
            continue;

          convert(in n, all, cur);
        }
      }
      else if (e is System.Xml.Linq.XComment)
      {
        return;
      }
      else if (e is System.Xml.Linq.XText txt_node)
      {
        // Whitespace-only text is dropped here, so text nodes in the tree always hold some visible
        // character.
        if (!string.IsNullOrWhiteSpace(txt_node.Value))
          cur.items.Add(sp.make_txt(in cur, txt_node.Value));
      }
    }

    /// <summary>
    /// Public entry point. A null document yields a single placeholder paragraph. The returned
    /// sequence is lazy, so each enumeration builds new WPF elements, and any node whose conversion
    /// throws becomes null and is filtered out.
    /// </summary>
    public static IEnumerable<TextElement> convert(XElement doc)
    {
      if (doc == null)
        return new TextElement[] { new Paragraph(new Run("<NULL>")) };

      var all = new List<sp>();
      {
        XNode root = doc;
        convert(in root, all, null);
      }

      // Removes top-level paragraphs with no real content. Whitespace text never enters the tree,
      // so in practice this drops empty paragraphs such as <para/>, because All is true on an
      // empty list.
      all.RemoveAll(it => it.type == type.eParagraph && (it.items == null || it.items.All(t => !(t.items?.Count() > 0) && t.type == type.eText && string.IsNullOrWhiteSpace(t.txt))));

      // first guess
      Uri base_path_uri = null;
      try
      {
        // The base_path attribute sets where relative image paths resolve. With no attribute, the
        // help path is used.
        var bp = doc.Attribute("base_path")?.Value;
        if (string.IsNullOrEmpty(bp))
        {
          bp = SysToolsUtil.gpHelpPath + Path.DirectorySeparatorChar;
        }
        else if (Directory.Exists(bp))
        {
          // A trailing separator makes relative paths resolve inside the directory. Without it,
          // Uri resolution would replace the last segment. A value that is not an existing
          // directory is used as given.
          bp = bp + Path.DirectorySeparatorChar;
        }
        base_path_uri = new Uri(bp, UriKind.Absolute);
      }
      catch
      {
        // A relative or malformed base path makes the Uri constructor throw, and the help path is
        // used instead.
        base_path_uri = new Uri(SysToolsUtil.gpHelpPath + Path.DirectorySeparatorChar, UriKind.Absolute);
      }
      return all.Select(it => makeTextElement(it, base_path_uri)).Where(it => it != null);
    }

    /// <summary>
    /// Reverse conversion of one inline. A Run collects bold, italic, underline, superscript and
    /// subscript from itself or its direct parent inline. Exactly one style among bold, italic,
    /// superscript and subscript becomes a short tag, so a bold-only run gives
    /// &lt;b&gt;text&lt;/b&gt;. Anything else becomes a span: bold plus italic gives &lt;span
    /// style="font-weight:bold;font-style:italic;"&gt;, and an unstyled run gives a bare
    /// &lt;span&gt;.
    /// </summary>
    private static void toXElement(in Inline inline, XElement e)
    {
      if (inline is Run)
      {
        var r_node = inline as Run;
        var styles = 0;
        var style = string.Empty;
        // A Hyperlink parent is ignored, so a link's own formatting is not copied onto its runs.
        var parent = r_node.Parent as Inline;
        if (parent is Hyperlink)
          parent = null;

        var r = r_node.FontWeight.Equals(FontWeights.Bold);
        if (!r && parent != null)
          r = parent.FontWeight.Equals(FontWeights.Bold);
        if (r)
        {
          style += "font-weight:bold;";
          styles++;
        }

        var i = r_node.FontStyle.Equals(FontStyles.Italic);
        if (!i && parent != null)
          i = parent.FontStyle.Equals(FontStyles.Italic);
        if (i)
        {
          styles++;
          style += "font-style:italic;";
        }

        var isUnderlined = r_node.TextDecorations.Any(it => it.Location.Equals(TextDecorationLocation.Underline));
        if (!isUnderlined && parent != null)
          isUnderlined = parent.TextDecorations.Any(it => it.Location.Equals(TextDecorationLocation.Underline));
        if (isUnderlined)
        {
          styles++;
          style += "text-decoration:underline;";
        }

        // Typography variants count as well as baseline alignment. The written values "top" and
        // "bottom" parse back as superscript and subscript.
        var isSuper = r_node.BaselineAlignment.Equals(BaselineAlignment.Superscript) || r_node.BaselineAlignment.Equals(BaselineAlignment.Top)
                      || inline.Typography.Variants.Equals(FontVariants.Superscript);
        if (isSuper)
        {
          styles++;
          style += "vertical-align:top;";
        }

        var isSub = r_node.BaselineAlignment.Equals(BaselineAlignment.Subscript) || r_node.BaselineAlignment.Equals(BaselineAlignment.Bottom)
                    || inline.Typography.Variants.Equals(FontVariants.Subscript);
        if (isSub)
        {
          styles++;
          style += "vertical-align:bottom;";
        }

        XElement result = null;
        if (styles == 1)
        {
          if (i)
            result = new XElement("i", r_node.Text);
          else if (r)
            result = new XElement("b", r_node.Text);
          else if (isSuper)
            result = new XElement("sup", r_node.Text);
          else if (isSub)
            result = new XElement("sub", r_node.Text);
        }

        if (result == null)
        {
          result = new XElement("span", r_node.Text);
          if (!String.IsNullOrEmpty(style))
            result.SetAttributeValue("style", style ?? "");
        }
        e.Add(result);
      }
      else if (inline is Hyperlink)
      {
        var l_node = inline as Hyperlink;
        var elem = new XElement("a", new XAttribute("href", l_node.NavigateUri.ToString()));
        e.Add(elem);
        // A link holding a single Run gets the text directly. Otherwise, e is retargeted to the a
        // element so that the Span branch below writes the link's children inside it.
        if (l_node.Inlines.Count == 1 && l_node.Inlines.FirstInline is Run run)
        {
          elem.Value = run.Text;
          return;
        }
        else
        {
          e = elem; // count on the expectation that run is a subset of inline and inline can parse this node
        }
      }

      // Hyperlink, Bold, Italic and plain Span all derive from Span, so their children are written
      // into e with no wrapper. Their formatting survives only through each child run's parent
      // check, which looks one level up. Other inline types, such as LineBreak or
      // InlineUIContainer, produce nothing.
      if (inline is Span ie)
      {
        var i = ie.Inlines;
        toXElement(in i, e);
      }
    }

    private static void toXElement(in InlineCollection inlines, XElement e)
    {
      foreach (var inline in inlines)
      {
        toXElement(in inline, e);
      }
    }

    /// <summary>
    /// Paragraphs become p and lists become ul, whatever their marker style, so ordered lists come
    /// back as ul. Other block types, such as tables and sections, produce no output.
    /// </summary>
    private static void toXElement(in Block block, XElement e)
    {
      if (block is Paragraph buf)
      {
        var p = new XElement("p");
        e.Add(p);
        var i = buf.Inlines;
        toXElement(in i, p);
      }
      if (block is List list)
      {
        var ul = new XElement("ul");
        e.Add(ul);
        foreach (ListItem li in list.ListItems)
        {
          var item = new XElement("li");
          ul.Add(item);
          var b = li.Blocks;
          toXElement(in b, item);
        }
      }
    }

    private static void toXElement(in BlockCollection blocks, XElement e)
    {
      foreach (var block in blocks)
      {
        toXElement(in block, e);
      }
    }

    /// <summary>
    /// A null document yields an empty xdoc element. Every element written is one that convert
    /// recognizes, so the output can be read back in.
    /// </summary>
    public static XElement document2xdoc(in FlowDocument doc)
    {
      var result = new XElement("xdoc");
      if (doc != null)
      {
        var b = doc.Blocks;
        toXElement(in b, result);
      }
      return result;
    }

    /// <summary>
    /// Image that shows frames from a BitmapDecoder. Animating FrameIndex swaps Source to the
    /// matching frame, which is how multi-frame images play.
    /// </summary>
    private sealed class dynImage : Image
    {
      public static readonly DependencyProperty FrameIndexProperty = DependencyProperty.Register("FrameIndex",
        typeof(int), typeof(dynImage), new UIPropertyMetadata(0, new PropertyChangedCallback(ChangingFrameIndex)));

      public int FrameIndex
      {
        get { return (int)GetValue(FrameIndexProperty); }
        set { SetValue(FrameIndexProperty, value); }
      }

      /// <summary>
      /// An index outside the frame list is ignored. The animation runs from 0 up to Frames.Count,
      /// so its final value matches no frame and the last frame stays until the animation repeats.
      /// Exceptions while switching frames are swallowed.
      /// </summary>
      static void ChangingFrameIndex(DependencyObject obj, DependencyPropertyChangedEventArgs ev)
      {
        if (obj is dynImage image && image._decoder != null)
        {
          try
          {
            int index = (int)ev.NewValue;
            if (index < image._decoder.Frames.Count)
            {
              image.Source = image._decoder.Frames[index];
              image.InvalidateVisual();
            }
          }
          catch
          {
          }
        }
      }

      BitmapDecoder _decoder = null;
      Int32Animation _anm = null;
      const double frame_duration_sec = 2.8; // 2.8 * 4 = ~11.2 sec per animation rotation

      /// <summary>
      /// make_uri builds "resourcekey:" + key, so AbsolutePath is the key. A matching DrawingImage
      /// is shown at its own size, with no decoder and no animation. Without a match, the URI is
      /// opened as a file below.
      /// </summary>
      public dynImage(in Uri uri, double? width, double? height)
      {
        if (uri.Scheme == "resourcekey")
        {
          // we're using ResourceKey.<key name> syntax for self-contained images
          // because we don't always want to include the extensions, and Uri class
          // drops the dashes and replaces with underscore, so we're taking over
          // the parsing here.
          if (Application.Current.MainWindow.TryFindResource(uri.AbsolutePath) is DrawingImage img)
          {
            FlowDirection = FlowDirection.LeftToRight;
            Width = img.Width;
            Height = img.Height;
            Source = img;
            return;
          }
        }

        using (var stream = ImageSourceConverter.OpenStream(uri.LocalPath))
        {
          // BitmapCacheOption.OnLoad decodes everything before the using block disposes the
          // stream. The ".gif" test is case-sensitive; other files, including ".GIF", go through
          // BitmapDecoder.Create.
          if (uri.LocalPath.EndsWith(".gif"))
            _decoder = new GifBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
          else
            _decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
        }

        initialize(width, height);
      }

      public dynImage(Stream stm, double? width, double? height)
      {
        // Uses Default caching and does not dispose the stream, so the caller's stream is left
        // open for the decoder.
        _decoder = BitmapDecoder.Create(stm, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
        initialize(width, height);
      }

      /// <summary>
      /// Sets up animation only for codecs that support it and have more than one frame. Example: 4
      /// frames animate 0→4 over 4 × 2.8 s. The animation is frozen so it can be shared. It starts
      /// on Loaded and is removed on Unloaded by passing null, so it runs only while the image is
      /// in the visual tree. An explicit width or height wins; otherwise the first frame's pixel
      /// size is used.
      /// </summary>
      private void initialize(double? width, double? height)
      {
        if (_decoder.CodecInfo?.SupportsAnimation == true && _decoder.Frames.Count > 1)
        {
          _anm = new Int32Animation(0, _decoder.Frames.Count, new Duration(TimeSpan.FromSeconds(frame_duration_sec) * _decoder.Frames.Count)) { RepeatBehavior = RepeatBehavior.Forever };
          _anm.Freeze();
          Unloaded += (object o, RoutedEventArgs e) =>
          {
            if (o is dynImage i)
              i.BeginAnimation(dynImage.FrameIndexProperty, null);
          };
          Loaded += (object o, RoutedEventArgs e) =>
          {
            if (o is dynImage i)
              i.BeginAnimation(dynImage.FrameIndexProperty, i._anm);
          };
        }
        FlowDirection = FlowDirection.LeftToRight;
        Source = _decoder.Frames[0];
        Width = (width != null) ? width.Value : _decoder.Frames[0].PixelWidth;
        Height = (height != null) ? height.Value : _decoder.Frames[0].PixelHeight;
      }
    }

    /// <summary>
    /// Builds the style dictionary for a node. Nodes without an element, such as text, get an empty
    /// one. Element-name entries are written after the parsed style attribute and overwrite
    /// matching keys, so &lt;strong style="color:red"&gt; ends with the theme color. A missing
    /// theme resource for code or strong throws to the caller.
    /// </summary>
    private static System.Collections.Generic.IReadOnlyDictionary<string, object> read_attr(this sp self)
    {
      if (self.e == null)
        return new Dictionary<string, object>();

      var style_attrib = self.e.Attributes().SingleOrDefault(it => it.Name.LocalName.ToLower() == "style");
      var result = style_attrib == null ? new Dictionary<string, object>() : parse_style(style_attrib.Value);
      switch (self.e.Name.LocalName.ToLower())
      {
        case "h5":
        case "b":
          result["bold"] = true;
          break;

        case "i":
          result["italic"] = true;
          break;

        case "sub":
          result["sub"] = true;
          result["vertical-align"] = BaselineAlignment.Subscript;
          break;

        case "sup":
          result["sup"] = true;
          result["vertical-align"] = BaselineAlignment.Superscript;
          break;

        case "code":
          result["rgb"] = (Color)ColorConverter.ConvertFromString(Application.Current.TryFindResource("Esri_Gray150").ToString());
          result["font-weight"] = FontWeights.SemiBold;
          break;

        case "strong":
          result["rgb"] = (Color)ColorConverter.ConvertFromString(Application.Current.TryFindResource("Esri_Gray140").ToString());
          result["font-weight"] = FontWeights.Bold;
          break;

        case "ol":
          // The marker key is read only by the eList case in makeTextElement.
          result["marker"] = TextMarkerStyle.Decimal;
          break;

        case "bulletlist":
        case "ul":
          result["marker"] = TextMarkerStyle.Disc;
          break;
      }
      return result;
    }

    /// <summary>
    /// Applies only the keys present in attr; the local defaults are placeholders that are never
    /// applied when a key is missing. The plain bold and italic flags are not read here, only
    /// font-weight and font-style. Text indent applies only to paragraphs.
    /// </summary>
    private static void apply_block_style(Block p, in System.Collections.Generic.IReadOnlyDictionary<string, object> attr)
    {
      if (p == null)
        return;

      var align = get_style<TextAlignment>(attr, "align");
      if (align != null)
        p.TextAlignment = align.Value;

      var _color = Color.FromArgb(255, 0, 0, 0);
      if (try_style(attr, "rgb", ref _color) == true)
        p.Foreground = new SolidColorBrush(_color);

      var _fontWeight = FontWeights.Black;
      if (try_style(attr, "font-weight", ref _fontWeight) == true)
        p.FontWeight = _fontWeight;

      var _fontStyle = FontStyles.Normal;
      if (try_style(attr, "font-style", ref _fontStyle) == true)
        p.FontStyle = _fontStyle;

      var _fontFamily = string.Empty;
      if (try_style(attr, "font-family", ref _fontFamily) == true)
        p.FontFamily = new FontFamily(_fontFamily);

      if (p is Paragraph pp)
      {
        var _indent = get_style<double>(attr, "indent");
        if (_indent != null)
          pp.TextIndent = _indent.Value;
      }
    }

    /// <summary>
    /// Flattens a node into inline elements. An inline node yields its own element. A block node
    /// yields a LineBreak and then its flattened children, with the line breaks that would lead the
    /// children's combined output skipped. Example: a figure holding an img and a figcaption with
    /// text yields LineBreak, image, LineBreak, Run; callers drop the first LineBreak.
    /// </summary>
    private static IEnumerable<TextElement> toInlines(this sp self, Uri base_path)
    {
      {
        if (is_inline(self))
        {
          yield return makeTextElement(self, base_path);
          yield break;
        }
      }
      yield return new LineBreak();

      foreach (var item in self.items
                           .SelectMany(it => toInlines(it, base_path))
                           .SkipWhile(it => it is LineBreak))
        if (item != null)
          yield return item;
    }

    /// <summary>
    /// Second pass: maps one node to its WPF element. The whole body sits in a try, so any
    /// exception, such as a missing attribute, a bad URI or a missing resource, makes this node
    /// null. Callers either filter the null out or let it drop the enclosing element.
    /// </summary>
    private static TextElement makeTextElement(this sp it, Uri base_path)
    {
      try
      {
        switch (it.type)
        {
          case type.eParagraph:
            {
              var p = new Paragraph();
              {
                var attr = read_attr(it);
                apply_block_style(p, in attr);
              }
              // Paragraphs with a group attribute get tighter vertical margins, 4 above and 2
              // below.
              if (it.e?.Attribute("group") != null)
              {
                p.Margin = new Thickness(p.Margin.Left, 4, p.Margin.Right, 2);
              }
              // Whitespace text nodes are removed before conversion; the rest become the
              // paragraph's inlines.
              var content = it.items
                              .Select(it => (it.type == type.eText && string.IsNullOrWhiteSpace(it.txt)) ? null : it)
                              .Where(it => it != null)
                              .Select(t => makeTextElement(t, base_path));
              p.Inlines.AddRange(content);
              return p;
            }

          case type.eNoteP:
            return toNoteP(in it, in base_path);

          case type.eHR:
            return toHR(in it);

          case type.eList:
            {
              var attr = read_attr(it);
              // The marker falls back to None when read_attr supplies none. Only list-item
              // children are converted; any other child of a list is dropped.
              TextMarkerStyle style = TextMarkerStyle.None;
              try_style(attr, "marker", ref style);
              var result = new List { MarkerStyle = style, Margin = new Thickness(0) };
              apply_block_style(result, in attr);
              var tmp = it.items
                          ?.Where(it => it.type == type.eListItem)
                          ?.Select(t => makeTextElement(t, base_path));
              result.ListItems.AddRange(tmp);
              return result;
            }

          case type.eListItem:
            {
              Paragraph p = null;
              var attr = read_attr(it);
              var tmp = new ListItem();
              // Consecutive inline children share one paragraph. Each block child ends that run,
              // so the inlines after it start a new paragraph. The shared paragraph is returned
              // only for the inline that creates it; later inlines yield null and are skipped.
              tmp.Blocks.AddRange(it.items?.Select(t =>
              {
                // The item's own style is applied to each paragraph it starts and to each block
                // child.
                var tmp2 = xdoc.makeTextElement(t, base_path);
                if (tmp2 is Inline inline)
                {
                  if (p == null)
                  {
                    p = new Paragraph(inline);
                    apply_block_style(p, in attr);
                  }
                  else
                  {
                    p.Inlines.Add(inline);
                    return null;
                  }
                  return p;
                }
                p = null;
                apply_block_style(tmp2 as Block, in attr);
                return tmp2;
              }).Where(b => b != null));
              return tmp;
            }

          case type.eTable:
            {
              // xml equiv: https://tools.oasis-open.org/version-control/browse/wsvn/html-cals-interoperability/trunk/cals-table-2-51.xml
              var table = new Table();
              // Expects items[0] to be the thead with its single header row and items[1] to be the
              // tbody. One column is added per header cell. Header cells are bold with a thin
              // bottom border in semi-transparent black. Body rows get one cell per row item,
              // whatever the column count.
              var grp = new TableRowGroup();                // the only row group we want in this framework
              var thread = new TableRow() { FontWeight = FontWeights.Bold };
              var light = Color.FromArgb(79, 0, 0, 0);

              foreach (var tit in it.items[0].items[0].items)
              {
                table.Columns.Add(new TableColumn());
                var cell = new TableCell()
                {
                  BorderBrush = new SolidColorBrush(light),
                  BorderThickness = new Thickness(0, 0, 0, 1),
                  Blocks = { makeTextElement(tit, base_path) as Block }
                };
                thread.Cells.Add(cell);
              }
              grp.Rows.Add(thread);

              foreach (var tit in it.items[1].items)
              {
                thread = new TableRow();
                foreach (var row_data in tit.items)
                {
                  var row_cell = new TableCell
                  {
                    Blocks = { makeTextElement(row_data, base_path) as Block }
                  };
                  thread.Cells.Add(row_cell);
                }
                grp.Rows.Add(thread);
              }
              table.RowGroups.Add(grp);
              return table;
            }

          case type.eSpan:
            return toSpan(in it, in base_path);

          case type.eLineBreak:
            return new LineBreak();

          case type.eLink:
            {
              // href must be an absolute URI; a relative one throws, and the link becomes null.
              // helpid links show no tooltip, and other links show their URI.
              var result = new Hyperlink { NavigateUri = new Uri(((XElement)it.e).Attribute("href").Value) };
              if (result.NavigateUri.Scheme != "helpid")
                result.ToolTip = result.NavigateUri.ToString();
              result.RequestNavigate += doNavigate;
              result.Inlines.AddRange(it.items.Select(t => makeTextElement(t, base_path)));
              return result;
            }

          case type.eImage:
          case type.eImageInline:
            return toImage(in it, base_path);

          case type.eNote:
            return toNote(it);

          case type.eFigure:
            return toFigure(it, base_path);

          case type.eFigcaption:
            return toFigurecaption(it, base_path);

          case type.eText:
            {
              // not sure what other options. looked, but docs are all over the place. Decided
              // on a dual layer. For 'text' elements, we're going to squash out spaces and newlines.
              // since we're operating in level by level mode now, markup skips none of this will get
              // destroyed.
              var t = it.txt;
              var tt = new StringBuilder(t.Length);
              // Example: "a \n  b" becomes "a b". The newline is skipped without changing last, so
              // the following spaces count as repeats of the space before it. A bare "a\nb"
              // becomes "ab". Tabs and carriage returns are kept.
              char last = '\0';
              // collapse out repeated white space in place.
              for (int i = 0, e = t.Length; i < e; ++i)
              {
                if (t[i] == '\n')
                  continue;
                if (t[i] == ' ' && last == ' ')
                  continue;
                tt.Append(t[i]);
                last = t[i];
              }
              return new Run { Text = tt.ToString() };
            }
        }
      }
      catch { }
      return null;
    }

    private static TextElement toHR(in sp hr)
    {
      // Draws the rule as an empty container with only a bottom border. The style color is used if
      // set, otherwise opaque black.
      var _attr = read_attr(hr);
      var _color = Color.FromArgb(255, 0, 0, 0);
      _ = try_style(_attr, "rgb", ref _color);

      return new BlockUIContainer
      {
        BorderThickness = new Thickness(0, 0, 0, 1),
        BorderBrush = new SolidColorBrush(_color),
      };
    }

    /// <summary>
    /// Alert paragraph with a themed background and padding. The icon comes from the class value:
    /// the second space-separated token, then its second dash-separated part. For example, "alert
    /// alert-caution" gives "caution" and the warning icon. A class with fewer tokens throws, so
    /// the paragraph is dropped; an unknown type just shows no icon.
    /// </summary>
    private static TextElement toNoteP(in sp note, in Uri base_path)
    {
      var result = new Paragraph
      {
        Background = Application.Current.TryFindResource(@"Esri_Gray105") as Brush,
        Padding = new Thickness(6, 4, 4, 2)
      };
      var alert_type = note.e.Attribute("class").Value.Split(' ')[1].Split('-')[1];
      var img_key = alert_type switch
      {
        "note" => "NoteIntel16",
        "license" => "LicensedPortal16",
        "caution" => "GenericWarning_Gray16",
        "legacy" => "GenericWarning_Gray16",
        _ => null
      };
      if (img_key != null)
      {
        var img = new Image
        {
          Source = Application.Current.MainWindow.TryFindResource(img_key) as DrawingImage,
          Width = 16,
          Height = 16,
          Margin = new Thickness(0, 0, 4, -2)
        };
        result.Inlines.Add(new InlineUIContainer(img));
      }
      // The content is flattened to inlines and materialized before it is added, with the leading
      // line break dropped.
      result.Inlines.AddRange(toInlines(note, base_path).SkipWhile(it => it is LineBreak).ToList());
      return result;
    }

    /// <summary>
    /// The whole figure, image and caption included, becomes one paragraph. The caption follows the
    /// image after a line break.
    /// </summary>
    private static TextElement toFigure(in sp figure, in Uri base_path)
    {
      var result = new Paragraph();
      result.Inlines.AddRange(toInlines(figure, base_path).SkipWhile(it => it is LineBreak).ToList());
      return result;
    }

    /// <summary>
    /// Flattens a caption node into one paragraph, the same way toFigure does.
    /// </summary>
    private static TextElement toFigurecaption(in sp fcap, in Uri base_path)
    {
      var result = new Paragraph();
      result.Inlines.AddRange(toInlines(fcap, base_path).SkipWhile(it => it is LineBreak).ToList());
      return result;
    }

    /// <summary>
    /// Resolves an image path in order. First, an absolute file URI that exists, or whose path
    /// contains the archive segment tested below, is returned. Next, the path is resolved against
    /// base_path and returned if the file exists. Then "../../icons/Foo.png" maps to
    /// "resourcekey:Foo" when a DrawingImage resource named Foo exists. Otherwise, the raw path is
    /// returned as a relative-or-absolute URI for dynImage to try.
    /// </summary>
    private static Uri make_uri(string path, in Uri base_path)
    {
      Uri result = null;
      try
      {
        result = new Uri(path);
        if (result.IsFile == true)
        {
          if (result.LocalPath.Contains(".atbx\\") || File.Exists(result.LocalPath))
            return result;
        }
        result = null;
      }
      catch
      {
        result = null;
      }

      try
      {
        result = new Uri(base_path, path);
        if (result.IsFile == true && File.Exists(result.LocalPath))
          return result;

        // special case for the single loaded-as-image item we need to replace.
        if (path.StartsWith("../../icons/"))
        {
          var key = Path.GetFileNameWithoutExtension(path);
          var t = System.Windows.Application.Current.MainWindow.TryFindResource(key);
          if (t is DrawingImage)
            return new Uri("resourcekey:" + key);
        }
        result = null;
      }
      catch
      {
        result = null;
      }
      return new Uri(path, UriKind.RelativeOrAbsolute);
    }

    /// <summary>
    /// Builds an image from base64 element content (data) or from the src attribute. Width and
    /// height come from the style: both set means Fill, otherwise Uniform. alt becomes a quoted
    /// tooltip. Inline images get small side margins and are returned as containers; block images
    /// are wrapped in a paragraph. Any failure shows the element's XML in red instead.
    /// </summary>
    private static TextElement toImage(in sp it, Uri base_path)
    {
      try
      {
        var attr = read_attr(it);
        var width = xdoc.get_style<double>(attr, "width");
        var height = xdoc.get_style<double>(attr, "height");
        var stretch = Stretch.Uniform;
        if (width != null && height != null)
          stretch = Stretch.Fill;
        else if (width != null || height != null)
          stretch = Stretch.Uniform;

        dynImage i;
        if (it.e.Name.LocalName.ToLower() == "data")
        {
          i = new dynImage(new MemoryStream(Convert.FromBase64String(it.e.Value)), width, height) { Stretch = stretch };
        }
        else
        {
          var img_src = it.e.Attribute("src")?.Value;
          var uri = make_uri(img_src, in base_path);
          i = new dynImage(in uri, width, height) { Stretch = stretch };
        }

        var result = new InlineUIContainer(i);
        var alt = it.e.Attribute("alt")?.Value;
        if (alt != null)
          result.ToolTip = new ToolTip { Content = new Label { Content = "'" + alt + "'" } };
        if (it.type == type.eImageInline)
        {
          i.Margin = new Thickness(2, 0, 2, 0);
          return result;
        }
        return new Paragraph(result);
      }
      catch
      { }
      return new InlineUIContainer(
        new TextBlock(new Run(it.e.ToString())) { Foreground = System.Windows.Media.Brushes.Red }
      );
    }

    /// <summary>
    /// The type attribute picks the icon and the localized label; legacy reuses the caution label.
    /// An unknown type returns null and the note is dropped. Only the icon and label are shown. The
    /// line height of 16 matches the icon size.
    /// </summary>
    private static TextElement toNote(in sp note)
    {
      try
      {
        var data = note.e.Attribute("type").Value switch
        {
          "note" => new { img = "NoteIntel16", txt = LocalResources.GpResources.xdoc_Note },
          "caution" => new { img = "GenericWarning_Gray16", txt = LocalResources.GpResources.xdoc_Caution },
          "license" => new { img = "LicensedPortal16", txt = LocalResources.GpResources.xdoc_License },
          "legacy" => new { img = "GenericWarning_Gray16", txt = LocalResources.GpResources.xdoc_Caution },
          _ => null
        };
        if (data is null)
          return null;

        var result = new Paragraph(new InlineUIContainer(new Image
        {
          Source = Application.Current.MainWindow.TryFindResource(data.img) as DrawingImage,
          Width = 16,
          Height = 16,
          Margin = new Thickness(0, 0, 4, -2)
        }));
        result.LineHeight = 16.0;
        result.Margin = new Thickness(0, 2, 0, 0);  // offset alignment so that text baseline of hdr lines up with first paragraph
        result.Inlines.Add(new Run(data.txt));
        return result;
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Picks Bold when the bold flag is set, otherwise Italic when the italic flag is set,
    /// otherwise a plain Span. It then layers on color, the class presets, font family, baseline,
    /// underline and the missing italic or bold. An explicit font-weight, set last, wins. Example:
    /// &lt;strong&gt; carries a theme color and font-weight Bold but no bold flag, so it becomes a
    /// Span with that color and weight.
    /// </summary>
    private static Span toSpan(in sp it, in Uri base_path)
    {
      Span span = null;
      var attr = read_attr(it);
      switch (it.type)
      {
        default:
          if (attr.ContainsKey("bold"))
            span = new Bold();
          else if (attr.ContainsKey("italic"))
            span = new Italic();
          break;
      }
      if (span == null)
        span = new Span();

      var rgb = xdoc.get_style<Color>(attr, "rgb");
      if (rgb != null)
        span.Foreground = new SolidColorBrush(rgb.Value);
      switch (it.e.Attribute("class")?.Value)
      {
        case "esri_uicontrol":
          span.Foreground = Application.Current.TryFindResource("Esri_Gray150") as Brush;
          span.FontWeight = FontWeights.SemiBold;
          break;

        case "esri_fieldname":
          span.Foreground = Application.Current.TryFindResource("Esri_Gray140") as Brush;
          span.FontWeight = FontWeights.Bold;
          break;
      }

      var font_family = string.Empty;
      if (try_style(attr, "font-family", ref font_family) == true)
        span.FontFamily = new FontFamily(font_family);

      var _va = get_style<BaselineAlignment>(attr, "vertical-align");
      if (_va != null)
        span.BaselineAlignment = _va.Value;
      if (attr.ContainsKey("underline") == true)
        span.TextDecorations.Add(TextDecorations.Underline);
      if (!(span is Italic) && attr.ContainsKey("italic") == true)
        span.FontStyle = FontStyles.Italic;
      if (!(span is Bold) && attr.ContainsKey("bold") == true)
        span.FontWeight = FontWeights.Bold;

      var _fontWeight = FontWeights.Normal;
      if (try_style(attr, "font-weight", ref _fontWeight) == true)
        span.FontWeight = _fontWeight;

      var title = it.e.Attribute("title")?.Value;
      if (!string.IsNullOrEmpty(title))
      {
        // keeping around a hint about how the 'light up' worked
        span.Tag = span.Background;
        WeakEventManager<ContentElement, MouseEventArgs>.AddHandler(span, "MouseEnter", (_s, _) =>
        {
          try
          {
            if (_s is Inline c)
            {
              c.Background = Application.Current.TryFindResource(@"Esri_Gray110") as Brush;
            }
          }
          catch { }
        });
        WeakEventManager<ContentElement, MouseEventArgs>.AddHandler(span, "MouseLeave", (_s, _) =>
        {
          try
          {
            if (_s is Inline c)
            {
              c.Background = c.Tag as Brush;
            }
          }
          catch { }
        });
        span.Cursor = Cursors.Arrow;
        span.ToolTip = new ToolTip { Content = new Label { Content = "'" + title + "'" } };
      }
      // Copied to a local because a lambda cannot capture an in parameter.
      Uri bp = base_path;
      span.Inlines.AddRange(it.items.Select(t => makeTextElement(t, bp)));
      return span;
    }
  }
}
