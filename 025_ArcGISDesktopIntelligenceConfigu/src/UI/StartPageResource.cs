/*
 * Describes one resource link on the start page: its names, a hyperlink or help identifier, an
 * image resource key and a right-to-left flip flag, all fixed at construction. Its command comes
 * from the owning view model, so every entry shares one command.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	internal sealed class StartPageResource
	{
		private readonly StartPageResourcesViewModel _startPageResourcesViewModel;

		public StartPageResource(StartPageResourcesViewModel startPageResourcesViewModel, string name, string displayName, string hyperlink, string imageName, bool flipImageRtl = false)
		{
			_startPageResourcesViewModel = startPageResourcesViewModel;
			Name = name;
			DisplayName = displayName;
			ImageName = imageName;
			Hyperlink = hyperlink;
			FlipImageRtl = flipImageRtl;
		}

		/// <summary>
		/// The image is looked up by ImageName in application resources on each read. It is null if
		/// the key is missing or the resource is not an ImageSource.
		/// </summary>
		public ImageSource ImageSource => Application.Current.Resources[ImageName] as ImageSource;

		public string DisplayName { get; }

		public string Name { get; }

		public string ImageName { get; }

		public string Hyperlink { get; }

		public bool FlipImageRtl { get; }

		/// <summary>
		/// This is null when the resource was created without an owner.
		/// </summary>
		public ICommand OpenResourceLinkCmd => _startPageResourcesViewModel?.HelpCommand;
	}
}
