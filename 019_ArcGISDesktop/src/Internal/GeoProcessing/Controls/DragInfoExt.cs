/*
 * Turns whatever is being dropped into an array of strings, usually catalog paths, map member URIs
 * or field names. A file drop list is checked first. Otherwise the payload type either gives an
 * answer directly or supplies a list whose first element decides how every element becomes a
 * string. Any exception is swallowed, and success means at least one string came out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;

using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  public static class DragInfoExt
  {
    static XmlSerializer ClipboardItemsSerializer => new XmlSerializer(typeof(List<ClipboardItem>));
    public static bool TryGetDropAsText(this DropInfo dropInfo, out string[] drop_values)
    {
      // Starts empty, so the early returns taken before any conversion leave an empty array rather
      // than null.
      drop_values = System.Array.Empty<string>();
      try
      {
        //Helps dragging to and from browser
        var dataObjS = dropInfo.Data as DataObject;
        if (dataObjS?.ContainsFileDropList() == true)
        {
          drop_values = dataObjS.GetFileDropList().Cast<string>().ToArray();
          return true;
        }

        // This fallback list is taken from the drag source; the switch below replaces it only for
        // TOC, field and plain-string payloads.
        IList itemsS1 = dropInfo.DragInfo?.Data as IList;
        
        var info = dropInfo.Data;
        switch (info)
        {
          case System.Collections.Generic.List<ArcGIS.Desktop.Core.ClipboardItem> clipboards:
            {
              drop_values = clipboards.Cast<ClipboardItem>().Select(it => it.ItemInfoValue.catalogPath).ToArray();
              return true;
            }

          //Raster browser does not handle dragging from TOC
          case TOCDragPayload payload:
            {
              itemsS1 = payload.ViewModels.ToArray();
              break;
            }
          case DEFieldDragSource source_fields:
            {
              itemsS1 = source_fields.ListFieldsNames.ToArray();
              break;
            }
          case string s:
            if (String.IsNullOrEmpty(s))
              return false;

            if (s[0] == '<' && s.Contains("ArrayOfClipboardItem"))
            {
              // Assume this an xml clipboard string
              // The returned object type is not what would 
              // needed for the tool
              // will catch any exception from reading the 
              // xml and continue with the default handling
              try
              {
                using (StringReader sr = new StringReader(s))
                {
                  drop_values = (ClipboardItemsSerializer.Deserialize(sr) as List<ClipboardItem>)?.Select(it => it.ItemInfoValue.catalogPath).ToArray();
                  return (drop_values != null && drop_values.Length > 0);
                }
              }
              catch
              {
                // When parsing fails, the string is not used as a plain value; itemsS1 keeps the
                // list from DragInfo.Data.
                break;
              }
            }
            itemsS1 = new ArrayList { s };
            break;
        }
        if (itemsS1 == null || itemsS1.Count == 0)
          return false;

        // Only the first element is tested; in a mixed list Cast throws, the outer catch swallows
        // the exception and the result is false.
        if (itemsS1[0] is Item)
        {
          // Items with an empty catalog path are filtered out, so a list made only of such items
          // returns false.
          drop_values = itemsS1.Cast<Item>()
                               .Select(it => (it as IItemInternal).ItemInfoValue.catalogPath)
                               .Where(it => !String.IsNullOrEmpty(it)).ToArray();
        }
        else if (itemsS1[0] is ITOCDragSource)
        {
          drop_values = itemsS1.Cast<ITOCDragSource>().Select(it => (it.DraggedModel as ArcGIS.Desktop.Mapping.MapMember).URI).ToArray();
        }
        else if (itemsS1[0] is IDEFieldName)
        {
          drop_values = itemsS1.Cast<IDEFieldName>().Select(it => it.FieldName).ToArray();
        }
        else
          drop_values = itemsS1.OfType<string>().ToArray();
      }
      catch { }
      return drop_values?.Length > 0;
    }
  }
}
