using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Utility class for hyperlink functions
  /// </summary>
  internal class HyperlinkUtil
  {
    private static HttpClient _httpClient;
    #region Static Methods
    internal static bool IsValidUrl(string spec)
    {
      if (string.IsNullOrEmpty(spec))
        return false;
      if (Path.IsPathRooted(spec) && spec.IndexOfAny(Path.GetInvalidPathChars()) < 0)
        return true;
      string spec2 = spec.ToLower();
      if (spec.StartsWith("www."))
        spec2 = "https://" + spec;
      Uri result;
      if (!Uri.TryCreate(spec2, UriKind.Absolute, out result))
        return false;
      return TableHyperlinkHelper.IsSafeUri(result, true);
    }

    // Scans the text of the active element view for links
    internal static void ScanForLinks()
    {
      ScanForLinks(LayoutsModule.ActiveElementView);
    }

    /// <summary>
    /// Rewrites the edit sketch only when scanning made the tagged text longer, that is, when tags
    /// were added. If nothing changed, the sketch and its selection are left alone.
    /// </summary>
    internal static void ScanForLinks(Mapping.View view)
    {
      if (view is null)
        return;
      var txt = view.QueryEditSketchTaggedText();
      if (string.IsNullOrEmpty(txt))
        return;
      var editedTxt = LayoutUtil.ScanForHyperlinks(txt);
      if (editedTxt.Length <= txt.Length)
        return;
      // Selects the whole old text so that the replace call swaps all of it for the tagged
      // version.
      view.SetEditSketchTextSelection(0, txt.Length);
      view.ReplaceEditSketchTaggedText(editedTxt);
    }

    /// <summary>
    /// Creates text that tags the text as a link
    /// </summary>
    /// <param name="address">Address of the link</param>
    /// <param name="displayText">Display text</param>
    /// <returns></returns>
    public static string TagLink(string address, string displayText)
    {
      if (address != displayText)
        return "<LINK url=\"" + address + "\">" + displayText + "</LINK>";
      return "<LINK>" + address + "</LINK>";
    }

    /// <summary>
    /// Removes link color tags from text
    /// </summary>
    /// <param name="inText">Text to remove color tags from</param>
    /// <returns>Text with link color tags removed</returns>
    public static string RemoveLinkColorTags(string inText)
    {
      // Drops only <CLR ...> tags that carry red="0", green="122" and blue="194" along with a
      // closing '>', and their matching </CLR>. Any other colour tag is copied through unchanged.
      string outText = "";
      bool foundColor = false;

      for (int inTextI = 0; inTextI < inText.Length; inTextI++)
      {
        char ch = inText[inTextI];

        // The remaining suffix is rebuilt on every character, so the cost grows with the square of
        // the text length.
        string checkString = inText.Substring(inTextI, inText.Length - inTextI);

        if (checkString.ToUpper().StartsWith(@"<CLR"))
        {
          int red = checkString.IndexOf("red=\"0\"", 4);
          int green = checkString.IndexOf("green=\"122\"", 4);
          int blue = checkString.IndexOf("blue=\"194\"", 4);
          int end = checkString.ToUpper().IndexOf(">", 4);
          if (red >= 0 && red < end && green >= 0 && green < end && blue >= 0 && blue < end && end >= 0)
          {
            // Skips to the tag's '>'; the loop's increment then moves past it.
            inTextI += end;
            foundColor = true;
          }
          else
            outText += ch;
        }
        else if (checkString.ToUpper().StartsWith(@"</CLR>") && foundColor)
        {
          inTextI += 5;
          foundColor = false;
        }
        else
          outText += ch;
      }
      return outText;
    }

    /// <summary>
    /// Functions for clicking on a hyperlink
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Arguments for click</param>
    public static void RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
      // File URIs are never launched. Other safe URIs are opened through the shell's default handler.
      if (!e.Uri.IsFile && TableHyperlinkHelper.IsSafeUri(e.Uri, true))
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.ToString())
        {
          UseShellExecute = true
        });
    }

    /// <summary>
    /// Scans for links embedded in a line of text
    /// </summary>
    /// <param name="line">Line to scan for links</param>
    /// <param name="paragraph">Paragraph to add runs to</param>
    public static void ScanForLinkTags(string line, Paragraph paragraph)
    {
      // Tag searches run on the upper-cased copy, but the text itself is cut from the original
      // line, so both must keep the same indices.
      string uLine = line.ToUpper();
      if (uLine.Contains(@"<LINK"))
      {
        int curIndex = 0;
        int openIndexBase = uLine.IndexOf(@"<LINK>");
        int openIndex = uLine.IndexOf(@"<LINK ");
        TextPointer linkStart;
        // Finding a position's offset from itself is always 0.
        int linkStartPos = paragraph.ContentStart.GetOffsetToPosition(paragraph.ContentStart);
        int linkEnd = -1;
        while (openIndexBase >= 0 || openIndex >= 0)
        {
          // When both tag forms occur, whichever appears earlier in the line is handled first.
          if (openIndexBase >= 0 && (openIndex < 0 || openIndexBase < openIndex))
          {
            string leadingText = line.Substring(curIndex, openIndexBase - curIndex);
            paragraph.Inlines.Add(leadingText);

            linkEnd = uLine.IndexOf(@"</LINK>", openIndexBase);
            if (linkEnd < 0)
            {
              curIndex = openIndexBase;
              break;
            }

            // Here 6 is the length of "<LINK>".
            int openStart = openIndexBase + 6;
            int openLength = linkEnd - openStart;
            string address = line.Substring(openStart, openLength);

            var newLink = new Hyperlink { IsEnabled = true };
            newLink.Foreground = System.Windows.Media.Brushes.DodgerBlue;
            newLink.TextDecorations = null;

            // setup events
            newLink.MouseEnter += NewLink_MouseEnter;
            newLink.MouseLeave += NewLink_MouseLeave;

            // add text to anchor
            newLink.Inlines.Add(address);

            int csOffset = linkStartPos + openIndexBase;
            linkStart = paragraph.ContentStart.GetPositionAtOffset(csOffset);

            // A Uri that fails to parse, such as a relative address, still shows the link text,
            // but with no navigation target and with an "unable to navigate" tooltip.
            try
            {
              newLink.NavigateUri = new Uri(address);
              newLink.ToolTip = address + Resources.FollowLinkTip;

              // set click function
              newLink.RequestNavigate += RequestNavigate;

              // add anchor to view
              paragraph.Inlines.Add(newLink);
            }
            catch (Exception)
            {
              newLink.NavigateUri = null;
              newLink.ToolTip = Resources.UnableToNavigate;
              paragraph.Inlines.Add(newLink);
            }

            // Here 7 is the length of "</LINK>".
            curIndex = linkEnd + 7;

          }
          else if (openIndex >= 0)
          {
            string leadingText = line.Substring(curIndex, openIndex - curIndex);
            paragraph.Inlines.Add(new System.Windows.Documents.Run(leadingText));

            linkEnd = uLine.IndexOf(@"</LINK>", openIndex);
            if (linkEnd < 0)
            {
              curIndex = openIndex;
              break;
            }

            // The url attribute is assumed to follow this tag. If it is missing, -1 would be
            // passed as a start index and throw.
            int urlIndex = uLine.IndexOf(@"URL", openIndex);
            int equalsIndex = uLine.IndexOf("=", urlIndex);
            int firstQuote = uLine.IndexOf('\"', equalsIndex);
            int lastQuote = uLine.IndexOf('\"', firstQuote + 1);
            int index = uLine.IndexOf(">", lastQuote + 1);
            int openStart = firstQuote + 1;

            // Empty quotes or a missing '>' skip the link, and its text is dropped.
            if (lastQuote >= 0 && firstQuote >= 0 && index >= 0 && lastQuote > firstQuote + 1)
            {
              string address = line.Substring(openStart, lastQuote - firstQuote - 1);
              string text = line.Substring(index + 1, linkEnd - index - 1);

              var newLink = new Hyperlink { IsEnabled = true };
              newLink.Foreground = System.Windows.Media.Brushes.DodgerBlue;
              newLink.TextDecorations = null;
              
              // setup events
              newLink.MouseEnter += NewLink_MouseEnter;
              newLink.MouseLeave += NewLink_MouseLeave;

              // add text to anchor
              newLink.Inlines.Add(text);

              int csOffset = linkStartPos + openIndex;
              linkStart = paragraph.ContentStart.GetPositionAtOffset(csOffset + 4);
              
              try
              {
                // create anchor object
                newLink.NavigateUri = new Uri(address);
                newLink.ToolTip = address + Resources.FollowLinkTip;

                // set click function
                newLink.RequestNavigate += RequestNavigate;
              }
              catch (Exception)
              {
                newLink.NavigateUri = null;
                newLink.ToolTip = Resources.UnableToNavigate;
              }

              // add anchor to view
              paragraph.Inlines.Add(newLink);
            }
            curIndex = linkEnd + 7;
          }
          // The search restarts at the last closing tag, so any tag that starts before it is not
          // searched for again.
          openIndexBase = uLine.IndexOf(@"<LINK>", linkEnd);
          openIndex = uLine.IndexOf(@"<LINK ", linkEnd);
        }
        if (linkEnd < 0)
        {
          paragraph.Inlines.Add(new System.Windows.Documents.Run(line.Substring(curIndex)));
          return;
        }
        int endIndex = linkEnd + 7;
        if (endIndex < line.Length)
        {
          int lineLen = line.Length;
          // Text after the last closing tag runs up to a later opening tag only when that tag was
          // never handled. Otherwise it runs to the end of the line.
          if (openIndexBase > linkEnd)
            lineLen = openIndexBase;
          else if (openIndex > linkEnd)
            lineLen = openIndex;
          string trailingText = line.Substring(endIndex, lineLen - endIndex);
          paragraph.Inlines.Add(new System.Windows.Documents.Run(trailingText));
        }
        curIndex = endIndex;
      }
      else
        paragraph.Inlines.Add(new System.Windows.Documents.Run(line));
    }

    /// <summary>
    /// Displays the hyperlink dialog to show for the currently selected text to insert/edit a hyperlink
    /// </summary>
    public static async void ShowHyperlinkDialog()
    {
      if (LayoutsModule.ActiveElementView == null)
        return;

      // Initialize based on any selected text
      string displayText = "";
      string address = "";
      if (LayoutsModule.ActiveElementView.IsTextEditingActive)
      {
        string taggedText = LayoutsModule.ActiveElementView.QueryEditSketchText();
        if (!string.IsNullOrEmpty(taggedText))
        {
          int selectStart = 0, selectEnd = 0;
          displayText = LayoutsModule.ActiveElementView.QueryEditSketchTextSelection(ref selectStart, ref selectEnd);
          // Goes on when there is a real range, or when the caret is not at the end of the text
          // and either sits past the start or something was returned as selected.
          if ((taggedText.Length != selectEnd && (selectStart != 0 || !string.IsNullOrEmpty(displayText))) || selectStart != selectEnd)
          {
            // Create a selction modle of tagged text
            int min = Math.Min(selectStart, selectEnd);
            int max = Math.Max(selectStart, selectEnd);

            // API Bug - the max will sometimes extend beyond the text
            if (displayText?.Length > taggedText.Length)
            {
              displayText = displayText.Substring(min, taggedText.Length - min);
              max = min + displayText.Length;
            }

            // Trim whitespace
            while (max >= min && max > 0)
            {
              if (char.IsWhiteSpace(taggedText[max - 1]))
                max--;
              else
                break;
            }
            // If the range is all whitespace, min can reach taggedText.Length and the index goes
            // out of range.
            while (min <= max && char.IsWhiteSpace(taggedText[min]))
              min++;

            // ElementText works on display positions taken from the tagged text, so the range
            // found here is read as a display range.
            ElementText eText = new(LayoutsModule.ActiveElementView.QueryEditSketchTaggedText());
            eText.Selection = new Tuple<int, int>(min, max);
            if (eText.IsHyperlinkSelected)
            {
              address = eText.SelectedHyperlink;
              displayText = eText.SelectedText;
              LayoutsModule.ActiveElementView.SetEditSketchTextSelection(eText.Selection.Item1, eText.Selection.Item2);
            }
          }
        }
      }


      // Open and process the hyperlink dialog
      HyperlinkDialogViewModel hyperlinkDialogViewModel = new HyperlinkDialogViewModel()
      {
        DisplayText = displayText,
        Address = address
      };

      DialogManager.ShowDialog(hyperlinkDialogViewModel);

      if (hyperlinkDialogViewModel.DialogResult == true)
      {
        // Nothing is inserted when the user changes neither field.
        if (displayText != hyperlinkDialogViewModel.DisplayText || address != hyperlinkDialogViewModel.Address)
        {
          string updatedAddress = await UpdateAddressScheme(hyperlinkDialogViewModel.Address);
          string taggedText = "";
          if (string.IsNullOrEmpty(updatedAddress))
          {
            string link = hyperlinkDialogViewModel.DisplayText;
            if (HyperlinkUtil.IsValidUrl(link))
              link = "<NOLINK>" + link + "</NOLINK>"; // Prevents conversion to link when tags are rebuilt
            taggedText = HttpUtility.HtmlDecode(link);
          }
          else
          {
            string displayText2 = hyperlinkDialogViewModel.DisplayText;
            taggedText = TagLink(updatedAddress, displayText2);
          }

          // Update decoration
          if (LayoutsModule.InlineEditElement != null)
          {
            // Bold and italic buttons are turned off during the insert, and ScanForLinks runs
            // before the edit is finished so that the new tags are committed.
            LayoutsModule.ActiveElementView.BeginEditSketchProperty(SketchProperty.TextSetBoldItalicDisabled);
            LayoutsModule.ActiveElementView.SetEditSketchProperty(SketchProperty.TextSetBoldItalicDisabled, false, true);
            LayoutsModule.ActiveElementView.InsertEditSketchCharacters(taggedText);
            ScanForLinks();
            LayoutsModule.ActiveElementView.FinishEditSketchElement();
          }
        }
      }
    }

    /// <summary>
    /// Class for managing links
    /// </summary>
    public class HyperlinkSpan
    {
      /// <summary>
      /// Text that is displayed to the user
      /// </summary>
      public string DisplayText { get; set; }

      /// <summary>
      /// Address where the link points
      /// </summary>
      public string Address { get; set; }

      /// <summary>
      /// Starting position of where the link is displayed in the text
      /// </summary>
      public int DisplayStartPos { get; set; }

      /// <summary>
      /// End position of where the link is displayed in the text
      /// </summary>
      public int DisplayEndPos { get; set; }
    }

    /// <summary>
    /// Class for managing element text that has links in it
    /// </summary>
    public class ElementText
    {
      private string _taggedText = "";
      private string _selectedText = "";
      private int _selectedHyperlink = -1;
      private Tuple<int, int> _selection;

      /// <summary>
      /// Tagged text property
      /// </summary>
      public string TaggedText
      {
        get { return _taggedText; }
      }

      /// <summary>
      /// Text that is displayed if there were any hyperlinks in it
      /// </summary>
      public string DisplayText { get; set; }

      /// <summary>
      /// List of hyperlinks
      /// </summary>
      public List<HyperlinkSpan> Links { get; set; }

      /// <summary>
      /// The selected text in the element text
      /// </summary>
      public Tuple<int, int> Selection
      {
        get
        {
          return _selection;
        }
        set
        {
          _selection = value;
          _selectedText = "";
          _selectedHyperlink = -1;

          if (_selection != null)
          {
            int min = _selection.Item1;
            int max = _selection.Item2;

            // If it is a valid selection, get the selected text
            if ((min >= 0) && (max >= 0) && (max > min) && (max <= DisplayText.Length))
              _selectedText = DisplayText.Substring(min, Math.Abs(max - min));

            // Handle selected text & hyperlinks
            for (int i = 0; i < Links.Count; i++)
            {
              // If the selection is a hyperlink
              if (Links[i].DisplayStartPos == min && Links[i].DisplayEndPos == max)
              {
                _selectedHyperlink = i;
                break;
              }
              // If the selection is a cursor position in the hyperlink, select all the hyperlink text
              else if (min == max && min >= 0 && min >= Links[i].DisplayStartPos && min <= Links[i].DisplayEndPos)
              {
                _selectedHyperlink = i;
                _selection = new Tuple<int, int>(Links[i].DisplayStartPos, Links[i].DisplayEndPos);
                _selectedText = Links[i].DisplayText;
              }
              // If the selection is a portion of the hyperlink treat it like the entire hyperlink
              else if (min >= Links[i].DisplayStartPos && max <= Links[i].DisplayEndPos)
              {
                _selectedHyperlink = i;
                _selection = new Tuple<int, int>(Links[i].DisplayStartPos, Links[i].DisplayEndPos);
                _selectedText = Links[i].DisplayText;
              }
            }
          }
        }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="taggedText">Element text</param>
      public ElementText(string taggedText)
      {
        if (taggedText == null)
          _taggedText = "";
        else
          _taggedText = taggedText;
        DisplayText = "";
        Links = new List<HyperlinkSpan>();
        ScanTaggedText(taggedText);
        // Set after the scan so that the selection state starts empty over the parsed links.
        Selection = null;
      }

      /// <summary>
      /// Get the selected text
      /// </summary>
      public string SelectedText
      {
        get
        {
          return _selectedText;
        }
      }

      /// <summary>
      /// Indicates if the hyperlink is selected
      /// </summary>
      public bool IsHyperlinkSelected
      {
        get
        {
          return _selectedHyperlink >= 0;
        }
      }

      /// <summary>
      /// Query tagged text
      /// </summary>
      /// <returns>Tagged text</returns>
      public string QueryTaggedText()
      {
        return _taggedText;
      }

      /// <summary>
      /// Query display text, which is what is displayed from the tagged text
      /// </summary>
      /// <returns>Display text</returns>
      public string QueryDisplayText()
      {
        return DisplayText;
      }

      /// <summary>
      /// Returns the hyperlink if there is one selected
      /// </summary>
      public string SelectedHyperlink
      {
        get
        {
          if (_selectedHyperlink < 0 || _selectedHyperlink >= Links.Count)
            return "";
          return Links[_selectedHyperlink].Address;
        }
      }

      // Scans the tagged text and finds the links in there
      private bool ScanTaggedText(string taggedText)
      {
        if (string.IsNullOrEmpty(taggedText))
          return false;
        bool inTag = false;
        // Entities are decoded first, so positions count decoded characters.
        taggedText = HttpUtility.HtmlDecode(taggedText);
        string uTaggedText = taggedText.ToUpper();
        string cleanText = "";
        Links = new List<HyperlinkSpan>();

        for (int i = 0; i < taggedText.Length; i++)
        {
          // In the last 4 characters, which cannot hold "<LINK", characters are copied only while
          // outside a tag.
          if (i > taggedText.Length - "<LINK".Length)
          {
            if (!inTag)
              cleanText += taggedText[i];
            else if (taggedText[i] == '>')
              inTag = false;
          }
          else
          {
            string subText = uTaggedText.Substring(i, "<LINK".Length);
            if (subText == "<LINK")
            {
              // Find the closing tag
              int end = uTaggedText.IndexOf("</LINK>", i + "<LINK".Length);
              if (end == -1)
              {
                // Invalid tagged text
                return false;
              }

              int urlIndex = uTaggedText.IndexOf("URL", i + "<LINK".Length);
              if (urlIndex > i && urlIndex < end)
              {
                // Has URL=
                int url1 = uTaggedText.IndexOf('\"', urlIndex) + 1;
                // url1 is already past the first quote, so starting at url1+2 means the address
                // always has at least two characters.
                int url2 = uTaggedText.IndexOf('\"', url1 + 2);

                if (url1 == -1 || url2 == -1)
                {
                  // This skips one character further than the other paths, which move to the last
                  // '>' of the closing tag.
                  i = end + @"</LINK>".Length + 1;
                  continue;
                }
                else if (url1 >= url2)
                {
                  // Invalid tagged text
                  return false;
                }

                string ahref = taggedText.Substring(url1, url2 - url1);
                int linkStart = uTaggedText.IndexOf('>', url2);
                if (linkStart == -1)
                {
                  i = end + @"</LINK>".Length - 1;
                  continue;
                }
                linkStart++;

                if (linkStart < end)
                {
                  string displayText = taggedText.Substring(linkStart, end - linkStart);

                  HyperlinkSpan hs = new HyperlinkSpan()
                  {
                    Address = ahref,
                    DisplayText = displayText,
                    DisplayStartPos = cleanText.Length,
                    DisplayEndPos = cleanText.Length + displayText.Length
                  };

                  cleanText += displayText;
                  Links.Add(hs);
                }
              }
              else
              {
                // Here +1 skips the '>' of a bare "<LINK>".
                int linkStart = i + "<LINK".Length + 1;
                if (linkStart < end)
                {
                  string displayText = taggedText.Substring(linkStart, end - linkStart);

                  HyperlinkSpan hs = new HyperlinkSpan()
                  {
                    Address = displayText,
                    DisplayText = displayText,
                    DisplayStartPos = cleanText.Length,
                    DisplayEndPos = cleanText.Length + displayText.Length
                  };

                  cleanText += hs.DisplayText;
                  Links.Add(hs);
                }
              }
              i = end + @"</LINK>".Length - 1;
            }
            else
            {
              if (inTag)
              {
                if (taggedText[i] == '>')
                  inTag = false;
                continue;
              }
              else if (taggedText[i] == '<' && subText != "<DYN ")
                inTag = true;

              if (!inTag)
                cleanText += taggedText[i];
            }
          }
        }

        DisplayText = cleanText;
        return true;
      }
    }

    public static async Task<string> GetValidScheme(string wwwAddress)
    {
      if (string.IsNullOrEmpty(wwwAddress) ||
        !wwwAddress.ToLower().StartsWith("www."))
        return "";

      // One shared client is created lazily and reused for every probe.
      if (_httpClient == null)
        _httpClient = new();

      HttpResponseMessage resp;
      string testUri = "https://" + wwwAddress;
      try
      {
        resp = await _httpClient.GetAsync(testUri,
            HttpCompletionOption.ResponseHeadersRead);
      }
      catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
      {
        return "";
      }
      using (resp)
      {
        if (resp?.IsSuccessStatusCode == true)
        {
          return resp.RequestMessage.RequestUri.Scheme + "://";
        }
        return "";
      }
    }

    /// <summary>
    /// Changes address to use the page's url
    /// </summary>
    /// <param name="address">link</param>
    /// <returns>Link changed to use page addresses</returns>
    public static async Task<string> UpdateAddressScheme(string address)
    {
      if (!string.IsNullOrEmpty(address))
      {
        if (address.Length > 4 && address.ToLower().StartsWith("www."))
          return await GetValidScheme(address) + address;
      }
      return address;
    }

    /// <summary>
    /// Event handler for when exiting a hyperlink
    /// </summary>
    /// <param name="sender">Object that sent the event</param>
    /// <param name="e">Parameters</param>
    public static void NewLink_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      Hyperlink anchor = (Hyperlink)sender;
      anchor.TextDecorations = null;
      e.Handled = true;
    }

    /// <summary>
    /// Event handler for when entering a hyperlink
    /// </summary>
    /// <param name="sender">Object that sent the event</param>
    /// <param name="e">Parameters</param>
    public static void NewLink_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
      Hyperlink anchor = (Hyperlink)sender;
      // The underline appears on hover and is removed on leave. Both handlers mark the event as
      // handled.
      anchor.TextDecorations = new System.Windows.TextDecorationCollection();
      anchor.TextDecorations.Add(System.Windows.TextDecorations.Underline);
      e.Handled = true;
    }
    #endregion
  }
}
