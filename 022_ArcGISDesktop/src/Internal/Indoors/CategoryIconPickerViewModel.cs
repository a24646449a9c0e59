/*
 * Lets the user choose an icon at one of three fixed square pixel sizes, either from a PNG file or
 * from a symbol picked in a style, and exposes the result as bindable properties. The constructor
 * fixes Pixels and the display strings, and Pixels then drives the narrator text, the size check,
 * the resize target and the symbol preview size. Both file loaders load the bitmap, check its
 * size, and offer a resize through a Yes/No message box. They then publish PNGFile, Name, IsValid
 * and SelectedImage, and store the chosen folder in InitFolder so the next dialog opens there.
 * ApplySymbolAsync reads the chosen symbol and renders its preview inside QueuedTask.Run.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Indoors;
using Microsoft.Win32;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
    public class CategoryIconPickerViewModel : ViewModelBase
    {
        /// <summary>
        /// Edge lengths in pixels for the three resolutions; the narrator switches below match
        /// Pixels against exactly these values.
        /// </summary>
        internal const int LowResolutionPixels = 23;
        internal const int MediumResolutionPixels = 43;
        internal const int HighResolutionPixels = 69;
        private bool _pickingGroupIcon = false;

        #region Property/Commands
        private const int _pixelEpsilon = 1;
        private bool _isValid;
        private System.Windows.Media.ImageSource _selectedImage;
        private string _resolutionName = string.Empty;
        /// <summary>
        /// Low resolution is the starting size until the public constructor chooses another.
        /// </summary>
        private int _pixels = LowResolutionPixels;
        private string _iconDimensions = string.Empty;
        private string _initFolder = String.Empty;

        public enum ResolutionSizes
        {
            Low,
            Medium,
            High
        }

        /// <summary>
        /// Turns true only after a file or symbol has been accepted; the symbol path sets it back
        /// to false if rendering throws.
        /// </summary>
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
        /// Starting directory for the system open dialog; it is updated after each accepted file.
        /// </summary>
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

        /// <summary>
        /// Holds either the loaded bitmap, a resized copy of it, or a rendered symbol preview,
        /// depending on which path set it.
        /// </summary>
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
        private string _pngFile = String.Empty;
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

        private string _name = String.Empty;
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
        /// Leaves Pixels at the low default and the resolution strings empty.
        /// </summary>
        private CategoryIconPickerViewModel()
        {
            IsValid = false;
        }        

        public CategoryIconPickerViewModel(ResolutionSizes resolution, bool pickingGroupIcon = false)
        {
            _pickingGroupIcon = pickingGroupIcon;
            // There is no default branch, so a value outside the enum keeps the 23 pixel default
            // and leaves ResolutionName and IconDimensions empty.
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

        /// <summary>
        /// Gets narrator text for load image from file.
        /// </summary>
        public string NarratorLoadFromFile
        {
            get
            {
                // Any Pixels value other than the three constants falls back to the generic
                // tooltip text.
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
        /// Gets narrator text for load image from style.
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

        /// <summary>
        /// Routes to the Windows Forms dialog; the Pro browse dialog variant below is not called
        /// from here.
        /// </summary>
        public void LoadFromFile()
        {
            // for now leveraging the system's file dialog rather than reinventing the wheel
            LoadFromFileUsingSystemDialog();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, and an exception escaping the try
        /// block is not returned to them.
        /// </summary>
        public async void LoadFromFileUsingSystemDialog()
        {
            // Create OpenFileDialog 
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            // Set filter for file extension and default file extension 
            dlg.Title = _pickingGroupIcon ? CreateCategoryWizardRes.SelectPNG_Group : CreateCategoryWizardRes.SelectPNG;
            dlg.Filter = CreateCategoryWizardRes.SelectPNGFilter;
            dlg.DefaultExt = ".png";
            dlg.InitialDirectory = InitFolder;

            // Makes the dialog put the process current directory back after it closes; the picked
            // folder is remembered through InitFolder instead.
            dlg.RestoreDirectory = true;


            // Display OpenFileDialog by calling ShowDialog method 
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();           

            // Cancel or close takes the else branch, which only disposes the dialog and leaves
            // every property unchanged.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    string imageFilePath = dlg.FileName;
                    string fileName = dlg.SafeFileName;

                    // construct an ImageSource from the selected file
                    BitmapImage bmp = new BitmapImage();

                    bmp.BeginInit();
                    // RelativeOrAbsolute accepts the full path that FileName returns.
                    bmp.UriSource = new Uri(imageFilePath, UriKind.RelativeOrAbsolute);
                    bmp.EndInit();
                    // Freezing makes the bitmap read-only, so it can be shared across threads and
                    // bound without change notifications.
                    bmp.Freeze();

                    // Are we ok with the image size?
                    BitmapSource resizedImage = null;
                    // Example at the low size: a 32×32 PNG is taller and wider than 23, so the
                    // user is asked whether to resize.
                    if (IsInvalidSize(bmp.PixelHeight, bmp.PixelWidth))
                    {

                        if (await MapUtilities.ShowMessageBox($"{CreateCategoryWizardRes.InvalidPNGSize1}\n\n{CreateCategoryWizardRes.InvalidPNGSize2}\n\n{CreateCategoryWizardRes.InvalidPNGSize3}",
                            CreateCategoryWizardRes.InvalidPNGSizeTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            // The target is square, Pixels by Pixels, even when the source is not
                            // square.
                            resizedImage = CreateCategoryWizardModel.ResizeBitmap(bmp, Pixels, Pixels);
                        }
                        else
                        {
                            // Declining leaves the earlier selection in place; the finally block
                            // still disposes the dialog.
                            return;
                        }
                    }

                    PNGFile = imageFilePath;
                    Name = fileName;
                    IsValid = true;
                    // The resized copy is used when one was made; otherwise the loaded bitmap is
                    // used.
                    SelectedImage = resizedImage ?? bmp;

                    // update current file location
                    int index = imageFilePath.LastIndexOf('\\');
                    string newInitFolder = imageFilePath.Substring(0, index);
                    if (!string.IsNullOrEmpty(newInitFolder))
                        InitFolder = newInitFolder;
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception transforming selected image file: " + ex.Message);
                }
                finally
                {
                    // Runs on success, on a declined resize and after a logged exception, so the
                    // dialog is disposed on every OK path.
                    dlg.Dispose();
                }
            }
            else
                dlg.Dispose();
        }

        /// <summary>
        /// Uses the Pro browse dialog with a PNG-only filter. Unlike the system dialog path, it
        /// does not read InitFolder.
        /// </summary>
        public async void LoadFromFile_UsingProBrowseDialog()
        {
            BrowseProjectFilter bpf = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
            bpf.Name = "PNG \u200E(*.png)\u200E";
            bpf.FileExtension = "*.png";
            bpf.BrowsingFilesMode = true;

            // Set up the browse dialog
            BrowseEnvironment browseEnv = new BrowseEnvironment(bpf);
            browseEnv.Title = _pickingGroupIcon ? CreateCategoryWizardRes.SelectPNG_Group : CreateCategoryWizardRes.SelectPNG;
            browseEnv.IsMultipleSelect = false;
            browseEnv.SaveLocation = true;

            var res = BrowseDialog.ShowDialog(browseEnv);
            // A cancelled dialog (null or false result) or a missing selection list ends the
            // method quietly.
            if (!res.HasValue || !res.Value || browseEnv.SelectedItems == null)
                return;

            // Only the first item counts, since multiple selection is turned off.
            Item selectedItem = browseEnv.SelectedItems.FirstOrDefault();
            if (selectedItem == null || String.IsNullOrEmpty(selectedItem.Path))
                return;
            try
            {
                string imageFilePath = selectedItem.Path;
                // construct an ImageSource from the selected file
                BitmapImage bmp = new BitmapImage();

                bmp.BeginInit();
                bmp.UriSource = new Uri(imageFilePath, UriKind.RelativeOrAbsolute);
                bmp.EndInit();
                bmp.Freeze();

                BitmapSource resizedImage = null;
                if (IsInvalidSize(bmp.PixelHeight, bmp.PixelWidth))
                {

                    if (await MapUtilities.ShowMessageBox($"{CreateCategoryWizardRes.InvalidPNGSize1}\n\n{CreateCategoryWizardRes.InvalidPNGSize2}\n\n{CreateCategoryWizardRes.InvalidPNGSize3}",
                        CreateCategoryWizardRes.InvalidPNGSizeTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        resizedImage = CreateCategoryWizardModel.ResizeBitmap(bmp, Pixels, Pixels);
                    }
                    else
                    {
                        return;
                    }
                }

                PNGFile = imageFilePath;
                IsValid = true;
                // Name comes from the browse item's Name, whereas the system dialog path uses the
                // file name without its folder.
                Name = selectedItem.Name;
                SelectedImage = resizedImage ?? bmp;

                // update current file location
                int index = imageFilePath.LastIndexOf('\\');
                string newInitFolder = imageFilePath.Substring(0, index);
                if (!string.IsNullOrEmpty(newInitFolder))
                    InitFolder = newInitFolder;

            }
            catch (Exception ex)
            {
                // The path is logged along with the message, so the failing file can be
                // identified.
                Logger.Error("Exception transforming selected image file " + selectedItem.Path + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Reports true when either side is larger than Pixels, or smaller than Pixels minus a
        /// quarter of Pixels rounded down.
        /// </summary>
        private bool IsInvalidSize(int height, int width)
        {
            bool isInvalid = height > Pixels || width > Pixels;
            if (!isInvalid)
            {
                // Allowed ranges per side: 23 gives epsilon 5, so 18 to 23 pass; 43 gives 10, so
                // 33 to 43; 69 gives 17, so 52 to 69.
                int epsilonPixels = (int)System.Math.Floor(Pixels / 4.0);
                isInvalid = height < (Pixels - epsilonPixels) || width < (Pixels - epsilonPixels);
            }
            return isInvalid;
        }

        #endregion Property/Commands

        #region Helper Methods

        /// <summary>
        /// Opens a style item picker limited to point symbols, then turns the chosen item into a
        /// preview sized to Pixels.
        /// </summary>
        public async Task ApplySymbolAsync()
        {
            StyleItemType patchType = StyleItemType.PointSymbol;
            var spvm = new StyleItemPickerViewModel(_pickingGroupIcon ? CreateCategoryWizardRes.SelectGroupSymbol : CreateCategoryWizardRes.SelectSymbol,
                                                    patchType, CreateCategoryWizardRes.SymbolsFound);
            // not all categories reside in a Map / LayoutView
            spvm.StyleItemSearch.ForceNonMapContext = true;
            DialogManager.ShowDialog(spvm);
            // A cancelled picker, or no selected item, leaves every property unchanged.
            if ((!spvm.DialogResult.HasValue) || (!spvm.DialogResult.Value) || (spvm.SelectedItem == null))
                return;

            try
            {
                StyleItemInternal selectedItem = spvm.SelectedItem;
                // An item with empty XML is skipped without any change or log entry.
                if (!string.IsNullOrEmpty(selectedItem.ItemXml))
                {
                    // Reading the CIM symbol and generating the preview run inside QueuedTask.Run,
                    // and the properties are assigned from inside that delegate.
                    await QueuedTask.Run(async () =>
                    {
                        try
                        {
                            string adjustedSymbolXml = string.Empty;
                            // Only point symbols are parsed and resized before rendering; any
                            // other item type is handed to the circle preview helper with its raw
                            // XML.
                            if (selectedItem.ItemType == StyleItemType.PointSymbol)
                            {
                                CIMPointSymbol symbol = new CIMPointSymbol();
                                symbol.ReadXml(System.Xml.XmlReader.Create(new StringReader(selectedItem.ItemXml)));
                                // The symbol is resized to the target pixel count before
                                // serializing, so the preview is generated from the resized XML.
                                symbol.SetSize(Pixels);
                                adjustedSymbolXml = symbol.ToXml();

                                // if we got this far we're good to go
                                IsValid = true;
                                Name = selectedItem.Name;

                                // The preview is requested as a square of Pixels by Pixels.
                                BitmapSource resizedImage = await CreateCategoryWizardModel.GenerateSymbolPreviewAsync(
                                                                                                    adjustedSymbolXml, Pixels, Pixels);
                                SelectedImage = resizedImage;
                            }
                            else
                            {
                                BitmapSource resizedImage = CreateCategoryWizardModel.GenerateCircleSymbolPreview(selectedItem.ItemXml, Pixels, Pixels);                                

                                // if we got this far we're good to go
                                IsValid = true;
                                Name = selectedItem.Name;

                                SelectedImage = resizedImage;
                            }
                        }
                        catch (Exception symEx)
                        {
                            // A failure during parsing or rendering clears the selection, so a
                            // previously chosen image is not left looking valid.
                            IsValid = false;
                            Name = string.Empty;
                            SelectedImage = null;
                            Logger.Error(symEx);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the queued delegate; failures inside it are handled by
                // the inner catch.
                Logger.Error("Exception transforming selected symbol: " + ex.Message);
            }
        }

        #endregion Helper Methods
    }
}
