/*
 * Menu items and panel headers that stand for layout sub-elements as tabs. Each menu item wraps a
 * panel header and shows the sub-element caption unless another caption is given. Menu items match
 * when their parts agree after any bracketed suffix is dropped, while panel headers need the exact
 * same part and the same view model instance.
 */
using System;
using System.Windows.Controls;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  public class ElementTabMenuItem : MenuItem, IEquatable<ElementTabMenuItem>
  {
    #region Constructors

    /// <summary>
    /// A null caption falls back to the sub-element caption for both the tab text and the header.
    /// </summary>
    internal ElementTabMenuItem(ElementTabPanelItem tab, string caption = null)
    {
      TabText = caption != null ? caption : tab.SubElement.Caption;
      Header = caption != null ? caption : tab.SubElement.Caption;
      Tab = tab;
      Focusable = false;
      HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
      VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
    }

    #endregion Constructors

    #region Properties
    public string TabText { get; private set; }

    internal ElementTabPanelItem Tab { get; private set; }
    #endregion Properties

    #region Methods

    public bool Equals(ElementTabMenuItem other)
    {
      if (other is null)
        return false;

      // A missing part on either side makes the items unequal, even when an item is compared with
      // itself.
      if (Tab.SubElement?.Part == null || other.Tab.SubElement?.Part is null)
        return false;

      return SimplifyPart(Tab.SubElement.Part) == SimplifyPart(other.Tab.SubElement.Part);
    }

    /// <summary>
    /// Simplify the ID path for an element
    /// </summary>
    private string SimplifyPart(string part)
    {
      // A part without both brackets is compared unchanged.
      if (!part.Contains("[") || !part.Contains("]"))
        return part;

      // Keeps the text before the first "[", so "Map[2]" and "Map[5]" both become "Map" and
      // compare equal.
      return part.Substring(0, part.IndexOf("["));
    }

    #endregion Methods
  }

  internal class ElementTabPanelItem : Framework.Controls.PanelHeader, IEquatable<ElementTabPanelItem>
  {
    #region Constructors

    internal ElementTabPanelItem(SubElement subElement, PlugIns.DockPanePlugInVMBase plugInVM)
    {
      SubElement = subElement;
      PlugInVM = plugInVM;

      // Text stays null when no view model is given.
      Text = plugInVM?.Caption;
    }

    public bool Equals(ElementTabPanelItem other)
    {
      if (other is null)
        return false;

      // Two headers for the same part are unequal if they hold separate view model objects.
      return SubElement.Part == other.SubElement.Part && ReferenceEquals(PlugInVM, other.PlugInVM);
    }

    #endregion Constructors

    #region Properties
    internal SubElement SubElement { get; private set; }

    internal PlugIns.DockPanePlugInVMBase PlugInVM { get; private set; }
    #endregion properties
  }
}
