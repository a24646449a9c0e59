/*
 * Binds HTML to a TextBlock through the attached HtmlText property. Each change converts the HTML
 * to a XAML Section and moves its paragraph inlines into the TextBlock, one line per paragraph.
 * Hyperlinks found along the way are wired to hl_RequestNavigate. That handler opens help-viewer
 * links as help topics and passes http, https or mailto links to the shell.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Navigation;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
	internal static class HtmlTextBoxProperties
	{
		public static string GetHtmlText(TextBlock wb)
		{
			return wb.GetValue(HtmlTextProperty) as string;
		}

		public static void SetHtmlText(TextBlock wb, string html)
		{
			wb.SetValue(HtmlTextProperty, html);
		}

		/// <summary>
		/// The default is an empty string, so setting "" on a fresh TextBlock raises no change and
		/// leaves its content as it is.
		/// </summary>
		public static readonly DependencyProperty HtmlTextProperty =
				 DependencyProperty.RegisterAttached(
					  "HtmlText", typeof(string), typeof(HtmlTextBoxProperties),
					  new UIPropertyMetadata(
						   "", OnHtmlTextChanged));

		private static void OnHtmlTextChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
		{
			TextBlock wb = depObj as TextBlock;
			if(wb == null)
				return;

			// Null or non-string values return here and leave the current inlines untouched. An
			// empty conversion result below does the same, because that return comes before
			// Inlines.Clear.
			if(e.NewValue is string == false)
				return;

			string html = e.NewValue as string;
			string xaml;
			LineBreak lineBreakToRemove = null;

			try
			{
				xaml = HtmlToXamlConverter.ConvertHtmlToXaml(html, false);
				if(string.IsNullOrEmpty(xaml))
					return;

				// Each Paragraph block of the parsed Section has its inlines flattened into the
				// single TextBlock; other blocks are skipped.
				Section section = XamlReader.Parse(xaml) as Section;

				wb.Inlines.Clear();

				for(var block = section.Blocks.FirstBlock; block != null; block = block.NextBlock)
				{
					Paragraph paragraph = block as Paragraph;
					if(paragraph == null)
						continue;
					InlineCollection paragraphInlines = paragraph.Inlines;

					// Copying to an array first lets the loop keep going while each Add takes the
					// inline out of the paragraph.
					var inlines = new Inline[paragraphInlines.Count];
					//  Copy Run into Array, Remove paragraph from Run
					paragraphInlines.CopyTo(inlines, 0);

					foreach(var inline in inlines)
					{
						//  Add Run to TextBlock Inlines
						wb.Inlines.Add(inline);

						if(inline is Hyperlink hyperlink)
						{
							hyperlink.RequestNavigate += hl_RequestNavigate;
							hyperlink.ToolTip = hyperlink.NavigateUri;
						}
					}

					// A break follows every paragraph, and the last one is removed after the loop.
					// For paragraphs A and B the result is A, break, B.
					LineBreak lineBreak = new LineBreak();
					//	Give the XAML a line break
					wb.Inlines.Add(lineBreak);
					lineBreakToRemove = lineBreak;
				}
				if(lineBreakToRemove != null)
					wb.Inlines.Remove(lineBreakToRemove);
			}
			catch
			{
				// Conversion and parse failures are swallowed, so bad HTML raises nothing to the
				// caller.
				return;
			}
		}

		private static void hl_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			var target = e.Uri;
			try
			{
				// Help-viewer links open the hyperlink's Target string as a help topic. An empty
				// Target does nothing.
				if(e.Uri.ToString().Contains("ProAppHelpViewer"))
				{
					var document = e.Target;
					if(document.Length > 0)
						FrameworkApplication.ShowHelpTopic(document);
				}
				else if(IsWebLink(target))
				{
					// Only absolute http, https or mailto URIs reach the shell; links with any
					// other scheme are ignored.
					ProcessStartInfo startInfo = new ProcessStartInfo(target.AbsoluteUri) { UseShellExecute = true };
					Process.Start(startInfo);
				}
			}
			catch(Win32Exception ex)
			{
				// HRESULT 0x80004005 (E_FAIL) indicates that the user has not associated a program in Windows to open the target document
				if(ex.ErrorCode == -2147467259 /* E_FAIL */)
					MessageBox.Show(ex.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// A null or relative URI gives false. The scheme compare ignores case, so HTTPS and https
		/// both pass.
		/// </summary>
		private static bool IsWebLink(Uri uri)
		{
			if(uri == null || !uri.IsAbsoluteUri)
				return false;
			return string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
				string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
				string.Equals(uri.Scheme, Uri.UriSchemeMailto, StringComparison.OrdinalIgnoreCase);
		}
	}
}
