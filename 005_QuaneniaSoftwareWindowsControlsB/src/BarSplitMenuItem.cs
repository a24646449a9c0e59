using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars
{
	/// <summary>
	/// Represents a menu item that contains a child menu.
	/// </summary>
	[ToolboxItem(false)]
	[TemplatePart(Name=IndicatorAreaPartName, Type=typeof(UIElement))]
	public class BarSplitMenuItem : BarMenuItem
	{
		/// <summary>
		/// The value for the RolePropertyKey field.
		/// </summary>
		private static DependencyPropertyKey rolePropertyKey;

		/// <summary>
		/// A value indicating whether the Role dependency property key has been examined for a match.
		/// </summary>
		private static bool isRolePropertyKeyExamined;

		private const string IndicatorAreaPartName  = "PART_IndicatorArea";

		/// <summary>
		/// Initializes a new instance of the <see cref="T:BarSplitMenuItem"/> class.
		/// </summary>
		public BarSplitMenuItem()
        {
            // The default style must supply PART_IndicatorArea and an element named chrome for the
            // hit-testing helpers.
            DefaultStyleKey = typeof(BarSplitMenuItem);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:BarSplitMenuItem"/> class using the specified label.
		/// </summary>
		/// <param name="label">The label caption.</param>
		public BarSplitMenuItem(string label) : this()
		{
			this.Label = label;
		}

        /// <summary>
        /// Tells the MenuItem to take focus from all child elements, returning focus to the MenuBar or parent Window and causing it to close.
        /// </summary>
        private static void BlurFocusToCloseMenu()
        {
            // Returning focus to the main focus scope is what closes the open menus.
            BarsFocusManager.RestoreFocusToMainFocusScope(false);
        }

        /// <summary>
        /// Handles each possible action that may occur on the content area of the button.
        /// </summary>
        private void ClickItem()
        {
            this.OnClick();

            // The menu closes only when the command could run and StaysOpenOnClick is false; a
            // disabled command leaves focus and the menu where they are.
            if ((this.CanEffectivelyExecute) && (!this.StaysOpenOnClick)) BlurFocusToCloseMenu();
        }

        /// <summary>
        /// Gets the indicator area of the split menu item.
        /// </summary>
        private UIElement IndicatorArea { get; set; }

        /// <summary>
        /// Gets a value indicating whether the mouse is positioned over the button area.
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        /// <returns>
        /// <c>True</c> if the mouse is positioned over the button area; otherwise, <c>false</c>.
        /// </returns>
        private bool IsOverButtonArea(MouseEventArgs e)
        {
            // A point over this item counts as the button area unless it is inside the indicator
            // part, so a template without PART_IndicatorArea treats the whole item as the button.
            return (VisualTreeHelperExtended.IsMouseOver(this, e) && (!this.IsOverIndicatorArea(e)));
        }

        /// <summary>
        /// Gets a value indicating whether the mouse is positioned over the indicator area.
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        /// <returns><c>True</c> if the mouse is positioned over the indicator area; otherwise, <c>false</c>.</returns>
        private bool IsOverIndicatorArea(MouseEventArgs e)
        {
            return VisualTreeHelperExtended.IsMouseOver(this.IndicatorArea, e);
        }

		/// <summary>
		/// Gets the RolePropertyKey field.
		/// </summary>
		private DependencyPropertyKey RolePropertyKey
		{
			get
			{
				// Find the types RolePropertyKey field
				if (!isRolePropertyKeyExamined)
				{
					// The flag is set before the search, so a failed or empty search is never
					// repeated and the property then always returns null.
					isRolePropertyKeyExamined = true;
					try
					{
						// Role has only a non-public setter key on MenuItem, so the key is found
						// by reflection as the static DependencyPropertyKey whose property is
						// named Role.
						System.Reflection.FieldInfo[] fieldArray = typeof(MenuItem).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.NonPublic);
						if (fieldArray != null)
						{
							foreach (System.Reflection.FieldInfo fieldInfo in fieldArray)
							{
								if (fieldInfo.FieldType == typeof(DependencyPropertyKey))
								{
									DependencyPropertyKey dependencyPropertyKey = fieldInfo.GetValue(null) as DependencyPropertyKey;
									if ((dependencyPropertyKey != null) && (dependencyPropertyKey.DependencyProperty.Name == "Role"))
									{
										rolePropertyKey = dependencyPropertyKey;
										break;
									}
								}
							}
						}
					}
					catch
					{
					}
				}

				// Return the RolePropertyKey
				return rolePropertyKey;
			}
		}

		/// <summary>
		/// Updates the <see cref="P:MenuItem.Role"/>.
		/// </summary>
		/// <param name="newRole">The new role.</param>
		private void UpdateRoleTo(MenuItemRole newRole)
		{
			DependencyPropertyKey dependencyPropertyKey = this.RolePropertyKey;
			// When the key was not found the role stays unchanged, and the role-swapping key and
			// mouse handlers fall back to plain base behavior.
			if (dependencyPropertyKey != null) this.SetValue(dependencyPropertyKey, newRole);
		}
		
		/// <summary>
		/// Called when an acceleration key sequence is invoked.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Input.AccessKeyEventArgs" /> that contains the event data.</param>
		protected override void OnAccessKey(AccessKeyEventArgs e)
		{
			// If the sequence is not a multiple key sequence then treat the Access Key as a click, otherwise, fall through to default behavior
			if (!e.IsMultiple)
				ClickItem();
			else
				base.OnAccessKey(e);
		}

 		/// <summary>
 		/// Called when the template is applied;
 		/// </summary>
 		public override void OnApplyTemplate() 
 		{ 
 			base.OnApplyTemplate(); 
 
			// Lookup the indicator button 
			this.IndicatorArea = this.GetTemplateChild(IndicatorAreaPartName) as UIElement;

            // ChromeArea is null when the template has no element named chrome.
            this.ChromeArea = this.GetTemplateChild("chrome") as UIElement;
        }

        /// <summary>
        /// Gets a value indicating whether the mouse is positioned over the chrome area.
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        /// <returns><c>True</c> if the mouse is positioned over the chrome area; otherwise, <c>false</c>.</returns>
        public bool IsOverChromeArea(MouseEventArgs e)
        {
            return VisualTreeHelperExtended.IsMouseOver(this.ChromeArea, e);
        }

        /// <summary>
        /// Gets or sets the chrome area of the <see cref="T:BarSplitMenuItem"/>.
        /// </summary>
        private UIElement ChromeArea { get; set; }

		/// <summary>
		/// Returns an implementation of <see cref="T:System.Windows.Automation.Peers.MenuItemAutomationPeer"/>.
		/// </summary>
		/// <returns>A new instance of <see cref="T:BarSplitMenuItemAutomationPeer"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new BarSplitMenuItemAutomationPeer(this);
		}

		/// <summary>
		/// Called when an item is added to, or removed from this object's sub-item collection.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> object that describes the changes.</param>
		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Call the base class
			base.OnItemsChanged(e);

			// Refresh enabled property
			this.CoerceValue(UIElement.IsEnabledProperty);
		}

		/// <summary>
		/// Called before the <see cref="E:KeyDown"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Handle key if available
			if (!e.Handled)
			{
				// Get effective key
				Key key = e.Key;
				// In right-to-left layouts Left and Right are swapped so that Right always means
				// toward the submenu.
				if (this.FlowDirection == FlowDirection.RightToLeft)
				{
					if (key == System.Windows.Input.Key.Left) 
						key = System.Windows.Input.Key.Right;
					else if (key == System.Windows.Input.Key.Right) 
					key = System.Windows.Input.Key.Left;
				}
				
				// Handle key
				switch (key)
				{
					// Enter
					case System.Windows.Input.Key.Enter:
						// Enter always runs the main part and is marked handled, so the base class
						// never opens the submenu for it.
						this.ClickItem();
						e.Handled = true;
						return;

					// Up or down
					case System.Windows.Input.Key.Up:
					case System.Windows.Input.Key.Down:
						// Up and Down get the header role only while the submenu is open, so arrow
						// navigation moves into the submenu items.
						if ((this.Role == MenuItemRole.SubmenuItem) && (this.IsSubmenuOpen))
						{
							// Let the base class handle the key, but treat the MenuItem as if it were a top-level item to allow for arrow navigation
							this.UpdateRoleTo(MenuItemRole.SubmenuHeader);
							// The base MenuItem only moves into or through an open submenu for
							// header roles, so the role is swapped to SubmenuHeader for this call
							// and restored right after.
							base.OnKeyDown(e);
							this.UpdateRoleTo(MenuItemRole.SubmenuItem);
							return;
						}
						break;

					// Right
					case System.Windows.Input.Key.Right:
						if ((this.Role == MenuItemRole.SubmenuItem) && (this.CanEffectivelyOpenSubMenu) && (!this.IsSubmenuOpen))
						{
							// Let the base class handle the key, but treat the MenuItem as if it were a top-level item to allow for arrow navigation
							this.UpdateRoleTo(MenuItemRole.SubmenuHeader);
							// Right opens the submenu only when a command or PopupOpeningCommand
							// allows it, items exist and the submenu is still closed; the base
							// class acts on it only in the header role.
							base.OnKeyDown(e);
							this.UpdateRoleTo(MenuItemRole.SubmenuItem);
							return;
						}
						break;
				}
			}
		
			// Call the base class
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Called before the <see cref="E:MouseLeftButtonDown"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// Determine whether the mouse cursor is within the button area
			if (this.IsOverButtonArea(e))
			{
				// Update IsPressed
				this.UpdateIsPressed();

				// Close the submenu
				this.IsSubmenuOpen = false;

				// Mark handled
				e.Handled = true;
			}
			else
			{
				// Call the base class
				base.OnMouseLeftButtonDown(e);
			}
		}

		/// <summary>
		/// Called before the <see cref="E:MouseLeftButtonUp"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// Determine whether the mouse cursor is within the button area
			if (this.IsOverButtonArea(e))
			{
				// Update IsPressed
				this.UpdateIsPressed();

				// Handle click and prevent auto-opening of submenu if there is one
				this.ClickItem();

				// Mark handled
				e.Handled= true;
			}
			else
			{
				// Handle items within the button menu because the MenuItem's default handling will close the submenu
				if (this.Role == MenuItemRole.TopLevelItem)
				{
					// The base handler closes the menu for item roles, so it runs under the
					// matching header role and the original role is restored afterwards.
					this.UpdateRoleTo(MenuItemRole.TopLevelHeader);
					base.OnMouseLeftButtonUp(e);
					this.UpdateRoleTo(MenuItemRole.TopLevelItem);
				}
				else if (this.Role == MenuItemRole.SubmenuItem)
				{
					// The same role swap as for top-level items, applied to items nested inside a
					// submenu.
					this.UpdateRoleTo(MenuItemRole.SubmenuHeader);
					base.OnMouseLeftButtonUp(e);
					this.UpdateRoleTo(MenuItemRole.SubmenuItem);
				}
				else
					base.OnMouseLeftButtonUp(e);
			}
		}

		/// <summary>
		/// Updates all enabled properties, which include <see cref="P:CanEffectivelyExecute"/> and <see cref="P:CanEffectivelyOpenSubMenu"/>.
		/// </summary>
		protected override void UpdateEnabledProperties()
		{
			// Update the CanEffectivelyExecute property
			if (this.Command != null)
				this.CanEffectivelyExecute = Input.CommandHelper.CanExecute(this, this.Command, this.CommandParameter);
			else
				this.CanEffectivelyExecute= true;

			// Update the CanEffectivelyOpenSubMenu property
			if (this.PopupOpeningCommand != null)
				this.CanEffectivelyOpenSubMenu = Input.CommandHelper.CanExecute(this, this.PopupOpeningCommand, this.CommandParameter) && this.HasItems;
			else
				this.CanEffectivelyOpenSubMenu = this.CanEffectivelyExecute && this.HasItems;
		}
	}
}
