/*
 * A view model for a dialog with two text inputs, a confirm option, an optional second option and
 * cancel. It validates both inputs as they are set and reports the results to WPF bindings through
 * IDataErrorInfo. Each command runs its callback, then sets DialogResult to true, or to false for
 * cancel. The seven-argument constructor with the two flags builds a single-option dialog whose
 * inputs start empty, so both error flags start raised. Dispose disconnects and releases the three
 * commands.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using System;
using System.ComponentModel;
using System.Windows.Automation;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
	/// <summary>
	/// Reusable dialog ViewModel to generate UI with two text inputs and options as 'OK !' and 'Cancel !'.
	/// </summary>
	internal class LinkAttachmentDialogViewModel : ViewModelBase, IDisposable, IDataErrorInfo
	{
		/// <summary>
		/// One message shared by both inputs. Whichever setter ran last decides it, and both Error
		/// and the indexer return it.
		/// </summary>
		private string validateError;

		private bool hasError;

		private bool hasAliasError;

		private string title;

		private string inputTitleOne;

		private string inputTitleTwo;

		private string option1Caption;

		private string option2Caption;

		/// <summary>
		/// Stays null until a command runs. Either option sets it to true, and cancel sets it to
		/// false.
		/// </summary>
		private bool? dialogResult;
		/// <summary>
		/// The public backing fields skip validation when written directly. Only the UserInputOne
		/// and UserInputTwo setters update the error state.
		/// </summary>
		public string userInputOne = null;

		public string userInputTwo = null;
		public RelayCommand Option1Command { get; set; }

		public RelayCommand Option2Command { get; set; }

		public RelayCommand CancelCommand { get; set; }
		public string Title
		{
			get
			{
				return title;
			}
			private set
			{
				SetProperty(ref title, value, () => Title);
			}
		}

		public string InputTitleOne
		{
			get
			{
				return inputTitleOne;
			}
			private set
			{
				SetProperty(ref inputTitleOne, value, () => InputTitleOne);
			}
		}

		public string InputTitleTwo
		{
			get
			{
				return inputTitleTwo;
			}
			private set
			{
				SetProperty(ref inputTitleTwo, value, () => InputTitleTwo);
			}
		}

		public string Option1Caption
		{
			get
			{
				return option1Caption;
			}
			private set
			{
				SetProperty(ref option1Caption, value, () => Option1Caption);
			}
		}

		public string Option2Caption
		{
			get
			{
				return option2Caption;
			}
			private set
			{
				SetProperty(ref option2Caption, value, () => Option2Caption);
			}
		}

		/// <summary>
		/// Starts as true, but each constructor recomputes it from whether a second-option callback
		/// was supplied.
		/// </summary>
		private bool showTwoOptions = true;
		public bool ShowTwoOptions
		{
			get
			{
				return showTwoOptions;
			}
			private set
			{
				SetProperty(ref showTwoOptions, value, () => ShowTwoOptions);
			}
		}

		public bool? DialogResult
		{
			get
			{
				return dialogResult;
			}
			private set
			{
				SetProperty(ref dialogResult, value, () => DialogResult);
			}
		}

		/// <summary>
		/// Chaining with a null second callback makes ShowTwoOptions false. Assigning empty strings
		/// afterwards runs both validators, so the dialog opens with HasError and HasAliasError
		/// both true and validateError set to the required-input message.
		/// </summary>
		public LinkAttachmentDialogViewModel(string title, string inputTitleOne, string inputTitleTwo,
			string option1Caption, Action<string, string> option1, bool showHelpMessage, bool isUrlAttachment)
			: this(title, inputTitleOne, inputTitleTwo, option1Caption, option1, null, null)
		{
			ShowHelpMessage = showHelpMessage;
			IsUrlAttachment = isUrlAttachment;
			UserInputOne = string.Empty;
			UserInputTwo = string.Empty;
		}

		public LinkAttachmentDialogViewModel(string title, string inputTitleOne, string inputTitleTwo,
			string option1Caption, Action<string, string> option1, string option2Caption, Action option2)
		{
			Title = title;
			ShowTwoOptions = option2 != null;
			Option1Caption = option1Caption;
			Option2Caption = option2Caption;
			InputTitleOne = inputTitleOne;
			InputTitleTwo = inputTitleTwo;
			// Passes the current values of both inputs to the caller's callback before the dialog
			// result is set.
			Option1Command = new RelayCommand(() =>
			{
				option1(UserInputOne, UserInputTwo);
				DialogResult = true;
			}, () => true, false, false);

			Option2Command = new RelayCommand(() =>
			{
				option2();
				DialogResult = true;
			}, () => true, false, false);

			CancelCommand = new RelayCommand(() =>
			{
				DialogResult = false;
			}, () => true, true, false);
		}

		/// <summary>
		/// Promote first input as file path or url and optional, in most of cases, the help message should be hidden in XAML.
		/// </summary>
		public bool ShowHelpMessage { get; set; }

		/// <summary>
		/// When set, the first input is checked to be a valid absolute URI.
		/// </summary>
		public bool IsUrlAttachment { get; set; }

		/// <summary>
		/// Validation runs before the value is stored. IsUrlValid also rewrites validateError as a
		/// side effect.
		/// </summary>
		public string UserInputOne
		{
			get
			{
				return userInputOne;
			}
			set
			{
				HasError = !IsUrlValid(value);
				SetProperty(ref userInputOne, value, () => UserInputOne);
			}
		}

		/// <summary>
		/// The second input is required; an empty value flags an alias error.
		/// </summary>
		public string UserInputTwo
		{
			get
			{
				return userInputTwo;
			}
			set
			{
				SetProperty(ref userInputTwo, value, () => UserInputTwo);
				// Whether the field is empty is checked after storing. Because this overwrites
				// validateError, a URL message from the first input can be replaced by null here.
				HasAliasError = string.IsNullOrEmpty(userInputTwo);
				validateError = hasAliasError ? Resources.ErrorInputRequired : null;
			}
		}

		public bool HasError
		{
			get
			{
				return hasError;
			}
			set
			{
				SetProperty(ref hasError, value, () => HasError);
				// HasValidationError is computed from both flags, so every change to either flag
				// must also announce it for bindings to refresh.
				NotifyPropertyChanged(() => HasValidationError);
			}
		}

		public bool HasAliasError
		{
			get
			{
				return hasAliasError;
			}
			set
			{
				SetProperty(ref hasAliasError, value, () => HasAliasError);
				NotifyPropertyChanged(() => HasValidationError);
			}
		}

		/// <summary>
		/// Check if the input has errors inform the user
		/// </summary>
		public bool HasValidationError
		{
			get { return HasAliasError || HasError; }
		}

		public string Error => validateError;

		/// <summary>
		/// IDataErrorInfo member
		/// </summary>
		public string this[string propertyName]
		{
			get
			{
				return validateError;
			}
		}

		/// <summary>
		/// Validates the url by checking whether is well formated AND/OR the input is not black.
		/// </summary>
		public bool IsUrlValid(string url)
		{
			// Empty or null input always fails. The absolute-URI check applies only when
			// IsUrlAttachment is true. For example, a bare folder name fails with InvalidUrl,
			// while any non-empty text passes when the flag is false.
			if (string.IsNullOrEmpty(url))
			{
				validateError = Resources.ErrorInputRequired;
				return false;
			}
			else if (IsUrlAttachment && !Uri.IsWellFormedUriString(url, UriKind.Absolute))// Is valid URI?
			{
				validateError = Resources.InvalidUrl;
				return false;
			}

			validateError = null;
			return true;
		}

		/// <summary>
		/// Each command is disconnected before its reference is cleared. A second call finds nulls
		/// and does nothing.
		/// </summary>
		public void Dispose()
		{
			if (Option1Command != null)
				Option1Command.Disconnect();
			Option1Command = null;

			if (Option2Command != null)
				Option2Command.Disconnect();
			Option2Command = null;

			if (CancelCommand != null)
				CancelCommand.Disconnect();
			CancelCommand = null;
		}
	}
}
