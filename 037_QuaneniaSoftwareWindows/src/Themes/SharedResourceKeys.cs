using System.Windows;

namespace QuaneniaSoftware.Windows.Themes {
	/// <include file='..\Shared\Documentation\SharedResourceKeys\Class.xml' path='//Class[@name="SharedResourceKeys"]/*' />
	public static class SharedResourceKeys {

		/// <summary>
		/// Each key is built on first read and cached in its field, so later reads return the same
		/// instance. The getter takes no lock, so two threads reading first at once can each build
		/// a key. Both keys compare equal, because ComponentResourceKey equality uses the type and
		/// the resource id, not the instance.
		/// </summary>
		private static ComponentResourceKey buttonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the button base style.
		/// </summary>
		/// <value>The resource key to the button base style.</value>
		public static ResourceKey ButtonBaseStyleKey {
			// The return type is ResourceKey rather than ComponentResourceKey, so callers only see
			// the base type. Code that needs the type or the id must cast.
			get {
				// The id string, together with typeof(SharedResourceKeys), is what WPF matches
				// against a resource declared as ComponentResourceKey in a theme dictionary.
				// Renaming the string without renaming the XAML side makes lookups fail to find
				// the resource. Renaming the property alone leaves lookups working.
				if (buttonBaseStyleKey == null) buttonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ButtonBaseStyleKey");
				return buttonBaseStyleKey;
			}
		}

		/// <summary>
		/// Every member below follows the same pattern: a private cache field, a property that
		/// fills it on first use, and an id string equal to the property name.
		/// </summary>
		private static ComponentResourceKey checkBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the check box style.
		/// </summary>
		/// <value>The resource key to the check box style.</value>
		public static ResourceKey CheckBoxStyleKey {
			get {
				if (checkBoxStyleKey == null) checkBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "CheckBoxStyleKey");
				return checkBoxStyleKey;
			}
		}

		private static ComponentResourceKey comboBoxItemStyleKey;
		/// <summary>
		/// Gets the resource key to the combo box item style.
		/// </summary>
		/// <value>The resource key to the combo box item style.</value>
		public static ResourceKey ComboBoxItemStyleKey {
			get {
				if (comboBoxItemStyleKey == null) comboBoxItemStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ComboBoxItemStyleKey");
				return comboBoxItemStyleKey;
			}
		}

		private static ComponentResourceKey comboBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the combo box style.
		/// </summary>
		/// <value>The resource key to the combo box style.</value>
		public static ResourceKey ComboBoxStyleKey {
			get {
				if (comboBoxStyleKey == null) comboBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ComboBoxStyleKey");
				return comboBoxStyleKey;
			}
		}

		private static ComponentResourceKey contextMenuStyleKey;
		/// <summary>
		/// Gets the resource key to the context menu style.
		/// </summary>
		/// <value>The resource key to the context menu style.</value>
		public static ResourceKey ContextMenuStyleKey {
			get {
				if (contextMenuStyleKey == null) contextMenuStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ContextMenuStyleKey");
				return contextMenuStyleKey;
			}
		}

