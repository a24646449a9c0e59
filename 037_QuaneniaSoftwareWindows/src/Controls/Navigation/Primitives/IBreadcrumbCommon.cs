using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Navigation.Primitives {

	/// <summary>
	/// The styles and templates of the menu items that a breadcrumb and its items show for their children.
	/// </summary>
	public interface IBreadcrumbCommon {

		/// <summary>The style of a child's menu item.</summary>
		Style MenuItemContainerStyle { get; }

		/// <summary>Chooses the style of a child's menu item when no style is set.</summary>
		StyleSelector MenuItemContainerStyleSelector { get; }

		/// <summary>The style of the menu item of the child that is on the trail.</summary>
		Style MenuItemContainerExpandedStyle { get; }

		/// <summary>Chooses the style of the menu item of the child that is on the trail.</summary>
		StyleSelector MenuItemContainerExpandedStyleSelector { get; }

		/// <summary>The template of a child's menu item.</summary>
		DataTemplate MenuItemTemplate { get; }

		/// <summary>Chooses the template of a child's menu item.</summary>
		DataTemplateSelector MenuItemTemplateSelector { get; }

		/// <summary>The template of the menu item of the child that is on the trail.</summary>
		DataTemplate MenuItemExpandedTemplate { get; }

		/// <summary>Chooses the template of the menu item of the child that is on the trail.</summary>
		DataTemplateSelector MenuItemExpandedTemplateSelector { get; }
	}
}
