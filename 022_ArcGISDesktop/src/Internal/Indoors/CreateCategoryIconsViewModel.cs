/*
 * Runs the wizard page where the user picks three icon images, one per resolution. The page owns
 * one picker view model per resolution and listens both to each picker and to the shared wizard
 * model. A valid picked image and its name are copied into the wizard model. In the other
 * direction, wizard-model events either load default icons into the pickers or empty them. The
 * picker handlers and the wizard-model handler's two branches end in Validate, which marks the
 * page valid only when all three pickers are valid and rebuilds the tooltip.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Class for the viewmodel of the CreateCategory wizard page to select the 32x32, 22x22, and 16x16 icons.
  /// </summary>
  internal class CreateCategoryIconsViewModel : CreateCategoryWizardPageViewModelBase
  {
    #region Data Members

    /// <summary>
    /// Holds the reason text that is appended to the tooltip while the page is invalid; each
    /// Validate call resets it.
    /// </summary>
    private String _validationErrorMessage = String.Empty;
    /// <summary>
    /// The pickers are created here rather than in OnInitialize, so the property getters already
    /// return instances when OnInitialize subscribes to them.
    /// </summary>
    private CategoryIconPickerViewModel _lowResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.Low, false);
    private CategoryIconPickerViewModel _mediumResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.Medium, false);
    private CategoryIconPickerViewModel _highResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.High, false);

    #endregion

    #region Constructor

    public CreateCategoryIconsViewModel()
    {
      // The page counts as valid until OnInitialize calls Validate and checks the pickers' actual
      // state.
      IsValid = true;
    }

    protected override void OnInitialize()
    {
      SetValidationToolTip();

      // If no wizard model is attached yet, the page never hears about default, cleared or map
      // changes.
      if (this.CategoryWizardContent != null)
      {
        this.CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
      }

      //Set InitFolder
      var docsPath = ArcGIS.Desktop.Core.Project.Current?.URI ?? "";
      // The start folder is the project URI cut at its last backslash:
      // "C:\Projects\Site\Site.aprx" gives "C:\Projects\Site". With no project the path is "",
      // last is -1, and the Documents folder is kept.
      var last = docsPath.LastIndexOf('\\');
      var mydocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
      if (last != -1)
        mydocuments = docsPath.Substring(0, last);

      // If the Documents path is also empty, each picker keeps whatever start folder it already
      // has.
      if (!String.IsNullOrEmpty(mydocuments))
      {
        this.LowResolutionPickerViewModel.InitFolder = mydocuments;
        this.MediumResolutionPickerViewModel.InitFolder = mydocuments;
        this.HighResolutionPickerViewModel.InitFolder = mydocuments;
      }

      // The handlers are attached after the start folders are assigned, so those three assignments
      // do not trigger the cross-picker folder copying.
      this.LowResolutionPickerViewModel.PropertyChanged += LowResolutionPickerViewModel_PropertyChanged;
      this.MediumResolutionPickerViewModel.PropertyChanged += MediumResolutionPickerViewModel_PropertyChanged;
      this.HighResolutionPickerViewModel.PropertyChanged += HighResolutionPickerViewModel_PropertyChanged;

      Validate();
    }

    private void CategoryWizardContent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var content = sender as CreateCategoryWizardModel;
      if (content == null)
        return;

      // Loading defaults copies each icon name and image from the wizard model; a picker becomes
      // valid only if its image is non-null. So a missing default leaves the page invalid.
      if (e.PropertyName == "DefaultIcons")
      {
        NotifyPropertyChanged("InstructionalText");

        this.LowResolutionPickerViewModel.PNGFile = content.LowResIconName;
        this.LowResolutionPickerViewModel.SelectedImage = content.LowResImageSource;
        this.LowResolutionPickerViewModel.IsValid = (this.LowResolutionPickerViewModel.SelectedImage != null);    

        this.MediumResolutionPickerViewModel.PNGFile = content.MediumResIconName;
        this.MediumResolutionPickerViewModel.SelectedImage = content.MediumResImageSource;
        this.MediumResolutionPickerViewModel.IsValid = (this.MediumResolutionPickerViewModel.SelectedImage != null);

        this.HighResolutionPickerViewModel.PNGFile = content.HighResIconName;
        this.HighResolutionPickerViewModel.SelectedImage = content.HighResImageSource;
        this.HighResolutionPickerViewModel.IsValid = (this.HighResolutionPickerViewModel.SelectedImage != null);

        Validate();
      }
      else if (e.PropertyName == "ClearIcons" || e.PropertyName == "ActiveMap")
      {
        // Clearing icons or switching the active map empties all three pickers and marks them
        // invalid. The page then stays invalid until the user picks all three again.
        NotifyPropertyChanged("InstructionalText");

        this.LowResolutionPickerViewModel.PNGFile = String.Empty;
        this.LowResolutionPickerViewModel.SelectedImage = null;
        this.LowResolutionPickerViewModel.IsValid = false;

        this.MediumResolutionPickerViewModel.PNGFile = String.Empty;
        this.MediumResolutionPickerViewModel.SelectedImage = null;
        this.MediumResolutionPickerViewModel.IsValid = false;

        this.HighResolutionPickerViewModel.PNGFile = String.Empty;
        this.HighResolutionPickerViewModel.SelectedImage = null;
        this.HighResolutionPickerViewModel.IsValid = false;

        Validate();
      }
    }

    private void HighResolutionPickerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // A folder change in one picker is copied to the other two, so all pickers browse from the
      // same place.
      if (e.PropertyName == "InitFolder")
      {
        this.LowResolutionPickerViewModel.InitFolder = this.HighResolutionPickerViewModel.InitFolder;
        this.MediumResolutionPickerViewModel.InitFolder = this.HighResolutionPickerViewModel.InitFolder;
      }
      else if (e.PropertyName == "SelectedImage")
      {
        // Only a valid selection is pushed to the wizard model; an invalid one leaves the model's
        // previous icon untouched. The picker's Name is stored when it is non-empty, otherwise the
        // PNGFile value is stored.
        if (HighResolutionPickerViewModel.IsValid)
        {
          this.CategoryWizardContent.HighResIconName = !String.IsNullOrEmpty(this.HighResolutionPickerViewModel.Name) ? this.HighResolutionPickerViewModel.Name : this.HighResolutionPickerViewModel.PNGFile;
          this.CategoryWizardContent.HighResImageSource = this.HighResolutionPickerViewModel.SelectedImage;
        }
      }

      // Validate runs on every picker property change, not only the two handled above, so the page
      // state follows the picker's IsValid whenever it changes.
      Validate();
    }

    private void MediumResolutionPickerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Same folder syncing and model update as the high-resolution handler, applied to the medium
      // picker.
      if (e.PropertyName == "InitFolder")
      {
        this.LowResolutionPickerViewModel.InitFolder = this.MediumResolutionPickerViewModel.InitFolder;
        this.HighResolutionPickerViewModel.InitFolder = this.MediumResolutionPickerViewModel.InitFolder;
      }
      else if (e.PropertyName == "SelectedImage")
      {
        if (MediumResolutionPickerViewModel.IsValid)
        {
          this.CategoryWizardContent.MediumResIconName = !String.IsNullOrEmpty(this.MediumResolutionPickerViewModel.Name) ? this.MediumResolutionPickerViewModel.Name : this.MediumResolutionPickerViewModel.PNGFile;
          this.CategoryWizardContent.MediumResImageSource = this.MediumResolutionPickerViewModel.SelectedImage;
        }
      }

      Validate();
    }

    private void LowResolutionPickerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Same folder syncing and model update as the high-resolution handler, applied to the low
      // picker.
      if (e.PropertyName == "InitFolder")
      {
        this.MediumResolutionPickerViewModel.InitFolder = this.LowResolutionPickerViewModel.InitFolder;
        this.HighResolutionPickerViewModel.InitFolder = this.LowResolutionPickerViewModel.InitFolder;
      }
      else if (e.PropertyName == "SelectedImage")
      {
        if (LowResolutionPickerViewModel.IsValid)
        {
          this.CategoryWizardContent.LowResIconName = !String.IsNullOrEmpty(this.LowResolutionPickerViewModel.Name) ? this.LowResolutionPickerViewModel.Name : this.LowResolutionPickerViewModel.PNGFile;
          this.CategoryWizardContent.LowResImageSource = this.LowResolutionPickerViewModel.SelectedImage;
        }
      }

      Validate();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Instruction text property, for displaying user instruction text
    /// </summary>
    public String InstructionalText
    {
      get
      {
        return CreateCategoryWizardRes.InstructionText_Icons;
      }
    }

    /// <summary>
    /// Stores the viewmodel used to decorate the 16x16 icon picker.
    /// </summary>
    public CategoryIconPickerViewModel LowResolutionPickerViewModel
    {
      get { return _lowResolutionPickerViewModel; }
      set
      {
        SetProperty(ref _lowResolutionPickerViewModel, value, () => LowResolutionPickerViewModel);
      }
    }

    /// <summary>
    /// Stores the viewmodel used to decorate the 22x22 icon picker.
    /// </summary>
    public CategoryIconPickerViewModel MediumResolutionPickerViewModel
    {
      get { return _mediumResolutionPickerViewModel; }
      set
      {
        SetProperty(ref _mediumResolutionPickerViewModel, value, () => MediumResolutionPickerViewModel);
      }
    }

    /// <summary>
    /// Stores the viewmodel used to decorate the 32x32 icon picker.
    /// </summary>
    public CategoryIconPickerViewModel HighResolutionPickerViewModel
    {
      get { return _highResolutionPickerViewModel; }
      set
      {
        SetProperty(ref _highResolutionPickerViewModel, value, () => HighResolutionPickerViewModel);
      }
    }

    /// <summary>
    /// Gets the error message of the data item at the specified column and row index.
    /// </summary>
    /// <returns> Error message </returns>
    public string Error
    {
      // Always empty; validation messages reach the user only through the tooltip.
      get { return String.Empty; }
    }

    /// <summary>
    /// Validates the logic between bound properties.
    /// </summary>
		/// <returns> A value indicating whether the contents are valid. </returns>
    public bool Validate()
    {
      // Validate starts from a valid state and clears the message, so an earlier failure does not
      // stick once all three pickers become valid.
      IsValid = true;
      _validationErrorMessage = String.Empty;

      //all the images have to be valid
      if (!LowResolutionPickerViewModel.IsValid || !MediumResolutionPickerViewModel.IsValid || !HighResolutionPickerViewModel.IsValid)
      {
        IsValid = false;
        _validationErrorMessage = CreateCategoryWizardRes.MissingIcons;
      }

      SetValidationToolTip();
      // IsValid is announced after the tooltip is rebuilt, so listeners reading both see
      // consistent values.
      NotifyPropertyChanged(() => IsValid);
      return IsValid;
    }


    protected override void SetValidationToolTip()
    {
      // The tooltip is the page text alone when valid. When invalid, the error goes on a new line
      // below it, for example the page text followed by the missing-icons message.
      var validationMessage = CreateCategoryWizardRes.ToolTip_IconsPage;
      if (!IsValid)
        validationMessage = $"{validationMessage}\n{_validationErrorMessage}";

      Tooltip = validationMessage;
    }
    #endregion
  }

}
