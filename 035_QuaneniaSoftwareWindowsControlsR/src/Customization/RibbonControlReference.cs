/*
 * Wraps a UIElement as one row of a quick access toolbar customization list. The constructor
 * copies a display label, a small image and a coarse control category from the control. These are
 * local values, so later changes to the control are not reflected. IComparable orders rows by
 * label for sorting. Clone produces the element to put on the toolbar, and IsAlreadyAdded checks
 * whether a list already represents the control.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Products.Ribbon;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Customization
{
	[SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
	public class RibbonControlReference : DependencyObject, IComparable
	{
		/// <summary>
		/// Defines and registers the <see cref="ControlProperty"/> property.
		/// </summary>
		public static readonly DependencyProperty ControlProperty = DependencyProperty.Register("Control", typeof(UIElement), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference), new FrameworkPropertyMetadata(null));
		/// <summary>
		/// Defines and registers the <see cref="ControlTypeProperty"/> property.
		/// </summary>
		public static readonly DependencyProperty ControlTypeProperty = DependencyProperty.Register("ControlType", typeof(CommonControlType), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference), new FrameworkPropertyMetadata(CommonControlType.Other));
		/// <summary>
		/// Defines and registers the <see cref="LabelProperty"/> property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference), new FrameworkPropertyMetadata(null));
		/// <summary>
		/// Defines and registers the <see cref="ImageSourceProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference), new FrameworkPropertyMetadata(null));

		public RibbonControlReference(UIElement control)
		{
			this.Control = control;
			// Separators get a localized resource label. Other controls prefer a string screen tip
			// header, then their Label, then the literal "(no label)", so a non-separator row
			// always has a non-null Label.
			if (control is Separator)
				this.Label = SR.GetString(SRName.UICustomizeQatSeparatorText);
			else
				this.Label = ScreenTipService.GetScreenTipHeader(control) as string ?? RibbonControlService.GetLabel(control) ?? "(no label)";
			this.ImageSource = RibbonControlService.GetImageSourceSmall(control);

			// The first matching test wins, so a type deriving from two of these classes gets the
			// earlier category. Unmatched controls keep the registered default,
			// CommonControlType.Other.
			if (control is Button)
				this.ControlType = CommonControlType.Button;
			else if (control is CheckBox)
				this.ControlType = CommonControlType.CheckBox;
			else if (control is ComboBoxBase)
				this.ControlType = CommonControlType.ComboBox;
			else if (control is Group)
				this.ControlType = CommonControlType.Group;
			else if (control is PopupButton)
				this.ControlType = CommonControlType.PopupButton;
			else if (control is RadioButton)
				this.ControlType = CommonControlType.RadioButton;
			else if (control is SplitButton)
				this.ControlType = CommonControlType.SplitButton;
			else if (control is TextBoxBase)
				this.ControlType = CommonControlType.TextBox;
		}

		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		int IComparable.CompareTo(object obj)
		{
			RibbonControlReference other = (RibbonControlReference)obj;
			// The cast requires a RibbonControlReference and throws InvalidCastException for other
			// types. A null label on either side compares as equal; otherwise comparison ignores
			// case in the current culture, so "copy" and "Copy" tie.
			if ((this.Label == null) || (other.Label == null))
				return 0;
			else
				return String.Compare(this.Label, other.Label, true, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Clones the control if possible.  If it is not possible to clone the control, the same control instance is returned.
		/// </summary>
		/// <returns>The cloned control.</returns>
		public UIElement Clone()
		{
			// A separator is never passed to CloneService; each call returns a fresh Separator.
			if (this.Control is Separator)
				return new Separator();
			else
				return (UIElement)CloneService.CreateClone(this.Control);
		}

		public UIElement Control
		{
			get
			{
				return ((UIElement)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference.ControlProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference.ControlProperty, value);
			}
		}

		public CommonControlType ControlType
		{
			get
			{
				return ((CommonControlType)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference.ControlTypeProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference.ControlTypeProperty, value);
			}
		}

		public ImageSource ImageSource
		{
			get
			{
				return ((ImageSource)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference.ImageSourceProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference.ImageSourceProperty, value);
			}
		}

		public bool IsAlreadyAdded(DeferrableObservableCollection<RibbonControlReference> items)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			foreach (RibbonControlReference item in items)
			{
				// An item counts as added when it is the same control, has the same runtime type
				// and an equal non-null Id, or is a clone whose source is this control. For
				// example, a Button with Id "Paste" matches another Button with Id "Paste" but not
				// a SplitButton with that Id.
				if ((item.Control == this.Control) || ((item.Control.GetType() == this.Control.GetType()) && (RibbonControlService.GetId(this.Control) != null) && (RibbonControlService.GetId(item.Control) == RibbonControlService.GetId(this.Control))) || (CloneService.GetCloneSource(item.Control) == this.Control))
					return true;
			}

			return false;
		}

		public string Label
		{
			get
			{
				return ((string)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference.LabelProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlReference.LabelProperty, value);
			}
		}
	}
}
