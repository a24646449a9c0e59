using System.Collections.Generic;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>Opens completion lists for a view.</summary>
	public interface ICompletionProvider {

		/// <summary>Opens a completion session for the view's caret; true when one was opened.</summary>
		bool RequestSession(IEditorView view, bool canCommitWithoutPopup);
	}

	/// <summary>Opens quick information for a view.</summary>
	public interface IQuickInfoProvider {

		/// <summary>Opens a quick-info session for the view's caret; true when one was opened.</summary>
		bool RequestSession(IEditorView view);
	}

	/// <summary>Gives the image of a completion item.</summary>
	public interface IImageSourceProvider {
		ImageSource GetImageSource();
	}

	/// <summary>Gives the content shown for an item or a quick-info session.</summary>
	public interface IContentProvider {
		object GetContent();
	}

	/// <summary>The IntelliPrompt providers of a view, and the requests that ask them for sessions.</summary>
	public interface IIntelliPromptManager {

		/// <summary>The providers of completion lists, asked in order.</summary>
		IList<ICompletionProvider> CompletionProviders { get; }

		/// <summary>The providers of quick information, asked in order.</summary>
		IList<IQuickInfoProvider> QuickInfoProviders { get; }

		/// <summary>Asks the completion providers, in order, until one opens a session.</summary>
		bool RequestCompletionSession(bool canCommitWithoutPopup = false);

		/// <summary>Asks the quick-info providers, in order, until one opens a session.</summary>
		bool RequestQuickInfoSession();
	}

	internal sealed class IntelliPromptManager : IIntelliPromptManager {

		private readonly IEditorView view;

		internal IntelliPromptManager(IEditorView view) {
			this.view = view;
		}

		public IList<ICompletionProvider> CompletionProviders { get; } = new List<ICompletionProvider>();
		public IList<IQuickInfoProvider> QuickInfoProviders { get; } = new List<IQuickInfoProvider>();

		public bool RequestCompletionSession(bool canCommitWithoutPopup = false) {
			foreach (var provider in this.CompletionProviders)
				if (provider.RequestSession(this.view, canCommitWithoutPopup))
					return true;
			return false;
		}

		public bool RequestQuickInfoSession() {
			foreach (var provider in this.QuickInfoProviders)
				if (provider.RequestSession(this.view))
					return true;
			return false;
		}
	}
}
