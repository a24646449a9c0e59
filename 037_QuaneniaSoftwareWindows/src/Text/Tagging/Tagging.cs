using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>Something a tagger says about a range of a document's text.</summary>
	public interface ITag {
	}

	/// <summary>The tag of one token: the range it covers and the kind of text it is classified as.</summary>
	public interface ITokenTag : ITag {

		/// <summary>The range of the document's text that the token covers.</summary>
		TextRange Range { get; }

		/// <summary>The kind of text the token is (keyword, number, ...), which the editor draws in its style.</summary>
		IClassificationType ClassificationType { get; }
	}

	/// <summary>Gives the tags of a document's text.</summary>
	public interface ITagger<T> where T : ITag {

		/// <summary>The tags of the text that overlap a range, in the order of the text.</summary>
		IEnumerable<T> GetTags(TextRange range);
	}

	/// <summary>Hands out the tagger of a document for a tag type (null when it has none of that type).</summary>
	public interface ICodeDocumentTaggerProvider {
		ITagger<T> GetTagger<T>(ICodeDocument document) where T : ITag;
	}
}
