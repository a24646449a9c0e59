using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The renderer pages' way to the symbology pane: the contents the pane keeps for a layer, and the
  /// loading and error state the page shown for it carries.
  /// </summary>
  public static partial class SymbolizerUtils
  {
    /// <summary>The symbology dock pane when it was made; null before it is first opened.</summary>
    internal static SymbologyDockPaneContentProvider FindSymbologyDockPane()
    {
      if (!FrameworkApplication.DockPaneManager.IsDockPaneCreated(SymbologyDockPaneID))
        return null;
      return FrameworkApplication.DockPaneManager.Find(SymbologyDockPaneID) as SymbologyDockPaneContentProvider;
    }

    /// <summary>The separator of the values of a unique value's fields in its label.</summary>
    internal const string UniqueValuesSeparator = ", ";

    /// <summary>
    /// The contents the symbology pane keeps for the layer, null when it keeps none (with activeOnly, also
    /// when the pane shows other contents).
    /// </summary>
    internal static LayerSymbologyContentProvider GetLayerSymbologyContentProvider(Layer layer, bool activeOnly = false)
    {
      if (layer == null)
        return null;
      var provider = FindSymbologyDockPane()?.GetLayerContent(CreateLayerContentIdentifier(layer)) as LayerSymbologyContentProvider;
      return provider != null && activeOnly && !provider.IsActiveContentProvider ? null : provider;
    }

    /// <summary>The layer's data source is open, so its renderer can be read and changed.</summary>
    internal static bool IsLayerValid(Layer layer) => layer != null && layer.Valid;

    /// <summary>The description of the named field (names compared ignoring case), null when none has it.</summary>
    internal static FieldDescription GetFieldDescription(IEnumerable<FieldDescription> fieldDescriptions, string fieldName)
    {
      return fieldDescriptions?.FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The active map view's scale, the one statistics and symbol sizes are taken at.</summary>
    internal static double GetMapScale() => GetMapScaleForSymbol();

    /// <summary>
    /// Sets the loading and error state of the layer's pane contents and of the page it shows: loading
    /// while a page works, the loading message, the error and its text (with its help topic), and the
    /// page's controls held while it updates.
    /// </summary>
    internal static void SetLayerSymbologyContentProviderFlags(Layer layer, bool loading, bool showLoadingMessage, bool errorState,
      string errorInfo, bool updating, string helpContextID = null)
    {
      var provider = GetLayerSymbologyContentProvider(layer);
      if (provider == null)
        return;
      provider.Loading = loading;
      var page = provider.SymbolizerBase;
      if (page == null)
        return;
      page.ShowLoadingMessage = showLoadingMessage;
      page.IsUpdating = updating;
      SetPageError(page, errorState, errorInfo, helpContextID);
    }

    /// <summary>Sets or clears the error the page shown for the layer carries.</summary>
    internal static void LayerSymbologyContentProviderErrorMessage(Layer layer, bool errorState, string errorInfo = null)
    {
      var page = GetLayerSymbologyContentProvider(layer)?.SymbolizerBase;
      if (page != null)
        SetPageError(page, errorState, errorInfo, null);
    }

    /// <summary>The error text the page shown for the layer carries (empty when none).</summary>
    internal static string GetCurrentErrorMessageFromSymbologyContentProvider(Layer layer)
    {
      return GetLayerSymbologyContentProvider(layer)?.SymbolizerBase?.DockPaneErrorInfo ?? string.Empty;
    }

    /// <summary>The page's error text with the message added on a line of its own.</summary>
    internal static string AppendToSymbologyContentProvideErrorMessage(Layer layer, string message)
    {
      var current = GetCurrentErrorMessageFromSymbologyContentProvider(layer);
      if (string.IsNullOrEmpty(current))
        return message;
      if (string.IsNullOrEmpty(message) || current.Contains(message))
        return current;
      return current + System.Environment.NewLine + message;
    }

    private static void SetPageError(SymbolizerViewModelBase page, bool errorState, string errorInfo, string helpContextID)
    {
      page.DockPaneErrorState = errorState;
      page.DockPaneErrorInfo = errorState ? errorInfo ?? string.Empty : string.Empty;
      page.DockPaneErrorHelpContextID = errorState ? helpContextID : null;
    }
  }
}
