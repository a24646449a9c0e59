/*
 * Turns a project file path into a Visibility. It returns TrueValue when a non-empty thumbnail
 * file exists at the path plus .png, and FalseValue otherwise or on any error. Both results
 * default to Visible and Collapsed and can be set from XAML; converting back is not supported.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	[ValueConversion(typeof(string), typeof(Visibility))]
	internal sealed class ProjectFileThumbnailToVisibilityConverter : IValueConverter
	{
		#region Constructors

		public ProjectFileThumbnailToVisibilityConverter()
		{
			TrueValue = Visibility.Visible;
			FalseValue = Visibility.Collapsed;
		}

		#endregion

		#region Public Properties

		public Visibility TrueValue { get; set; }

		public Visibility FalseValue { get; set; }

		#endregion

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return FalseValue;

			try
			{
				var sourcePath = value.ToString();

				if (String.IsNullOrWhiteSpace(sourcePath))
					return FalseValue;

				// For a value of project.aprx, the file checked is project.aprx.png.
				var thumbnailPath = sourcePath + ".png";

				if (File.Exists(thumbnailPath))
				{
					var fileInfo = new FileInfo(thumbnailPath);

					// A zero-length file counts as no thumbnail, the same rule
					// ProjectFileToThumbnailConverter uses.
					if (fileInfo.Length > 0)
						return TrueValue;
				}
			}
			catch (Exception e)
			{
				// swallow the exception that occurs here
				ModuleICAP.Instance.EventLogger.EventLogException(e);	
			}

			return FalseValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
