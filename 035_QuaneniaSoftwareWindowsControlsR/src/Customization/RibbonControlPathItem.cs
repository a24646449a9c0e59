using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Customization
{
	/// <summary>
	/// Represents a single path item to a control.
	/// </summary>
	public class RibbonControlPathItem : DependencyObject
	{
		/// <summary>
		/// Defines and registers the <see cref="IdProperty"/> property.
		/// </summary>
		public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem), new FrameworkPropertyMetadata(null));
		/// <summary>
		/// Defines and registers the <see cref="InstanceProperty"/> property.
		/// </summary>
		public static readonly DependencyProperty InstanceProperty = DependencyProperty.Register("Instance", typeof(DependencyObject), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem), new FrameworkPropertyMetadata(null));
		/// <summary>
		/// Defines and registers the <see cref="LabelProperty"/> property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem), new FrameworkPropertyMetadata(null));
		/// <summary>
		/// Defines and registers the <see cref="TypeProperty"/> property.
		/// </summary>
		public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(Type), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonControlPathItem"/> class.
		/// </summary>
		public RibbonControlPathItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonControlPathItem"/> class.
		/// </summary>
		/// <param name="obj">The source <see cref="DependencyObject"/> with which to initialize.</param>
		public RibbonControlPathItem(DependencyObject obj)
			: this()
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			// Captures the exact runtime type, which path lookup compares with equality, so a
			// subclass does not match.
			this.Type = obj.GetType();
			this.Id = RibbonControlService.GetId(obj);
			this.Label = RibbonControlService.GetLabel(obj);
		}

		/// <summary>
		/// Gets or sets the value of the Id attached property on the control that the path item represents.
		/// </summary>
		[DefaultValue((string)null)]
		public string Id
		{
			get
			{
				return ((string)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem.IdProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem.IdProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the object (if any) that represents this path item.
		/// </summary>
		[DefaultValue((string)null)]
		public DependencyObject Instance
		{
			get
			{
				return ((DependencyObject)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem.InstanceProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem.InstanceProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the Label attached property on the control that the path item represents.
		/// </summary>
		[DefaultValue((string)null)]
		[System.Windows.Localizability(System.Windows.LocalizationCategory.NeverLocalize)]
		public string Label
		{
			get
			{
				return ((string)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem.LabelProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem.LabelProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the type of the control that the path item represents.
		/// </summary>
		[DefaultValue((string)null)]
		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
		public Type Type
		{
			get
			{
				return ((Type)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem.TypeProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlPathItem.TypeProperty, value);
			}
		}
	}
}
