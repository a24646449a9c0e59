/*
 * Base class for catalog style plug-ins: it loads one stored style object and exposes it as a list
 * of named components, each shown through a shared view model. LoadAsync runs first. It keeps the
 * host, fetches the style object on the queued worker thread, then builds the template selector,
 * the four view models and, through the subclass, the content items that point at those view
 * models. ShowContent records the chosen component's name in ComponentName, which subclasses read
 * when getting or setting that component's symbol. Commit passes changes on to the host.
 */
using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.Styles
{
  internal abstract class CatalogStylePlugInBase : ICatalogStylePlugIn
  {
    #region Private Variables
    /// <summary>
    /// These four fields stay null until LoadAsync has loaded a style object of the matching item
    /// type; the explicit interface members return them as they are.
    /// </summary>
    private DataTemplateSelector _contentSelector;
    private List<object> _contentVMs;
    private CatalogStyleContentItem[] _contentItems;
    private ICatalogStylePlugInHost _host;
    #endregion Private Variables

    #region Internal abstract Properties & Methods
    internal abstract Type ObjectType { get; }
    internal abstract StyleItemType StyleItemType { get; }
    internal abstract CatalogStyleContentItem[] GetContentItems(object style);

    internal abstract CIMSymbolReference Symbol { get; }
    internal abstract void SetSymbol(CIMSymbolReference symRef);
    internal abstract ElementPanelVMBase CreatePanel();
    #endregion Internal abstract Properties & Methods

    #region ICatalogStylePlugIn Implementation
    void ICatalogStylePlugIn.Dispose(bool disposing)
    {
    }
    internal object Style { get; set; }
    /// <summary>
    /// Holds the name of the component last shown; it is null until ShowContent succeeds and is
    /// reset to null whenever ShowContent fails.
    /// </summary>
    protected string ComponentName { get; private set; } = null;
    internal void Commit()
    {
      _host?.Commit();
    }

    object ICatalogStylePlugIn.LoadedStyle => Style;

    StyleItemType ICatalogStylePlugIn.StyleItemType => StyleItemType;

    async Task ICatalogStylePlugIn.LoadAsync(ICatalogStylePlugInHost host, StyleItemInternal item)
    {
      // An item of another type is ignored and leaves any earlier state, including the host,
      // untouched.
      if (item.ItemType != StyleItemType)
        return;

      _host = host;

      // The style object is read on the application's queued worker thread, and the method
      // continues only after that read completes.
      await QueuedTask.Run(() =>
      {
        Style = item?.GetObject();
      });

      if (Style == null)
        return;

      _contentSelector = GetContentSelector();
      // The view models must exist before GetContentItems runs, because subclasses build each
      // content item around one of these view model properties; reversing these two lines would
      // give items with null view models.
      _contentVMs = GetContentVMs();
      _contentItems = GetContentItems(Style);
    }

    DataTemplateSelector ICatalogStylePlugIn.ContentSelector => _contentSelector;

    CatalogStyleContentItem[] ICatalogStylePlugIn.ContentItems => _contentItems;

    bool ICatalogStylePlugIn.ShowContent(CatalogStyleContentItem item)
    {
      // This is cleared first so that a failed show leaves no name from an earlier component
      // behind.
      ComponentName = null;

      // An item whose view model is null or is not a DockPanePlugInVMBase cannot be shown, for
      // example a grid line whose element type gets no view model.
      var vm = item?.ContentVM as DockPanePlugInVMBase;
      if (vm == null)
        return false;

      ComponentName = item.Name;

      vm.OnShow(true);

      return true;
    }
    #endregion ICatalogStylePlugIn Implementation

    #region ContentVMs
    protected ElementOptionsPlugInVM ElementOptionsVM { get; private set; }
    protected ElementPartOptionsPlugInVM ElementPartOptionsPlugInVM { get; private set; }
    protected TextSymbolPlugInVM TextSymbolPlugInVM { get; private set; }
    protected StylePlugInVM StylePlugInVM { get; private set; }
    /// <summary>
    /// Creates one of each plug-in view model, flagged for style editing. If any creation throws,
    /// the error is logged, the list holds only the view models made before it, and the later
    /// properties keep their previous values.
    /// </summary>
    private List<object> GetContentVMs()
    {
      var vmList = new List<object>();

      try
      {
        ElementOptionsVM = Activator.CreateInstance(typeof(ElementOptionsPlugInVM)) as ElementOptionsPlugInVM;
        ElementOptionsVM.IsStyle = true;
        vmList.Add(ElementOptionsVM);

        ElementPartOptionsPlugInVM = Activator.CreateInstance(typeof(ElementPartOptionsPlugInVM)) as ElementPartOptionsPlugInVM;
        ElementPartOptionsPlugInVM.IsStyle = true;
        vmList.Add(ElementPartOptionsPlugInVM);

        TextSymbolPlugInVM = Activator.CreateInstance(typeof(TextSymbolPlugInVM)) as TextSymbolPlugInVM;
        TextSymbolPlugInVM.IsStyle = true;
        vmList.Add(TextSymbolPlugInVM);        

        StylePlugInVM = Activator.CreateInstance(typeof(StylePlugInVM)) as StylePlugInVM;
        StylePlugInVM.IsStyle = true;
        vmList.Add(StylePlugInVM);
      }
      catch (Exception e)
      {
        EventLog.Write(EventLog.EventType.Error, "CatalogStylePlubInBase.GetContentVMs: " + e.Message, false);
      }

      return vmList;
    }

    private DataTemplateSelector GetContentSelector()
    {
      // In test mode no templates are loaded and the selector is null.
      if (FrameworkApplication.TestMode)
        return null;

      try
      {
        DataTemplate elementTemplate = LayoutUtil.FindDataTemplateFromResourceDictionary("/ArcGIS.Desktop.Layouts;component/DockPanes/Element/PlugIns/ElementOptionsPlugIn.xaml", UriKind.Relative, "ElementPlugIn");
        DataTemplate subElementTemplate = LayoutUtil.FindDataTemplateFromResourceDictionary("/ArcGIS.Desktop.Layouts;component/DockPanes/Element/PlugIns/ElementPartOptionsPlugIn.xaml", UriKind.Relative, "SubElementPlugIn");
        DataTemplate textSymbolTemplate = LayoutUtil.FindDataTemplateFromResourceDictionary("/ArcGIS.Desktop.Layouts;component/DockPanes/Element/PlugIns/TextSymbolPlugIn.xaml", UriKind.Relative, "TextSymbolPlugIn");
        DataTemplate styleTemplate = LayoutUtil.FindDataTemplateFromResourceDictionary("/ArcGIS.Desktop.Layouts;component/DockPanes/Element/PlugIns/StylePlugIn.xaml", UriKind.Relative, "StylePlugIn");

        // The selector gets one template per view model kind, matching the four view models from
        // GetContentVMs; any lookup failure is logged and gives a null selector.
        ElementDockPanePlugInSelector templateSelector = Activator.CreateInstance(typeof(ElementDockPanePlugInSelector)) as ElementDockPanePlugInSelector;
        templateSelector.ElementPlugInTemplate = elementTemplate;
        templateSelector.SubElementPlugInTemplate = subElementTemplate;
        templateSelector.TextSymbolPlugInTemplate = textSymbolTemplate;
        templateSelector.StylePlugInTemplate = styleTemplate;
        return templateSelector;
      }
      catch (Exception e)
      {
        EventLog.Write(EventLog.EventType.Error, "CatalogStylePlubInBase.GetContentSelector: " + e.Message, false);
      }
      return null;
    }
    #endregion ContentVMs

    /// <summary>
    /// Compares exact runtime types, so an instance of a type derived from ObjectType gives false;
    /// the style must not be null.
    /// </summary>
    protected bool IsStyleSupported(object style)
    {
      if (style.GetType() == ObjectType)
        return true;


      return false;
    }
  }
}
