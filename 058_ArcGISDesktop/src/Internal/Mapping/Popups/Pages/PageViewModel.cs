/*
 * Abstract base for popup pages that need a page controller and track title, display text,
 * navigation, error state and unsaved changes. IsDirtyInternal notifies IsDirty only on real
 * changes. SetDirtyProperty sets a flag around SetProperty that the NotifyPropertyChanged override
 * reads, so a tracked property change marks the page dirty. Commit calls the subclass's
 * CommitInternal only when committing is allowed and the page is dirty, then clears the flag.
 * Dispose and Uninitialize both release the controller.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	public abstract class PageViewModel : ViewModelBase, IDisposable
	{
        protected IPopupPageController _pageController;

		#region overrides

		protected string _title = string.Empty;
		protected string _displayText = string.Empty;
		protected bool _canNavigate = true;

		// is the data for this page changed
		protected bool _isDirtyInternal = false;

		protected bool _isBeingEdited = false;
		protected bool _disposed = false;

		public virtual bool CanCommit { get; set; } = true;

		public virtual bool CanCommitDefinition { get; set; } = true;

		public PageViewModel(IPopupPageController pageController)
		{
			// A controller is required; BackCommand dereferences it directly.
			if (pageController == null)
				throw new ArgumentNullException("pageController");

            _pageController = pageController;
		}

		// disposal
		~PageViewModel()
		{
			// Passes false. The _disposed guard makes any call after the first do nothing.
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;

                _pageController = null;
            }
		}

		public void Dispose()
		{
			Dispose(true);
		}

		public string Title
		{
			get { return _title; }
			set
			{
				SetProperty(ref _title, value, () => Title);
			}
		}
		public virtual string DisplayText
		{
			get { return _displayText; }
			set
			{
				SetProperty(ref _displayText, value, () => DisplayText);
			}
		}

        public ICommand BackCommand
		{
			get
			{
				// Needs a live controller; after Dispose or Uninitialize the field is null.
				return _pageController.NavigateBackCmd;
			}
        }

        public bool CanNavigate
		{
			get { return _canNavigate; }
			set
			{
				SetProperty(ref _canNavigate, value, () => CanNavigate);
			}
		}

		protected bool IsDirtyInternal
		{
			get
			{
				return _isDirtyInternal;
			}
			set
			{
				// SetProperty returns true only when the value changed, so IsDirty is notified
				// only on actual transitions.
				if (SetProperty(ref _isDirtyInternal, value, "IsDirtyInternal"))
					this.NotifyPropertyChanged("IsDirty");
			}
		}

		public virtual bool IsDirty
		{
			get
			{
				return this._isDirtyInternal;
			}
		}

		public virtual void SetIsDirty(bool value)
		{
			this.IsDirtyInternal = value;
		}

		private bool _isDirtyProperty = false;

		/// <summary>
		/// The flag is raised only for the span of this call. A notification raised meanwhile
		/// reaches the override below and marks the page dirty. Resetting the flag afterwards keeps
		/// an unchanged value from marking it dirty later.
		/// </summary>
		protected bool SetDirtyProperty<T>(ref T backingField, T value, [CallerMemberName] string name = "")
		{
			_isDirtyProperty = true;
			var changed = base.SetProperty(ref backingField, value, name);
			_isDirtyProperty = false;

			return changed;
		}

		public virtual bool IsInitialized { get; protected set; } = false;

		protected bool _hasError = false;
		public bool HasError
		{
			get
			{
				return _hasError;
			}
			set
			{
				SetProperty(ref _hasError, value, () => HasError);
			}
		}

		protected string _errorText = string.Empty;
		public string ErrorText
		{
			get
			{
				return _errorText;
			}
			set
			{
				SetProperty(ref _errorText, value, () => ErrorText);
			}
		}

		public bool IsNewItem { get; set; }

		public bool IsPropertiesSource
		{
			get
			{
				// False when no properties source is active, and also once the controller is
				// released.
				return _pageController?.ActivePropertiesSource != null;
			}
		}

		public virtual void Initialize(object data)
		{
			// The data is not used here; subclasses store it.
			IsInitialized = true;
		}

		public virtual void InitializeForEditing()
		{
			// Editing starts from a clean state.
			SetIsDirty(false);
			this._isBeingEdited = true;
		}

		public virtual void Uninitialize()
		{
			IsInitialized = false;

            _pageController= null;
		}

		/// <summary>
		/// The dirty flag is cleared only after CommitInternal completes, so an exception leaves
		/// the page dirty. With CanCommit true but IsDirty false, nothing happens.
		/// </summary>
		public virtual async Task Commit(string message = "")
		{
			if (this.CanCommit && this.IsDirty)
			{
				await this.CommitInternal(message);
				this.IsDirtyInternal = false;
			}
		}

		protected abstract Task CommitInternal(string message = "");

		public virtual void OnNavigate(PageViewModel previousPage, PageViewModel nextPage, bool isForward)
		{
		}

		public virtual void UnInitializeFromEditing()
		{
			this._isBeingEdited = false;
		}

		public virtual bool IsModified()
		{
			return false;
		}

		protected override void NotifyPropertyChanged(PropertyChangedEventArgs args)
		{
			// notify
			base.NotifyPropertyChanged(args);

			if (_isDirtyProperty)
			{
				// The field is written directly and the flag cleared before the two notifications
				// below, so those notifications do not re-enter this branch.
				_isDirtyInternal = true;
				_isDirtyProperty = false;

				NotifyPropertyChanged("IsDirtyInternal");
				NotifyPropertyChanged("IsDirty");
			}
		}

		#endregion overrides
	}
}
