using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>A view of an editor's text.</summary>
	public interface IEditorView {

		/// <summary>The editor that shows the view.</summary>
		SyntaxEditor SyntaxEditor { get; }

		/// <summary>The text as it is now.</summary>
		ITextSnapshot CurrentSnapshot { get; }

		/// <summary>The selection and caret.</summary>
		IEditorViewSelection Selection { get; }

		/// <summary>The selected text.</summary>
		string SelectedText { get; }

		/// <summary>The IntelliPrompt providers and sessions of the view.</summary>
		IIntelliPromptManager IntelliPrompt { get; }

		/// <summary>Replaces the selected text (or inserts at the caret).</summary>
		void ReplaceSelectedText(string text);
	}

	/// <summary>The selection of a view.</summary>
	public interface IEditorViewSelection {

		/// <summary>The offset of the caret.</summary>
		int CaretOffset { get; set; }

		/// <summary>The offset where the selection starts.</summary>
		int StartOffset { get; }

		/// <summary>The offset where the selection ends.</summary>
		int EndOffset { get; }

		/// <summary>Selects a range.</summary>
		void SelectRange(int startOffset, int length);
	}

	/// <summary>The text of an editor at one moment.</summary>
	public interface ITextSnapshot {
		string Text { get; }
		int Length { get; }

		/// <summary>A reader placed at an offset.</summary>
		ITextSnapshotReader GetReader(int offset);
	}

	/// <summary>Reads a snapshot from an offset.</summary>
	public interface ITextSnapshotReader {
		int Offset { get; }

		/// <summary>The line that holds the reader's offset.</summary>
		ITextSnapshotLine SnapshotLine { get; }
	}

	/// <summary>A line of a snapshot.</summary>
	public interface ITextSnapshotLine {
		int Index { get; }
		int StartOffset { get; }
		int EndOffset { get; }
		string Text { get; }
	}

	internal sealed class EditorView : IEditorView, IEditorViewSelection {

		private readonly SyntaxEditor editor;

		internal EditorView(SyntaxEditor editor) {
			this.editor = editor;
			this.IntelliPrompt = new IntelliPromptManager(this);
		}

		public SyntaxEditor SyntaxEditor => this.editor;
		public ITextSnapshot CurrentSnapshot => new TextSnapshot(this.editor.Text ?? string.Empty);
		public IEditorViewSelection Selection => this;
		public string SelectedText => this.editor.SelectedText;
		public IIntelliPromptManager IntelliPrompt { get; }

		public void ReplaceSelectedText(string text) {
			this.editor.SelectedText = text ?? string.Empty;
			this.editor.CaretIndex = this.editor.SelectionStart + this.editor.SelectionLength;
			this.editor.SelectionLength = 0;
		}

		public int CaretOffset {
			get { return this.editor.CaretIndex; }
			set { this.editor.CaretIndex = Math.Max(0, Math.Min(value, (this.editor.Text ?? string.Empty).Length)); }
		}

		public int StartOffset => this.editor.SelectionStart;
		public int EndOffset => this.editor.SelectionStart + this.editor.SelectionLength;

		public void SelectRange(int startOffset, int length) => this.editor.Select(startOffset, length);
	}

	internal sealed class TextSnapshot : ITextSnapshot {

		internal TextSnapshot(string text) {
			this.Text = text;
		}

		public string Text { get; }
		public int Length => this.Text.Length;

		public ITextSnapshotReader GetReader(int offset) => new TextSnapshotReader(this, Math.Max(0, Math.Min(offset, this.Text.Length)));

		/// <summary>The line that holds an offset (lines end at '\n').</summary>
		internal ITextSnapshotLine GetLine(int offset) {
			int start = offset > 0 ? this.Text.LastIndexOf('\n', offset - 1) + 1 : 0;
			int end = this.Text.IndexOf('\n', offset);
			if (end < 0)
				end = this.Text.Length;
			else if (end > start && this.Text[end - 1] == '\r')
				end--;
			int index = 0;
			for (int i = 0; i < start; i++)
				if (this.Text[i] == '\n')
					index++;
			return new TextSnapshotLine(index, start, end, this.Text.Substring(start, end - start));
		}
	}

	internal sealed class TextSnapshotReader : ITextSnapshotReader {

		private readonly TextSnapshot snapshot;

		internal TextSnapshotReader(TextSnapshot snapshot, int offset) {
			this.snapshot = snapshot;
			this.Offset = offset;
		}

		public int Offset { get; }
		public ITextSnapshotLine SnapshotLine => this.snapshot.GetLine(this.Offset);
	}

	internal sealed class TextSnapshotLine : ITextSnapshotLine {

		internal TextSnapshotLine(int index, int startOffset, int endOffset, string text) {
			this.Index = index;
			this.StartOffset = startOffset;
			this.EndOffset = endOffset;
			this.Text = text;
		}

		public int Index { get; }
		public int StartOffset { get; }
		public int EndOffset { get; }
		public string Text { get; }
	}
}
