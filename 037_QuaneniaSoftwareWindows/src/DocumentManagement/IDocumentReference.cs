using System;

namespace QuaneniaSoftware.Windows.DocumentManagement
{
	/// <summary>
	/// A reference to a document, as listed by a <see cref="RecentDocumentManager"/>.
	/// </summary>
	public interface IDocumentReference
	{
		/// <summary>Gets or sets whether the document is pinned to the recent document list.</summary>
		bool IsPinnedRecentDocument { get; set; }

		/// <summary>Gets or sets when the document was last opened.</summary>
		DateTime LastOpenedDateTime { get; set; }

		/// <summary>Gets the location of the document.</summary>
		Uri Location { get; }

		/// <summary>Gets or sets the display name of the document.</summary>
		string Name { get; set; }
	}
}
