/*
 * A WPF user control whose constructor loads its markup and which exposes two object-typed
 * dependency properties, so callers can bind or set any content as the item's thumbnail and body.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Interaction logic for ProjectGallerySimpleItem.xaml
	/// </summary>
	public partial class ProjectGallerySimpleItem : UserControl
	{
		/// <summary>
		/// Registered without metadata, so the default value is null and no change callback runs.
		/// </summary>
		public static readonly DependencyProperty ThumbnailProperty =
			DependencyProperty.Register(nameof(Thumbnail), typeof(object), typeof(ProjectGallerySimpleItem));

		public static readonly DependencyProperty BodyProperty =
			DependencyProperty.Register(nameof(Body), typeof(object), typeof(ProjectGallerySimpleItem));

		public ProjectGallerySimpleItem()
		{
			InitializeComponent();
		}

		public object Thumbnail
		{
			get { return GetValue(ThumbnailProperty); }
			set { SetValue(ThumbnailProperty, value); }
		}

		public object Body
		{
			get { return GetValue(BodyProperty); }
			set { SetValue(BodyProperty, value); }
		}
	}
}
