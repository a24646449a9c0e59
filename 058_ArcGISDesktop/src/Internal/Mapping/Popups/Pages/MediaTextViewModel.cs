/*
 * Presents a text page whose field picker switches between the editor's ordinary fields menu and
 * its attachments fields menu, according to IsAttachment. CreateFieldsMenu builds both menus
 * together, so flipping the flag only changes which existing menu FieldsMenu returns. The flag's
 * setter raises a FieldsMenu change so bindings re-read it.
 */
using System;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	internal class MediaTextViewModel : NonCommittableTextPageViewModel
	{
		#region Constructors
		protected bool _isAttachment;
		protected double _codeBlockHeight = 12;

		/// <summary>
		/// The flag is assigned through the property, so a true argument already raises the
		/// FieldsMenu notification during construction.
		/// </summary>
		public MediaTextViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor, bool isAttachment) : base(pageController, pageEditor)
		{
			CanPreviewHtml = false;
			Name = "TitleTextBox";
			IsAttachment = isAttachment;
		}

		#endregion

		#region Public Members

		public bool IsAttachment
		{
			get
			{
				return _isAttachment;
			}
			set
			{
				if (this.SetProperty(ref _isAttachment, value))
				{
					NotifyPropertyChanged(nameof(FieldsMenu));
				}
			}
		}

		public override PopupHierarchicalFieldMenuItem FieldsMenu
		{
			get
			{
				if (!IsAttachment)
				{
					return _pageEditor.FieldsMenu;
				}

				return _pageEditor.AttachmentsFieldsMenu;
			}
		}

		/// <summary>
		/// Returns without building anything until the page is initialized and has an editor. Both
		/// menus share the one selection callback.
		/// </summary>
		public override void CreateFieldsMenu(Action<PopupHierarchicalFieldMenuItem> selectionCallback)
		{
			if (!this.IsInitialized || _pageEditor == null)
			{
				return;
			}

			_pageEditor.GetFieldsMenu(selectionCallback, false, true);
			_pageEditor.GetAttachmentsFieldsMenu(selectionCallback);
		}

		#endregion

	}
}
