/*
 * Fills a backstage info panel from the current project's metadata on the view model. On load,
 * each metadata element is shown or collapsed depending on whether its text is empty. The
 * description and terms-of-use HTML are wrapped in a themed page and loaded into WebView2
 * controls. GetConfiguredHtmlString builds that page with HtmlAgilityPack, adding a style block
 * picked by the theme flag and rewriting pt font sizes on styled spans to px. When a web view
 * finishes navigating, its handler measures the page by script, fits the control's height, keeps a
 * per-view height offset, and only then subscribes to SizeChanged, which refits from the first
 * body child plus that offset.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core;
using HtmlAgilityPack;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for InfoBackstageView.xaml
  /// </summary>
  internal partial class InfoBackstageView : UserControl
  {

    public InfoBackstageView()
    {
      InitializeComponent();
    }

    #region Backstage Controls
    private async void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      // If DataContext is not an InfoBackstageViewModel, nothing below runs and every element
      // keeps the visibility it was given in XAML.
      var vm = DataContext as InfoBackstageViewModel;
      if (vm is not null)
      {
        if (!string.IsNullOrEmpty(vm.CurrentProject.Description))
        {
          MetadataDescriptionWebViewBrowser.Visibility = Visibility.Visible;
          // NavigateToString needs an initialized CoreWebView2, so the core is awaited first; the
          // two web views initialize one after the other because the awaits are sequential.
          await MetadataDescriptionWebViewBrowser.EnsureCoreWebView2Async();
          // If the description cannot be parsed, the returned string is empty and the view
          // navigates to an empty page instead of being collapsed.
          var fullHtml = GetConfiguredHtmlString(vm.CurrentProject.Description);
          MetadataDescriptionWebViewBrowser.NavigateToString(fullHtml);
        }
        else
        {
          MetadataDescriptionWebViewBrowser.Visibility = Visibility.Collapsed;
        }

        if (!string.IsNullOrEmpty(vm.CurrentProject.AccessConstraints))
        {
          MetadataTermsOfUseWebViewBrowser.Visibility = Visibility.Visible;
          await MetadataTermsOfUseWebViewBrowser.EnsureCoreWebView2Async();
          var fullHtml = GetConfiguredHtmlString(vm.CurrentProject.AccessConstraints);
          MetadataTermsOfUseWebViewBrowser.NavigateToString(fullHtml);
        }
        else
        {
          MetadataTermsOfUseWebViewBrowser.Visibility = Visibility.Collapsed;
        }

        // Tags, credits and summary are plain text blocks; only their visibility is decided here.
        if (!string.IsNullOrEmpty(vm.CurrentProject.Tags))
        {
          MetadataTagsTextBlock.Visibility = Visibility.Visible;
        }
        else
        {
          MetadataTagsTextBlock.Visibility = Visibility.Collapsed;
        }

        if (!string.IsNullOrEmpty(vm.CurrentProject.Credits))
        {
          MetadataCreditsTextBlock.Visibility = Visibility.Visible;
        }
        else
        {
          MetadataCreditsTextBlock.Visibility = Visibility.Collapsed;
        }

        if (!string.IsNullOrEmpty(vm.CurrentProject.Summary))
        {
          MetadataSummaryTextBlock.Visibility = Visibility.Visible;
        }
        else
        {
          MetadataSummaryTextBlock.Visibility = Visibility.Collapsed;
        }
      }
    }
    #endregion

    #region HTML Configuration
    /// <summary>
    /// Returns an empty string when DataContext is not the view model or when CreateNode rejects
    /// the input; otherwise it returns the serialized head and body document.
    /// </summary>
    private string GetConfiguredHtmlString(string initialHtml)
    {
      var retVal = string.Empty;
      if (DataContext is InfoBackstageViewModel vm)
      {
        var document = new HtmlDocument();
        var docHead = HtmlNode.CreateNode("<head></head>");
        var docBody = HtmlNode.CreateNode("<body></body>");
        document.DocumentNode.AppendChild(docHead);
        document.DocumentNode.AppendChild(docBody);

        // Create the style node with the required styles
        var style = HtmlNode.CreateNode("<style></style>");
        // A true IsLightTheme selects the light stylesheet; any other value uses the shared dark
        // and high-contrast one.
        style.InnerHtml = vm.IsLightTheme ? _styleStringLightTheme : _styleStringDarkAndHCTheme;
        docHead.AppendChild(style);

        // Add the html string
        if (!string.IsNullOrEmpty(initialHtml))
        {
          HtmlNode descriptionNode;
          try
          {
            // Only the single node returned by CreateNode is placed in the body, so it becomes
            // body.children[0], which the height scripts measure.
            descriptionNode = HtmlNode.CreateNode(initialHtml);
          }
          catch (Exception)
          {
            // The html could not be parsed, so there is nothing to display
            return string.Empty;
          }
          docBody.AppendChild(descriptionNode);
        }

        // SelectNodes returns null rather than an empty collection when no span has a style
        // attribute, which is why the null check comes first.
        var selectedSpanNodes = docBody.SelectNodes("//span[@style]");

        if (selectedSpanNodes != null && selectedSpanNodes.Count > 0)
        {
          // Some spans contain font sizes in "pt", but should be using "px".
          foreach (var span in selectedSpanNodes)
          {
            var styleString = span.Attributes["style"].Value;
            string finalStyleStr = "";
            // Each declaration is rebuilt and appended with a trailing semicolon, e.g.
            // "font-size:12pt;color:red" becomes "font-size:13.33px;color:red;".
            foreach (var element in styleString.Split(";"))
            {
              var currentFont = element.Split(":");
              // The property name is compared case-insensitively, but the value must match a case
              // label exactly, so "font-size: 12pt" with a space does not match any case.
              if (currentFont[0].ToLower() == "font-size")
              {
                switch (currentFont[1])
                {
                  case "8pt":
                    currentFont[1] = currentFont[1].Replace("8pt", "7px");
                    finalStyleStr += String.Join(':', currentFont) + ";";
                    continue;
                  case "9pt":
                    currentFont[1] = currentFont[1].Replace("9pt", "9.33px");
                    finalStyleStr += String.Join(':', currentFont) + ";";
                    continue;
                  case "10pt":
                    currentFont[1] = currentFont[1].Replace("10pt", "10.66px");
                    finalStyleStr += String.Join(':', currentFont) + ";";
                    continue;
                  case "12pt":
                    currentFont[1] = currentFont[1].Replace("12pt", "13.33px");
                    finalStyleStr += String.Join(':', currentFont) + ";";
                    continue;
                  case "14pt":
                    currentFont[1] = currentFont[1].Replace("14pt", "14.66px");
                    finalStyleStr += String.Join(':', currentFont) + ";";
                    continue;
                  case "16pt":
                    currentFont[1] = currentFont[1].Replace("16pt", "16px");
                    finalStyleStr += String.Join(':', currentFont) + ";";
                    continue;
                  // A font-size whose value is not in the table is dropped from the rebuilt style,
                  // so that span falls back to the inherited 12px body size.
                  default:
                    continue;
                }
              }

              finalStyleStr += element + ";";
            }

            span.Attributes["style"].Value = finalStyleStr;
          }
        }

        var bodyString = new StringWriter(new StringBuilder());
        // Save writes the whole document, including the head with the style block, to the string
        // writer.
        document.Save(bodyString);

        retVal = bodyString.ToString();
      }

      return retVal;
    }
    #endregion

    #region Web Views
    private async void MetadataDescriptionWebViewBrowser_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
    {
      // subscribe to the control's size changed event AFTER the initial navigation completes, otherwise the size change
      // will trigger during navigation and the scripts will fail due to document state.
      MetadataDescriptionWebViewBrowser.SizeChanged += MetadataDescriptionWebViewBrowser_SizeChanged;

      // ExecuteScriptAsync returns the script result as JSON; a number comes back as bare digits,
      // so double.TryParse can read it directly.
      var bodyScrollHeightString = await MetadataDescriptionWebViewBrowser.ExecuteScriptAsync(_bodyScrollHeightScript);
      var bodyOffsetHeightString = await MetadataDescriptionWebViewBrowser.ExecuteScriptAsync(_bodyOffsetHeightScript);
      var scrollHeightString = await MetadataDescriptionWebViewBrowser.ExecuteScriptAsync(_childScrollHeightScript);

      if (double.TryParse(bodyScrollHeightString, out var bodyScrollHeight)
          && double.TryParse(scrollHeightString, out var _)
          && double.TryParse(bodyOffsetHeightString, out var bodyOffsetHeight))
      {
        // The offset is the body's scroll height minus its offset height, e.g. 120 - 108 = 12; the
        // control is first sized to the full scroll height of 120.
        _metadataDescriptionWebViewBrowserBodyHeightFudge = bodyScrollHeight - bodyOffsetHeight;
        MetadataDescriptionWebViewBrowser.Height = bodyScrollHeight;
      }
    }

    /// <summary>
    /// Runs only after the first navigation has completed, because that is where this handler is
    /// subscribed.
    /// </summary>
    private async void MetadataDescriptionWebViewBrowser_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Measures the first body child, which is the parsed description, and adds the stored offset
      // so the body's extra height is kept.
      if (double.TryParse(await MetadataDescriptionWebViewBrowser.ExecuteScriptAsync(_childScrollHeightScript), out var height))
      {
        MetadataDescriptionWebViewBrowser.Height = height + _metadataDescriptionWebViewBrowserBodyHeightFudge;
      }
    }

    /// <summary>
    /// Both offsets stay 0 until the matching NavigationCompleted handler parses all three script
    /// results.
    /// </summary>
    private double _metadataDescriptionWebViewBrowserBodyHeightFudge = 0;
    private double _metadataTermsOfUseWebViewBrowserBodyHeightFudge = 0;
    /// <summary>
    /// The three scripts each return one height in pixels. They read the body's scroll height, the
    /// body's offset height, and the scroll height of the body's first child.
    /// </summary>
    private string _bodyScrollHeightScript = "(function(){ var value; value=document.body.scrollHeight; return value; })();";
    private string _bodyOffsetHeightScript = "(function(){ var value; value=document.body.offsetHeight; return value; })();";
    private string _childScrollHeightScript = "(function(){ var value; value=document.body.children[0].scrollHeight; return value; })();";

    private async void MetadataTermsOfUseWebViewBrowser_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
    {
      // subscribe to the control's size changed event AFTER the initial navigation completes, otherwise the size change
      // will trigger during navigation and the scripts will fail due to document state.
      MetadataTermsOfUseWebViewBrowser.SizeChanged += MetadataTermsOfUseWebViewBrowser_SizeChanged;

      var bodyScrollHeightString = await MetadataTermsOfUseWebViewBrowser.ExecuteScriptAsync(_bodyScrollHeightScript);
      var bodyOffsetHeightString = await MetadataTermsOfUseWebViewBrowser.ExecuteScriptAsync(_bodyOffsetHeightScript);
      var scrollHeightString = await MetadataTermsOfUseWebViewBrowser.ExecuteScriptAsync(_childScrollHeightScript);

      if (double.TryParse(bodyScrollHeightString, out var bodyScrollHeight)
          && double.TryParse(scrollHeightString, out var scrollHeight)
          && double.TryParse(bodyOffsetHeightString, out var bodyOffsetHeight))
      {
        // The terms-of-use offset adds one extra pixel, e.g. 120 - 108 + 1 = 13.
        _metadataTermsOfUseWebViewBrowserBodyHeightFudge = bodyScrollHeight - bodyOffsetHeight + 1;
        MetadataTermsOfUseWebViewBrowser.Height = bodyScrollHeight;
      }
    }

    private async void MetadataTermsOfUseWebViewBrowser_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (double.TryParse(await MetadataTermsOfUseWebViewBrowser.ExecuteScriptAsync(_childScrollHeightScript), out var height))
      {
        // With an offset of 13 and a first-child height of 95, the control is set to 108.
        MetadataTermsOfUseWebViewBrowser.Height = height + _metadataTermsOfUseWebViewBrowserBodyHeightFudge;
      }
    }
    #endregion Web Views

    #region HTML data

    /// <summary>
    /// The body uses overflow hidden, so content beyond the control's height is not scrollable;
    /// this is why the height handlers fit the control to the content. Links get pointer-events
    /// none, so they cannot be clicked.
    /// </summary>
    private string _styleStringLightTheme = "\r\n    body {\r\n      font-family: \"Segoe UI\", Arial, Sans-serif;\r\n      font-size: 12px;\r\n      color: #1E1E1E;\r\n      margin: 6px, 6px, 6px, 0px;\r\n      overflow: hidden\r\n    }    \r\n    div {\r\n      margin: 0px 0px 0px 0px;\r\n    }\r\n    p {\r\n      margin: 0px 0px 6px 0px;\r\n    }\r\n    .center {\r\n      text-align: center;\r\n    }    \r\n    a:link {\r\n      color: #00619B;\r\n      font-weight: normal;\r\n      text-decoration: none;\r\n      pointer-events: none;\r\n    }";
    /// <summary>
    /// Differs from the light stylesheet in its text and link colors, and it also styles plain a
    /// elements, not only a:link.
    /// </summary>
    private string _styleStringDarkAndHCTheme = "\r\n    body {\r\n      font-family: \"Segoe UI\", Arial, Sans-serif;\r\n      font-size: 12px;\r\n      color: #DFDFDF;\r\n      margin: 6px, 6px, 6px, 0px;\r\n      overflow: hidden\r\n    }    \r\n    div {\r\n      margin: 0px 0px 0px 0px;\r\n    }\r\n    p {\r\n      margin: 0px 0px 6px 0px;\r\n    }\r\n    .center {\r\n      text-align: center;\r\n    }    \r\n    a:link {\r\n      color: #3FA6FF;\r\n      font-weight: normal;\r\n      text-decoration: none;\r\n      pointer-events: none;\r\n    }\r\na {\r\n      color: #3FA6FF;\r\n      font-weight: normal;\r\n      text-decoration: none;\r\n      pointer-events: none;\r\n    }";

    #endregion HTML data

  }
}