		private static ComponentResourceKey documentViewerStyleKey;
		/// <summary>
		/// Gets the resource key to the document viewer style.
		/// </summary>
		/// <value>The resource key to the document viewer style.</value>
		public static ResourceKey DocumentViewerStyleKey {
			get {
				if (documentViewerStyleKey == null) documentViewerStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "DocumentViewerStyleKey");
				return documentViewerStyleKey;
			}
		}

		private static ComponentResourceKey expanderStyleKey;
		/// <summary>
		/// Gets the resource key to the expander style.
		/// </summary>
		/// <value>The resource key to the expander style.</value>
		public static ResourceKey ExpanderStyleKey {
			get {
				if (expanderStyleKey == null) expanderStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ExpanderStyleKey");
				return expanderStyleKey;
			}
		}

		private static ComponentResourceKey gridSplitterStyleKey;
		/// <summary>
		/// Gets the resource key to the grid splitter style.
		/// </summary>
		/// <value>The resource key to the grid splitter style.</value>
		public static ResourceKey GridSplitterStyleKey {
			get {
				if (gridSplitterStyleKey == null) gridSplitterStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "GridSplitterStyleKey");
				return gridSplitterStyleKey;
			}
		}

		private static ComponentResourceKey gridViewColumnHeaderStyleKey;
		/// <summary>
		/// Gets the resource key to the grid view column header style.
		/// </summary>
		/// <value>The resource key to the grid view column header style.</value>
		public static ResourceKey GridViewColumnHeaderStyleKey {
			get {
				if (gridViewColumnHeaderStyleKey == null) gridViewColumnHeaderStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "GridViewColumnHeaderStyleKey");
				return gridViewColumnHeaderStyleKey;
			}
		}

		/// <summary>
		/// The embedded scroll viewer keys for grid view, menu and workspace are separate ids. Each
		/// is defined independently of ScrollViewerStyleKey.
		/// </summary>
		private static ComponentResourceKey gridViewEmbeddedScrollViewerStyleKey;
		/// <summary>
		/// Gets the resource key to the grid view embedded scroll viewer style.
		/// </summary>
		/// <value>The resource key to the grid view embedded scroll viewer style.</value>
		public static ResourceKey GridViewEmbeddedScrollViewerStyleKey {
			get {
				if (gridViewEmbeddedScrollViewerStyleKey == null) gridViewEmbeddedScrollViewerStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "GridViewEmbeddedScrollViewerStyleKey");
				return gridViewEmbeddedScrollViewerStyleKey;
			}
		}

		private static ComponentResourceKey groupBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the group box style.
		/// </summary>
		/// <value>The resource key to the group box style.</value>
		public static ResourceKey GroupBoxStyleKey {
			get {
				if (groupBoxStyleKey == null) groupBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "GroupBoxStyleKey");
				return groupBoxStyleKey;
			}
		}

		private static ComponentResourceKey horizontalListBoxItemStyleKey;
		/// <summary>
		/// Gets the resource key to the horizontal list box item style.
		/// </summary>
		/// <value>The resource key to the horizontal list box item style.</value>
		public static ResourceKey HorizontalListBoxItemStyleKey {
			get {
				if (horizontalListBoxItemStyleKey == null) horizontalListBoxItemStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "HorizontalListBoxItemStyleKey");
				return horizontalListBoxItemStyleKey;
			}
		}

		private static ComponentResourceKey hyperlinkStyleKey;
		/// <summary>
		/// Gets the resource key to the hyperlink style.
		/// </summary>
		/// <value>The resource key to the hyperlink style.</value>
		public static ResourceKey HyperlinkStyleKey {
			get {
				if (hyperlinkStyleKey == null) hyperlinkStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "HyperlinkStyleKey");
				return hyperlinkStyleKey;
			}
		}

		private static ComponentResourceKey labelStyleKey;
		/// <summary>
		/// Gets the resource key to the label style.
		/// </summary>
		/// <value>The resource key to the label style.</value>
		public static ResourceKey LabelStyleKey {
			get {
				if (labelStyleKey == null) labelStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "LabelStyleKey");
				return labelStyleKey;
			}
		}

		private static ComponentResourceKey listBoxItemStyleKey;
		/// <summary>
		/// Gets the resource key to the list box item style.
		/// </summary>
		/// <value>The resource key to the list box item style.</value>
		public static ResourceKey ListBoxItemStyleKey {
			get {
				if (listBoxItemStyleKey == null) listBoxItemStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ListBoxItemStyleKey");
				return listBoxItemStyleKey;
			}
		}

		private static ComponentResourceKey listBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the list box style.
		/// </summary>
		/// <value>The resource key to the list box style.</value>
		public static ResourceKey ListBoxStyleKey {
			get {
				if (listBoxStyleKey == null) listBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ListBoxStyleKey");
				return listBoxStyleKey;
			}
		}

		private static ComponentResourceKey listViewItemStyleKey;
		/// <summary>
		/// Gets the resource key to the list view item style.
		/// </summary>
		/// <value>The resource key to the list view item style.</value>
		public static ResourceKey ListViewItemStyleKey {
			get {
				if (listViewItemStyleKey == null) listViewItemStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ListViewItemStyleKey");
				return listViewItemStyleKey;
			}
		}

		private static ComponentResourceKey listViewStyleKey;
		/// <summary>
		/// Gets the resource key to the list view style.
		/// </summary>
		/// <value>The resource key to the list view style.</value>
		public static ResourceKey ListViewStyleKey {
			get {
				if (listViewStyleKey == null) listViewStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ListViewStyleKey");
				return listViewStyleKey;
			}
		}

		private static ComponentResourceKey menuEmbeddedSeparatorStyleKey;
		/// <summary>
		/// Gets the resource key to the menu embedded separator style.
		/// </summary>
		/// <value>The resource key to the menu embedded separator style.</value>
		public static ResourceKey MenuEmbeddedSeparatorStyleKey {
			get {
				if (menuEmbeddedSeparatorStyleKey == null) menuEmbeddedSeparatorStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuEmbeddedSeparatorStyleKey");
				return menuEmbeddedSeparatorStyleKey;
			}
		}

		private static ComponentResourceKey menuEmbeddedScrollViewerStyleKey;
		/// <summary>
		/// Gets the resource key to the menu embedded scroll viewer style.
		/// </summary>
		/// <value>The resource key to the menu embedded scroll viewer style.</value>
		public static ResourceKey MenuEmbeddedScrollViewerStyleKey {
			get {
				if (menuEmbeddedScrollViewerStyleKey == null) menuEmbeddedScrollViewerStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuEmbeddedScrollViewerStyleKey");
				return menuEmbeddedScrollViewerStyleKey;
			}
		}

		private static ComponentResourceKey menuHeadingStyleKey;
		/// <summary>
		/// Gets the resource key to the menu heading style key.
		/// </summary>
		/// <value>The resource key to the menu heading style key.</value>
		public static ResourceKey MenuHeadingStyleKey {
			get {
				if (menuHeadingStyleKey == null) menuHeadingStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuHeadingStyleKey");
				return menuHeadingStyleKey;
			}
		}

		private static ComponentResourceKey menuItemStyleKey;
		/// <summary>
		/// Gets the resource key to the menu item style.
		/// </summary>
		/// <value>The resource key to the menu item style.</value>
		public static ResourceKey MenuItemStyleKey {
			get {
				if (menuItemStyleKey == null) menuItemStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuItemStyleKey");
				return menuItemStyleKey;
			}
		}

		/// <summary>
		/// The four menu item template keys, for submenu content, submenu header, submenu item and
		/// top-level header and item, are separate ids. Each one must exist in the theme for any
		/// menu item style that refers to it.
		/// </summary>
		private static ComponentResourceKey menuItemSubmenuContentTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu item submenu content template.
		/// </summary>
		/// <value>The resource key to the menu item submenu content template.</value>
		public static ResourceKey MenuItemSubmenuContentTemplateKey {
			get {
				if (menuItemSubmenuContentTemplateKey == null) menuItemSubmenuContentTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuItemSubmenuContentTemplateKey");
				return menuItemSubmenuContentTemplateKey;
			}
		}

		private static ComponentResourceKey menuItemSubmenuHeaderTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu item submenu header template key.
		/// </summary>
		/// <value>The resource key to the menu item submenu header template key.</value>
		public static ResourceKey MenuItemSubmenuHeaderTemplateKey {
			get {
				if (menuItemSubmenuHeaderTemplateKey == null) menuItemSubmenuHeaderTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuItemSubmenuHeaderTemplateKey");
				return menuItemSubmenuHeaderTemplateKey;
			}
		}

		private static ComponentResourceKey menuItemSubmenuItemTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu item submenu item template.
		/// </summary>
		/// <value>The resource key to the menu item submenu item template.</value>
		public static ResourceKey MenuItemSubmenuItemTemplateKey {
			get {
				if (menuItemSubmenuItemTemplateKey == null) menuItemSubmenuItemTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuItemSubmenuItemTemplateKey");
				return menuItemSubmenuItemTemplateKey;
			}
		}

		private static ComponentResourceKey menuItemTopLevelHeaderTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu item top level header template.
		/// </summary>
		/// <value>The resource key to the menu item top level header template.</value>
		public static ResourceKey MenuItemTopLevelHeaderTemplateKey {
			get {
				if (menuItemTopLevelHeaderTemplateKey == null) menuItemTopLevelHeaderTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuItemTopLevelHeaderTemplateKey");
				return menuItemTopLevelHeaderTemplateKey;
			}
		}

		private static ComponentResourceKey menuItemTopLevelItemTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu item top level item template key.
		/// </summary>
		/// <value>The resource key to the menu item top level item template key.</value>
		public static ResourceKey MenuItemTopLevelItemTemplateKey {
			get {
				if (menuItemTopLevelItemTemplateKey == null) menuItemTopLevelItemTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuItemTopLevelItemTemplateKey");
				return menuItemTopLevelItemTemplateKey;
			}
		}

		private static ComponentResourceKey menuStyleKey;
		/// <summary>
		/// Gets the resource key to the menu style.
		/// </summary>
		/// <value>The resource key to the menu style.</value>
		public static ResourceKey MenuStyleKey {
			get {
				if (menuStyleKey == null) menuStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuStyleKey");
				return menuStyleKey;
			}
		}

		private static ComponentResourceKey passwordBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the password box style.
		/// </summary>
		/// <value>The resource key to the password box style.</value>
		public static ResourceKey PasswordBoxStyleKey {
			get {
				if (passwordBoxStyleKey == null) passwordBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "PasswordBoxStyleKey");
				return passwordBoxStyleKey;
			}
		}

		private static ComponentResourceKey progressBarStyleKey;
		/// <summary>
		/// Gets the resource key to the progress bar style.
		/// </summary>
		/// <value>The resource key to the progress bar style.</value>
		public static ResourceKey ProgressBarStyleKey {
			get {
				if (progressBarStyleKey == null) progressBarStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ProgressBarStyleKey");
				return progressBarStyleKey;
			}
		}

		private static ComponentResourceKey radioButtonStyleKey;
		/// <summary>
		/// Gets the resource key to the radio button style.
		/// </summary>
		/// <value>The resource key to the radio button style.</value>
		public static ResourceKey RadioButtonStyleKey {
			get {
				if (radioButtonStyleKey == null) radioButtonStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "RadioButtonStyleKey");
				return radioButtonStyleKey;
			}
		}

		private static ComponentResourceKey resizeGripStyleKey;
		/// <summary>
		/// Gets the resource key to the resize grip style.
		/// </summary>
		/// <value>The resource key to the resize grip style.</value>
		public static ResourceKey ResizeGripStyleKey {
			get {
				if (resizeGripStyleKey == null) resizeGripStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ResizeGripStyleKey");
				return resizeGripStyleKey;
			}
		}

		private static ComponentResourceKey scrollBarStyleKey;
		/// <summary>
		/// Gets the resource key to the scroll bar style.
		/// </summary>
		/// <value>The resource key to the scroll bar style.</value>
		public static ResourceKey ScrollBarStyleKey {
			get {
				if (scrollBarStyleKey == null) scrollBarStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ScrollBarStyleKey");
				return scrollBarStyleKey;
			}
		}

		private static ComponentResourceKey scrollViewerStyleKey;
		/// <summary>
		/// Gets the resource key to the scroll viewer style.
		/// </summary>
		/// <value>The resource key to the scroll viewer style.</value>
		public static ResourceKey ScrollViewerStyleKey {
			get {
				if (scrollViewerStyleKey == null) scrollViewerStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ScrollViewerStyleKey");
				return scrollViewerStyleKey;
			}
		}

		private static ComponentResourceKey separatorStyleKey;
		/// <summary>
		/// Gets the resource key to the separator style.
		/// </summary>
		/// <value>The resource key to the separator style.</value>
		public static ResourceKey SeparatorStyleKey {
			get {
				if (separatorStyleKey == null) separatorStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SeparatorStyleKey");
				return separatorStyleKey;
			}
		}

		private static ComponentResourceKey sliderStyleKey;
		/// <summary>
		/// Gets the resource key to the slider style.
		/// </summary>
		/// <value>The resource key to the slider style.</value>
		public static ResourceKey SliderStyleKey {
			get {
				if (sliderStyleKey == null) sliderStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SliderStyleKey");
				return sliderStyleKey;
			}
		}

		/// <summary>
		/// The status bar embedded keys are separate from the general keys of the same control. A
		/// status bar can therefore be styled apart from the rest of the UI.
		/// </summary>
		private static ComponentResourceKey statusBarEmbeddedHyperlinkStyleKey;
		/// <summary>
		/// Gets the resource key to the status bar embedded hyperlink style.
		/// </summary>
		/// <value>The resource key to the status bar embedded hyperlink style.</value>
		public static ResourceKey StatusBarEmbeddedHyperlinkStyleKey {
			get {
				if (statusBarEmbeddedHyperlinkStyleKey == null) statusBarEmbeddedHyperlinkStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "StatusBarEmbeddedHyperlinkStyleKey");
				return statusBarEmbeddedHyperlinkStyleKey;
			}
		}

		private static ComponentResourceKey statusBarEmbeddedResizeGripStyleKey;
		/// <summary>
		/// Gets the resource key to the status bar embedded resize grip style.
		/// </summary>
		/// <value>The resource key to the status bar embedded resize grip style.</value>
		public static ResourceKey StatusBarEmbeddedResizeGripStyleKey {
			get {
				if (statusBarEmbeddedResizeGripStyleKey == null) statusBarEmbeddedResizeGripStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "StatusBarEmbeddedResizeGripStyleKey");
				return statusBarEmbeddedResizeGripStyleKey;
			}
		}

		private static ComponentResourceKey statusBarEmbeddedSeparatorStyleKey;
		/// <summary>
		/// Gets the resource key to the status bar embedded separator style.
		/// </summary>
		/// <value>The resource key to the status bar embedded separator style.</value>
		public static ResourceKey StatusBarEmbeddedSeparatorStyleKey {
			get {
				if (statusBarEmbeddedSeparatorStyleKey == null) statusBarEmbeddedSeparatorStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "StatusBarEmbeddedSeparatorStyleKey");
				return statusBarEmbeddedSeparatorStyleKey;
			}
		}

		private static ComponentResourceKey statusBarEmbeddedSliderDecreaseButtonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the status bar embedded slider decrease button base style.
		/// </summary>
		/// <value>The resource key to the status bar embedded slider decrease button base style.</value>
		public static ResourceKey StatusBarEmbeddedSliderDecreaseButtonBaseStyleKey {
			get {
				if (statusBarEmbeddedSliderDecreaseButtonBaseStyleKey == null) statusBarEmbeddedSliderDecreaseButtonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "StatusBarEmbeddedSliderDecreaseButtonBaseStyleKey");
				return statusBarEmbeddedSliderDecreaseButtonBaseStyleKey;
			}
		}

		private static ComponentResourceKey statusBarEmbeddedSliderIncreaseButtonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the status bar embedded slider increase button base style.
		/// </summary>
		/// <value>The resource key to the status bar embedded slider increase button base style.</value>
		public static ResourceKey StatusBarEmbeddedSliderIncreaseButtonBaseStyleKey {
			get {
				if (statusBarEmbeddedSliderIncreaseButtonBaseStyleKey == null) statusBarEmbeddedSliderIncreaseButtonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "StatusBarEmbeddedSliderIncreaseButtonBaseStyleKey");
				return statusBarEmbeddedSliderIncreaseButtonBaseStyleKey;
			}
		}

		private static ComponentResourceKey statusBarEmbeddedSliderStyleKey;
		/// <summary>
		/// Gets the resource key to the status bar embedded slider style.
		/// </summary>
		/// <value>The resource key to the status bar embedded slider style.</value>
		public static ResourceKey StatusBarEmbeddedSliderStyleKey {
			get {
				if (statusBarEmbeddedSliderStyleKey == null) statusBarEmbeddedSliderStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "StatusBarEmbeddedSliderStyleKey");
				return statusBarEmbeddedSliderStyleKey;
			}
		}

		private static ComponentResourceKey statusBarItemStyleKey;
		/// <summary>
		/// Gets the resource key to the status bar item style.
		/// </summary>
		/// <value>The resource key to the status bar item style.</value>
		public static ResourceKey StatusBarItemStyleKey {
			get {
				if (statusBarItemStyleKey == null) statusBarItemStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "StatusBarItemStyleKey");
				return statusBarItemStyleKey;
			}
		}

		private static ComponentResourceKey statusBarStyleKey;
		/// <summary>
		/// Gets the resource key to the status bar style.
		/// </summary>
		/// <value>The resource key to the status bar style.</value>
		public static ResourceKey StatusBarStyleKey {
			get {
				if (statusBarStyleKey == null) statusBarStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "StatusBarStyleKey");
				return statusBarStyleKey;
			}
		}

		private static ComponentResourceKey tabControlStyleKey;
		/// <summary>
		/// Gets the resource key to the tab control style.
		/// </summary>
		/// <value>The resource key to the tab control style.</value>
		public static ResourceKey TabControlStyleKey {
			get {
				if (tabControlStyleKey == null) tabControlStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "TabControlStyleKey");
				return tabControlStyleKey;
			}
		}

		private static ComponentResourceKey tabItemStyleKey;
		/// <summary>
		/// Gets the resource key to the tab item style.
		/// </summary>
		/// <value>The resource key to the tab item style.</value>
		public static ResourceKey TabItemStyleKey {
			get {
				if (tabItemStyleKey == null) tabItemStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "TabItemStyleKey");
				return tabItemStyleKey;
			}
		}

		private static ComponentResourceKey textBoxBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the text box base style.
		/// </summary>
		/// <value>The resource key to the text box base style.</value>
		public static ResourceKey TextBoxBaseStyleKey {
			get {
				if (textBoxBaseStyleKey == null) textBoxBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "TextBoxBaseStyleKey");
				return textBoxBaseStyleKey;
			}
		}

		private static ComponentResourceKey thumbStyleKey;
		/// <summary>
		/// Gets the resource key to the thumb style.
		/// </summary>
		/// <value>The resource key to the thumb style.</value>
		public static ResourceKey ThumbStyleKey {
			get {
				if (thumbStyleKey == null) thumbStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ThumbStyleKey");
				return thumbStyleKey;
			}
		}

		private static ComponentResourceKey toggleButtonExpansionStyleKey;
		/// <summary>
		/// Gets the resource key to the toggle button expansion style.
		/// </summary>
		/// <value>The resource key to the toggle button expansion style.</value>
		public static ResourceKey ToggleButtonExpansionStyleKey {
			get {
				if (toggleButtonExpansionStyleKey == null) toggleButtonExpansionStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToggleButtonExpansionStyleKey");
				return toggleButtonExpansionStyleKey;
			}
		}

		/// <summary>
		/// The tool bar embedded keys are separate from the general Embedded keys further down.
		/// Both sets must be defined to cover both uses.
		/// </summary>
		private static ComponentResourceKey toolBarEmbeddedButtonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the tool bar embedded button base style.
		/// </summary>
		/// <value>The resource key to the tool bar embedded button base style.</value>
		public static ResourceKey ToolBarEmbeddedButtonBaseStyleKey {
			get {
				if (toolBarEmbeddedButtonBaseStyleKey == null) toolBarEmbeddedButtonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarEmbeddedButtonBaseStyleKey");
				return toolBarEmbeddedButtonBaseStyleKey;
			}
		}

		private static ComponentResourceKey toolBarEmbeddedComboBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the tool bar embedded combo box style.
		/// </summary>
		/// <value>The resource key to the tool bar embedded combo box style.</value>
		public static ResourceKey ToolBarEmbeddedComboBoxStyleKey {
			get {
				if (toolBarEmbeddedComboBoxStyleKey == null) toolBarEmbeddedComboBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarEmbeddedComboBoxStyleKey");
				return toolBarEmbeddedComboBoxStyleKey;
			}
		}

		private static ComponentResourceKey toolBarEmbeddedMenuStyleKey;
		/// <summary>
		/// Gets the resource key to the tool bar embedded menu style.
		/// </summary>
		/// <value>The resource key to the tool bar embedded menu style.</value>
		public static ResourceKey ToolBarEmbeddedMenuStyleKey {
			get {
				if (toolBarEmbeddedMenuStyleKey == null) toolBarEmbeddedMenuStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarEmbeddedMenuStyleKey");
				return toolBarEmbeddedMenuStyleKey;
			}
		}

		private static ComponentResourceKey toolBarEmbeddedPopupButtonStyleKey;
		/// <summary>
		/// Gets the resource key to the tool bar embedded popup button style.
		/// </summary>
		/// <value>The resource key to the tool bar embedded popup button style.</value>
		public static ResourceKey ToolBarEmbeddedPopupButtonStyleKey {
			get {
				if (toolBarEmbeddedPopupButtonStyleKey == null) toolBarEmbeddedPopupButtonStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarEmbeddedPopupButtonStyleKey");
				return toolBarEmbeddedPopupButtonStyleKey;
			}
		}

		private static ComponentResourceKey toolBarEmbeddedSeparatorStyleKey;
		/// <summary>
		/// Gets the resource key to the tool bar embedded separator style.
		/// </summary>
		/// <value>The resource key to the tool bar embedded separator style.</value>
		public static ResourceKey ToolBarEmbeddedSeparatorStyleKey {
			get {
				if (toolBarEmbeddedSeparatorStyleKey == null) toolBarEmbeddedSeparatorStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarEmbeddedSeparatorStyleKey");
				return toolBarEmbeddedSeparatorStyleKey;
			}
		}

		private static ComponentResourceKey toolBarEmbeddedTextBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the tool bar embedded text box style.
		/// </summary>
		/// <value>The resource key to the tool bar embedded text box style.</value>
		public static ResourceKey ToolBarEmbeddedTextBoxStyleKey {
			get {
				if (toolBarEmbeddedTextBoxStyleKey == null) toolBarEmbeddedTextBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarEmbeddedTextBoxStyleKey");
				return toolBarEmbeddedTextBoxStyleKey;
			}
		}

		private static ComponentResourceKey toolBarStyleKey;
		/// <summary>
		/// Gets the resource key to the tool bar style.
		/// </summary>
		/// <value>The resource key to the tool bar style.</value>
		public static ResourceKey ToolBarStyleKey {
			get {
				if (toolBarStyleKey == null) toolBarStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarStyleKey");
				return toolBarStyleKey;
			}
		}

		private static ComponentResourceKey toolBarTrayStyleKey;
		/// <summary>
		/// Gets the resource key to the tool bar tray style.
		/// </summary>
		/// <value>The resource key to the tool bar tray style.</value>
		public static ResourceKey ToolBarTrayStyleKey {
			get {
				if (toolBarTrayStyleKey == null) toolBarTrayStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarTrayStyleKey");
				return toolBarTrayStyleKey;
			}
		}

		private static ComponentResourceKey toolTipStyleKey;
		/// <summary>
		/// Gets the resource key to the tool tip style.
		/// </summary>
		/// <value>The resource key to the tool tip style.</value>
		public static ResourceKey ToolTipStyleKey {
			get {
				if (toolTipStyleKey == null) toolTipStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolTipStyleKey");
				return toolTipStyleKey;
			}
		}

		private static ComponentResourceKey treeViewItemStyleKey;
		/// <summary>
		/// Gets the resource key to the tree view item style.
		/// </summary>
		/// <value>The resource key to the tree view item style.</value>
		public static ResourceKey TreeViewItemStyleKey {
			get {
				if (treeViewItemStyleKey == null) treeViewItemStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "TreeViewItemStyleKey");
				return treeViewItemStyleKey;
			}
		}

		private static ComponentResourceKey treeViewStyleKey;
		/// <summary>
		/// Gets the resource key to the tree view style.
		/// </summary>
		/// <value>The resource key to the tree view style.</value>
		public static ResourceKey TreeViewStyleKey {
			get {
				if (treeViewStyleKey == null) treeViewStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "TreeViewStyleKey");
				return treeViewStyleKey;
			}
		}

		private static ComponentResourceKey windowStyleKey;
		/// <summary>
		/// Gets the resource key to the window style.
		/// </summary>
		/// <value>The resource key to the window style.</value>
		public static ResourceKey WindowStyleKey {
			get {
				if (windowStyleKey == null) windowStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowStyleKey");
				return windowStyleKey;
			}
		}

		private static ComponentResourceKey windowChromeStyleKey;
		/// <summary>
		/// Gets the resource key to the window chrome style.
		/// </summary>
		/// <value>The resource key to the window chrome style.</value>
		public static ResourceKey WindowChromeStyleKey {
			get {
				if (windowChromeStyleKey == null) windowChromeStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowChromeStyleKey");
				return windowChromeStyleKey;
			}
		}

		private static ComponentResourceKey workspaceEmbeddedScrollViewerStyleKey;
		/// <summary>
		/// Gets the resource key to the workspace embedded scroll viewer style.
		/// </summary>
		/// <value>The resource key to the workspace embedded scroll viewer style.</value>
		public static ResourceKey WorkspaceEmbeddedScrollViewerStyleKey {
			get {
				if (workspaceEmbeddedScrollViewerStyleKey == null) workspaceEmbeddedScrollViewerStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WorkspaceEmbeddedScrollViewerStyleKey");
				return workspaceEmbeddedScrollViewerStyleKey;
			}
		}

		private static ComponentResourceKey closeWindowTitleBarButtonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the close window title bar button.
		/// </summary>
		/// <value>The resource key to the close window title bar button.</value>
		public static ResourceKey CloseWindowTitleBarButtonBaseStyleKey {
			get {
				if (closeWindowTitleBarButtonBaseStyleKey == null) closeWindowTitleBarButtonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "CloseWindowTitleBarButtonBaseStyleKey");
				return closeWindowTitleBarButtonBaseStyleKey;
			}
		}

		private static ComponentResourceKey closeToolWindowTitleBarButtonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the close tool window title bar button.
		/// </summary>
		/// <value>The resource key to the close tool window title bar button.</value>
		public static ResourceKey CloseToolWindowTitleBarButtonBaseStyleKey {
			get {
				if (closeToolWindowTitleBarButtonBaseStyleKey == null) closeToolWindowTitleBarButtonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "CloseToolWindowTitleBarButtonBaseStyleKey");
				return closeToolWindowTitleBarButtonBaseStyleKey;
			}
		}

		private static ComponentResourceKey toolWindowTitleBarButtonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the tool window title bar button.
		/// </summary>
		/// <value>The resource key to the tool window title bar button.</value>
		public static ResourceKey ToolWindowTitleBarButtonBaseStyleKey {
			get {
				if (toolWindowTitleBarButtonBaseStyleKey == null) toolWindowTitleBarButtonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolWindowTitleBarButtonBaseStyleKey");
				return toolWindowTitleBarButtonBaseStyleKey;
			}
		}

		private static ComponentResourceKey windowTitleBarButtonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the window title bar button base style.
		/// </summary>
		/// <value>The resource key to the window title bar button base style.</value>
		public static ResourceKey WindowTitleBarButtonBaseStyleKey {
			get {
				if (windowTitleBarButtonBaseStyleKey == null) windowTitleBarButtonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowTitleBarButtonBaseStyleKey");
				return windowTitleBarButtonBaseStyleKey;
			}
		}

		private static ComponentResourceKey embeddedButtonBaseStyleKey;
		/// <summary>
		/// Gets the resource key to the embedded button base style.
		/// </summary>
		/// <value>The resource key to the embedded button base style.</value>
		public static ResourceKey EmbeddedButtonBaseStyleKey {
			get {
				if (embeddedButtonBaseStyleKey == null) embeddedButtonBaseStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "EmbeddedButtonBaseStyleKey");
				return embeddedButtonBaseStyleKey;
			}
		}

		private static ComponentResourceKey embeddedButtonBaseOverrideStyleKey;
		/// <summary>
		/// Gets the resource key to the embedded button base override style.
		/// </summary>
		/// <value>The resource key to the embedded button base override style.</value>
		public static ResourceKey EmbeddedButtonBaseOverrideStyleKey {
			get {
				if (embeddedButtonBaseOverrideStyleKey == null) embeddedButtonBaseOverrideStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "EmbeddedButtonBaseOverrideStyleKey");
				return embeddedButtonBaseOverrideStyleKey;
			}
		}

		private static ComponentResourceKey embeddedComboBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the embedded combo box style.
		/// </summary>
		/// <value>The resource key to the embedded combo box style.</value>
		public static ResourceKey EmbeddedComboBoxStyleKey {
			get {
				if (embeddedComboBoxStyleKey == null) embeddedComboBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "EmbeddedComboBoxStyleKey");
				return embeddedComboBoxStyleKey;
			}
		}

		private static ComponentResourceKey embeddedPopupButtonStyleKey;
		/// <summary>
		/// Gets the resource key to the embedded popup button style.
		/// </summary>
		/// <value>The resource key to the embedded popup button style.</value>
		public static ResourceKey EmbeddedPopupButtonStyleKey {
			get {
				if (embeddedPopupButtonStyleKey == null) embeddedPopupButtonStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "EmbeddedPopupButtonStyleKey");
				return embeddedPopupButtonStyleKey;
			}
		}

		private static ComponentResourceKey embeddedPopupButtonOverrideStyleKey;
		/// <summary>
		/// Gets the resource key to the embedded popup button override style.
		/// </summary>
		/// <value>The resource key to the embedded popup button override style.</value>
		public static ResourceKey EmbeddedPopupButtonOverrideStyleKey {
			get {
				if (embeddedPopupButtonOverrideStyleKey == null) embeddedPopupButtonOverrideStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "EmbeddedPopupButtonOverrideStyleKey");
				return embeddedPopupButtonOverrideStyleKey;
			}
		}

		private static ComponentResourceKey embeddedTextBoxStyleKey;
		/// <summary>
		/// Gets the resource key to the embedded text box style.
		/// </summary>
		/// <value>The resource key to the embedded text box style.</value>
		public static ResourceKey EmbeddedTextBoxStyleKey {
			get {
				if (embeddedTextBoxStyleKey == null) embeddedTextBoxStyleKey = new ComponentResourceKey(typeof(SharedResourceKeys), "EmbeddedTextBoxStyleKey");
				return embeddedTextBoxStyleKey;
			}
		}

		private static ComponentResourceKey avatarGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the avatar glyph template.
		/// </summary>
		/// <value>The resource key to the avatar glyph template.</value>
		public static ResourceKey AvatarGlyphTemplateKey {
			get {
				if (avatarGlyphTemplateKey == null) avatarGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "AvatarGlyphTemplateKey");
				return avatarGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey closeGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the close glyph template.
		/// </summary>
		/// <value>The resource key to the close glyph template.</value>
		public static ResourceKey CloseGlyphTemplateKey {
			get {
				if (closeGlyphTemplateKey == null) closeGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "CloseGlyphTemplateKey");
				return closeGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey downArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the down arrow glyph template.
		/// </summary>
		/// <value>The resource key to the down arrow glyph template.</value>
		public static ResourceKey DownArrowGlyphTemplateKey {
			get {
				if (downArrowGlyphTemplateKey == null) downArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "DownArrowGlyphTemplateKey");
				return downArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey dropDownArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the drop down arrow glyph template.
		/// </summary>
		/// <value>The resource key to the drop down arrow glyph template.</value>
		public static ResourceKey DropDownArrowGlyphTemplateKey {
			get {
				if (dropDownArrowGlyphTemplateKey == null) dropDownArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "DropDownArrowGlyphTemplateKey");
				return dropDownArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey externalWindowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the external window glyph template.
		/// </summary>
		/// <value>The resource key to the external window glyph template.</value>
		public static ResourceKey ExternalWindowGlyphTemplateKey {
			get {
				if (externalWindowGlyphTemplateKey == null) externalWindowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ExternalWindowGlyphTemplateKey");
				return externalWindowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey largeDownArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the large down arrow glyph template.
		/// </summary>
		/// <value>The resource key to the large down arrow glyph template.</value>
		public static ResourceKey LargeDownArrowGlyphTemplateKey {
			get {
				if (largeDownArrowGlyphTemplateKey == null) largeDownArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "LargeDownArrowGlyphTemplateKey");
				return largeDownArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey largeLeftArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the large left arrow glyph template.
		/// </summary>
		/// <value>The resource key to the large left arrow glyph template.</value>
		public static ResourceKey LargeLeftArrowGlyphTemplateKey {
			get {
				if (largeLeftArrowGlyphTemplateKey == null) largeLeftArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "LargeLeftArrowGlyphTemplateKey");
				return largeLeftArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey largeRightArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the large right arrow glyph template.
		/// </summary>
		/// <value>The resource key to the large right arrow glyph template.</value>
		public static ResourceKey LargeRightArrowGlyphTemplateKey {
			get {
				if (largeRightArrowGlyphTemplateKey == null) largeRightArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "LargeRightArrowGlyphTemplateKey");
				return largeRightArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey largeUpArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the large up arrow glyph template.
		/// </summary>
		/// <value>The resource key to the large up arrow glyph template.</value>
		public static ResourceKey LargeUpArrowGlyphTemplateKey {
			get {
				if (largeUpArrowGlyphTemplateKey == null) largeUpArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "LargeUpArrowGlyphTemplateKey");
				return largeUpArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey leftArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the left arrow glyph template.
		/// </summary>
		/// <value>The resource key to the left arrow glyph template.</value>
		public static ResourceKey LeftArrowGlyphTemplateKey {
			get {
				if (leftArrowGlyphTemplateKey == null) leftArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "LeftArrowGlyphTemplateKey");
				return leftArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey maximizeGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the maximize glyph template.
		/// </summary>
		/// <value>The resource key to the maximize glyph template.</value>
		public static ResourceKey MaximizeGlyphTemplateKey {
			get {
				if (maximizeGlyphTemplateKey == null) maximizeGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MaximizeGlyphTemplateKey");
				return maximizeGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey menuCheckGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu check glyph template.
		/// </summary>
		/// <value>The resource key to the menu check glyph template.</value>
		public static ResourceKey MenuCheckGlyphTemplateKey {
			get {
				if (menuCheckGlyphTemplateKey == null) menuCheckGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuCheckGlyphTemplateKey");
				return menuCheckGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey menuCircleGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu circle glyph template.
		/// </summary>
		/// <value>The resource key to the menu circle glyph template.</value>
		public static ResourceKey MenuCircleGlyphTemplateKey {
			get {
				if (menuCircleGlyphTemplateKey == null) menuCircleGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuCircleGlyphTemplateKey");
				return menuCircleGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey menuIndeterminateCheckGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu indeterminate check glyph template.
		/// </summary>
		/// <value>The resource key to the menu indeterminate check glyph template.</value>
		public static ResourceKey MenuIndeterminateCheckGlyphTemplateKey {
			get {
				if (menuIndeterminateCheckGlyphTemplateKey == null) menuIndeterminateCheckGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuIndeterminateCheckGlyphTemplateKey");
				return menuIndeterminateCheckGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey menuPopupGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the menu popup glyph template.
		/// </summary>
		/// <value>The resource key to the menu popup glyph template.</value>
		public static ResourceKey MenuPopupGlyphTemplateKey {
			get {
				if (menuPopupGlyphTemplateKey == null) menuPopupGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MenuPopupGlyphTemplateKey");
				return menuPopupGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey minimizeGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the minimize glyph template.
		/// </summary>
		/// <value>The resource key to the minimize glyph template.</value>
		public static ResourceKey MinimizeGlyphTemplateKey {
			get {
				if (minimizeGlyphTemplateKey == null) minimizeGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MinimizeGlyphTemplateKey");
				return minimizeGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey minusGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the minus glyph template.
		/// </summary>
		/// <value>The resource key to the minus glyph template.</value>
		public static ResourceKey MinusGlyphTemplateKey {
			get {
				if (minusGlyphTemplateKey == null) minusGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "MinusGlyphTemplateKey");
				return minusGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey overflowDropDownArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the overflow drop down arrow glyph template.
		/// </summary>
		/// <value>The resource key to the overflow drop down arrow glyph template.</value>
		public static ResourceKey OverflowDropDownArrowGlyphTemplateKey {
			get {
				if (overflowDropDownArrowGlyphTemplateKey == null) overflowDropDownArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "OverflowDropDownArrowGlyphTemplateKey");
				return overflowDropDownArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey overflowRightArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the overflow right arrow glyph template.
		/// </summary>
		/// <value>The resource key to the overflow right arrow glyph template.</value>
		public static ResourceKey OverflowRightArrowGlyphTemplateKey {
			get {
				if (overflowRightArrowGlyphTemplateKey == null) overflowRightArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "OverflowRightArrowGlyphTemplateKey");
				return overflowRightArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey pinGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the pin glyph template.
		/// </summary>
		/// <value>The resource key to the pin glyph template.</value>
		public static ResourceKey PinGlyphTemplateKey {
			get {
				if (pinGlyphTemplateKey == null) pinGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "PinGlyphTemplateKey");
				return pinGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey plusGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the plus glyph template.
		/// </summary>
		/// <value>The resource key to the plus glyph template.</value>
		public static ResourceKey PlusGlyphTemplateKey {
			get {
				if (plusGlyphTemplateKey == null) plusGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "PlusGlyphTemplateKey");
				return plusGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey promoteTabGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the promote tab glyph template.
		/// </summary>
		/// <value>The resource key to the promote tab glyph template.</value>
		public static ResourceKey PromoteTabGlyphTemplateKey {
			get {
				if (promoteTabGlyphTemplateKey == null) promoteTabGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "PromoteTabGlyphTemplateKey");
				return promoteTabGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey restoreGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the restore glyph template.
		/// </summary>
		/// <value>The resource key to the restore glyph template.</value>
		public static ResourceKey RestoreGlyphTemplateKey {
			get {
				if (restoreGlyphTemplateKey == null) restoreGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "RestoreGlyphTemplateKey");
				return restoreGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey rightArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the right arrow glyph template.
		/// </summary>
		/// <value>The resource key to the right arrow glyph template.</value>
		public static ResourceKey RightArrowGlyphTemplateKey {
			get {
				if (rightArrowGlyphTemplateKey == null) rightArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "RightArrowGlyphTemplateKey");
				return rightArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey smallDownArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the small down arrow glyph template.
		/// </summary>
		/// <value>The resource key to the small down arrow glyph template.</value>
		public static ResourceKey SmallDownArrowGlyphTemplateKey {
			get {
				if (smallDownArrowGlyphTemplateKey == null) smallDownArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SmallDownArrowGlyphTemplateKey");
				return smallDownArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey smallDropDownArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the small drop down arrow glyph template.
		/// </summary>
		/// <value>The resource key to the small drop down arrow glyph template.</value>
		public static ResourceKey SmallDropDownArrowGlyphTemplateKey {
			get {
				if (smallDropDownArrowGlyphTemplateKey == null) smallDropDownArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SmallDropDownArrowGlyphTemplateKey");
				return smallDropDownArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey smallLeftArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the small left arrow glyph template.
		/// </summary>
		/// <value>The resource key to the small left arrow glyph template.</value>
		public static ResourceKey SmallLeftArrowGlyphTemplateKey {
			get {
				if (smallLeftArrowGlyphTemplateKey == null) smallLeftArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SmallLeftArrowGlyphTemplateKey");
				return smallLeftArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey smallMinusGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the small minus glyph template.
		/// </summary>
		/// <value>The resource key to the small minus glyph template.</value>
		public static ResourceKey SmallMinusGlyphTemplateKey {
			get {
				if (smallMinusGlyphTemplateKey == null) smallMinusGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SmallMinusGlyphTemplateKey");
				return smallMinusGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey smallPlusGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the small plus glyph template.
		/// </summary>
		/// <value>The resource key to the small plus glyph template.</value>
		public static ResourceKey SmallPlusGlyphTemplateKey {
			get {
				if (smallPlusGlyphTemplateKey == null) smallPlusGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SmallPlusGlyphTemplateKey");
				return smallPlusGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey smallRightArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the small right arrow glyph template.
		/// </summary>
		/// <value>The resource key to the small right arrow glyph template.</value>
		public static ResourceKey SmallRightArrowGlyphTemplateKey {
			get {
				if (smallRightArrowGlyphTemplateKey == null) smallRightArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SmallRightArrowGlyphTemplateKey");
				return smallRightArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey smallUpArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the small up arrow glyph template.
		/// </summary>
		/// <value>The resource key to the small up arrow glyph template.</value>
		public static ResourceKey SmallUpArrowGlyphTemplateKey {
			get {
				if (smallUpArrowGlyphTemplateKey == null) smallUpArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "SmallUpArrowGlyphTemplateKey");
				return smallUpArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey toolBarOverflowDropDownArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the tool bar overflow drop down arrow glyph template.
		/// </summary>
		/// <value>The resource key to the tool bar overflow drop down arrow glyph template.</value>
		public static ResourceKey ToolBarOverflowDropDownArrowGlyphTemplateKey {
			get {
				if (toolBarOverflowDropDownArrowGlyphTemplateKey == null) toolBarOverflowDropDownArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolBarOverflowDropDownArrowGlyphTemplateKey");
				return toolBarOverflowDropDownArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey toolWindowTitleBarButtonCloseGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the tool window title bar button close glyph template.
		/// </summary>
		/// <value>The resource key to the tool window title bar button close glyph template.</value>
		public static ResourceKey ToolWindowTitleBarButtonCloseGlyphTemplateKey {
			get {
				if (toolWindowTitleBarButtonCloseGlyphTemplateKey == null) toolWindowTitleBarButtonCloseGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolWindowTitleBarButtonCloseGlyphTemplateKey");
				return toolWindowTitleBarButtonCloseGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey toolWindowTitleBarButtonMaximizeGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the tool window title bar button maximize glyph template.
		/// </summary>
		/// <value>The resource key to the tool window title bar button maximize glyph template.</value>
		public static ResourceKey ToolWindowTitleBarButtonMaximizeGlyphTemplateKey {
			get {
				if (toolWindowTitleBarButtonMaximizeGlyphTemplateKey == null) toolWindowTitleBarButtonMaximizeGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolWindowTitleBarButtonMaximizeGlyphTemplateKey");
				return toolWindowTitleBarButtonMaximizeGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey toolWindowTitleBarButtonMinimizeGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the tool window title bar button minimize glyph template.
		/// </summary>
		/// <value>The resource key to the tool window title bar button minimize glyph template.</value>
		public static ResourceKey ToolWindowTitleBarButtonMinimizeGlyphTemplateKey {
			get {
				if (toolWindowTitleBarButtonMinimizeGlyphTemplateKey == null) toolWindowTitleBarButtonMinimizeGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolWindowTitleBarButtonMinimizeGlyphTemplateKey");
				return toolWindowTitleBarButtonMinimizeGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey toolWindowTitleBarButtonRestoreGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the tool window title bar button restore glyph template.
		/// </summary>
		/// <value>The resource key to the tool window title bar button restore glyph template.</value>
		public static ResourceKey ToolWindowTitleBarButtonRestoreGlyphTemplateKey {
			get {
				if (toolWindowTitleBarButtonRestoreGlyphTemplateKey == null) toolWindowTitleBarButtonRestoreGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "ToolWindowTitleBarButtonRestoreGlyphTemplateKey");
				return toolWindowTitleBarButtonRestoreGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey treeItemCollapsedGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the tree item collapsed glyph template.
		/// </summary>
		/// <value>The resource key to the tree item collapsed glyph template.</value>
		public static ResourceKey TreeItemCollapsedGlyphTemplateKey {
			get {
				if (treeItemCollapsedGlyphTemplateKey == null) treeItemCollapsedGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "TreeItemCollapsedGlyphTemplateKey");
				return treeItemCollapsedGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey treeItemExpandedGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the tree item expanded glyph template.
		/// </summary>
		/// <value>The resource key to the tree item expanded glyph template.</value>
		public static ResourceKey TreeItemExpandedGlyphTemplateKey {
			get {
				if (treeItemExpandedGlyphTemplateKey == null) treeItemExpandedGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "TreeItemExpandedGlyphTemplateKey");
				return treeItemExpandedGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey unpinGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the unpin glyph template.
		/// </summary>
		/// <value>The resource key to the unpin glyph template.</value>
		public static ResourceKey UnpinGlyphTemplateKey {
			get {
				if (unpinGlyphTemplateKey == null) unpinGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "UnpinGlyphTemplateKey");
				return unpinGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey upArrowGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the up arrow glyph template.
		/// </summary>
		/// <value>The resource key to the up arrow glyph template.</value>
		public static ResourceKey UpArrowGlyphTemplateKey {
			get {
				if (upArrowGlyphTemplateKey == null) upArrowGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "UpArrowGlyphTemplateKey");
				return upArrowGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey windowTitleBarButtonBackGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the window title bar button back glyph template.
		/// </summary>
		/// <value>The resource key to the window title bar button back glyph template.</value>
		public static ResourceKey WindowTitleBarButtonBackGlyphTemplateKey {
			get {
				if (windowTitleBarButtonBackGlyphTemplateKey == null) windowTitleBarButtonBackGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowTitleBarButtonBackGlyphTemplateKey ");
				return windowTitleBarButtonBackGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey windowTitleBarButtonCloseGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the window title bar button close glyph template.
		/// </summary>
		/// <value>The resource key to the window title bar button close glyph template.</value>
		public static ResourceKey WindowTitleBarButtonCloseGlyphTemplateKey {
			get {
				if (windowTitleBarButtonCloseGlyphTemplateKey == null) windowTitleBarButtonCloseGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowTitleBarButtonCloseGlyphTemplateKey");
				return windowTitleBarButtonCloseGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey windowTitleBarButtonHelpGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the window title bar button help glyph template.
		/// </summary>
		/// <value>The resource key to the window title bar button help glyph template.</value>
		public static ResourceKey WindowTitleBarButtonHelpGlyphTemplateKey {
			get {
				if (windowTitleBarButtonHelpGlyphTemplateKey == null) windowTitleBarButtonHelpGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowTitleBarButtonHelpGlyphTemplateKey");
				return windowTitleBarButtonHelpGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey windowTitleBarButtonMaximizeGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the window title bar button maximize glyph template.
		/// </summary>
		/// <value>The resource key to the window title bar button maximize glyph template.</value>
		public static ResourceKey WindowTitleBarButtonMaximizeGlyphTemplateKey {
			get {
				if (windowTitleBarButtonMaximizeGlyphTemplateKey == null) windowTitleBarButtonMaximizeGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowTitleBarButtonMaximizeGlyphTemplateKey");
				return windowTitleBarButtonMaximizeGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey windowTitleBarButtonMenuBarsGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the window title bar button menu bars glyph template.
		/// </summary>
		/// <value>The resource key to the window title bar button menu bars glyph template.</value>
		public static ResourceKey WindowTitleBarButtonMenuBarsGlyphTemplateKey {
			get {
				if (windowTitleBarButtonMenuBarsGlyphTemplateKey == null) windowTitleBarButtonMenuBarsGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowTitleBarButtonMenuBarsGlyphTemplateKey");
				return windowTitleBarButtonMenuBarsGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey windowTitleBarButtonMinimizeGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the window title bar button minimize glyph template.
		/// </summary>
		/// <value>The resource key to the window title bar button minimize glyph template.</value>
		public static ResourceKey WindowTitleBarButtonMinimizeGlyphTemplateKey {
			get {
				if (windowTitleBarButtonMinimizeGlyphTemplateKey == null) windowTitleBarButtonMinimizeGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowTitleBarButtonMinimizeGlyphTemplateKey");
				return windowTitleBarButtonMinimizeGlyphTemplateKey;
			}
		}

		private static ComponentResourceKey windowTitleBarButtonRestoreGlyphTemplateKey;
		/// <summary>
		/// Gets the resource key to the window title bar button restore glyph template.
		/// </summary>
		/// <value>The resource key to the window title bar button restore glyph template.</value>
		public static ResourceKey WindowTitleBarButtonRestoreGlyphTemplateKey {
			get {
				if (windowTitleBarButtonRestoreGlyphTemplateKey == null) windowTitleBarButtonRestoreGlyphTemplateKey = new ComponentResourceKey(typeof(SharedResourceKeys), "WindowTitleBarButtonRestoreGlyphTemplateKey");
				return windowTitleBarButtonRestoreGlyphTemplateKey;
			}
		}

	}

}
