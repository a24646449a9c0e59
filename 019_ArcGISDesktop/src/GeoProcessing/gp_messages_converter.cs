/*
 * Renders geoprocessing messages into a bound FlowDocument: messages are appended while dispatcher
 * processing is suspended, and the document is first cleared when its first section already holds
 * more blocks than an optional count. Conversion back is not supported.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.GeoProcessing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Threading;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal class gp_messages_converter : IMultiValueConverter
  {
    public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
    {
      var flow_doc = value[0] as FlowDocument;
      var messages = value[1] as IReadOnlyList<IGPMessage>;
      // Null or non-list messages leave the document untouched.
      if (messages == null)
        return true;

      using (flow_doc.Dispatcher.DisableProcessing())
      {
        if (value.Length > 2)
        {
          var counter = value[2];
          if (counter is int)
          {
            var counter_int = (int)counter;
            // Example: count 3 with five blocks in the first section clears the document before
            // appending.
            if (flow_doc.Blocks.FirstBlock is Section sectionBlock &&
              Enumerable.Count(sectionBlock.Blocks) > counter_int)
            {
              flow_doc.Blocks.Clear();
            }
          }
        }
        // Passes true only when the converter parameter is the string "all".
        log_converter.append_messages(flow_doc, messages, "all" == parameter as string);
      }
      return true;
    }

    public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
