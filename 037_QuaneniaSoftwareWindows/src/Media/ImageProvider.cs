using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Media
{
	/// <summary>
	/// Provides the images that controls show for standard keys, from the application's resources.
	/// </summary>
	public class ImageProvider
	{
		/// <summary>Identifies the CanAdapt attached property: whether an image may be adapted (for example recolored for a dark theme).</summary>
		public static readonly DependencyProperty CanAdaptProperty = DependencyProperty.RegisterAttached("CanAdapt", typeof(bool), typeof(ImageProvider),
			new FrameworkPropertyMetadata(true));

		/// <summary>Gets or sets the provider that controls use.</summary>
		public static ImageProvider Default { get; set; } = new ImageProvider();

		/// <summary>Sets whether the image may be adapted.</summary>
		public static void SetCanAdapt(DependencyObject obj, bool value) => obj.SetValue(CanAdaptProperty, value);

		/// <summary>Returns the image for the key from the application's resources; <c>null</c> if there is none.</summary>
		public virtual ImageSource GetImageSource(object key)
		{
			if (key == null)
				return null;
			return Application.Current?.TryFindResource(key) as ImageSource;
		}
	}
}
