/*
 * Backs a dialog that shows geoprocessing messages. The static Create factory fills the backing
 * fields and picks a default icon and localized window title from the style when the caller passes
 * none. It then stores the message sequence as a read-only list. The bound properties go through
 * SetProperty with their own names.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal class GPMessageBoxViewModel : ViewModelBase
	{
		// VM properties.

		public string WindowTitle
		{
			get
			{
				return _windowTitle;
			}
			set
			{
				SetProperty(ref _windowTitle, value, "WindowTitle");
			}
		}
		private string _windowTitle;

		public string ContentHeader
		{
			get
			{
				return _contentHeader;
			}
			set
			{
				SetProperty(ref _contentHeader, value, "ContentHeader");
			}
		}
		private string _contentHeader;

		public string IconSource
		{
			get
			{
				return _iconSource;
			}
			set
			{
				SetProperty(ref _iconSource, value, "IconSource");
			}
		}
		private string _iconSource;

		public int DialogStyle
		{
			get
			{
				return _dialogStyle;
			}
			set
			{
				SetProperty(ref _dialogStyle, value, "DialogStyle");
			}
		}
		private int _dialogStyle;

		/// <summary>
		/// Only Create assigns this, and after Create it is never null.
		/// </summary>
		public IReadOnlyList<IGPMessage> messages
		{
			get;
			private set;
		}

		public string CloseButtonCaption
		{
			get
			{
				return _closeButtonCaption;
			}
			set
			{
				SetProperty(ref _closeButtonCaption, value, "CloseButtonCaption");
			}
		}
		private string _closeButtonCaption;

		public bool Busy
		{
			get
			{
				return _busy;
			}
			set
			{
				SetProperty(ref _busy, value, "Busy");
			}
		}
		private bool _busy;


		// Static functions.

		public static GPMessageBoxViewModel Create(IEnumerable<IGPMessage> messages,
			string content_header, GPMessageBoxStyle style,
			string window_title, string icon_source)
		{
			// The initializer writes backing fields directly, so SetProperty is bypassed while the
			// object is still being built.
			GPMessageBoxViewModel vm = new()
			{
				_contentHeader = content_header,
				_dialogStyle = (int)style,
				_closeButtonCaption = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources.button_close
			};

			// Error and Warning get their own defaults, and any other style falls to the generic
			// message icon and title. For example, Warning with a null icon_source yields
			// "GenericWarning32".
			switch (style)
			{
				case GPMessageBoxStyle.Error:
					if (icon_source == null )
						vm.IconSource = "GenericError32";
					if (window_title == null )
						vm._windowTitle = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources.GPMessageBoxTitle_Error;
					break;

				case GPMessageBoxStyle.Warning:
					if (icon_source == null )
						vm.IconSource = "GenericWarning32";
					if (window_title == null )
						vm._windowTitle = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources.GPMessageBoxTitle_Warning;
					break;

				default:
					if (icon_source == null )
						vm.IconSource = "GeoprocessingTool32";
					if (window_title == null )
						vm._windowTitle = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources.GPMessageBoxTitle_Message;
					break;
			}

			// These run after the switch, so a non-null icon or title from the caller always
			// replaces any default.
			if (icon_source != null )
				vm.IconSource = icon_source;
			if (window_title != null )
				vm.WindowTitle = window_title;

			// A null sequence becomes an empty list. A sequence that already is an IReadOnlyList
			// is kept as that same object, and any other is copied once by ToList so a lazy query
			// is not enumerated again later.
			if (messages == null )
				vm.messages = new List<IGPMessage>();
			else
				vm.messages = messages as IReadOnlyList<IGPMessage> ?? messages.ToList();

			return vm;
		}
	}
}
