using System;
using System.ComponentModel;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.DocumentManagement
{
	/// <summary>
	/// A reference to a document at a location, with what a recent document list shows of it.
	/// </summary>
	public class DocumentReference : IDocumentReference, INotifyPropertyChanged
	{
		private string description;
		private bool isPinnedRecentDocument;
		private DateTime lastOpenedDateTime;
		private string name;
		// The images are kept as object so that the class, which the recent document manager also
		// uses without any UI, loads without the WPF media assembly.
		private object imageSourceLarge;
		private object imageSourceSmall;

		/// <summary>Initializes a new instance for the document at <paramref name="location"/>.</summary>
		public DocumentReference(Uri location)
		{
			this.Location = location ?? throw new ArgumentNullException(nameof(location));
		}

		/// <summary>Occurs when a property value changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Gets or sets the description of the document.</summary>
		public string Description
		{
			get => this.description;
			set => this.Set(ref this.description, value, nameof(this.Description));
		}

		/// <summary>Gets or sets the large image of the document.</summary>
		public ImageSource ImageSourceLarge
		{
			get => (ImageSource)this.imageSourceLarge;
			set => this.Set(ref this.imageSourceLarge, value, nameof(this.ImageSourceLarge));
		}

		/// <summary>Gets or sets the small image of the document.</summary>
		public ImageSource ImageSourceSmall
		{
			get => (ImageSource)this.imageSourceSmall;
			set => this.Set(ref this.imageSourceSmall, value, nameof(this.ImageSourceSmall));
		}

		/// <inheritdoc/>
		public bool IsPinnedRecentDocument
		{
			get => this.isPinnedRecentDocument;
			set => this.Set(ref this.isPinnedRecentDocument, value, nameof(this.IsPinnedRecentDocument));
		}

		/// <inheritdoc/>
		public DateTime LastOpenedDateTime
		{
			get => this.lastOpenedDateTime;
			set => this.Set(ref this.lastOpenedDateTime, value, nameof(this.LastOpenedDateTime));
		}

		/// <inheritdoc/>
		public Uri Location { get; }

		/// <inheritdoc/>
		public string Name
		{
			get => this.name;
			set => this.Set(ref this.name, value, nameof(this.Name));
		}

		private void Set<T>(ref T field, T value, string propertyName)
		{
			if (Equals(field, value))
				return;
			field = value;
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
