/*
 * Catalog style plug-in for CIMTableFrameField styles. It offers six content items to the style
 * editor and maps the current ComponentName to one of five symbol slots on the field for reading
 * and writing. A name that matches no slot, such as the field entry itself, reads as null and
 * writes nothing. A write still commits the active style plug-in through CatalogStyleManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Styles
{
  internal class TableFrameFieldCatalogStyle : CatalogStylePlugInBase
  {
    #region Overrides

    internal override Type ObjectType
    {
      get
      {
        return typeof(CIMTableFrameField);
      }
    }

    internal override StyleItemType StyleItemType
    {
      get
      {
        return StyleItemType.TableFrameField;
      }
    }

    internal override CatalogStyleContentItem[] GetContentItems(object style)
    {
      // Five of these captions are the same resource strings that the private methods compare with
      // ComponentName; SETableFrameField has no symbol slot there.
      var list = new List<CatalogStyleContentItem>()
            {
                new CatalogStyleContentItem(Resources.SETableFrameField, ElementPartOptionsPlugInVM),
                new CatalogStyleContentItem(Resources.SETableFrameText, TextSymbolPlugInVM),
                new CatalogStyleContentItem(Resources.SETableFrameHeadingText, TextSymbolPlugInVM),
                new CatalogStyleContentItem(Resources.SETableFrameFieldBackground, StylePlugInVM),
                new CatalogStyleContentItem(Resources.SETableFrameFieldBorder, StylePlugInVM),
                new CatalogStyleContentItem(Resources.SETableFrameFieldVerticalLine, StylePlugInVM),
            };
      return list.ToArray();
    }

    /// <summary>
    /// Null when the style isn't a CIMTableFrameField or the current component has no symbol slot.
    /// </summary>
    internal override CIMSymbolReference Symbol
    {
      get
      {
        return GetTableFrameFieldSymbol();
      }
    }

    internal override void SetSymbol(CIMSymbolReference symRef)
    {
      if (Style is CIMTableFrameField)
        SetTableFrameFieldSymbol(symRef);
    }

    /// <summary>
    /// Returns null for any style that isn't a CIMTableFrameField; otherwise it returns a
    /// TableFrameFieldPanelVM with IsStyle set.
    /// </summary>
    internal override ElementPanelVMBase CreatePanel()
    {
      if (!(Style is CIMTableFrameField))
        return null;

      // Activator.CreateInstance(Type) needs a public parameterless constructor on
      // TableFrameFieldPanelVM, and throws otherwise.
      var elmPanel = Activator.CreateInstance(typeof(TableFrameFieldPanelVM)) as ElementPanelVMBase;
      if (elmPanel != null)
      {
        elmPanel.IsStyle = true;       
      }
      return elmPanel;
    }
    #endregion

    #region Private Methods

    private CIMSymbolReference GetTableFrameFieldSymbol()
    {
      CIMTableFrameField tableFrameField = (Style as CIMTableFrameField);
      if (tableFrameField == null)
        return null;

      CIMSymbolReference symbol = null;
      // ComponentName is checked against each caption in turn; for example, the heading text
      // caption returns HeadingTextSymbol, while any unmatched name leaves the result null.
      if (ComponentName == Resources.SETableFrameText)
        symbol = tableFrameField.TextSymbol;
      else if (ComponentName == Resources.SETableFrameHeadingText)
        symbol = tableFrameField.HeadingTextSymbol;
      else if (ComponentName == Resources.SETableFrameFieldBackground)
        symbol = tableFrameField.BackgroundSymbol;
      else if (ComponentName == Resources.SETableFrameFieldBorder)
        symbol = tableFrameField.BorderSymbol;
      else if (ComponentName == Resources.SETableFrameFieldVerticalLine)
        symbol = tableFrameField.VerticalLineSymbol;

      return symbol;
    }

    private void SetTableFrameFieldSymbol(CIMSymbolReference symbol)
    {
      CIMTableFrameField tableFrameField = (Style as CIMTableFrameField);
      if (tableFrameField == null)
        return;

      // Sets only the one slot named by ComponentName, using the same chain as the getter.
      if (ComponentName == Resources.SETableFrameText)
        tableFrameField.TextSymbol = symbol;
      else if (ComponentName == Resources.SETableFrameHeadingText)
        tableFrameField.HeadingTextSymbol = symbol;
      else if (ComponentName == Resources.SETableFrameFieldBackground)
        tableFrameField.BackgroundSymbol = symbol;
      else if (ComponentName == Resources.SETableFrameFieldBorder)
        tableFrameField.BorderSymbol = symbol;
      else if (ComponentName == Resources.SETableFrameFieldVerticalLine)
        tableFrameField.VerticalLineSymbol = symbol;

      // Runs even when no slot matched; with no active plug-in, the null-conditional skips the
      // commit.
      CatalogStyleManager.ActiveStylePlugIn?.Commit();
    }
    #endregion
  }
}
