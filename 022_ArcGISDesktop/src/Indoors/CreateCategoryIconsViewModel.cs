/*
 * Drives the icon page of the create-category wizard, which holds three icon pickers for low,
 * medium and high resolution. OnInitialize sets each picker's starting folder from the project
 * location, then subscribes to the wizard model and to all three pickers. Model changes either
 * push default icons into the pickers or clear them, and a valid image chosen in a picker flows
 * back into the model's name and image for that resolution. The page is valid only while all three
 * pickers report valid, and every handler ends by calling Validate so IsValid and the tooltip stay
 * in step.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization.Json;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	internal class CreateCategoryIconsViewModel : CreateCategoryWizardPageViewModelBase
	{
		private string _validationErrorMessage = string.Empty;

		private CategoryIconPickerViewModel _lowResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.Low, false);

		private CategoryIconPickerViewModel _mediumResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.Medium, false);

		private CategoryIconPickerViewModel _highResolutionPickerViewModel = new CategoryIconPickerViewModel(CategoryIconPickerViewModel.ResolutionSizes.High, false);

		public CreateCategoryIconsViewModel()
		{
			// The page starts out valid; the Validate call at the end of OnInitialize replaces
			// this with the pickers' actual state.
			IsValid = true;
		}

		protected override void OnInitialize()
		{
			SetValidationToolTip();
			if (CategoryWizardContent != null)
			{
				CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
			}
			// The project URI is cut at its last backslash to get its folder, so a URI of
			// C:\Work\Site.aprx gives C:\Work. With no project, or no backslash, the result is
			// empty and InitFolder is left unset.
			string initFolder = ((!(Project.Current == null)) ? Project.Current.URI : "");
			int lastIndex = initFolder.LastIndexOf('\\');
			string initFolderr = (lastIndex >= 0) ? initFolder.Substring(0, lastIndex) : string.Empty;
			if (!string.IsNullOrEmpty(initFolderr))
			{
				LowResolutionPickerViewModel.InitFolder = initFolderr;
				MediumResolutionPickerViewModel.InitFolder = initFolderr;
				HighResolutionPickerViewModel.InitFolder = initFolderr;
			}
			// The handlers are attached only after InitFolder is set, so setting the folders above
			// does not trigger the copying between pickers.
			LowResolutionPickerViewModel.PropertyChanged += LowResolutionPickerViewModel_PropertyChanged;
			MediumResolutionPickerViewModel.PropertyChanged += MediumResolutionPickerViewModel_PropertyChanged;
			HighResolutionPickerViewModel.PropertyChanged += HighResolutionPickerViewModel_PropertyChanged;
			Validate();
		}

		/// <summary>
		/// Dispatches on the changed property name. DefaultIcons copies the model's three icon
		/// names and images into the pickers, and a picker counts as valid only when it then holds
		/// an image. ClearIcons or ActiveMap empties all three pickers and marks them invalid. Any
		/// other property name is ignored.
		/// </summary>
		private void CategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			CreateCategoryWizardModel model = sender as CreateCategoryWizardModel;
			if (model == null)
			{
				return;
			}
			if (e.PropertyName == "DefaultIcons")
			{
				NotifyPropertyChanged("InstructionalText");
				LowResolutionPickerViewModel.PNGFile = model.LowResIconName;
				LowResolutionPickerViewModel.SelectedImage = model.LowResImageSource;
				LowResolutionPickerViewModel.IsValid = LowResolutionPickerViewModel.SelectedImage != null;
				MediumResolutionPickerViewModel.PNGFile = model.MediumResIconName;
				MediumResolutionPickerViewModel.SelectedImage = model.MediumResImageSource;
				MediumResolutionPickerViewModel.IsValid = MediumResolutionPickerViewModel.SelectedImage != null;
				HighResolutionPickerViewModel.PNGFile = model.HighResIconName;
				HighResolutionPickerViewModel.SelectedImage = model.HighResImageSource;
				HighResolutionPickerViewModel.IsValid = HighResolutionPickerViewModel.SelectedImage != null;
				Validate();
			}
			else if (e.PropertyName == "ClearIcons" || e.PropertyName == "ActiveMap")
			{
				NotifyPropertyChanged("InstructionalText");
				LowResolutionPickerViewModel.PNGFile = string.Empty;
				LowResolutionPickerViewModel.SelectedImage = null;
				LowResolutionPickerViewModel.IsValid = false;
				MediumResolutionPickerViewModel.PNGFile = string.Empty;
				MediumResolutionPickerViewModel.SelectedImage = null;
				MediumResolutionPickerViewModel.IsValid = false;
				HighResolutionPickerViewModel.PNGFile = string.Empty;
				HighResolutionPickerViewModel.SelectedImage = null;
				HighResolutionPickerViewModel.IsValid = false;
				Validate();
			}
		}

		/// <summary>
		/// A new InitFolder on this picker is copied to the other two, so all pickers browse from
		/// one folder. When the picker holds a valid image, that image and a name are stored in the
		/// model's high-resolution slot; an invalid image leaves the model unchanged. Validate runs
		/// for every property change, whatever its name.
		/// </summary>
		private void HighResolutionPickerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InitFolder")
			{
				LowResolutionPickerViewModel.InitFolder = HighResolutionPickerViewModel.InitFolder;
				MediumResolutionPickerViewModel.InitFolder = HighResolutionPickerViewModel.InitFolder;
			}
			else if (e.PropertyName == "SelectedImage" && HighResolutionPickerViewModel.IsValid)
			{
				// Name is used when it is set. For example, if Name is empty and PNGFile holds a
				// path, the path is stored as the icon name.
				CategoryWizardContent.HighResIconName = (!string.IsNullOrEmpty(HighResolutionPickerViewModel.Name)) ? HighResolutionPickerViewModel.Name : HighResolutionPickerViewModel.PNGFile;
				CategoryWizardContent.HighResImageSource = HighResolutionPickerViewModel.SelectedImage;
			}
			Validate();
		}

		/// <summary>
		/// Works like the high-resolution handler, but fills the medium slot and copies InitFolder
		/// to the low and high pickers.
		/// </summary>
		private void MediumResolutionPickerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InitFolder")
			{
				LowResolutionPickerViewModel.InitFolder = MediumResolutionPickerViewModel.InitFolder;
				HighResolutionPickerViewModel.InitFolder = MediumResolutionPickerViewModel.InitFolder;
			}
			else if (e.PropertyName == "SelectedImage" && MediumResolutionPickerViewModel.IsValid)
			{
				CategoryWizardContent.MediumResIconName = (!string.IsNullOrEmpty(MediumResolutionPickerViewModel.Name)) ? MediumResolutionPickerViewModel.Name : MediumResolutionPickerViewModel.PNGFile;
				CategoryWizardContent.MediumResImageSource = MediumResolutionPickerViewModel.SelectedImage;
			}
			Validate();
		}

		/// <summary>
		/// Works like the high-resolution handler, but fills the low slot and copies InitFolder to
		/// the medium and high pickers.
		/// </summary>
		private void LowResolutionPickerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InitFolder")
			{
				MediumResolutionPickerViewModel.InitFolder = LowResolutionPickerViewModel.InitFolder;
				HighResolutionPickerViewModel.InitFolder = LowResolutionPickerViewModel.InitFolder;
			}
			else if (e.PropertyName == "SelectedImage" && LowResolutionPickerViewModel.IsValid)
			{
				CategoryWizardContent.LowResIconName = (!string.IsNullOrEmpty(LowResolutionPickerViewModel.Name)) ? LowResolutionPickerViewModel.Name : LowResolutionPickerViewModel.PNGFile;
				CategoryWizardContent.LowResImageSource = LowResolutionPickerViewModel.SelectedImage;
			}
			Validate();
		}

		public string InstructionalText => CreateCategoryWizardRes.InstructionText_Icons;

		public CategoryIconPickerViewModel LowResolutionPickerViewModel
		{
			get
			{
				return _lowResolutionPickerViewModel;
			}
			set
			{
				SetProperty(ref _lowResolutionPickerViewModel, value, () => LowResolutionPickerViewModel);
			}
		}

		public CategoryIconPickerViewModel MediumResolutionPickerViewModel
		{
			get
			{
				return _mediumResolutionPickerViewModel;
			}
			set
			{
				SetProperty(ref _mediumResolutionPickerViewModel, value, () => MediumResolutionPickerViewModel);
			}
		}

		public CategoryIconPickerViewModel HighResolutionPickerViewModel
		{
			get
			{
				return _highResolutionPickerViewModel;
			}
			set
			{
				SetProperty(ref _highResolutionPickerViewModel, value, () => HighResolutionPickerViewModel);
			}
		}

		/// <summary>
		/// Always empty; the failure reason is shown through the tooltip instead.
		/// </summary>
		public string Error => string.Empty;

		/// <summary>
		/// Recomputes validity on each call: it resets to valid, then fails with the MissingIcons
		/// message if any of the three pickers is invalid. The tooltip is rebuilt and IsValid is
		/// announced explicitly, so listeners hear it even when the value did not change. It
		/// returns the new state.
		/// </summary>
		public bool Validate()
		{
			IsValid = true;
			_validationErrorMessage = string.Empty;
			if (!LowResolutionPickerViewModel.IsValid || !MediumResolutionPickerViewModel.IsValid || !HighResolutionPickerViewModel.IsValid)
			{
				IsValid = false;
				_validationErrorMessage = CreateCategoryWizardRes.MissingIcons;
			}
			SetValidationToolTip();
			NotifyPropertyChanged(() => IsValid);
			return IsValid;
		}

		protected override void SetValidationToolTip()
		{
			// A valid page shows only the page text; an invalid page adds the current error on a
			// new line.
			string tooltip = CreateCategoryWizardRes.ToolTip_IconsPage;
			if (!IsValid)
			{
				tooltip = tooltip + "\n" + _validationErrorMessage;
			}
			base.Tooltip = tooltip;
		}
	}
}
