using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.Core.History;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification;
using MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  class HistoryContentFormatter
  {
    #region History support

    // created the list of environments for the flow doc
    //
    private static Table MakeEnvironments(IReadOnlyDictionary<string, string> environments)
    {
      if (environments == null)
        return null;

      // cpnvert the environments to an ordered dictionary
      OrderedDictionary odict = new OrderedDictionary();

      // Order follows the enumeration order of the source dictionary, which sets the row order of
      // the table.
      foreach (var kvp in environments)
        odict.Add(kvp.Key, kvp.Value);

      // use the params maker to create the final list
      return MakeTableFromOrderedParams(odict);
    }

    private static InlineUIContainer GetColorRectangle(int color)
    {
      Canvas c = new Canvas
      {
        Height = 16,
        Width = 24,
        Background = new SolidColorBrush(ImageClassificationUtils.GetColorFromValue(color))
      };
      return new InlineUIContainer(c);
    }

    // converts an OrderedDictionary into a 2-column table
    // keys and values are converted to a string before being displayed
    //
    internal static Table MakeTableFromOrderedParams(OrderedDictionary orderedParams)
    {
      // super careful here
      if (orderedParams == null)
        return null;

      IDictionaryEnumerator enumerator = orderedParams.GetEnumerator();

      // really not expecting enumerator to be null. Still, it's a reasonable check
      if (enumerator == null)
        return null;

      Table table = new Table() { Margin = new Thickness(0) };
      // Keys take 30% and values 70% of the width.
      table.Columns.Add(new TableColumn { Width = new GridLength(0.3, GridUnitType.Star) });
      table.Columns.Add(new TableColumn { Width = new GridLength(0.7, GridUnitType.Star) });
      table.RowGroups.Add(new TableRowGroup());

      Brush brush = MessageFormatter.system_brush("Esri_Gray140");
      // read the parameters
      while (enumerator.MoveNext())
      {
        TableRow row = new TableRow();
        // A null value would throw on ToString here.
        row.Cells.Add(new TableCell(new Paragraph(new Run(enumerator.Key.ToString()) { Foreground = brush })));

        Inline value = new Run(enumerator.Value.ToString());
        // An int value under a key named "color", in any letter case, is drawn as a swatch instead
        // of text; other types fall back to ToString.
        if (string.Compare(enumerator.Key.ToString(), "color", true) == 0 && enumerator.Value.GetType() == typeof(int))
        {
          value = GetColorRectangle((int)enumerator.Value);
        }

        row.Cells.Add(new TableCell(new Paragraph(value) { Margin = new Thickness(10, 0, 0, 4) }));
        table.RowGroups[0].Rows.Add(row);
      }

      return table;
    }

    internal static void append_messages(FlowDocument flowDocument, IReadOnlyList<IGPMessage> messages)
    {
      if (messages == null || messages.Count == 0)
        return;

      // Messages are always appended to the last block, which Convert leaves as the Section; with
      // an empty document the index is -1 and ElementAtOrDefault gives null.
      int count = flowDocument.Blocks.Count - 1;
      Section section = flowDocument.Blocks.ElementAtOrDefault(count) as Section;

      if (section == null)
        return;

      try
      {
        // The tag holds how many messages were already shown; Convert seeds it with 0. A missing
        // or non-int tag throws here and the update is skipped.
        int start = (int)section.Tag;
        if (start < messages.Count)
        {
          // calculate the end. The count should ensures this doesn't do anything wacky
          IGPMessage[] msgArray = messages.ToArray();
          int end = msgArray.Length;
          // The tag is updated before the runs are added, so if formatting fails those messages
          // are not retried on the next call.
          section.Tag = end;

          // Only messages past the stored count are formatted, e.g. tag 3 with 5 messages adds
          // messages 4 and 5 and sets the tag to 5. Null results from the formatter are dropped.
          var runs = msgArray
                 .Skip(start)
                 .Select(msg => MessageFormatter.msg_format(msg.Type, msg.Text))
                 .Where(run => run != null);

          // add the new messages, run by run.
          section.Blocks.AddRange(runs);
        }
      }
      catch (Exception)
      {
        // we're going to ignore failures to update the flow doc here
        // in the event of failure, we'll recreate the full text next time around
        return;
      }
    }

    internal static Paragraph MakeMainHeader(string headerText)
    {
      Paragraph run = MakeHeader(headerText);

      run.Foreground = MessageFormatter.system_brush("Esri_Blue");

      return run;
    }

    // creates an inline text that looks like:
    // Status at TimeStamp
    //
    // it may return null if status is empty or null
    //
    internal static Paragraph MakeMainHeaderSubText(MessageType msgType, string status, string timeStamp)
    {
      // Without a status there is nothing to show, so callers get null and must not add it.
      if (String.IsNullOrEmpty(status))
        return null;

      List<Inline> runs = new List<Inline>();

      Run r = new Run(status)
      {
        FontSize = 11,
        Foreground = MessageFormatter.system_brush(msgType == MessageType.Error ? "Esri_Red6" :
                                                   (msgType == MessageType.Warning ? "Esri_Yellow6" : "Esri_Gray140"))
      };

      runs.Add(r);

      // The " at " suffix is added only with a timestamp, giving "Status" or "Status at
      // TimeStamp".
      if (!String.IsNullOrEmpty(timeStamp))
      {
        runs.Add(new Run(" at ") { FontSize = 11, Foreground = MessageFormatter.system_brush("Esri_Gray145") });
        runs.Add(new Run(timeStamp) { FontSize = 11, Foreground = MessageFormatter.system_brush("Esri_Gray145") });
      }

      Paragraph run = new Paragraph() { Margin = new Thickness(2, 2, 0, 4) };
      run.Inlines.AddRange(runs);

      return run;
    }

    internal static Paragraph MakeHeader(string headerText)
    {
      Run r = new Run(headerText);
      Paragraph p = new Paragraph(r)
      {
        Margin = new Thickness(2, 2, 0, 4),
        Style = MessageFormatter.h3tbStyle.Value
      };
      return p;
    }

    internal static BlockUIContainer MakeSeparator()
    {
      // create the separator
      BlockUIContainer bc = new BlockUIContainer(new Separator())
      {
        Margin = new Thickness(0, 4, 0, 4),
        Padding = new Thickness(1),
        Foreground = MessageFormatter.system_brush("Esri_Gray125")
      };
      return bc;
    }

    #endregion // History support

    #region History item tracking

    /// <summary>
    /// Adds a separator, an environments table and the messages of the
    /// history item to the flow document. The history should look something like:
    ///
    ///  -----------------------------------------------
    ///  environments
    ///  environment        (indented)
    ///  -----------------------------------------------
    ///  messages
    ///  message
    ///  message
    ///
    /// Messages that were already added to the flow doc are not added again.
    ///
    /// </summary>
    /// <param name="flowDocument"></param>
    /// <param name="historyItem"></param>
    public static void Convert(FlowDocument flowDocument, RFxHistoryItem historyItem)
    {
      if (historyItem == null || flowDocument == null)
        return;

      int count = flowDocument.Blocks.Count;

      // The frame (separators, environments, message section) is only built into an empty
      // document; later calls just append new messages.
      if (count == 0)
      {
        flowDocument.Blocks.Add(MakeSeparator());

        if (historyItem.Environments != null)
        {
          flowDocument.Blocks.Add(MakeHeader(RasterResources.Environments));
          flowDocument.Blocks.Add(MakeEnvironments(historyItem.Environments));
          flowDocument.Blocks.Add(MakeSeparator());
        }

        // With no messages at first, no Section is created, so later messages for this item are
        // never shown in this document.
        if (historyItem.Messages != null && historyItem.Messages.Count > 0)
        {
          flowDocument.Blocks.Add(MakeHeader(RasterResources.Messages));
          flowDocument.Blocks.Add(new Section
          {
            Tag = 0
          });
        }
      }
      append_messages(flowDocument, historyItem.Messages);
    }
    #endregion
  }

}
