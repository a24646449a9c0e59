using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>Which view of an editor is meant.</summary>
	public enum EditorViewPlacement {

		/// <summary>The view that has the focus.</summary>
		Active,

		/// <summary>The first view.</summary>
		Primary,
	}

	/// <summary>
	/// A code editor: a multi-line text box in a fixed-width font, with one view that gives the text's
	/// snapshot, the selection and the IntelliPrompt sessions that its providers open.
	/// </summary>
	public class SyntaxEditor : TextBox {

		public static readonly DependencyProperty IsLineNumberMarginVisibleProperty = DependencyProperty.Register(nameof(IsLineNumberMarginVisible), typeof(bool), typeof(SyntaxEditor),
			new PropertyMetadata(false));

		private readonly EditorView view;

		/// <summary>Initializes a new instance of the <see cref="SyntaxEditor"/> class.</summary>
		public SyntaxEditor() {
			this.AcceptsReturn = true;
			this.AcceptsTab = true;
			this.TextWrapping = TextWrapping.NoWrap;
			this.FontFamily = new FontFamily("Consolas, Courier New");
			this.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			this.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			this.view = new EditorView(this);
		}

		/// <summary>Whether line numbers are shown.</summary>
		public bool IsLineNumberMarginVisible {
			get { return (bool)GetValue(IsLineNumberMarginVisibleProperty); }
			set { SetValue(IsLineNumberMarginVisibleProperty, value); }
		}

		/// <summary>The view that has the focus.</summary>
		public IEditorView ActiveView => this.view;

		/// <summary>The IntelliPrompt providers and sessions of the editor.</summary>
		public IIntelliPromptManager IntelliPrompt => this.view.IntelliPrompt;

		/// <summary>The view at a placement (this editor has one view).</summary>
		public IEditorView GetView(EditorViewPlacement placement) => this.view;
	}
}
