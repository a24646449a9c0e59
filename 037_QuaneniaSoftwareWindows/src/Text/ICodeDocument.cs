using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Text {

	/// <summary>
	/// A document of code that an editor shows: its text, and the properties that services attached to
	/// the document (its taggers) are kept in.
	/// </summary>
	public interface ICodeDocument {

		/// <summary>The document's text as it is now.</summary>
		string Text { get; }

		/// <summary>Objects kept with the document, by key (one tagger of a kind per document).</summary>
		PropertyDictionary Properties { get; }
	}
}
