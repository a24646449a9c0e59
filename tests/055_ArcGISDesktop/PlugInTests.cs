/*
 * Exercises plug-in base classes through small subclasses that record each callback into public
 * lists or fields: a dynamic menu, a gallery, a combo box and a property-change base. Each test
 * drives the base class's public setters or methods, sometimes repeating a value, and compares
 * what was recorded. This shows which repeated inputs the base classes pass on and which they
 * drop.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class PlugInTests
  {
    private class RecentMenu : DynamicMenu
    {
      public readonly List<string> Opened = new List<string>();
      /// <summary>
      /// -1 marks that OnClick has not run yet.
      /// </summary>
      public int ClickedIndex = -1;

      protected internal override void OnPopup()
      {
        // Index 0 is the only item given an action and an argument, so only clicking it can add
        // "a.aprx" to Opened.
        Add("Open A", null, false, true, false, new System.Action<string>(p => Opened.Add(p)), "a.aprx");
        AddSeparator();
        Add("Clear list");
      }

      protected internal override void OnClick(int index) => ClickedIndex = index;
    }

    private class LayoutGallery : Gallery
    {
      public readonly List<string> Clicked = new List<string>();

      protected internal override void OnClick(GalleryItem item) => Clicked.Add(item.Text);
    }

    private class FontSizeBox : ComboBox
    {
      public readonly List<string> Texts = new List<string>();

      protected internal override void OnTextChange(string text) => Texts.Add(text);
    }

    [Fact]
    public void ComboBox_TellsEachTextChangeTypedOrFromAChosenItem()
    {
      var box = new FontSizeBox();
      box.Add("10");
      box.Add("12");

      box.Text = "1";
      box.Text = "1";
      box.SelectedIndex = 1;

      // The repeated "1" is reported once, and choosing index 1 reports that item's text, "12", as
      // a text change.
      Assert.Equal(new[] { "1", "12" }, box.Texts);
    }

    private class Item : PropertyChangedBase
    {
      private string _name;

      public string Name { get => _name; set => SetProperty(ref _name, value, () => Name); }
    }

    [Fact]
    public void DynamicMenu_RebuildsItsItemsOnPopupAndRunsTheChosenOne()
    {
      var menu = new RecentMenu();

      menu.Popup();
      menu.Popup();
      menu.Click(0);
      menu.Click(1);
      menu.Click(2);

      // After two popups three items are expected, the items of a single popup, so a popup
      // replaces the earlier items instead of adding to them (which would give six).
      Assert.Equal(3, menu.Items.Count);
      Assert.Equal(new[] { "a.aprx" }, menu.Opened);
      // ClickedIndex ends at 2, the last index passed to OnClick.
      Assert.Equal(2, menu.ClickedIndex);
    }

    [Fact]
    public void Gallery_CallsOnClickForAChosenItemAndAgainOnlyWhenAlwaysFireOnClick()
    {
      var gallery = new LayoutGallery();
      var portrait = new GalleryItem("Portrait");
      gallery.Add(portrait);
      gallery.Add(new GalleryItem("Landscape"));

      gallery.SelectedItem = portrait;
      gallery.SelectedItem = portrait;
      gallery.AlwaysFireOnClick = true;
      gallery.SelectedIndex = 0;
      gallery.SelectedIndex = 1;

      // Reselecting Portrait adds nothing until AlwaysFireOnClick is set. After that, choosing
      // index 0 fires again, and index 1 adds Landscape.
      Assert.Equal(new[] { "Portrait", "Portrait", "Landscape" }, gallery.Clicked);
    }

    [Fact]
    public void SetProperty_RaisesPropertyChangedOnlyWhenTheValueChanges()
    {
      var item = new Item();
      var raised = new List<string>();
      ((INotifyPropertyChanged)item).PropertyChanged += (s, e) => raised.Add(e.PropertyName);

      item.Name = "Roads";
      item.Name = "Roads";
      item.Name = "Rivers";

      // Setting the same "Roads" a second time raises nothing, so three sets give two events.
      Assert.Equal(new[] { "Name", "Name" }, raised);
    }
  }
}
