/*
 * Edits a category's three icons (small, medium and large), each backed by its own picker view
 * model. Initialize seeds the pickers from the category, keeps working copies of the images and
 * names, and only then attaches change handlers. From that point, a folder chosen in one picker is
 * copied to the other two, a valid image choice replaces the matching working icon and marks the
 * parent pane dirty, and every change revalidates. ExecuteAsync turns the three working images
 * into HBITMAPs and sends them with their names to the category manager. ParentVM must be set
 * before Initialize or validation runs, because both write to it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Indoors;
using fd = System.Windows.Forms;
using ArcGIS.Core.Data;
using System.Drawing;
using System.Drawing.Imaging;
using Framework = ArcGIS.Desktop.Framework;
using Mapping = ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Indoors
{
    internal class EditCategoryIconsViewModel : EditCategoryPropertyBaseViewModel
    {
        #region Member Variables
        /// <summary>
        /// One picker per resolution. The constructor creates all three, so the properties below
        /// are never null unless a setter replaces them.
        /// </summary>
        private CategoryIconPickerViewModel _lowResolutionPickerViewModel;
        private CategoryIconPickerViewModel _mediumResolutionPickerViewModel;
        private CategoryIconPickerViewModel _highResolutionPickerViewModel;
        /// <summary>
        /// Makes Initialize a one-time step, so a second Loaded event does not reseed the pickers
        /// or attach the handlers twice.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Working images: seeded from the category, replaced by valid picker choices, and
        /// converted in ExecuteAsync.
        /// </summary>
        private BitmapSource _smallIcon = null;
        private BitmapSource _mediumIcon = null;
        private BitmapSource _largeIcon = null;
        /// <summary>
        /// Working icon names, taken from the category and then from the picker whose image was
        /// last accepted.
        /// </summary>
        private string _smallIconName = string.Empty;
        private IntPtr _hSmallIcon = IntPtr.Zero;
        private string _mediumIconName = string.Empty;
        private IntPtr _hMediumIcon = IntPtr.Zero;
        private string _largeIconName = string.Empty;
        private IntPtr _hLargeIcon = IntPtr.Zero;
        #endregion

        /// <summary>
        /// systemFile is true for any CategoryBase that is not an IndoorsCategory; the title choice
        /// in Initialize treats that case as a group. Each picker receives the same flag.
        /// </summary>
        public EditCategoryIconsViewModel(CategoryBase item) : base(item)
        {
            bool systemFile = _categoryItem as IndoorsCategory == null;
            _lowResolutionPickerViewModel = new CategoryIconPickerViewModel(
                CategoryIconPickerViewModel.ResolutionSizes.Low, systemFile);
            _mediumResolutionPickerViewModel = new CategoryIconPickerViewModel(
                CategoryIconPickerViewModel.ResolutionSizes.Medium, systemFile);
            _highResolutionPickerViewModel = new CategoryIconPickerViewModel(
                CategoryIconPickerViewModel.ResolutionSizes.High, systemFile);
        }

        /// <summary>
        /// Removing a handler that Initialize never attached is a no-op for C# events, so Dispose
        /// is valid even on a view model that was never initialized.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            this.LowResolutionPickerViewModel.PropertyChanged -= LowResolutionPickerViewModel_PropertyChanged;
            this.MediumResolutionPickerViewModel.PropertyChanged -= MediumResolutionPickerViewModel_PropertyChanged;
            this.HighResolutionPickerViewModel.PropertyChanged -= HighResolutionPickerViewModel_PropertyChanged;
        }

        public override void Initialize()
        {
            // Without a category there is nothing to edit. After a successful run, repeat calls do
            // nothing.
            if (_categoryItem == null || _initialized)
                return;

            try
            {
                // The base call sets the generic unsaved-edits text and clears IsDirty. It must
                // come before the two assignments below, which override the title and message for
                // icons.
                base.Initialize();

				this.ParentVM.Title = _categoryItem is IndoorsCategory ?
					ConfigureCategoriesRes.TitleEditCategoryIcons : ConfigureCategoriesRes.TitleEditGroupIcons;
				this.ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_Icons;
                // Example: a project URI of C:\Work\Site.aprx gives location C:\Work, which all
                // three pickers start browsing from. A URI with no backslash, or no open project,
                // leaves the pickers' own InitFolder unchanged.
                var geodatabase = ArcGIS.Desktop.Core.Project.Current == null ? "" : ArcGIS.Desktop.Core.Project.Current.URI;
                // trim the project file name from the path
                int gdbNamePos = geodatabase.LastIndexOf('\\');
                var location = gdbNamePos < 0 ? string.Empty : geodatabase.Substring(0, gdbNamePos);
                if (!string.IsNullOrEmpty(location))
                {
                    this.LowResolutionPickerViewModel.InitFolder = location;
                    this.MediumResolutionPickerViewModel.InitFolder = location;
                    this.HighResolutionPickerViewModel.InitFolder = location;
                }

                // this is the existing item
                if (_categoryItem != null)
                {
                    _smallIconName = _categoryItem.SmallIconName;
                    _hSmallIcon = IntPtr.Zero;
                    _mediumIconName = _categoryItem.MediumIconName;
                    _hMediumIcon = IntPtr.Zero;
                    _largeIconName = _categoryItem.LargeIconName;
                    _hLargeIcon = IntPtr.Zero;

                    // A null icon stays null. Otherwise the working image comes from
                    // CategoryBase.CopyBitmapSource rather than being the category's own object.
                    _smallIcon = _categoryItem.SmallIcon == null ? null : CategoryBase.CopyBitmapSource(_categoryItem.SmallIcon);
                    _mediumIcon = _categoryItem.MediumIcon == null ? null : CategoryBase.CopyBitmapSource(_categoryItem.MediumIcon);
                    _largeIcon = _categoryItem.LargeIcon == null ? null : CategoryBase.CopyBitmapSource(_categoryItem.LargeIcon);
                    // PNGFile is cleared so the picker shows the stored image rather than a file.
                    // IsValid is true only when an image exists, so a category missing an icon
                    // opens with the MissingIcons error.
                    LowResolutionPickerViewModel.PNGFile = string.Empty;
                    LowResolutionPickerViewModel.SelectedImage = _smallIcon;
                    LowResolutionPickerViewModel.IsValid = LowResolutionPickerViewModel.SelectedImage != null;

                    MediumResolutionPickerViewModel.PNGFile = string.Empty;
                    MediumResolutionPickerViewModel.SelectedImage = _mediumIcon;
                    MediumResolutionPickerViewModel.IsValid = MediumResolutionPickerViewModel.SelectedImage != null;

                    HighResolutionPickerViewModel.PNGFile = string.Empty;
                    HighResolutionPickerViewModel.SelectedImage = _largeIcon;
                    HighResolutionPickerViewModel.IsValid = HighResolutionPickerViewModel.SelectedImage != null;
                }
                // The handlers are attached only after seeding, so the seeding assignments above
                // cannot reach them and mark the pane dirty.
                this.LowResolutionPickerViewModel.PropertyChanged += LowResolutionPickerViewModel_PropertyChanged;
                this.MediumResolutionPickerViewModel.PropertyChanged += MediumResolutionPickerViewModel_PropertyChanged;
                this.HighResolutionPickerViewModel.PropertyChanged += HighResolutionPickerViewModel_PropertyChanged;

                // IsDirty is still false from base.Initialize, so this can show a missing-icon
                // error, but it cannot make the pane runnable yet.
                ValidateRunnable();

                NotifyPropertyChanged("InstructionalText");
                // Set only after every step succeeded. A logged exception leaves it false, so a
                // later Initialize call starts over.
                _initialized = true;
            }
            catch (Exception ex)
            {
                Logger.Error("EditCategoryIcons exception: " + ex.Message + "\r\nStack trace: " + ex.StackTrace);
                return;
            }
        }

        /// <summary>
        /// Group icons and category icons get different guidance. The value depends only on the
        /// category type, which is why Initialize raises its change notification once.
        /// </summary>
        public string InstructionalText
        {
            get
            {
                return _categoryItem is IndoorsCategory ?
                    CreateCategoryWizardRes.InstructionText_Icons : CreateCategoryWizardRes.InstructionText_GroupIcons;
            }
        }

        public CategoryIconPickerViewModel LowResolutionPickerViewModel
        {
            get { return _lowResolutionPickerViewModel; }
            set
            {
                SetProperty(ref _lowResolutionPickerViewModel, value, () => LowResolutionPickerViewModel);
            }
        }
        public CategoryIconPickerViewModel MediumResolutionPickerViewModel
        {
            get { return _mediumResolutionPickerViewModel; }
            set
            {
                SetProperty(ref _mediumResolutionPickerViewModel, value, () => MediumResolutionPickerViewModel);
            }
        }
        public CategoryIconPickerViewModel HighResolutionPickerViewModel
        {
            get { return _highResolutionPickerViewModel; }
            set
            {
                SetProperty(ref _highResolutionPickerViewModel, value, () => HighResolutionPickerViewModel);
            }
        }

        /// <summary>
        /// The medium and low handlers below follow the same pattern for their own picker. A
        /// SelectedImage change is accepted only while the picker reports IsValid. An invalid
        /// choice keeps the previous working icon, but ValidateRunnable still sees the invalid
        /// picker and blocks running.
        /// </summary>
        private void HighResolutionPickerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "InitFolder")
            {
                LowResolutionPickerViewModel.InitFolder = HighResolutionPickerViewModel.InitFolder;
                MediumResolutionPickerViewModel.InitFolder = HighResolutionPickerViewModel.InitFolder;
            }
            else
            if (e.PropertyName == "SelectedImage")
            {
                if (HighResolutionPickerViewModel.IsValid)
                {
                    _largeIconName = HighResolutionPickerViewModel.Name;
                    _largeIcon = HighResolutionPickerViewModel.SelectedImage as BitmapSource;
                    // something was changed
                    ParentVM.IsDirty = true;
                }
            }
            ValidateRunnable();
        }

        /// <summary>
        /// Same flow as the high-resolution handler, but it feeds _mediumIconName and _mediumIcon.
        /// </summary>
        private void MediumResolutionPickerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "InitFolder")
            {
                LowResolutionPickerViewModel.InitFolder = MediumResolutionPickerViewModel.InitFolder;
                HighResolutionPickerViewModel.InitFolder = MediumResolutionPickerViewModel.InitFolder;
            }
            else
            if (e.PropertyName == "SelectedImage")
            {
                if (MediumResolutionPickerViewModel.IsValid)
                {
                    _mediumIconName = MediumResolutionPickerViewModel.Name;
                    _mediumIcon = MediumResolutionPickerViewModel.SelectedImage as BitmapSource;
                    // something was changed
                    ParentVM.IsDirty = true;
                }
            }
            ValidateRunnable();
        }

        /// <summary>
        /// Same flow as the high-resolution handler, but it feeds _smallIconName and _smallIcon.
        /// </summary>
        private void LowResolutionPickerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "InitFolder")
            {
                MediumResolutionPickerViewModel.InitFolder = LowResolutionPickerViewModel.InitFolder;
                HighResolutionPickerViewModel.InitFolder = LowResolutionPickerViewModel.InitFolder;
            }
            else
            if (e.PropertyName == "SelectedImage")
            {
                if(LowResolutionPickerViewModel.IsValid)
                {
                    _smallIconName = LowResolutionPickerViewModel.Name;
                    _smallIcon = LowResolutionPickerViewModel.SelectedImage as BitmapSource;
                    // something was changed
                    ParentVM.IsDirty = true;
                }
            }
            ValidateRunnable();
        }

        /// <summary>
        /// Each BitmapSource is converted to a GDI bitmap and then to an HBITMAP, with transparent
        /// as the background colour. Failures are logged, and the method returns false.
        /// </summary>
        public override async Task<bool> ExecuteAsync()
        {
            // The names come from the working fields, which still hold the category's own names
            // for any picker that was not changed.
            ServiceContracts.IconInfo newIcons = new ServiceContracts.IconInfo() { largeIconName = _largeIconName, mediumIconName = _mediumIconName, smallIconName = _smallIconName };
            Bitmap bmpLarge = null;
            Bitmap bmpMedium = null;
            Bitmap bmpSmall = null;
            try
            {
                // Each bitmap is converted and its HBITMAP taken before the next one. If any step
                // throws, UpdateIconsAsync is skipped and the method returns false.
                bmpLarge = CreateCategoryWizardModel.BitmapFromSource(_largeIcon);
                newIcons.hLargeIcon = bmpLarge.GetHbitmap(System.Drawing.Color.Transparent);
                bmpMedium = CreateCategoryWizardModel.BitmapFromSource(_mediumIcon);
                newIcons.hMediumIcon = bmpMedium.GetHbitmap(System.Drawing.Color.Transparent);
                bmpSmall = CreateCategoryWizardModel.BitmapFromSource(_smallIcon);
                newIcons.hSmallIcon = bmpSmall.GetHbitmap(System.Drawing.Color.Transparent);
                // The update is keyed by the category Id and sends all three icons, changed or
                // not.
                await CategoryManager.GetCategoryManager().UpdateIconsAsync(_categoryItem.Id, newIcons);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
            finally
            {
                // Runs on success and failure alike. It disposes only the GDI bitmaps that were
                // actually created before any throw.
                if (bmpLarge != null)
                    bmpLarge.Dispose();
                if (bmpMedium != null)
                    bmpMedium.Dispose();
                if (bmpSmall != null)
                    bmpSmall.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Example: all three pickers valid but nothing changed gives IsValid true and IsRunnable
        /// false. One new image with another icon missing gives IsValid false and the MissingIcons
        /// error.
        /// </summary>
        public override bool ValidateRunnable()
        {
            ParentVM.IsValid = true;
            ClearValidationMessage();

            if (!LowResolutionPickerViewModel.IsValid ||
                !MediumResolutionPickerViewModel.IsValid ||
                !HighResolutionPickerViewModel.IsValid)
            {
                ParentVM.IsValid = false;
                ParentVM.ValidationMessage = CreateCategoryWizardRes.MissingIcons;
                ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
            }

            ParentVM.IsRunnable = ParentVM.IsValid && ParentVM.IsDirty;
            return ParentVM.IsRunnable;
        }

    }
}
