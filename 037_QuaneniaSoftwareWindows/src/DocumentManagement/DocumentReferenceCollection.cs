namespace QuaneniaSoftware.Windows.DocumentManagement
{
	/// <summary>
	/// Represents a collection of <see cref="QuaneniaSoftware.Windows.DocumentManagement.IDocumentReference"/> references.
	/// </summary>
	public class DocumentReferenceCollection : global::QuaneniaSoftware.Windows.DeferrableObservableCollection<global::QuaneniaSoftware.Windows.DocumentManagement.IDocumentReference>
	{
		//
		// Constructors
		//

		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentReferenceCollection" /> class.
		/// </summary>
		public DocumentReferenceCollection()
		{
		}
	}
}
