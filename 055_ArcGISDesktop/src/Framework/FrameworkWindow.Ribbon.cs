using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Framework.Representations;
using ArcGIS.Desktop.Internal.Framework.Controls;
using QuaneniaSoftware.Windows.Controls.Bars;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The main window's ribbon, made from the configurations: a tab for each configured tab (its ID
  /// in Tag, where ActivateTab and ActiveTab find it), a group for each of its groups, and in it a
  /// control for each command, made from the command's record by its kind. A command's plug-in is
  /// made on first use (its control clicked or opened, or shown once the application is ready);
  /// until then the control shows the record's caption and its condition. A contextual tab shows
  /// while its condition is true.
  /// </summary>
  public partial class FrameworkWindow
  {
    private readonly Dictionary<RibbonTabItem, TabRepresentation> _ribbonTabs = new Dictionary<RibbonTabItem, TabRepresentation>();
    private readonly List<FrameworkElement> _commandControls = new List<FrameworkElement>();

    /// <summary>Makes the ribbon's tabs, groups and controls from the configurations the application has read.</summary>
    internal void BuildRibbon()
    {
      foreach (TabRepresentation tab in TabManager.Load())
      {
        var tabItem = new RibbonTabItem { Tag = tab.ID, Label = tab.Caption ?? tab.ID };
        foreach (GroupRepresentation group in tab.Groups)
        {
          var ribbonGroup = new ProRibbonGroup(group) { Label = group.Caption ?? group.ID };
          foreach (CommandRepresentation command in group.Items)
          {
            FrameworkElement element = CreateElement(command, false);
            if (element == null)
              continue;
            element.Loaded += (s, e) =>
            {
              if (FrameworkApplication.Initialized)
                BindControl((FrameworkElement)s, true, false);
            };
            ribbonGroup.Items.Add(element);
          }
          tabItem.Items.Add(ribbonGroup);
        }
        _ribbonTabs.Add(tabItem, tab);
        NewRibbon.Items.Add(tabItem);
      }
      Model.State.Changed += (s, e) => Dispatcher.BeginInvoke(new Action(UpdateRibbon));
      FrameworkApplication.Panes.ActivePaneChanged += (s, e) => Dispatcher.BeginInvoke(new Action(UpdateRibbon));
      UpdateRibbon();
    }

    /// <summary>
    /// Shows each contextual tab while its condition is true (the first tab shown is selected when
    /// the selected one goes), refreshes the commands made so far, and enables the controls whose
    /// plug-in is not made yet by their command's condition.
    /// </summary>
    private void UpdateRibbon()
    {
      foreach (var pair in _ribbonTabs)
        pair.Key.Visibility = TabManager.IsShown(pair.Value) ? Visibility.Visible : Visibility.Collapsed;
      if (NewRibbon.SelectedTabItem == null || NewRibbon.SelectedTabItem.Visibility != Visibility.Visible)
        NewRibbon.SelectedTabItem = _ribbonTabs.Keys.FirstOrDefault(t => t.Visibility == Visibility.Visible);
      Model.UpdateCommands();
      foreach (FrameworkElement element in _commandControls)
      {
        if (!(element.ReadLocalValue(DataContextProperty) is PlugIn))
          element.IsEnabled = IsCommandConditionTrue(element.Tag as string);
      }
    }

    private static Record FindCommand(string id) =>
      string.IsNullOrEmpty(id) ? null : Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, id);

    private static bool IsCommandConditionTrue(string id)
    {
      string condition = (FindCommand(id) as CommandRecord)?.Condition;
      return string.IsNullOrEmpty(condition) || Model.IsConditionTrue(condition);
    }

    /// <summary>
    /// The control of the command, made from its configuration record by its kind: a button, a
    /// toggle button for a tool or check box, a combo box, a text box for an edit box, the
    /// framework's gallery and split button, a popup button for a menu or dynamic menu, a content
    /// control for a custom control. Null when no command of the ID is configured.
    /// </summary>
    internal FrameworkElement CreateElement(CommandRepresentation representation, bool forQuickAccess)
    {
      string id = representation.ID;
      Record record = FindCommand(id);
      if (record == null)
        return null;
      string caption = record.Caption ?? id;
      FrameworkElement element;
      switch (record.GetContent().Name.LocalName)
      {
        case "tool":
        case "checkBox":
          var toggleButton = new BarToggleButton { Label = caption };
          toggleButton.Click += (s, e) => Run(toggleButton);
          element = toggleButton;
          break;
        case "comboBox":
          var comboBox = new BarComboBox { Label = caption };
          comboBox.PopupOpened += (s, e) =>
          {
            BindControl(comboBox, false, forQuickAccess);
            (comboBox.DataContext as Contracts.ComboBox)?.OnDropDownOpened();
          };
          comboBox.KeyDown += (s, e) =>
          {
            if (e.Key == Key.Enter)
              (comboBox.DataContext as Contracts.ComboBox)?.OnEnter();
          };
          comboBox.LostKeyboardFocus += (s, e) => (comboBox.DataContext as Contracts.ComboBox)?.OnLostKeyboardFocus(e);
          element = comboBox;
          break;
        case "editBox":
          var editBox = new System.Windows.Controls.TextBox { MinWidth = 80 };
          editBox.GotKeyboardFocus += (s, e) => BindControl(editBox, false, forQuickAccess);
          editBox.KeyDown += (s, e) =>
          {
            if (e.Key == Key.Enter)
              (editBox.DataContext as EditBox)?.OnEnter();
          };
          editBox.LostKeyboardFocus += (s, e) => (editBox.DataContext as EditBox)?.OnLostKeyboardFocus(e);
          element = editBox;
          break;
        case "gallery":
          var gallery = new EsriInRibbonGallery { DamlID = id, Label = caption };
          gallery.PopupOpened += (s, e) => BindControl(gallery, false, forQuickAccess);
          element = gallery;
          break;
        case "menu":
          var menu = new BarPopupButton { Label = caption };
          menu.PopupOpening += (s, e) => FillMenu(menu.Items, id);
          element = menu;
          break;
        case "dynamicMenu":
          var dynamicMenu = new BarPopupButton { Label = caption };
          dynamicMenu.PopupOpening += (s, e) =>
          {
            BindControl(dynamicMenu, false, forQuickAccess);
            FillDynamicMenu(dynamicMenu.Items, dynamicMenu.DataContext as DynamicMenu);
          };
          element = dynamicMenu;
          break;
        case "splitButton":
          var container = representation as CommandRepresentationContainer ?? Model.CustomizationRegistry.GetCommandRepresentation(id) as CommandRepresentationContainer;
          if (container == null)
            return null;
          // The split button runs its first command; its arrow opens all of them.
          var splitButton = new ArcGIS.Desktop.Internal.Framework.Controls.SplitButton(container) { Label = FindCommand(container.Items[0].ID)?.Caption ?? caption };
          var items = new StackPanel();
          foreach (CommandRepresentation item in container.Items)
          {
            FrameworkElement child = CreateElement(item, forQuickAccess);
            if (child != null)
              items.Children.Add(child);
          }
          splitButton.PopupContent = items;
          splitButton.Click += (s, e) =>
          {
            if (items.Children.OfType<FrameworkElement>().FirstOrDefault() is FrameworkElement first)
              Run(first);
          };
          element = splitButton;
          break;
        case "customControl":
          element = new ContentControl();
          break;
        default:
          var button = new BarButton { Label = caption };
          button.Click += (s, e) => Run(button);
          element = button;
          break;
      }
      element.Tag = id;
      element.IsEnabled = IsCommandConditionTrue(id);
      _commandControls.Add(element);
      return element;
    }

    /// <summary>Runs the control's command (a tool becomes the current tool), its plug-in made first; the control then follows its plug-in.</summary>
    private void Run(FrameworkElement element)
    {
      string id = element.Tag as string;
      if (FindCommand(id)?.GetContent().Name.LocalName == "tool")
        _ = Model.SetCurrentToolAsync(id);
      else
        Model.ExecuteCommand(id);
      BindControl(element, false, false);
    }

    /// <summary>Fills the menu's items from the configured menu: one item a command, a submenu an inner menu, a separator where one stands.</summary>
    private void FillMenu(ItemCollection items, string menuID)
    {
      items.Clear();
      foreach (string itemID in FrameworkApplication.GetMenuItemIDs(menuID) ?? new List<string>())
      {
        if (itemID == "separator")
        {
          items.Add(new BarMenuSeparator());
          continue;
        }
        var menuItem = new BarMenuItem { Label = FindCommand(itemID)?.Caption ?? itemID, Tag = itemID, IsEnabled = IsCommandConditionTrue(itemID) };
        if (FrameworkApplication.GetMenuItemIDs(itemID) != null)
          FillMenu(menuItem.Items, itemID);
        else
          menuItem.Click += (s, e) => Run(menuItem);
        items.Add(menuItem);
      }
    }

    /// <summary>Fills the menu's items from the dynamic menu, which makes them afresh: a click runs the item (a configured command for a reference).</summary>
    private void FillDynamicMenu(ItemCollection items, DynamicMenu dynamicMenu)
    {
      items.Clear();
      if (dynamicMenu == null)
        return;
      dynamicMenu.Popup();
      for (int index = 0; index < dynamicMenu.Items.Count; index++)
      {
        DynamicMenuItem item = dynamicMenu.Items[index];
        if (item.IsSeparator)
        {
          items.Add(new BarMenuSeparator());
          continue;
        }
        var menuItem = new BarMenuItem { Label = item.Caption ?? FindCommand(item.ReferenceID)?.Caption, IsChecked = item.IsChecked, IsEnabled = item.IsEnabled, Tag = item.ReferenceID };
        int clicked = index;
        menuItem.Click += (s, e) =>
        {
          if (!string.IsNullOrEmpty(item.ReferenceID))
            Run(menuItem);
          else
            dynamicMenu.Click(clicked);
        };
        items.Add(menuItem);
      }
    }

    /// <summary>
    /// Binds the command's control to its plug-in, which is made now if it is not yet (with its
    /// module): caption, images, tooltip, enabled and checked state, and the items and text of
    /// combo boxes, galleries and edit boxes; a custom control shows the view its record names
    /// (content className). Nothing when the control is bound already or the command has no plug-in.
    /// </summary>
    internal void BindControl(FrameworkElement element, bool showLargeImage, bool forQuickAccess)
    {
      if (element == null || !(element.Tag is string id) || element.ReadLocalValue(DataContextProperty) is PlugIn
        || !(Model.GetPlugInWrapper(id) is PlugIn plugIn))
        return;
      element.DataContext = plugIn;
      element.SetBinding(IsEnabledProperty, new Binding(nameof(PlugIn.Enabled)));
      element.SetBinding(ToolTipProperty, new Binding(nameof(PlugIn.Tooltip)));
      if (element is BarButton button)
      {
        button.SetBinding(BarButton.LabelProperty, new Binding(nameof(PlugIn.Caption)));
        button.SetBinding(BarButton.SmallImageSourceProperty, new Binding(nameof(PlugIn.SmallImage)));
        button.SetBinding(BarButton.LargeImageSourceProperty, new Binding(nameof(PlugIn.LargeImage)));
        if (button is BarToggleButton)
          button.SetBinding(BarToggleButton.IsCheckedProperty, new Binding(nameof(PlugIn.IsChecked)) { Mode = BindingMode.OneWay, TargetNullValue = false });
      }
      else if (element is BarComboBox comboBox)
      {
        comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(Contracts.ComboBox.ItemCollection)));
        comboBox.SetBinding(BarComboBox.IsEditableProperty, new Binding(nameof(Contracts.ComboBox.IsEditable)));
        comboBox.SetBinding(BarComboBox.TextProperty, new Binding(nameof(Contracts.ComboBox.Text)) { Mode = BindingMode.TwoWay });
        comboBox.SetBinding(QuaneniaSoftware.Windows.Controls.Bars.Primitives.BarGalleryBase.SelectedItemProperty, new Binding(nameof(Contracts.ComboBox.SelectedItem)) { Mode = BindingMode.TwoWay });
      }
      else if (element is EsriInRibbonGallery gallery)
      {
        gallery.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ItemCollection"));
        gallery.SetBinding(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.GalleryBase.SelectedItemProperty, new Binding("SelectedItem") { Mode = BindingMode.TwoWay });
      }
      else if (element is System.Windows.Controls.TextBox editBox)
        editBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding(nameof(EditBox.Text)) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
      else if (element is BarPopupButton popupButton)
        popupButton.SetBinding(QuaneniaSoftware.Windows.Controls.Bars.Primitives.BarPopupButtonBase.LabelProperty, new Binding(nameof(PlugIn.Caption)));
      else if (element is ContentControl customControl && plugIn is CustomControl custom)
      {
        Record record = FindCommand(id);
        System.Xml.Linq.XElement content = record.GetContent().Elements().FirstOrDefault(e => e.Name.LocalName == "content");
        if (content?.Attribute("className") != null)
          customControl.Content = CustomizationRegistry.CreateInstance(new Record(content, record._containerType));
        else
          customControl.Content = custom.OnCreateContent();
        // The control's view model reaches its view and keytip through these.
        custom.Content = customControl.Content;
        custom.Keytip = record.GetContent().Attribute("keytip")?.Value;
      }
    }
  }
}
