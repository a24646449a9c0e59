/*
 * Renders a task item's geoprocessing messages into a FlowDocument for a WPF multi-binding, adding
 * only the messages that are new since the last call. Convert reuses the viewer's document or
 * creates one, and records the count of rendered messages in the first Section's Tag. Each new
 * message goes through msg_convert, which styles the paragraph by message type and turns an
 * embedded error or warning code into a bold help hyperlink. The static helpers copy all messages
 * to the clipboard and shell-open a path.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    internal sealed class NATaskItemConverter : IMultiValueConverter
    {
        /// <summary>
        /// Matches "ERROR" or "WARNING", whitespace, exactly six digits, an optional space and a
        /// colon. In "ERROR 000732: ..." it matches "ERROR 000732:", and group 2 holds "000732".
        /// </summary>
        private static readonly Regex rgx = new Regex("(ERROR|WARNING)\\s+(\\d{6})\\s?:");

        /// <summary>
        /// Receives either the parsed int code or msg.ErrorCode, and passes its string form as the
        /// help topic.
        /// </summary>
        private static void launch_error_help(object code)
        {
            FrameworkApplication.ShowHelpTopic(code.ToString());
        }

        /// <summary>
        /// Writes one line per message, each ending in a newline. Input that is not a
        /// NATaskItemViewModel does nothing.
        /// </summary>
        internal static void copy_messages(object data)
        {
            var vm = data as NATaskItemViewModel;
            if (vm != null)
            {
                var text = new StringBuilder();

                foreach (var msg in vm.Messages)
                {
                    text.Append(msg.Text);
                    text.AppendLine();
                }

                System.Windows.Clipboard.SetDataObject(text.ToString());
            }
        }

        /// <summary>
        /// Shell execute lets the OS open the path with its associated program. The cast requires
        /// data to be a string.
        /// </summary>
        private static void system_open_file(object data)
        {
            new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    UseShellExecute = true,
                    FileName = (string)data
                }
            }.Start();
        }

        /// <summary>
        /// Holds a paragraph margin and an optional foreground for each message type.
        /// </summary>
        private sealed class text_attr
        {
            public Thickness margin;
            public SolidColorBrush fg;
        }

        /// <summary>
        /// Keys are the int value of the message type. A type with no entry keeps the default
        /// paragraph look, and a null brush keeps the inherited foreground. Types 2 and 3 add 3
        /// units of space below and above; the other entries indent 10 units on the left, except
        /// type 1.
        /// </summary>
        private static readonly Dictionary<int, text_attr> _colors = new Dictionary<int, text_attr>() { 
            {
                0, 
                new text_attr
                { 
                    margin = new Thickness(10, 0, 0, 0), 
                    fg = null
                }
            },

            {
                1, 
                new text_attr 
                {
                    margin = new Thickness(0, 0, 0, 0), 
                    fg = new SolidColorBrush(Colors.DarkCyan)
                }
            },

            {
                2, 
                new text_attr 
                {
                    margin = new Thickness(0, 0, 0, 3), 
                    fg = new SolidColorBrush(Colors.DarkGray)
                }
            },

            {
                3, 
                new text_attr 
                {
                    margin = new Thickness(0, 3, 0, 0), 
                    fg = new SolidColorBrush(Colors.DarkGray)
                }
            },

            {
                50, 
                new text_attr
                { 
                    margin = new Thickness(10, 0, 0, 0), 
                    fg = new SolidColorBrush(Colors.SeaGreen)
                }
            },

            {
                100, 
                new text_attr
                { 
                    margin = new Thickness(10, 0, 0, 0), 
                    fg = new SolidColorBrush(Colors.DarkRed)
                }
            },

            {
                101, 
                new text_attr
                { 
                    margin = new Thickness(10, 0, 0, 0), 
                    fg = new SolidColorBrush(Colors.Gray)
                }
            },

            {
                102, 
                new text_attr
                { 
                    margin = new Thickness(10, 0, 0, 0), 
                    fg = new SolidColorBrush(Colors.DarkRed)
                }
            },

            {
                200, 
                new text_attr 
                { 
                    margin = new Thickness(10, 0, 0, 0),
                    fg = new SolidColorBrush(Colors.Brown)
                }
            }
        };

        /// <summary>
        /// Appends one paragraph per message. For a type value of 50 or more with exactly one code
        /// match, the text becomes a prefix, a bold link and a suffix. For example, "Failed. ERROR
        /// 000732: Missing" becomes "Failed. " + link "ERROR 000732:" + " Missing".
        /// </summary>
        internal static void msg_convert(IGPMessage msg, ref Section parent)
        {
            // Trailing whitespace and newlines are trimmed so they don't add blank space to the
            // paragraph.
            string text = msg.Text.TrimEnd();

            Paragraph p = new Paragraph();
            int msgtype = (int)msg.Type;

            if (msgtype >= 50)
            {
                var ms = rgx.Matches(text);

                // With no match, or with several, the whole text is added plain.
                if (ms.Count == 1)
                {
                    int msgcode;

                    if (ms[0].Index > 0)
                        p.Inlines.Add(text.Substring(0, ms[0].Index));

                    Hyperlink h = new Hyperlink(new Run(ms[0].Groups[0].Value));

                    ToolTip tt = new ToolTip();
                    tt.Content = "Click for more help...";
                    h.ToolTip = tt;

                    h.Command = new RelayCommand(launch_error_help, () => true);
                    // "000732" parses to 732, dropping the leading zeros. A code of 0 or 1 falls
                    // back to msg.ErrorCode.
                    if (int.TryParse(ms[0].Groups[2].Value, out msgcode) && msgcode > 1)
                    {
                        h.CommandParameter = msgcode;
                    }
                    else
                    {
                        h.CommandParameter = msg.ErrorCode;
                    }
                    // LastInline is the Run created with the hyperlink above.
                    h.Inlines.LastInline.FontWeight = FontWeights.Bold;
                    p.Inlines.Add(h);
                    p.Inlines.Add(text.Substring(ms[0].Index + ms[0].Length));
                }
                else
                {
                    p.Inlines.Add(text);
                }
            }
            else
                p.Inlines.Add(text);

            if (_colors.ContainsKey(msgtype))
            {
                text_attr ta = _colors[msgtype];
                if (ta.fg != null)
                    p.Foreground = ta.fg;

                p.Margin = ta.margin;
            }

            parent.Blocks.Add(p);
        }

        /// <summary>
        /// value[0] must be the FlowDocumentScrollViewer, or reading Document throws; value[1] is
        /// the view model. Rendering is incremental: with Tag 3 and 5 messages, only indices 3 and
        /// 4 are converted and Tag becomes 5. If the count drops, nothing is added or removed.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            FlowDocumentScrollViewer fdsv = value[0] as FlowDocumentScrollViewer;
            FlowDocument fd = fdsv.Document;
            if (fd == null)
            {
                fd = new FlowDocument();
                // MaxWidth defaults to infinity, so PageWidth is set only when the viewer's width
                // is bounded.
                if (!double.IsInfinity(fdsv.MaxWidth))
                    fd.PageWidth = fdsv.MaxWidth;
                fd.FontFamily = fdsv.FontFamily;
                fd.FontSize = fdsv.FontSize;
                fd.FontStyle = fdsv.FontStyle;
                fd.Background = fdsv.Background;
            }

            NATaskItemViewModel vm = value[1] as NATaskItemViewModel;
            // The first block must be a Section whose Tag holds an int count; a newly created
            // document has no blocks, so one is added there.
            Section parent = fd.Blocks.FirstBlock as Section;
            if (parent == null)
            {
                parent = new Section() { Tag = 0 };
                fd.Blocks.Add(parent);
            }

            // Tag holds the number of messages already added
            for (int i_msg = (int)parent.Tag; i_msg < vm.Messages.Count; i_msg++)
            {
                msg_convert(vm.Messages[i_msg], ref parent);
            }

            parent.Tag = vm.Messages.Count;
            return fd;
        }

        /// <summary>
        /// The binding is one-way; converting back always throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private const double text_offset = 10;
    }
}
