/*
 * Wraps an inner drop-down color picker, ddColorPicker, in a user control that exposes its color
 * and options as dependency properties and forwards its events. A color chosen in the inner picker
 * is copied into SelectedColor. WPF then calls OnSelectedColorChanged, which writes the color back
 * to the picker and raises SelectedColorChanged. A color set from outside takes the same callback
 * path. The two boolean options flow one way only, from this control to the picker. Popup open and
 * close events are re-raised with this control as the sender.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// Interaction logic for <see cref="ColorPickerControl"/> xaml
	/// </summary>
	public partial class ColorPickerControl : UserControl
	{
		/// <summary>
		/// SelectedColor property
		/// </summary>
		public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(CIMColor), typeof(ColorPickerControl),
																  new FrameworkPropertyMetadata()
																  {
																	  DefaultValue = null,
																	  BindsTwoWayByDefault = true,
																	  PropertyChangedCallback = new PropertyChangedCallback(OnSelectedColorChanged)
																  });

		/// <summary>
		/// IsNoColorVisible property
		/// </summary>
		public static readonly DependencyProperty IsNoColorVisibleProperty = DependencyProperty.Register("IsNoColorVisible", typeof(bool), typeof(ColorPickerControl), new PropertyMetadata(true, OnIsNoColorVisibleChanged));

		/// <summary>
		/// ForceEyeDropperToolToHide property
		/// </summary>
		public static readonly DependencyProperty ForceEyeDropperToolToHideProperty = DependencyProperty.Register("ForceEyeDropperToolToHide", typeof(bool), typeof(ColorPickerControl), new PropertyMetadata(false, OnForceEyeDropperToolToHideChanged));

		/// <summary>
		/// Raised when the selected color changes.
		/// </summary>
		public event ColorChangedEventHandler SelectedColorChanged = delegate { };

		/// <summary>
		/// Raised when the popup opens.
		/// </summary>
		public event EventHandler PopupOpened = delegate { };

		/// <summary>
		/// Raised when the popup closes.
		/// </summary>
		public event EventHandler PopupClosed = delegate { };

		/// <summary>
		/// Creates a new <see cref="ColorPickerControl"/>.
		/// </summary>
		public ColorPickerControl()
		{
			InitializeComponent();

			// Binding paths in the XAML resolve against this control's own properties.
			LayoutRoot.DataContext = this;

			// In the designer, no handlers are attached and the inner picker is hidden, so only
			// the design-time border shows.
			if (!IsDesignMode)
			{
				DesignTimeBorder.Visibility = Visibility.Collapsed;
				// Without this subscription, picks made in the drop-down would never reach
				// SelectedColor or its two-way binding.
				ddColorPicker.PropertyChanged += ddColorPicker_PropertyChanged;
				ddColorPicker.PopupOpened += DdColorPicker_PopupOpened;
				ddColorPicker.PopupClosed += DdColorPicker_PopupClosed;
			}
			else
			{
				ddColorPicker.Visibility = Visibility.Collapsed;
			}
		}

		private void DdColorPicker_PopupOpened(object sender, EventArgs e)
		{
			OnPopupOpened(e);
		}

		private void DdColorPicker_PopupClosed(object sender, EventArgs e)
		{
			OnPopupClosed(e);
		}

		private void ddColorPicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only SelectedColor is mirrored; changes to the picker's other properties are ignored
			// here.
			if (e.PropertyName == "SelectedColor")
			{
				SelectedColor = (sender as DropDownColorPicker).SelectedColor;
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedColorChanged"/> event.
		/// </summary>
		protected internal virtual void OnColorChanged()
		{
			// Each event starts with a no-op delegate, so it can be raised without a null check.
			SelectedColorChanged(this, new ColorChangedEventArgs(SelectedColor));
		}

		/// <summary>
		/// Raises the <see cref="PopupOpened"/> event.
		/// </summary>
		protected internal virtual void OnPopupOpened(EventArgs e)
		{
			PopupOpened(this, e);
		}

		/// <summary>
		/// Raises the <see cref="PopupClosed"/> event.
		/// </summary>
		protected internal virtual void OnPopupClosed(EventArgs e)
		{
			PopupClosed(this, e);
		}

		/// <summary>
		/// Gets/Sets the SelectedColor property
		/// </summary>
		public CIMColor SelectedColor
		{
			get
			{
				return (CIMColor)GetValue(SelectedColorProperty);
			}
			set
			{
				SetValue(SelectedColorProperty, value);
			}
		}

		private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ColorPickerControl control = d as ColorPickerControl;
			if (control == null)
				return;

			// Sync the inner picker first, so handlers of SelectedColorChanged see both controls
			// agree.
			control.ddColorPicker.SelectedColor = control.SelectedColor;
			control.OnColorChanged();
		}

		/// <summary>
		/// Gets/sets the IsNoColorVisible property
		/// </summary>
		public bool IsNoColorVisible
		{
			get
			{
				return (bool)GetValue(IsNoColorVisibleProperty);
			}
			set
			{
				SetValue(IsNoColorVisibleProperty, value);
			}
		}

		/// <summary>
		/// Not called for the default of true. Until a value is set, the inner picker keeps its own
		/// setting; the same holds for ForceEyeDropperToolToHide and its default of false.
		/// </summary>
		private static void OnIsNoColorVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ColorPickerControl control = d as ColorPickerControl;
			if (control == null)
				return;

			control.ddColorPicker.IsNoColorVisible = control.IsNoColorVisible;
		}

		/// <summary>
		/// Gets the ForceEyeDropperToolToHide property
		/// </summary>
		public bool ForceEyeDropperToolToHide
		{
			get
			{
				return (bool)GetValue(ForceEyeDropperToolToHideProperty);
			}
			set
			{
				SetValue(ForceEyeDropperToolToHideProperty, value);
			}
		}

		private static void OnForceEyeDropperToolToHideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ColorPickerControl control = d as ColorPickerControl;
			if (control == null)
				return;

			control.ddColorPicker.ForceEyeDropperToolToHide = control.ForceEyeDropperToolToHide;
		}

		private bool IsDesignMode
		{
			get
			{
				// True inside a XAML designer surface; the constructor reads it to choose between
				// the real and design-time content.
				return DesignerProperties.GetIsInDesignMode(this);
			}
		}
	}
}
