using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
	/// <summary>
	/// VM for the content of MetroDialogView.xaml.
	/// It allows a view model for its content that can communicate with this host.
	/// </summary>
	internal class MetroDialogContentViewModel : ViewModelBase
	{
		/// <summary>
		/// Weak reference so the content does not keep the host alive; calls through it do nothing
		/// once the host has been collected.
		/// </summary>
		System.WeakReference<MetroDialogViewModel> _host;

		/// <summary>
		/// Must be called before any notification or commit call, since GetHost dereferences _host
		/// without a null check.
		/// </summary>
		internal void SetHost(MetroDialogViewModel host)
		{
			_host = new WeakReference<MetroDialogViewModel>(host);
		}

		protected void ShowNotification(MessageType type, string message)
		{
			this.GetHost()?.ShowNotification(type, message);
		}

		protected void HideNotification()
		{
			this.GetHost()?.HideNotification();
		}

		protected void SetCanCommit(bool canCommit)
		{
			this.GetHost()?.SetCanCommit(canCommit);
		}

		MetroDialogViewModel GetHost()
		{
			MetroDialogViewModel host;
			// Leaves host null if the target has been collected, which the null-conditional
			// callers then ignore.
			_host.TryGetTarget(out host);
			return host;
		}
	}

	/// <summary>
	/// A VM for use with MetroDialogView.xaml. This MetroDialogView is ment to be used with a derived MetroDialogContentViewModel
	/// that implements the content of the view model. This view model is the "Host."
	/// </summary>
	internal class MetroDialogViewModel : ViewModelBase
	{
		ViewModelBase _contentVM;
		bool? _dialogResult;
		bool _canCommit;
		
		/// <summary>
		/// Registers itself as host of the content first, so content that reports back during setup
		/// finds a host.
		/// </summary>
		public MetroDialogViewModel(string title, MetroDialogContentViewModel contentVM, bool readyToCommit = false)
		{
			this.Title = title;
			contentVM.SetHost(this);
			this.ContentVM = contentVM;
			// OK starts disabled unless the caller says the content is already valid.
			this.SetCanCommit(readyToCommit);
			this.NotificationInfo = new NotificationInfo(false);
		}

		public string Title { get; private set; }

		public NotificationInfo NotificationInfo { get; private set; }

		public ViewModelBase ContentVM
		{
			get
			{
				return _contentVM;
			}
			private set
			{
				this.SetProperty(ref _contentVM, value, () => this.ContentVM);
			}
		}

		/// <summary>
		/// Set only by OnOK or OnCancel; the view closes on the change notification.
		/// </summary>
		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			private set
			{
				base.SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public bool OKEnabled
		{
			get
			{
				return _canCommit;
			}
			private set
			{
				base.SetProperty(ref _canCommit, value, () => this.OKEnabled);
			}
		}

		public void SetCanCommit(bool canCommit)
		{
			this.OKEnabled = canCommit;
		}

		public void OnOK()
		{
			DialogResult = true;
		}

		public void OnCancel()
		{
			DialogResult = false;
		}

		public void ShowNotification(MessageType msgType, string msg)
		{
			this.NotificationInfo.Type = msgType;
			this.NotificationInfo.Message = msg;
			this.NotificationInfo.IsVisible = true;
			// NotificationInfo fields are set directly, so the change is raised here to refresh
			// the bound visibility.
			this.NotifyPropertyChanged("IsVisible");
		}

		public void HideNotification()
		{
			this.NotificationInfo.IsVisible = false;
			this.NotifyPropertyChanged("IsVisible");
		}
	}
}
