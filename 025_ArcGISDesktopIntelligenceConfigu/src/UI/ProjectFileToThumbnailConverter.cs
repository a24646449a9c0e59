/*
 * Loads the thumbnail stored next to a project file, at the file's path plus .png, as a
 * BitmapImage. A null, blank, missing, empty or unreadable thumbnail yields
 * DependencyProperty.UnsetValue, so the binding falls back to its fallback value. A static
 * overload runs the same conversion from code.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	[ValueConversion(typeof(String), typeof(BitmapImage))]
	internal sealed class ProjectFileToThumbnailConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return DependencyProperty.UnsetValue;

			try
			{
				var sourcePath = value.ToString();

				if (String.IsNullOrWhiteSpace(sourcePath))
					return DependencyProperty.UnsetValue;

				var thumbnailPath = sourcePath + ".png";

				if (!File.Exists(thumbnailPath))
					return DependencyProperty.UnsetValue;
				var fileInfo = new FileInfo(thumbnailPath);
				if (fileInfo.Length <= 0)
					return DependencyProperty.UnsetValue;
				var image = new BitmapImage();
				image.BeginInit();
				// UriKind.Absolute makes a relative path throw, and the catch below turns that
				// into UnsetValue.
				image.UriSource = new Uri(thumbnailPath, UriKind.Absolute);
				// OnLoad reads the whole file during EndInit, so the image does not keep the file
				// open, and read errors appear inside this try.
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.EndInit();
				return image;
			}
			catch (Exception e)
			{
				// swallow the exception that occurs here
				ModuleICAP.Instance.EventLogger.EventLogException(e);
				return DependencyProperty.UnsetValue;
			}
		}

	    public static object Convert(object value)
	    {
	        // A new converter is created per call; targetType and parameter are passed as null,
	        // and Convert never reads them.
	        return new ProjectFileToThumbnailConverter().Convert(value, null, null, CultureInfo.CurrentCulture);
	    }

	    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
