/*
 * Lets the user replace the three icon sizes of a category or group and saves them through the
 * category manager. Initialize seeds three picker view models, one per resolution, from the
 * category's current icons and gives them a shared starting folder next to the project file. Their
 * PropertyChanged handlers keep that folder the same across all pickers. They also copy each valid
 * new image and its name into this class's working fields, mark the pane dirty and revalidate.
 * ExecuteAsync turns the working images into GDI bitmap handles for the update call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using QueryDef = ArcGIS.Core.Data.QueryDef;
using QueryFilter = ArcGIS.Core.Data.QueryFilter;
using Row = ArcGIS.Core.Data.Row;
using RowCursor = ArcGIS.Core.Data.RowCursor;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal class EditCategoryIconsViewModel : EditCategoryPropertyBaseViewModel
  {
    /// <summary>
    /// One picker per icon size. Each is created in the constructor, and the properties below can
    /// replace it with change notification.
    /// </summary>
    private CategoryIconPickerViewModel _lowResolutionPickerViewModel;
    private CategoryIconPickerViewModel _mediumResolutionPickerViewModel;
    private CategoryIconPickerViewModel _highResolutionPickerViewModel;

    private bool _initialized = false;

    /// <summary>
    /// Working icons that ExecuteAsync sends; each changes only when its picker reports a valid
    /// selection.
    /// </summary>
    private BitmapSource _smallIcon;
    private BitmapSource _mediumIcon;
    private BitmapSource _largeIcon;

    private string _smallIconName = string.Empty;
    private IntPtr _hSmallIcon = IntPtr.Zero;
    private string _mediumIconName = string.Empty;
    private IntPtr _hMediumIcon = IntPtr.Zero;
    private string _largeIconName = string.Empty;
    private IntPtr _hLargeIcon = IntPtr.Zero;

    #region Constructor
    public EditCategoryIconsViewModel(CategoryBase item) : base(item)
    {
      // True when the item is not an IndoorsCategory; the pickers receive it as their group flag.
      bool isGroup = !((_categoryItem as IndoorsCategory) != null);

      _lowResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.Low, isGroup);
      _mediumResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.Medium, isGroup);
      _highResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.High, isGroup);
    }

    public override void Dispose()
    {
      base.Dispose();

      // Only the picker handlers are detached here; the base call removes the application,
      // project, map and portal subscriptions.
      LowResolutionPickerViewModel.PropertyChanged -= LowResolutionPickerViewModel_PropertyChanged;
      MediumResolutionPickerViewModel.PropertyChanged -= MediumResolutionPickerViewModel_PropertyChanged;
      HighResolutionPickerViewModel.PropertyChanged -= HighResolutionPickerViewModel_PropertyChanged;
    }
    #endregion

    #region Overrides
    public override void Initialize()
    {
      // Loaded can fire more than once, so the flag keeps the handlers from being attached twice.
      // After an exception the flag stays false, and a later call runs the setup again.
      if (_categoryItem == null || _initialized)
        return;
      try
      {
        base.Initialize();

        ParentVM.Title = (_categoryItem as IndoorsCategory) != null ? ConfigureCategoriesRes.TitleEditCategoryIcons : ConfigureCategoriesRes.TitleEditGroupIcons;
        ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_Icons;

        // The starting folder is the project URI up to its last backslash, e.g. C:\Data\Site.x
        // gives C:\Data. With no project, or no backslash, the pickers keep their own InitFolder.
        string projectFullFileName = Project.Current == null ? "" : Project.Current.URI;
        int lastSlashOffset = projectFullFileName.LastIndexOf('\\');
        string defaultIconFolder = lastSlashOffset < 0 ? string.Empty : projectFullFileName.Substring(0, lastSlashOffset);
        if (!string.IsNullOrEmpty(defaultIconFolder))
        {
          LowResolutionPickerViewModel.InitFolder = defaultIconFolder;
          MediumResolutionPickerViewModel.InitFolder = defaultIconFolder;
          HighResolutionPickerViewModel.InitFolder = defaultIconFolder;
        }

        if (_categoryItem != null)
        {
          _smallIconName = _categoryItem.SmallIconName;
          _hSmallIcon = IntPtr.Zero;
          _mediumIconName = _categoryItem.MediumIconName;
          _hMediumIcon = IntPtr.Zero;
          _largeIconName = _categoryItem.LargeIconName;
          _hLargeIcon = IntPtr.Zero;

          // The working icons come from CopyBitmapSource rather than from the category's own
          // BitmapSource references.
          _smallIcon = _categoryItem.SmallIcon == null ? null : CategoryBase.CopyBitmapSource(_categoryItem.SmallIcon);
          _mediumIcon = _categoryItem.MediumIcon == null ? null : CategoryBase.CopyBitmapSource(_categoryItem.MediumIcon);
          _largeIcon = _categoryItem.LargeIcon == null ? null : CategoryBase.CopyBitmapSource(_categoryItem.LargeIcon);

          // Each picker is seeded with no file, and counts as valid only if the category already
          // has an icon of that size.
          LowResolutionPickerViewModel.PNGFile = string.Empty;
          LowResolutionPickerViewModel.SelectedImage = _smallIcon;
          LowResolutionPickerViewModel.IsValid = (LowResolutionPickerViewModel.SelectedImage != null);
          MediumResolutionPickerViewModel.PNGFile = string.Empty;
          MediumResolutionPickerViewModel.SelectedImage = _mediumIcon;
          MediumResolutionPickerViewModel.IsValid = (MediumResolutionPickerViewModel.SelectedImage != null);
          HighResolutionPickerViewModel.PNGFile = string.Empty;
          HighResolutionPickerViewModel.SelectedImage = _largeIcon;
          HighResolutionPickerViewModel.IsValid = (HighResolutionPickerViewModel.SelectedImage != null);
        }

        // The handlers are attached after seeding, so the assignments above mark nothing dirty.
        LowResolutionPickerViewModel.PropertyChanged += LowResolutionPickerViewModel_PropertyChanged;
        MediumResolutionPickerViewModel.PropertyChanged += MediumResolutionPickerViewModel_PropertyChanged;
        HighResolutionPickerViewModel.PropertyChanged += HighResolutionPickerViewModel_PropertyChanged;

        ValidateRunnable();

        NotifyPropertyChanged("InstructionalText");

        _initialized = true;
      }
      catch (Exception e)
      {
        var stacktrace = e.StackTrace;
        var message = e.Message;

        // The error is logged, not rethrown, so a failed setup leaves the view showing whatever
        // state was set before the exception.
        Logger.Error("EditCategoryIcons exception: " + message + "\r\nStack trace: " + stacktrace);
      }
    }
    #endregion

    #region Implements

    public string InstructionalText => (_categoryItem as IndoorsCategory) != null ? CreateCategoryWizardRes.InstructionText_Icons : CreateCategoryWizardRes.InstructionText_GroupIcons;

    public CategoryIconPickerViewModel LowResolutionPickerViewModel
    {
      get { return _lowResolutionPickerViewModel; }
      set { SetProperty(ref _lowResolutionPickerViewModel, value, () => LowResolutionPickerViewModel); }
    }

    public CategoryIconPickerViewModel MediumResolutionPickerViewModel
    {
      get { return _mediumResolutionPickerViewModel; }
      set { SetProperty(ref _mediumResolutionPickerViewModel, value, () => MediumResolutionPickerViewModel); }
    }

    public CategoryIconPickerViewModel HighResolutionPickerViewModel
    {
      get { return _highResolutionPickerViewModel; }
      set { SetProperty(ref _highResolutionPickerViewModel, value, () => HighResolutionPickerViewModel); }
    }

    private void HighResolutionPickerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "InitFolder")
      {
        // A folder chosen in any picker becomes the starting folder of the other two.
        LowResolutionPickerViewModel.InitFolder = HighResolutionPickerViewModel.InitFolder;
        MediumResolutionPickerViewModel.InitFolder = HighResolutionPickerViewModel.InitFolder;
      }
      else if (e.PropertyName == "SelectedImage")
      {
        // An invalid selection keeps the previous working icon and name, so the last valid image
        // is the one that gets saved.
        if (HighResolutionPickerViewModel.IsValid)
        {
          _largeIconName = HighResolutionPickerViewModel.Name;
          _largeIcon = HighResolutionPickerViewModel.SelectedImage as BitmapSource;

          ParentVM.IsDirty = true;
        }
      }

      ValidateRunnable();
    }

    private void MediumResolutionPickerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "InitFolder")
      {
        LowResolutionPickerViewModel.InitFolder = MediumResolutionPickerViewModel.InitFolder;
        HighResolutionPickerViewModel.InitFolder = MediumResolutionPickerViewModel.InitFolder;
      }
      else if (e.PropertyName == "SelectedImage")
      {
        // Same rule as the high resolution handler: the folder is shared, a valid image is copied
        // and the pane is marked dirty.
        if (MediumResolutionPickerViewModel.IsValid)
        {
          _mediumIconName = MediumResolutionPickerViewModel.Name;
          _mediumIcon = MediumResolutionPickerViewModel.SelectedImage as BitmapSource;

          ParentVM.IsDirty = true;
        }
      }

      ValidateRunnable();
    }

    private void LowResolutionPickerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "InitFolder")
      {
        MediumResolutionPickerViewModel.InitFolder = LowResolutionPickerViewModel.InitFolder;
        HighResolutionPickerViewModel.InitFolder = LowResolutionPickerViewModel.InitFolder;
      }
      else if (e.PropertyName == "SelectedImage")
      {
        // Same handling as the other two pickers, applied to the small icon.
        if (LowResolutionPickerViewModel.IsValid)
        {
          _smallIconName = LowResolutionPickerViewModel.Name;
          _smallIcon = LowResolutionPickerViewModel.SelectedImage as BitmapSource;

          ParentVM.IsDirty = true;
        }
      }

      ValidateRunnable();
    }

    public override async Task<bool> ExecuteAsync()
    {
      // The names go straight into IconInfo; the images are converted below in the order large,
      // medium, small.
      ServiceContracts.IconInfo iconInfo = new ServiceContracts.IconInfo();
      iconInfo.largeIconName = _largeIconName;
      iconInfo.mediumIconName = _mediumIconName;
      iconInfo.smallIconName = _smallIconName;

      Bitmap bmpLarge = null;
      Bitmap bmpMedium = null;
      Bitmap bmpSmall = null;

      try
      {
        // Any icon that is still null makes the conversion throw, which is logged; the method
        // then returns false.
        bmpLarge = CreateCategoryWizardModel.BitmapFromSource(_largeIcon);
        // GetHbitmap draws the bitmap over a transparent background colour to produce the GDI
        // handle placed in IconInfo.
        iconInfo.hLargeIcon = bmpLarge.GetHbitmap(Color.Transparent);

        bmpMedium = CreateCategoryWizardModel.BitmapFromSource(_mediumIcon);
        iconInfo.hMediumIcon = bmpMedium.GetHbitmap(Color.Transparent);

        bmpSmall = CreateCategoryWizardModel.BitmapFromSource(_smallIcon);
        iconInfo.hSmallIcon = bmpSmall.GetHbitmap(Color.Transparent);

        await CategoryManager.GetCategoryManager().UpdateIconsAsync(_categoryItem.Id, iconInfo);
      }
      catch (Exception exc)
      {
        Logger.Error(exc);
        return false;
      }
      finally
      {
        // The temporary Bitmap objects are released whether or not the update succeeded, including
        // any bitmap created before a failure.
        if (bmpLarge != null)
          bmpLarge.Dispose();
  
        if (bmpMedium != null)
          bmpMedium.Dispose();

        if (bmpSmall != null)
          bmpSmall.Dispose();
      }

      return true;
    }

    public override bool ValidateRunnable()
    {
      // The base version always leaves the pane invalid. Here validity starts true and is cleared
      // only when a picker has no image.
      ParentVM.IsValid = true;
      ClearValidationMessage();

      if (
        !LowResolutionPickerViewModel.IsValid | 
        !MediumResolutionPickerViewModel.IsValid |
        !HighResolutionPickerViewModel.IsValid)
      {
        ParentVM.IsValid = false;
        ParentVM.ValidationMessage = CreateCategoryWizardRes.MissingIcons;
        ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
      }

      // E.g. three valid pickers with no new selection give IsValid true and IsDirty false, so the
      // pane is not runnable.
      ParentVM.IsRunnable = ParentVM.IsValid && ParentVM.IsDirty;

      return ParentVM.IsRunnable;
    }
    #endregion
  }
}
