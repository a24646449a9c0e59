/*
 * Base view model for chart color pickers that reads and writes one color style of a chart
 * element. QueryColor loads the active chart's CIM definition, asks ChartUtils for the style as
 * XML, and turns it into the selected color or a various-colors status. ApplyColor serializes a
 * picked color, writes it into the definition, commits the chart and publishes a style-changed
 * event. Ribbon instances share ChartUtils.CurrentFormatElement and refresh on style and selection
 * events. Other instances use SelectedElement and subscribe to nothing.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Win32;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using System.Windows.Threading;
using System.Windows;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Charts.Ribbon
{
   public class FormatColorPickerViewModelBase : ColorPickerViewModel, IDisposable
    {
        bool _isText;
        private FormatStyleType _formatStyle = FormatStyleType.enumStyleType_Color;
        protected readonly bool _isInRibbon = true;
        /// <summary>
        /// Guards Dispose so that the explicit call and the finalizer unsubscribe at most once.
        /// </summary>
        private bool _disposed = false;

        public FormatColorPickerViewModelBase(FormatStyleType formatStyle, bool isText, bool isInRibbon = true)
        {
            this._formatStyle = formatStyle;
            this._isText = isText;
            this.IsEnabled = true;
            this._isInRibbon = isInRibbon;
            if (_isInRibbon)
            {
                ChartElementStyleChangedEvent.Subscribe(OnChartElementStyleChanged);
                ChartElementSelectionChangedEvent.Subscribe(OnChartElementSelectionChanged);
            }
            // Starts an initial read of the color without awaiting it, since a constructor cannot
            // await.
            RefreshAsync();
        }

        ~FormatColorPickerViewModelBase()
        {
            Dispose();
        }
        
        public void Dispose()
        {
            if (_disposed)
                return;
            if (_isInRibbon)
            {
                ChartElementStyleChangedEvent.Unsubscribe(OnChartElementStyleChanged);
                ChartElementSelectionChangedEvent.Unsubscribe(OnChartElementSelectionChanged);
            }
            this._disposed = true;
        }
        
      private async void OnChartElementStyleChanged(ChartElementStyleChangedEventArgs args)
        {
            // Refreshes for style changes to all elements, or to the element this picker edits.
            if (args.FormatStyle == FormatStyleType.enumStyleType_All)
            {
                await RefreshAsync();
            }
            else if (args.FormatElement == (_isInRibbon ? ChartUtils.CurrentFormatElement : SelectedElement))
            {
                await RefreshAsync();
            }
        }

        private async void OnChartElementSelectionChanged(ChartElementSelectionChangedEventArgs args)
        {
            // Only selections made in the element combo box refresh the color.
            if (args.ChangedFromUI)
                await RefreshAsync();
        }
      protected override void OnUpdate()
      {
          base.OnUpdate();
          this.Enabled = IsColorEnabled();
      }

      public virtual bool IsColorEnabled()
      {
          // By default a picker is enabled only outside the ribbon. The concrete pickers override
          // this with a style check.
          return !_isInRibbon;
      }

      public bool IsEnabled { get; set; }
      
      public FormatElement SelectedElement { get; set; }

      /// <summary>
      /// Chooses which style QueryColor and ApplyColor read and write.
      /// </summary>
      public FormatStyleType FormatStyle
      {
          get
          {
              return this._formatStyle;
          }
          set
          {
              this._formatStyle = value;
          }
      }

      public override async Task QueryColor()
      {
          // Status and color are reset before any early return, so with no chart or no element the
          // picker holds no color and an OK status.
          this._status = ColorStatus.OK;
          _selectedColor = null;
          this.Enabled = IsColorEnabled();
          if (ChartUtils.GetActiveChart() == null)
              return;
          FormatElement selElements = (!_isInRibbon && SelectedElement != null) ? SelectedElement : ChartUtils.CurrentFormatElement;
          if (selElements == null)
              return;
          CIMChart chart = await ChartUtils.GetActiveChart().getCIMChartAsync();
          
          if (chart != null)
          {
              string styleXml = await ChartUtils.QueryFormatStyle(chart, selElements.ElementType, this._formatStyle);

              // A null string yields the fixed RGB color 68, 68, 68. An empty string means various
              // colors and leaves no color selected.
              if (styleXml == null)
                  _selectedColor = CIMColor.CreateRGBColor(68, 68, 68);
              else if (string.IsNullOrEmpty(styleXml))
              {
                  this._status = ColorStatus.VariousColors;
              }
              else
              {
                  try
                  {
                      // Deserialization runs on the QueuedTask. Any failure is caught and leaves
                      // _selectedColor null.
                      _selectedColor = await QueuedTask.Run<CIMColor>(() =>
                  {
                      return XmlUtil.DeserializeXMLEx<CIMColor>(styleXml);
                  });
                  }
                  catch { }
              }
          }
      }

      public override async Task ApplyColor(CIMColor color)
      {
          if (color == null)
              return;
          // A disabled picker writes nothing.
          if (ChartUtils.GetActiveChart() == null || !this.Enabled)
              return;
          FormatElement selElements = (!_isInRibbon && SelectedElement != null) ? SelectedElement : ChartUtils.CurrentFormatElement;
          if (selElements == null)
              return;
          var chart = ChartUtils.GetActiveChart();
          CIMChart cimChart = await chart.getCIMChartAsync();
          // The color is serialized on the QueuedTask and applied as XML, the same form QueryColor
          // reads back.
          string colorXml = await QueuedTask.Run<string>(() =>
          {
              return XmlUtil.SerializeCartoXObject(color);
          });
          await ChartUtils.ApplyFormatStyle(cimChart, selElements.ElementType, _formatStyle, colorXml);
          await chart.updateCIMChart(cimChart, false);
          await chart.CommitAsync(false);
          // Publishing on the UI dispatcher after the commit makes ribbon controls that edit the
          // same element re-read the style.
          await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
          {
              ChartElementStyleChangedEvent.Publish(new ChartElementStyleChangedEventArgs(selElements, _formatStyle, chart, false));
          }
          ));
      }
    }
}
