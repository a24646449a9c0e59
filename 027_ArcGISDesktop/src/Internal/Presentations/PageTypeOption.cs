/*
 * Bindable choice for one presentation page type, shown as a button in the new-page dialog.
 * PageType, set by the constructor or by subclasses, drives the tooltip, display name, automation
 * id, 32-pixel icon and the kind of CIM page object that is created. Changing IsEnabled also
 * notifies Tooltip, since the Map tooltip depends on it. Page is built lazily and cached until
 * Reset clears it.
 */
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Presentations;
using System.Windows.Input;


namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class PageTypeOption : ViewModelBase
	{
		#region Private Members

		protected bool _isSelected;
		protected CIMPresentationPage _page;

		#endregion Private Members

		#region Public Properties
		/// <summary>
		/// Map is the only type whose text changes with IsEnabled; unlisted types fall back to the
		/// generic insert-page text.
		/// </summary>
		public string Tooltip
		{
			get
			{
				switch (PageType)
				{
					case PresentationPageType.Map:
						return IsEnabled ? PresentationRes.InsertMapPageTooltip : PresentationRes.DisabledInsertMapPageTip;
					case PresentationPageType.Blank:
						return PresentationRes.InsertBlankPageTooltip;
					case PresentationPageType.Image:
						return PresentationRes.InsertImagePageTooltip;
					case PresentationPageType.Video:
						return PresentationRes.InsertVideoPageTooltip;
					default:
						return PresentationRes.InsertPage;
				}
			}
		}

		/// <summary>
		/// Any type other than Image, Video or Map, Blank included, gets the Blank name.
		/// </summary>
		public string Name
		{
			get
			{
				switch (PageType)
				{
					case PresentationPageType.Image:
						return PresentationRes.Image;
					case PresentationPageType.Video:
						return PresentationRes.Video;
					case PresentationPageType.Map:
						return PresentationRes.Map;
				}

				return PresentationRes.Blank;
			}
		}

		public string AutomationId
		{
			get { return this.PageType.ToString(); }
		}

		public ICommand SelectPageTypeCmd { get; set; }

		public PresentationPageType PageType { get; protected set; } = PresentationPageType.Blank;

		/// <summary>
		/// Lazily creates a page of the CIM subclass that matches PageType and keeps it, so
		/// repeated reads return the same instance while the type is unchanged. A cached page of a
		/// different subclass is replaced. The default case keeps whatever page is cached, whatever
		/// its subclass.
		/// </summary>
		public CIMPresentationPage Page
		{
			get
			{
				switch (PageType)
				{
					case PresentationPageType.Image:
						if (_page == null || !(_page is CIMImagePresentationPage))
							_page = new CIMImagePresentationPage();
						break;

					case PresentationPageType.Video:
						if (_page == null || !(_page is CIMVideoPresentationPage))
							_page = new CIMVideoPresentationPage();
						break;

					case PresentationPageType.Map:
						if (_page == null || !(_page is CIMMapPresentationPage))
							_page = new CIMMapPresentationPage();
						break;

					default:
						if (_page == null)
							_page = new CIMPresentationPage();
						break;
				}

				return _page;
			}
		}

		public ImageSource Icon
		{
			get { return PresentationUtils.GetPageIcon(PageType, 32); }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set { SetProperty(ref _isSelected, value, "IsSelected"); }
		}

		protected bool _isEnabled = true;
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				if (SetProperty(ref _isEnabled, value, "IsEnabled"))
				{
					NotifyPropertyChanged("Tooltip");
				}
			}
		}
		#endregion Public Properties

		#region Construction

		public PageTypeOption(PresentationPageType pageType)
		{
			PageType = pageType;
		}

		#endregion Construction

		/// <summary>
		/// Drops the cached page so the next read of Page creates a fresh one.
		/// </summary>
		public void Reset()
		{
			_page = null;
		}
	}
}
