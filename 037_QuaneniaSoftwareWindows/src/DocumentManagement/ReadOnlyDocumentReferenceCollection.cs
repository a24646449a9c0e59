namespace QuaneniaSoftware.Windows.DocumentManagement
{
	/// <summary>
	/// Represents a read-only <see cref="QuaneniaSoftware.Windows.DocumentManagement.DocumentReferenceCollection"/> of <see cref="QuaneniaSoftware.Windows.DocumentManagement.IDocumentReference"/> references.
	/// </summary>
	public class ReadOnlyDocumentReferenceCollection : global::System.Collections.ObjectModel.ReadOnlyObservableCollection<global::QuaneniaSoftware.Windows.DocumentManagement.IDocumentReference>
	{
		//
		// Constructors
		//

		/// <summary>
		/// Initializes a new instance of the <see cref="ReadOnlyDocumentReferenceCollection"/> class.
		/// </summary>
		/// <param name="list">An <see cref="global::System.Collections.ObjectModel.ObservableCollection&lt;IDocumentReference&gt;"/> that is wrapped by the new collection.</param>
		public ReadOnlyDocumentReferenceCollection(global::System.Collections.ObjectModel.ObservableCollection<global::QuaneniaSoftware.Windows.DocumentManagement.IDocumentReference> list)
			: base(list)
		{
		}
	}
}
