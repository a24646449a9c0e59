/*
 * Lets the user pick one category icon at a fixed pixel size, either from a PNG file or from a
 * point symbol in a style, and exposes the result as bindable properties. The constructor fixes
 * Pixels and the display texts for one of three resolutions, and every later step reads Pixels.
 * Both file loaders decode the PNG and run IsInvalidSize, ask the user before resizing an
 * out-of-range image, and only then set PNGFile, Name, IsValid, SelectedImage and InitFolder.
 * ApplySymbolAsync instead renders a preview of the chosen style item at Pixels by Pixels on the
 * queued task and fills Name, IsValid and SelectedImage.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	public class CategoryIconPickerViewModel : ViewModelBase
	{
		/// <summary>
		/// Square edge length in pixels for each resolution; the constructor copies one into
		/// Pixels, and the narrator texts switch on these exact values.
		/// </summary>
		internal const int LowResolutionPixels = 23;
		internal const int MediumResolutionPixels = 43;
		internal const int HighResolutionPixels = 69;

		/// <summary>
		/// Only changes the titles of the file and symbol dialogs, choosing the group-specific
		/// texts when true.
		/// </summary>
		private bool _pickingGroupIcon = false;

		private const int _pixelEpsilon = 1;

		public enum ResolutionSizes
		{
			Low,
			Medium,
			High
		}

		/// <summary>
		/// Leaves Pixels at the low-resolution field default and the texts empty, with IsValid
		/// false.
		/// </summary>
		private CategoryIconPickerViewModel()
		{
			IsValid = false;
		}

		/// <summary>
		/// A resolution value outside the enum matches no case, so Pixels keeps its field default
		/// of 23 and ResolutionName and IconDimensions stay empty.
		/// </summary>
		public CategoryIconPickerViewModel(ResolutionSizes resolution, bool pickingGroupIcon = false)
		{
			_pickingGroupIcon = pickingGroupIcon;
			switch (resolution)
			{
				case ResolutionSizes.Low:
					Pixels = LowResolutionPixels;
					ResolutionName = CreateCategoryWizardRes.LowResolution;
					IconDimensions = CreateCategoryWizardRes.LowResolutionDimensions;
					break;

				case ResolutionSizes.Medium:
					Pixels = MediumResolutionPixels;
					ResolutionName = CreateCategoryWizardRes.MediumResolution;
					IconDimensions = CreateCategoryWizardRes.MediumResolutionDimensions;
					break;

				case ResolutionSizes.High:
					Pixels = HighResolutionPixels;
					ResolutionName = CreateCategoryWizardRes.HighResolution;
					IconDimensions = CreateCategoryWizardRes.HighResolutionDimensions;
					break;
			}
		}

		#region Properties

		/// <summary>
		/// Becomes true only once an image or symbol preview has been produced; the symbol path
		/// sets it back to false when generating the preview fails.
		/// </summary>
		private bool _isValid;
		public bool IsValid
		{
			get
			{
				return _isValid;
			}
			set
			{
				SetProperty(ref _isValid, value, () => IsValid);
			}
		}

		private string _resolutionName = string.Empty;

		public string ResolutionName
		{
			get
			{
				return _resolutionName;
			}
			set
			{
				SetProperty(ref _resolutionName, value, () => ResolutionName);
			}
		}

		private int _pixels = LowResolutionPixels;

		public int Pixels
		{
			get
			{
				return _pixels;
			}
			set
			{
				SetProperty(ref _pixels, value, () => Pixels);
			}
		}

		private string _iconDimensions = string.Empty;

		public string IconDimensions
		{
			get
			{
				return _iconDimensions;
			}
			set
			{
				SetProperty(ref _iconDimensions, value, () => IconDimensions);
			}
		}

		/// <summary>
		/// Folder of the last loaded file, fed to the system dialog's InitialDirectory on the next
		/// call.
		/// </summary>
		private string _initFolder = string.Empty;

		public string InitFolder
		{
			get
			{
				return _initFolder;
			}
			set
			{
				SetProperty(ref _initFolder, value, () => InitFolder);
			}
		}

		private ImageSource _selectedImage;

		public ImageSource SelectedImage
		{
			get
			{
				return _selectedImage;
			}
			set
			{
				SetProperty(ref _selectedImage, value, () => SelectedImage);
			}
		}

		private string _pngFile = string.Empty;

		public string PNGFile
		{
			get
			{
				return _pngFile;
			}
			set
			{
				SetProperty(ref _pngFile, value, () => PNGFile);
			}
		}

		private string _name = string.Empty;

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				SetProperty(ref _name, value, () => Name);
			}
		}

		/// <summary>
		/// Chosen by exact match on Pixels, so any size other than the three constants falls back
		/// to the generic tooltip text.
		/// </summary>
		public string NarratorLoadFromFile
		{
			get
			{
				switch (Pixels)
				{
					case LowResolutionPixels:
						return CreateCategoryWizardRes.NarratorLowResolutionFromFile;
					case MediumResolutionPixels:
						return CreateCategoryWizardRes.NarratorMediumResolutionFromFile;
					case HighResolutionPixels:
						return CreateCategoryWizardRes.NarratorHighResolutionFromFile;
					default:
						return CreateCategoryWizardRes.ToolTip_LoadFromFile;
				}
			}
		}

		/// <summary>
		/// Same selection as NarratorLoadFromFile, returning the style-specific texts.
		/// </summary>
		public string NarratorLoadFromStyle
		{
			get
			{
				switch (Pixels)
				{
					case LowResolutionPixels:
						return CreateCategoryWizardRes.NarratorLowResolutionFromStyle;
					case MediumResolutionPixels:
						return CreateCategoryWizardRes.NarratorMediumResolutionFromStyle;
					case HighResolutionPixels:
						return CreateCategoryWizardRes.NarratorHighResolutionFromStyle;
					default:
						return CreateCategoryWizardRes.ToolTip_LoadFromStyle;
				}
			}
		}

		#endregion

		public void LoadFromFile()
		{
			LoadFromFileUsingSystemDialog();
		}

		/// <summary>
		/// Callers cannot await this method; results arrive only through property changes. The
		/// dialog is disposed on every path, including the early return after the user declines
		/// resizing, because that return passes through finally.
		/// </summary>
		public async void LoadFromFileUsingSystemDialog()
		{
			// Get path of PNG file
			var openFileDialog = new System.Windows.Forms.OpenFileDialog
			{
				Title = _pickingGroupIcon ? CreateCategoryWizardRes.SelectPNG_Group : CreateCategoryWizardRes.SelectPNG,
				Filter = CreateCategoryWizardRes.SelectPNGFilter,
				DefaultExt = ".png",
				InitialDirectory = InitFolder,
				RestoreDirectory = true
			};

			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					var imageFilePath = openFileDialog.FileName;
					var imageFileName = openFileDialog.SafeFileName;

					var bmp = new BitmapImage();
					bmp.BeginInit();
					// RelativeOrAbsolute accepts the dialog's full path as it is.
					bmp.UriSource = new Uri(imageFilePath, UriKind.RelativeOrAbsolute);
					bmp.EndInit();
					// Freezing makes the bitmap immutable before it is handed to bindings or to
					// ResizeBitmap.
					bmp.Freeze();

					BitmapSource resizedBitmap = null;
					// An out-of-range image is not rejected outright: either the user accepts a
					// resize to Pixels by Pixels, or the method returns and leaves every property
					// unchanged.
					if (IsInvalidSize(bmp.PixelHeight, bmp.PixelWidth))
					{
						if (await MapUtilities.ShowMessageBox(CreateCategoryWizardRes.InvalidPNGSize1 + "\n\n" +
							CreateCategoryWizardRes.InvalidPNGSize2 + "\n\n" +
							CreateCategoryWizardRes.InvalidPNGSize3,
							CreateCategoryWizardRes.InvalidPNGSizeTitle,
							MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
						{
							// Resize
							resizedBitmap = CreateCategoryWizardModel.ResizeBitmap(bmp, Pixels, Pixels);
						}
						else
						{
							return;
						}
					}

					// These are set only after the size check, so a declined resize keeps the
					// previous selection in place.
					PNGFile = imageFilePath;
					Name = imageFileName;
					IsValid = true;
					// The resized copy is shown when one was made; otherwise the frozen original
					// is shown.
					SelectedImage = resizedBitmap != null ? resizedBitmap : bmp;

					// Save the last used directory and file
					int ichPathSep = imageFilePath.LastIndexOf('\\');
					// Keeps the part of the path before the last backslash, so C:\icons\a.png
					// gives C:\icons for the next dialog.
					string path = imageFilePath.Substring(0, ichPathSep);
					if (!String.IsNullOrEmpty(path))
						InitFolder = path;
				}
				catch (Exception ex)
				{
					Logger.Error("Exception transforming selected image file: " + ex.Message);
				}
				finally
				{
					openFileDialog.Dispose();
				}
			}
			else
			{
				openFileDialog.Dispose();
			}
		}

		/// <summary>
		/// Follows the same load sequence as the system-dialog variant but goes through the
		/// application's browse dialog. Name comes from the browse item rather than the file name,
		/// and no dialog is disposed here.
		/// </summary>
		public async void LoadFromFile_UsingProBrowseDialog()
		{
			// Get path of PNG file
			var pngFilter = Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
			pngFilter.Name = "PNG \u200E(*.png)\u200E";
			pngFilter.FileExtension = "*.png";
			pngFilter.BrowsingFilesMode = true;
			var bd = new Internal.Core.BrowseEnvironment(pngFilter)
			{
				Title = _pickingGroupIcon ? CreateCategoryWizardRes.SelectPNG_Group : CreateCategoryWizardRes.SelectPNG,
				IsMultipleSelect = false,
				SaveLocation = true
			};
			bool? ret = Internal.Core.BrowseDialog.ShowDialog(bd);
			// Cancel, a null result or a missing selection ends the call with no state change.
			if (!(ret.HasValue && ret.Value && bd.SelectedItems != null))
				return;

			var item = bd.SelectedItems.FirstOrDefault();
			if (item == null || String.IsNullOrEmpty(item.Path))
				return;

			try
			{
				var imageFilePath = item.Path;

				var bmp = new BitmapImage();
				bmp.BeginInit();
				bmp.UriSource = new Uri(imageFilePath, UriKind.RelativeOrAbsolute);
				bmp.EndInit();
				bmp.Freeze();

				BitmapSource resizedBitmap = null;
				// Applies the same size rule and resize prompt as the system-dialog path.
				if (IsInvalidSize(bmp.PixelHeight, bmp.PixelWidth))
				{
					if (await MapUtilities.ShowMessageBox(CreateCategoryWizardRes.InvalidPNGSize1 + "\n\n" +
						CreateCategoryWizardRes.InvalidPNGSize2 + "\n\n" +
						CreateCategoryWizardRes.InvalidPNGSize3,
						CreateCategoryWizardRes.InvalidPNGSizeTitle,
						MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						// Resize
						resizedBitmap = CreateCategoryWizardModel.ResizeBitmap(bmp, Pixels, Pixels);
					}
					else
					{
						return;
					}
				}

				PNGFile = imageFilePath;
				IsValid = true;
				Name = item.Name;
				SelectedImage = resizedBitmap != null ? resizedBitmap : bmp;

				// Save the last used directory and file
				int ichPathSep = imageFilePath.LastIndexOf('\\');
				string path = imageFilePath.Substring(0, ichPathSep);
				if (!String.IsNullOrEmpty(path))
					InitFolder = path;
			}
			catch (Exception ex)
			{
				Logger.Error("Exception transforming selected image file " + item.Path + ": " + ex.Message);
			}
		}

		/// <summary>
		/// Accepts only sizes from Pixels minus a quarter of Pixels (rounded down) up to Pixels,
		/// with height and width checked separately. For Pixels 43 the delta is 10, so 33 to 43
		/// passes and 32 or 44 in either dimension is invalid. For 23 the range is 18 to 23, and
		/// for 69 it is 52 to 69.
		/// </summary>
		private bool IsInvalidSize(int height, int width)
		{
			bool bInvalidSize = (height > Pixels) || (width > Pixels);
			if (!bInvalidSize)
			{
				int delta = (int)Math.Floor((double)Pixels / 4);
				bInvalidSize = (height < Pixels - delta) || (width < Pixels - delta);
			}
			return bInvalidSize;
		}

		/// <summary>
		/// Opens a point-symbol picker owned by the main window, and if the user confirms an item
		/// that has XML, renders its preview on the queued task. Cancelling, or picking an item
		/// with empty XML, leaves every property unchanged.
		/// </summary>
		public async Task ApplySymbolAsync()
		{
			StyleItemType itemType = StyleItemType.PointSymbol;
			var dialog = new StyleItemPickerDialog(itemType, CreateCategoryWizardRes.SymbolsFound, StyleContentFilter.Basic)
			{
				Title = _pickingGroupIcon ? CreateCategoryWizardRes.SelectGroupSymbol : CreateCategoryWizardRes.SelectSymbol,
				Owner = Application.Current.MainWindow,
			};

			// Need to supress ExcludeContountName in Map context in order to be able to search symbol based on name or tags
			dialog.StyleItemSearch.ForceNonMapContext = false;

			bool? results = dialog.ShowDialog();
			if (!results.HasValue || !results.Value || dialog.SelectedItem == null)
				return;

			try
			{
				if (!String.IsNullOrEmpty(dialog.SelectedItem.ItemXml))
				{
					await QueuedTask.Run(async () =>
					{
						try
						{
							string symbolXMLDefinition = string.Empty;

							// Point symbols are parsed, resized to Pixels and re-serialized so the
							// preview is drawn at the icon size; other item types go straight to
							// the circle preview with their raw XML.
							if (dialog.SelectedItem.ItemType == StyleItemType.PointSymbol)
							{
								var csymbol = new CIMPointSymbol();
								csymbol.ReadXml(XmlReader.Create(new StringReader(dialog.SelectedItem.ItemXml)));
								csymbol.SetSize(Pixels);
								symbolXMLDefinition = csymbol.ToXml();
								// IsValid and Name are set before the preview is generated; if
								// generation throws, the catch below resets them, so a failed
								// symbol does not stay marked valid.
								IsValid = true;
								Name = dialog.SelectedItem.Name;

								// Transform
								var bitmapSymbol = await CreateCategoryWizardModel.GenerateSymbolPreviewAsync(symbolXMLDefinition, Pixels, Pixels);

								SelectedImage = bitmapSymbol;
							}
							else
							{
								// Get XML String
								string symbolXML = dialog.SelectedItem.ItemXml;

								// Transform
								var bitmapSymbol = CreateCategoryWizardModel.GenerateCircleSymbolPreview(symbolXML, Pixels, Pixels);

								IsValid = true;
								Name = dialog.SelectedItem.Name;
								SelectedImage = bitmapSymbol;
							}
						}
						catch (Exception ex)
						{
							// Clears the whole selection, including any image loaded earlier from
							// a file, before logging.
							IsValid = false;
							Name = string.Empty;
							SelectedImage = null;
							Logger.Error(ex);
						}
					});
				}
			}
			catch (Exception ex)
			{
				// Handles failures from starting the queued work; errors inside it are handled by
				// the inner catch.
				Logger.Error("Exception transforming selected symbol: " + ex.Message);
			}
		}
	}
}
