using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.RegularExpressions;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>
	/// An item of a completion list. Committing it puts the pre-text (the item's text unless set) before
	/// the caret and the post-text after it.
	/// </summary>
	public class CompletionItem {

		private string autoCompletePreText;

		public CompletionItem(string text, IImageSourceProvider imageSourceProvider = null, IContentProvider descriptionProvider = null,
			string autoCompletePreText = null, string autoCompletePostText = null, object tag = null) {
			this.Text = text;
			this.ImageSourceProvider = imageSourceProvider;
			this.DescriptionProvider = descriptionProvider;
			this.autoCompletePreText = autoCompletePreText;
			this.AutoCompletePostText = autoCompletePostText;
			this.Tag = tag;
		}

		public string Text { get; set; }
		public IImageSourceProvider ImageSourceProvider { get; set; }
		public IContentProvider DescriptionProvider { get; set; }
		public object Tag { get; set; }

		public string AutoCompletePreText {
			get { return this.autoCompletePreText ?? this.Text; }
			set { this.autoCompletePreText = value; }
		}

		public string AutoCompletePostText { get; set; }

		public override string ToString() => this.Text;
	}

	/// <summary>The items of a completion list; a batch tells its changes once, at its end.</summary>
	public class CompletionItemCollection : ObservableCollection<CompletionItem> {

		private int batchDepth;

		/// <summary>Starts a batch of changes, ended by disposing the result.</summary>
		public IDisposable CreateBatch() {
			this.batchDepth++;
			return new Batch(this);
		}

		public void AddRange(IEnumerable<CompletionItem> items) {
			using (this.CreateBatch())
				foreach (var item in items)
					this.Add(item);
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
			if (this.batchDepth == 0)
				base.OnCollectionChanged(e);
		}

		private sealed class Batch : IDisposable {
			private CompletionItemCollection owner;

			internal Batch(CompletionItemCollection owner) {
				this.owner = owner;
			}

			public void Dispose() {
				if (this.owner == null)
					return;
				if (--this.owner.batchDepth == 0)
					this.owner.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				this.owner = null;
			}
		}
	}

	/// <summary>The item chosen in a completion list.</summary>
	public class CompletionSelection {

		public CompletionSelection(CompletionItem item) {
			this.Item = item;
		}

		public CompletionItem Item { get; }
	}

	/// <summary>
	/// A completion list at a view's caret. It replaces the word that ends at the caret (letters, digits and
	/// the allowed characters) with the chosen item.
	/// </summary>
	public class CompletionSession {

		private Popup popup;
		private ListBox list;

		public CompletionItemCollection Items { get; } = new CompletionItemCollection();

		/// <summary>Whether a single item is committed without showing the list.</summary>
		public bool CanCommitWithoutPopup { get; set; }

		/// <summary>Characters besides letters and digits that belong to the word being completed.</summary>
		public CharClass AllowedCharacters { get; set; }

		public IEditorView View { get; private set; }
		public CompletionSelection Selection { get; set; }
		public bool IsOpen => this.popup?.IsOpen == true;

		/// <summary>Raised after an item was put into the text.</summary>
		public event EventHandler Committed;

		/// <summary>Opens the list at the view's caret (or commits its only item when allowed).</summary>
		public void Open(IEditorView view) {
			this.View = view ?? throw new ArgumentNullException(nameof(view));
			if (this.Items.Count == 0)
				return;
			if (this.CanCommitWithoutPopup && this.Items.Count == 1) {
				this.Selection = new CompletionSelection(this.Items[0]);
				this.Commit();
				return;
			}
			this.list = new ListBox { ItemsSource = this.Items, SelectedIndex = 0, MaxHeight = 200 };
			this.list.MouseDoubleClick += (s, e) => this.CommitSelected();
			this.list.PreviewKeyDown += (s, e) => {
				if (e.Key == Key.Enter || e.Key == Key.Tab) {
					this.CommitSelected();
					e.Handled = true;
				}
				else if (e.Key == Key.Escape) {
					this.Cancel();
					e.Handled = true;
				}
			};
			var editor = view.SyntaxEditor;
			this.popup = new Popup {
				Child = this.list,
				PlacementTarget = editor,
				Placement = PlacementMode.RelativePoint,
				PlacementRectangle = editor.GetRectFromCharacterIndex(editor.CaretIndex),
				StaysOpen = false,
				IsOpen = true,
			};
			this.list.Focus();
		}

		/// <summary>Closes the list without changing the text.</summary>
		public void Cancel() {
			if (this.popup != null)
				this.popup.IsOpen = false;
		}

		/// <summary>Puts the selected item into the text in place of the word that ends at the caret.</summary>
		public void Commit() {
			var item = this.Selection?.Item;
			if (item == null || this.View == null)
				return;
			this.Cancel();
			var editor = this.View.SyntaxEditor;
			var text = editor.Text ?? string.Empty;
			int caret = Math.Min(editor.CaretIndex, text.Length);
			int start = caret;
			while (start > 0 && this.IsWordChar(text[start - 1]))
				start--;
			var pre = item.AutoCompletePreText ?? string.Empty;
			var post = item.AutoCompletePostText ?? string.Empty;
			editor.Text = text.Substring(0, start) + pre + post + text.Substring(caret);
			editor.CaretIndex = start + pre.Length;
			this.Committed?.Invoke(this, EventArgs.Empty);
		}

		private void CommitSelected() {
			if (this.list?.SelectedItem is CompletionItem item) {
				this.Selection = new CompletionSelection(item);
				this.Commit();
			}
		}

		private bool IsWordChar(char ch) => char.IsLetterOrDigit(ch) || ch == '_' || this.AllowedCharacters?.Contains(ch) == true;
	}

	/// <summary>Quick information shown over a range of a view's text.</summary>
	public class QuickInfoSession {

		private Popup popup;

		public object Content { get; set; }
		public IEditorView View { get; private set; }
		public bool IsOpen => this.popup?.IsOpen == true;

		/// <summary>Shows the content by the range's start.</summary>
		public void Open(IEditorView view, TextRange range) {
			this.View = view ?? throw new ArgumentNullException(nameof(view));
			var editor = view.SyntaxEditor;
			this.popup = new Popup {
				Child = new Border { Child = this.Content as UIElement ?? new TextBlock { Text = this.Content?.ToString() }, Padding = new Thickness(4), Background = SystemColors.InfoBrush },
				PlacementTarget = editor,
				Placement = PlacementMode.RelativePoint,
				PlacementRectangle = editor.GetRectFromCharacterIndex(Math.Min(range.StartOffset, (editor.Text ?? string.Empty).Length)),
				StaysOpen = false,
				IsOpen = true,
			};
		}

		public void Close() {
			if (this.popup != null)
				this.popup.IsOpen = false;
		}
	}
}
