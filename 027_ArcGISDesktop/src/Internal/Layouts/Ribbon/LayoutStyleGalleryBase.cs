/*
 * Base class for layout ribbon style galleries that either edit the selected element's style or
 * keep a default style. The constructor subscribes to element and selection events and, in default
 * mode, to the default-style-changed event for its item type; Uninitialize removes the same
 * subscriptions. QueryAsync returns the style XML to show, SelectItemAsync matches that XML to a
 * gallery item and its image, and ApplyAsync takes a chosen item and stores it as the default or
 * applies it to the element. Element and selection events start a refresh.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal abstract class LayoutStyleGalleryBase : StyleGalleryBase
  {
    /// <summary>
    /// Passed to the element style query and apply calls.
    /// </summary>
    protected bool _isText;
    /// <summary>
    /// The sub-style this gallery reads and writes on the element, also used to pick the XML
    /// compare filter.
    /// </summary>
    protected ServiceContracts.SubStyle _subStyle;
    /// <summary>
    /// True puts the gallery in default mode: it works on DefaultStyle and never queries or changes
    /// the element.
    /// </summary>
    protected bool _setDefault;

    /// <summary>
    /// QueryAsync replaces the element's style XML with null when this returns false.
    /// </summary>
    protected abstract bool Applies(string xml);

    /// <summary>
    /// Read by QueryAsync and written by ApplyAsync, in default mode only.
    /// </summary>
    protected virtual string DefaultStyle { get; set; }
    /// <summary>
    /// Hook called right after ApplyAsync stores a new default; does nothing unless overridden.
    /// </summary>
    protected virtual void SetCurrentTool() { }

    public LayoutStyleGalleryBase(StyleItemType type, bool setDefault, string searchFilter = "", bool isInLine = false, bool isNew = false, bool showRecent = true)
      : base(type, searchFilter, isInLine, isNew, showRecent)
    {
      _forceNonMapContext = true;
      _setDefault = setDefault;

      ElementEvent.Subscribe(OnElementEvent);
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);

      // Each case here must match a case in Uninitialize, or the handler stays subscribed after
      // the gallery is torn down. Item types not listed subscribe to nothing.
      if (_setDefault)
      {
        switch (type)
        {
          case StyleItemType.ScaleBar:
            ArcGISDefaultScaleBarStyleChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.Legend:
            ArcGISDefaultLegendStyleChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.TableFrame:
            ArcGISDefaultTableFrameStyleChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.NorthArrow:
            ArcGISDefaultNorthArrowStyleChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.MapGridSymbol:
            ArcGISDefaultMapGridStyleChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.PolygonSymbol:
            ArcGISDefaultPolygonSymbolChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.LineSymbol:
            ArcGISDefaultLineSymbolChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.PointSymbol:
            ArcGISDefaultPointSymbolChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.TextSymbol:
            ArcGISDefaultTextSymbolChangedEvents.Subscribe(this.OnDefaultStyleChanged);
            break;
          default:
            break;
        }

        // update default displayed style when subscribing
        RefreshAsync();
      }
    }

    protected void OnDefaultStyleChanged(DefaultStyleChangedEventArgs args)
    {
      // Default style changes that arrive during inline editing do not refresh the gallery.
      if (!LayoutsModule.IsInlineEditing)
        RefreshAsync();
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();

      ElementEvent.Unsubscribe(OnElementEvent);
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);

      if (_setDefault)
      {
        // Switches on _styleType rather than the constructor's type argument; the two must name
        // the same type for the matching unsubscribe to run.
        switch (_styleType)
        {
          case StyleItemType.ScaleBar:
            ArcGISDefaultScaleBarStyleChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.Legend:
            ArcGISDefaultLegendStyleChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.TableFrame:
            ArcGISDefaultTableFrameStyleChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.NorthArrow:
            ArcGISDefaultNorthArrowStyleChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.MapGridSymbol:
            ArcGISDefaultMapGridStyleChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.PolygonSymbol:
            ArcGISDefaultPolygonSymbolChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.LineSymbol:
            ArcGISDefaultLineSymbolChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.PointSymbol:
            ArcGISDefaultPointSymbolChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          case StyleItemType.TextSymbol:
            ArcGISDefaultTextSymbolChangedEvents.Unsubscribe(this.OnDefaultStyleChanged);
            break;
          default:
            break;
        }
      }
    }

    protected override async Task SelectItemAsync(string styleXml)
    {
      // An empty style, or any inline or new gallery, shows no selection.
      if (string.IsNullOrEmpty(styleXml) || _isInLine || _isNew)
      {
        SelectedIndex = -1;
      }
      else
      {
        // While this flag is set, ApplyAsync returns right after the base call, so changing the
        // selection here does not write the style back to the element.
        _ignoreApply = true;

        if (!_staticImage)
        {
          if (styleXml.Length > 0)
          {
            // The image is first built from the XML, before any gallery item has been matched.
            var img = await InitImageAsync(styleXml);
            SmallImage = LargeImage = img;
          }
          else
          {
            SmallImage = LargeImage = null;
          }
        }

        // Compare using the specified filter for this gallery.
        var compareFilter = LayoutStyleUtil.GetStyleFilter(_subStyle);

        // The collection is searched only when the current selection is missing or does not match
        // the XML under this sub-style's filter.
        if (SelectedItem == null || !LayoutStyleUtil.XmlCompare((SelectedItem as StyleItemInternal).ItemXml, styleXml, compareFilter))
        {
          // Try to find styleXml in ItemCollection
          SelectedItem = ItemCollection.FirstOrDefault(item => LayoutStyleUtil.XmlCompare((item as StyleItemInternal).ItemXml, styleXml, compareFilter));

          if (!_staticImage)
          {
            if (SelectedItem == null)
            {
              if (styleXml.Length > 0)
              {
                var img = await InitImageAsync(styleXml);
                SmallImage = LargeImage = img;
              }
              else
              {
                SmallImage = LargeImage = null;
              }
            }
            else
            {
              // Get the image from the selected item rather than the xml.
              // getting the image from the item can be much faster
              if (SelectedItem is StyleItemInternal item)
              {
                var img = item.GetImage();
                if (img != null)
                  SmallImage = LargeImage = img;
                else
                {
                  // The image is not ready, so the gallery listens for the item's property change
                  // and starts building it.
                  item.PropertyChanged += OnItemImageUpdated;
                  item.BuildImage();
                }
              }
            }
          }
        }

        _ignoreApply = false;
      }
    }

    public override async Task ApplyAsync(StyleItemInternal item)
    {
      // The base method always runs first, even when the apply is ignored or the item is null.
      await base.ApplyAsync(item);

      if (_ignoreApply)
        return;

      if (item == null)
        return;

      var styleXml = await item.GetItemXmlAsync();

      // Set the DefaultStyle of the gallery object and 
      // broadcast the default style changed event.
      if (_setDefault)
      {
        DefaultStyle = styleXml;
        SetCurrentTool();
      }
      else
      {
        // Outside default mode the chosen style is written to the element for this gallery's
        // sub-style.
        await Element.ApplyStyleAsync(styleXml, _subStyle, _isText);
      }

      // Inline and new galleries clear the selection after each apply, just as SelectItemAsync
      // keeps them unselected.
      if (_isInLine || _isNew)
      {
        SelectedIndex = -1;
      }
    }

    /// <summary>
    /// Wrapper with a void return so the event handlers can start a refresh without awaiting it.
    /// </summary>
    async void Refresh()
    {
      await RefreshAsync();
    }

    void OnElementEvent(ElementEventArgs args)
    {
      // Null arguments and any hint other than StyleChanged are ignored.
      if (args?.Hint == ElementEventHint.StyleChanged)
      {
        Refresh();
      }
    }

    void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      // Every selection change refreshes, whatever the new selection holds.
      Refresh();
    }

    #region async methods

    public override async Task<string> QueryAsync()
    {
      // In default mode the stored default is returned without checking IsEnabled.
      if (_setDefault)
        return DefaultStyle;
      else
      {
        // A disabled gallery reports no style, the same null that SelectItemAsync treats as no
        // selection.
        if (!IsEnabled())
          return null;

        var styleXml = await Element.QueryStyleAsync(_subStyle, _isText);

        if (!Applies(styleXml))
          styleXml = null;

        return styleXml;
      }
    }


    #endregion
  }
}
