using System;
using System.Windows.Media;

using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Framework.Registry
{
	/// <summary>
	/// Holds the details shown for one installed add-in.
	/// </summary>
	internal class AddInInfo : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
	{
		private bool _isDeleted = false;
		private ImageSource _imageSource = null;
		private string _errMsg;

		public string Name { get; set; }
		public string Description { get; set; }
		public string ImagePath { get; set; }
		public string Author { get; set; }
		public string Company { get; set; }
		public string Date { get; set; }
		public string Version { get; set; }
		public string FullPath { get; set; }
		public string DigitalSignature { get; set; }
		//is the addin compatible with the currently running release of the product
		public bool IsCompatible { get; set; }
		/// <summary>
		/// is the addin scheduled for deletion at the next product startup
		/// </summary>
		public bool IsDeleted
		{
			get
			{
				return _isDeleted;
			}
			set
			{
				// Raises a change notice only when the value differs, so the management view can
				// mark the add-in as pending removal.
				SetProperty(ref _isDeleted, value, () => this.IsDeleted);
			}
		}

		public string TargetVersion { get; set; }//addin target version eg "3.0"

		/// <summary>
		/// An error message to be displayed for the addin
		/// </summary>
		public string ErrorMsg
		{
			get
			{
				return _errMsg;
			}
			set
			{
				SetProperty(ref _errMsg, value, () => this.ErrorMsg);
			}
		}

		public string ID { get; set; }

		public ImageSource Image
		{
			get
			{
				if (_imageSource == null)
				{
					// Loaded lazily from the add-in's file and image path on first read, then
					// cached. If the read yields null, the next get tries again.
					_imageSource = BitmapUtil.ReadPictureFile(FullPath, ImagePath);
				}

				return _imageSource;
			}
			set
			{
				// Assigning here bypasses change notification, so a bound view is not told the
				// picture changed.
				_imageSource = value;
			}
		}
	}
}
