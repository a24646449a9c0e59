/*
 * Turns tagged help text into formatted runs inside a FlowDocument, for use as a multi-value
 * binding converter. Convert expects the document and the text, and rebuilds the blocks only when
 * the document's Tag differs from the text. format splits the text on markup such as <BI>text</BI>
 * and styles each piece by its tag letters. The first tagged piece can be renamed through the
 * tooltip view model's get_description. The first bold piece after it becomes a default that is
 * passed to add_param_async.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.GeoProcessing {

	class HelpTipFormater : IMultiValueConverter {
		/// <summary>
		/// These brushes are looked up once, from the main window's resources; a missing resource
		/// leaves the brush null.
		/// </summary>
		private static readonly Brush help_color = Application.Current.MainWindow.TryFindResource("Esri_Brown4") as Brush;
		private static readonly Brush highlite = Application.Current.MainWindow.TryFindResource("Esri_Blue6") as Brush;
		internal static readonly System.Windows.Media.Brush gray_color = Application.Current.MainWindow.TryFindResource("Esri_Gray125") as System.Windows.Media.SolidColorBrush;
		
		/// <summary>
		/// The tag is one or more of the letters B, I, H, S, R and U, with optional newlines inside
		/// the angle brackets; \k forces the closing tag to repeat the same letters, and the text
		/// part is lazy, so "&lt;B&gt;a&lt;/B&gt;&lt;I&gt;b&lt;/I&gt;" gives two matches.
		/// </summary>
		internal static readonly Regex taggedText = new Regex(
			@"\<\n?(?<tag>[BIHSRU]+)\n?\>(?<text>(?:.|\n)*?)\<\n?/\n?\k<tag>\n?\>",
			RegexOptions.Multiline);

		public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture) {
			if(value == null)
				return null;
			if(value.Length < 2)
				return null;
			string text = value[1] as string;
			if(string.IsNullOrEmpty(text))
				return text;
			try {
				var ctrl = value[0] as FlowDocument;
				// A null document or null Tag throws here, and the catch leaves the document
				// unchanged.
				if(!ctrl.Tag.Equals(value[1])) {
					ctrl.Blocks.Clear();
					format(text, ctrl);
				}
			}
			catch {
			}
			return text;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
				CultureInfo culture) { throw new NotImplementedException(); }

		public static void format(string text, FlowDocument ctrl) {
			var p1 = new Thickness(0);
			var DataContext = ctrl.DataContext as FunctionSingnatureToolTipViewModel;
			var blocks = ctrl.Blocks;
			var paragraph = new Paragraph { Margin = p1 };
			blocks.Add(paragraph);
			if(string.IsNullOrEmpty(text))
				return;
			int idx = 0;
			List<Inline> inlines = new List<Inline>();
			string[] signature = null;
			string signatureFunctionName = string.Empty;
			string param = string.Empty;
			string default_param = string.Empty;
			// 2021-10-13 Hack alert, for now ignore parms wrapping,
			// presuming the text is delmited with the FlowDocument
			var idx_assignment = text.IndexOf(')');
			// Newlines before the first ')' become spaces, so "f(a,\nb)" is read as "f(a, b)".
			if(idx_assignment > 0)
				text = text.Substring(0, idx_assignment).Replace('\n', ' ') + text.Substring(idx_assignment);
			foreach(Match element in taggedText.Matches(text)) {
				int _index = element.Index;
				int _length = element.Length;
				string _tag = element.Groups["tag"].Value;
				string _text = element.Groups["text"].Value;
				// if removed linefeed then add it back
				if(element.Value.Contains('\n') && !_text.Contains('\n'))
					_text += '\n';
				// Plain text between matches is added without formatting.
				if(_index > idx)
					inlines.Add(new Run(text.Substring(idx, _index - idx)));
				var r = new Run();
				// Special case...
				if(idx == 0 && DataContext != null) {
					if(_text.Contains('_') || _text.Contains('.')) {
						if(DataContext.get_description(_text, out signatureFunctionName, out param, out signature)) {
							_text = param;
							inlines.Add(new Run(signatureFunctionName + '.') { FontWeight = FontWeights.Normal });
						}
					}
				}
				r.Text = _text;

				if(_tag.Contains('B')) {
					r.FontWeight = FontWeights.Bold;
					if(idx > 0 && string.IsNullOrEmpty(default_param))
						default_param = _text;
				}
				if(_tag.Contains('I'))
					r.FontStyle = FontStyles.Italic;
				if(_tag.Contains('H'))
					r.Background = highlite;
				if(_tag.Contains('S'))
					r.FontWeight = FontWeights.ExtraLight;
				if(_tag.Contains('R')) {
					r.FontStyle = FontStyles.Normal;
					r.FontWeight = FontWeights.Regular;
				}
				if(_tag.Contains('U'))
					inlines.Add(new Underline(r));
				else
					inlines.Add(r);
				idx = _index + _length;
			}
			if(idx < text.Length) {
				inlines.Add(new Run(text.Substring(idx)));
			}
			paragraph.Inlines.AddRange(inlines);
			// Runs only when get_description succeeded and a later bold piece was found; braces,
			// spaces and newlines are trimmed from that piece.
			if(signature != null && default_param.Length > 0)
				DataContext?.add_param_async(signatureFunctionName + "." + param, default_param.Trim(new char[] { '\n', ' ', '}', '{' }), blocks, ctrl.Resources);
		}
	}
}
