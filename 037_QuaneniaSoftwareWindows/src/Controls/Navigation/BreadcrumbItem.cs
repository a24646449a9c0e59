using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Navigation.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Navigation {

	/// <summary>
	/// One item of a <see cref="Breadcrumb"/>'s trail; its children's menu items take the styles and
	/// templates of the breadcrumb that owns it.
	/// </summary>
	public class BreadcrumbItem : HeaderedItemsControl, IBreadcrumbCommon {

		/// <summary>The item that this container shows (itself when it was added directly).</summary>
		public object Item {
			get {
				var owner = this.ParentBreadcrumb;
				var item = owner?.ItemContainerGenerator.ItemFromContainer(this);
				return item == null || item == DependencyProperty.UnsetValue ? (this.DataContext ?? this) : item;
			}
		}

		/// <summary>The breadcrumb that owns this item, or null.</summary>
		public Breadcrumb ParentBreadcrumb {
			get {
				DependencyObject current = this;
				while (current != null) {
					if (ItemsControl.ItemsControlFromItemContainer(current) is Breadcrumb breadcrumb)
						return breadcrumb;
					current = VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current);
					if (current is Breadcrumb parent)
						return parent;
				}
				return null;
			}
		}

		public Style MenuItemContainerStyle => this.ParentBreadcrumb?.MenuItemContainerStyle;
		public StyleSelector MenuItemContainerStyleSelector => this.ParentBreadcrumb?.MenuItemContainerStyleSelector;
		public Style MenuItemContainerExpandedStyle => this.ParentBreadcrumb?.MenuItemContainerExpandedStyle;
		public StyleSelector MenuItemContainerExpandedStyleSelector => this.ParentBreadcrumb?.MenuItemContainerExpandedStyleSelector;
		public DataTemplate MenuItemTemplate => this.ParentBreadcrumb?.MenuItemTemplate;
		public DataTemplateSelector MenuItemTemplateSelector => this.ParentBreadcrumb?.MenuItemTemplateSelector;
		public DataTemplate MenuItemExpandedTemplate => this.ParentBreadcrumb?.MenuItemExpandedTemplate;
		public DataTemplateSelector MenuItemExpandedTemplateSelector => this.ParentBreadcrumb?.MenuItemExpandedTemplateSelector;
	}
}
