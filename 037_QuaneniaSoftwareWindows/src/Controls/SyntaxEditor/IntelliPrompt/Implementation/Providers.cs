using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>The kinds of symbol that a completion item's image shows.</summary>
	public enum CommonImageKind {
		ClassNative,
		Constant,
		EnumerationNative,
		ExtensionMethod,
		Field,
		FieldNative,
		Method,
		MethodNative,
		MethodNative2,
		Namespace,
		OpenTag,
		Property,
		VariableNative,
	}

	/// <summary>A completion provider whose session request a subclass writes.</summary>
	public abstract class CompletionProviderBase : ICompletionProvider {
		public abstract bool RequestSession(IEditorView view, bool canCommitWithoutPopup);
	}

	/// <summary>
	/// The image of a kind of symbol: the application resource named "SyntaxEditor" plus the kind's name,
	/// or none when the application has no such image.
	/// </summary>
	public class CommonImageSourceProvider : IImageSourceProvider {

		public CommonImageSourceProvider(CommonImageKind imageKind) {
			this.ImageKind = imageKind;
		}

		public CommonImageKind ImageKind { get; }

		public ImageSource GetImageSource() {
			return Application.Current?.TryFindResource("SyntaxEditor" + this.ImageKind) as ImageSource;
		}
	}

	/// <summary>Shows a plain text.</summary>
	public class PlainTextContentProvider : IContentProvider {

		public PlainTextContentProvider(string text) {
			this.Text = text;
		}

		public string Text { get; }

		public object GetContent() {
			return new TextBlock { Text = this.Text ?? string.Empty, TextWrapping = TextWrapping.Wrap };
		}
	}

	/// <summary>Shows a text marked up with simple HTML: bold, italic and line breaks are kept, other tags dropped.</summary>
	public class HtmlContentProvider : IContentProvider {

		private static readonly Regex Token = new Regex(@"<(/?)(b|i|br)\s*/?>|<[^>]*>|[^<]+", RegexOptions.IgnoreCase);

		public HtmlContentProvider(string htmlSnippet) {
			this.HtmlSnippet = htmlSnippet;
		}

		public string HtmlSnippet { get; }

		public object GetContent() {
			var block = new TextBlock { TextWrapping = TextWrapping.Wrap };
			int bold = 0, italic = 0;
			foreach (Match m in Token.Matches(this.HtmlSnippet ?? string.Empty)) {
				var tag = m.Groups[2].Value.ToLowerInvariant();
				bool closing = m.Groups[1].Value == "/";
				if (tag == "b")
					bold += closing ? -1 : 1;
				else if (tag == "i")
					italic += closing ? -1 : 1;
				else if (tag == "br")
					block.Inlines.Add(new System.Windows.Documents.LineBreak());
				else if (!m.Value.StartsWith("<")) {
					block.Inlines.Add(new System.Windows.Documents.Run(System.Net.WebUtility.HtmlDecode(m.Value)) {
						FontWeight = bold > 0 ? FontWeights.Bold : FontWeights.Normal,
						FontStyle = italic > 0 ? FontStyles.Italic : FontStyles.Normal,
					});
				}
			}
			return block;
		}
	}
}
