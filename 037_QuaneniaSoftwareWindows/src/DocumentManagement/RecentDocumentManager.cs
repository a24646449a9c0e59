using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace QuaneniaSoftware.Windows.DocumentManagement
{
	/// <summary>
	/// Keeps a list of recently opened documents and the part of it that a recent document list
	/// shows: the pinned documents first, then the others, most recently opened first, up to
	/// <see cref="MaxDocumentCount"/> documents.
	/// </summary>
	public class RecentDocumentManager
	{
		private const string RootElementName = "RecentDocuments";
		private const string DocumentElementName = "Document";

		private readonly DocumentReferenceCollection filteredDocumentsCore = new DocumentReferenceCollection();
		private int maxDocumentCount = 10;

		/// <summary>Initializes a new, empty instance.</summary>
		public RecentDocumentManager()
		{
			this.Documents = new DocumentReferenceCollection();
			this.Documents.CollectionChanged += this.OnDocumentsCollectionChanged;
			this.FilteredDocuments = new ReadOnlyDocumentReferenceCollection(this.filteredDocumentsCore);
		}

		/// <summary>Gets every known document.</summary>
		public DocumentReferenceCollection Documents { get; }

		/// <summary>Gets the documents to show, in the order to show them.</summary>
		public ReadOnlyDocumentReferenceCollection FilteredDocuments { get; }

		/// <summary>
		/// Gets or sets the most documents to show; pinned documents are always shown, even past it.
		/// </summary>
		public int MaxDocumentCount
		{
			get => this.maxDocumentCount;
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException(nameof(value));
				this.maxDocumentCount = value;
				this.RebindFilteredDocuments();
			}
		}

		/// <summary>
		/// Adds the documents held in text made by <see cref="Serialize"/>. Text that is not such
		/// XML adds nothing.
		/// </summary>
		public void Deserialize(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return;

			XDocument document;
			try
			{
				document = XDocument.Parse(text);
			}
			catch (XmlException)
			{
				return;
			}

			if (document.Root == null || document.Root.Name.LocalName != RootElementName)
				return;

			this.Documents.BeginUpdate();
			try
			{
				foreach (var element in document.Root.Elements(DocumentElementName))
				{
					var location = (string)element.Attribute("Location");
					if (string.IsNullOrEmpty(location) || !Uri.TryCreate(location, UriKind.Absolute, out var uri))
						continue;

					var reference = new DocumentReference(uri)
					{
						Name = (string)element.Attribute("Name"),
						Description = (string)element.Attribute("Description"),
						IsPinnedRecentDocument = (bool?)element.Attribute("IsPinned") ?? false,
					};
					var lastOpened = (string)element.Attribute("LastOpened");
					if (lastOpened != null && DateTime.TryParse(lastOpened, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dateTime))
						reference.LastOpenedDateTime = dateTime;

					this.Documents.Add(reference);
				}
			}
			finally
			{
				this.Documents.EndUpdate();
			}
		}

		/// <summary>
		/// Marks the document at <paramref name="location"/> as opened now; a document not in the
		/// list is left out.
		/// </summary>
		public void NotifyDocumentOpened(Uri location)
		{
			if (location == null)
				throw new ArgumentNullException(nameof(location));

			var reference = this.Documents.FirstOrDefault(d => d.Location != null && Uri.Compare(d.Location, location, UriComponents.AbsoluteUri, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) == 0);
			if (reference == null)
				return;

			reference.LastOpenedDateTime = DateTime.Now;
			this.RebindFilteredDocuments();
		}

		/// <summary>Builds <see cref="FilteredDocuments"/> again from <see cref="Documents"/>.</summary>
		public void RebindFilteredDocuments()
		{
			var pinned = this.Documents.Where(d => d.IsPinnedRecentDocument).OrderByDescending(d => d.LastOpenedDateTime).ToList();
			var others = this.Documents.Where(d => !d.IsPinnedRecentDocument).OrderByDescending(d => d.LastOpenedDateTime)
				.Take(Math.Max(0, this.maxDocumentCount - pinned.Count));

			this.filteredDocumentsCore.BeginUpdate();
			try
			{
				this.filteredDocumentsCore.Clear();
				foreach (var reference in pinned.Concat(others))
					this.filteredDocumentsCore.Add(reference);
			}
			finally
			{
				this.filteredDocumentsCore.EndUpdate();
			}
		}

		/// <summary>Returns the documents as XML text, which <see cref="Deserialize"/> reads back.</summary>
		public string Serialize()
		{
			var root = new XElement(RootElementName);
			foreach (var reference in this.Documents)
			{
				if (reference.Location == null)
					continue;

				var element = new XElement(DocumentElementName,
					new XAttribute("Location", reference.Location.AbsoluteUri),
					new XAttribute("LastOpened", reference.LastOpenedDateTime.ToString("o", CultureInfo.InvariantCulture)),
					new XAttribute("IsPinned", reference.IsPinnedRecentDocument));
				if (reference.Name != null)
					element.Add(new XAttribute("Name", reference.Name));
				if (reference is DocumentReference documentReference && documentReference.Description != null)
					element.Add(new XAttribute("Description", documentReference.Description));
				root.Add(element);
			}

			using var writer = new StringWriter(CultureInfo.InvariantCulture);
			root.Save(writer, SaveOptions.DisableFormatting);
			return writer.ToString();
		}

		private void OnDocumentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.RebindFilteredDocuments();
		}
	}
}
