/*
 * Turns one candidate element of an autocomplete XML reply into a read-only record of offsets,
 * insert text, caption and kind. It then supplies what the completion list shows: an icon chosen
 * by kind, display texts and a description. For tool candidates, the text is split once into three
 * cached parts the first time DisplayTextA or DisplayTextB is read, and get_insertion_text sees
 * the combined part only after that read. Tool descriptions come from a shared map of system tool
 * names and summaries that the static constructor fills in the background. A lookup made before
 * that load finishes finds nothing and returns null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.XPath;

using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.GeoProcessing;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Windows.Documents;
using System.Windows.Threading;
using MindFusion.Common.Serialization;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    internal partial class AutocompleteCandidate
    {
        /// <summary>
        /// Maps the kind code from the "v"/"datatype" attribute to eType; each kind has a
        /// one-letter and a long spelling. The dictionary uses the default case-sensitive comparer,
        /// so "Function" or any unknown code falls back to Default in the constructor.
        /// </summary>
        private static readonly Lazy<Dictionary<string, eType>> name2type = new(() => new Dictionary<string, eType> {
                    { "default", eType.Default},
                    { "f", eType.Function }, { "function", eType.Function },
                    { "o", eType.Object }, { "object", eType.Object },
                    { "m", eType.Method }, { "method", eType.Method },
                    { "p", eType.Module }, { "module", eType.Module },
                    { "k", eType.Keyword }, { "keyword", eType.Keyword },
                    { "t", eType.Tool }, { "gptool", eType.Tool },
                    { "r", eType.More }, { "more", eType.More },
                    { "l", eType.Layer }, { "layer", eType.Layer },
                    { "b", eType.Table }, { "table", eType.Table },
                    { "d", eType.Field }, { "field", eType.Field },
                    { "e", eType.Error }, { "error", eType.Error },
                });

        /// <summary>
        /// The numeric value of each member is used as an index into the icon array, so a member
        /// added without a matching slot gets the generic icon.
        /// </summary>
        public enum eType
        {
            Default,
            Function,
            Object,
            Method,
            Module,
            Keyword,
            Tool,
            More,
            Layer,
            Table,
            Field,
            Error
        }

        public readonly String Value;
        public readonly String Caption;
        public readonly eType Type;
        /// <summary>
        /// Offsets come from the "s"/"e" attributes. A negative StartFromOffset makes
        /// toCompletionItem rewrite the insert text as an arcpy-qualified name.
        /// </summary>
        public readonly int StartFromOffset;
        public readonly int EndFromOffset;
        public readonly string? description;
        /// <summary>
        /// True when the caption extends the value (see the constructor). It makes tool parsing use
        /// the caption instead of the value and stops get_insertion_text from using the combined
        /// part.
        /// </summary>
        public readonly bool is_compliting;
        public readonly int CursorOffset;

        /// <summary>
        /// Cache filled by parse_old_format on the first read of DisplayTextA or DisplayTextB for
        /// tool candidates; it stays null for every other kind.
        /// </summary>
        private string? _textA;
        private string? _textB;
        private string? _textAB;
        #region Construcnors
        /// <summary>
        /// Each attribute is accepted under a short or a long name, and the short one is checked
        /// first. A missing number becomes 0 and a missing text becomes empty. If int.Parse throws,
        /// the catch swallows it and every field assigned after that point keeps its default, e.g.
        /// Value stays null when "s" is not a number.
        /// </summary>
        public AutocompleteCandidate(System.Xml.Linq.XElement x)
        {
            Type = eType.Default;
            try
            {
                var v1 = x.Attribute("s") ?? x.Attribute("start");
                string? v1s = v1?.Value;
                StartFromOffset = (v1s != null) ? int.Parse(v1s) : 0;

                var v2 = x.Attribute("e") ?? x.Attribute("end");
                string? v2s = v2?.Value;
                EndFromOffset = (v2s != null) ? int.Parse(v2s) : 0;

                var v3 = x.Attribute("t") ?? x.Attribute("text");
                string? v3str = v3?.Value;
                Value = v3str ?? string.Empty;

                var v4 = x.Attribute("d") ?? x.Attribute("display");
                string? v4str = v4?.Value;
                Caption = v4str ?? string.Empty;

                var v7 = x.Attribute("o") ?? x.Attribute("cursoroffset");
                string? v7str = v7?.Value;
                CursorOffset = (v7str != null) ? int.Parse(v7str) : 0;

                var v5 = x.Attribute("v") ?? x.Attribute("datatype");
                string? v5str = v5?.Value;
                v5str ??= string.Empty;
                if (!name2type.Value.TryGetValue(v5str, out eType _type))
                    _type = eType.Default;
                Type = _type;

                description = x.Attribute("i")?.Value;
                // A candidate counts as completing when its start offset is 0, its caption is
                // longer than its value and it is not a More entry. Example: with "s" absent,
                // e="3", t="pri" and d="print()", 7 > 3, so is_compliting is true and
                // StartFromOffset becomes 3.
                if ((StartFromOffset == 0) && Caption.Length > Value.Length && _type != eType.More)
                    {is_compliting = true; StartFromOffset = EndFromOffset; }
                else 
                    is_compliting = false;
            }
            catch
            {
            }
        }
        #endregion

        #region Images
        /// <summary>
        /// Built once, on the first icon request, from application resources, with slots in eType
        /// order. A missing resource gives a null slot; if a lookup throws, that slot and all later
        /// ones stay null.
        /// </summary>
        private static readonly Lazy<ImageSource?[]> _completionTypeIcons = new Lazy<ImageSource?[]>(() =>
        {
            ImageSource?[] names = new ImageSource?[12];
            try
            {
                names[0] = Application.Current.Resources["PyWindowGeneric16"] as ImageSource;
                names[1] = Application.Current.Resources["PyWindowFunction16"] as ImageSource;
                names[2] = Application.Current.Resources["PyWindowObject16"] as ImageSource;
                names[3] = Application.Current.Resources["PyWindowMethod16"] as ImageSource;
                names[4] = Application.Current.Resources["PyWindowPackage16"] as ImageSource;
                names[5] = Application.Current.Resources["PyWindowKeyword16"] as ImageSource;
                names[6] = Application.Current.Resources["PyWindowTool16"] as ImageSource;
                names[7] = Application.Current.Resources["PyWindowMore16"] as ImageSource;
                names[8] = Application.Current.Resources["LayerGeneric16"] as ImageSource;
                names[9] = Application.Current.Resources["TableOpen16"] as ImageSource;
                names[10] = Application.Current.Resources["TableFieldsView16"] as ImageSource;
                names[11] = Application.Current.Resources["GenericDeleteRed16"] as ImageSource;
            }
            catch { }
            return names;
        });

        public ImageSource? IconSource
        {
            get
            {
                try
                {
                    ImageSource? ptIcon = null;
                    // Indexes by enum value, e.g. Type Error (11) picks slot 11. An out-of-range
                    // index or a null slot falls back to the generic slot 0.
                    if (_completionTypeIcons.Value.Length > (int)Type)
                        ptIcon = _completionTypeIcons.Value[(int)Type];
                    ptIcon ??= _completionTypeIcons.Value[0];

                    return ptIcon;
                }
                catch { return null; }
            }
        }
        #endregion

        /// <summary>
        /// Compares only value, caption and kind; offsets, description and cursor offset are
        /// ignored.
        /// </summary>
        public bool IsEquals(AutocompleteCandidate c)
        {
            return (Value == c.Value) && (Caption == c.Caption) && (Type == c.Type);
        }

        /// <summary>
        /// For tools, splits the caption (when completing) or the value (otherwise) and returns the
        /// first part. The split is repeated on each read while that part stays empty. For other
        /// kinds, or when the part is empty, the caption is returned.
        /// </summary>
        public string DisplayTextA
        {
            get
            {
                if (Type == eType.Tool)
                {
                    if (string.IsNullOrEmpty(_textA))
                        parse_old_format(is_compliting?Caption:Value, out _textAB, out _textA, out _textB);
                    if (!string.IsNullOrEmpty(_textA))
                        return _textA;
                }
                return Caption;
            }
        }
        /// <summary>
        /// Second part of a split tool text. Returns empty for other kinds, or when the split
        /// produced no first part.
        /// </summary>
        public string DisplayTextB
        {
            get
            {
                if (Type == eType.Tool)
                {
                    if (string.IsNullOrEmpty(_textB))
                        parse_old_format(is_compliting ? Caption : Value, out _textAB, out _textA, out _textB);
                    if (!string.IsNullOrEmpty(_textA))
                        return _textB!;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// For a non-completing tool, returns the combined part from parse_old_format, which exists
        /// only after DisplayTextA or DisplayTextB has been read. In every other case it returns
        /// the raw value.
        /// </summary>
        public string get_insertion_text()
        {
            if ((Type == eType.Tool) && !is_compliting)
            {
                if(!string.IsNullOrEmpty(_textAB))
                    return _textAB;
            }
            return Value;
        }
        /// <summary>
        /// A non-empty "i" attribute wins. Otherwise, a tool's combined text is reduced to a key
        /// and looked up in the system tool map, giving "• name •" followed by the summary on the
        /// next line, or null when nothing matches.
        /// </summary>
        public string? DescriptionText
        {
            get
            {
                string? retVal = null;
                if (!string.IsNullOrEmpty(description))
                {
                    if (retVal != null)
                        return description + "\n" + retVal;
                    else  
                        return description;
                }

                // Reading DisplayTextA here also runs the parse that sets _textAB.
                if ((Type == eType.Tool) && DisplayTextA != null)
                {
                    if (_textAB?.Length > 0)
                    {
                        // Example: "mod.Name()" trims to "mod.Name", drops everything through the
                        // first dot to give "Name", and is looked up as "name"; a dot at position
                        // 0 is kept.
                        var txt = _textAB.TrimEnd([')','(']);
                        var di = txt.IndexOf('.');
                        if (di > 0)
                            txt = txt.Substring(di+1);

                        if (_all_system_info.TryGetValue(txt.ToLower(), out string[]? nd))
                        {
                            string ph = "• " + nd[0] + " •\n" + nd[1];
                            if (retVal != null)
                                return ph + "\n" + retVal;
                            else
                                return ph;
                        }
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Keys are lower-cased short execute paths of system tools. Values hold the tool name at
        /// index 0 and its description at index 1. The map is empty until the background load
        /// completes.
        /// </summary>
        internal static Dictionary<string, string[]> _all_system_info = new Dictionary<string, string[]>();

        /// <summary>
        /// Queues the load as a framework idle action, so creating an instance never waits for it.
        /// </summary>
        static AutocompleteCandidate()
        {
            FrameworkApplication.QueueIdleAction(async () => {
                var all_infos = new Dictionary<string, string[]>();
                (await ToolboxUtil.GetToolsAsync(ToolboxUtil.system_toolboxes))?.ForEach((it) => {
                    try
                    {   var aa = it.getExecutePathShort(true).ToLower();
                        if (!(all_infos.ContainsKey(aa)))
                            all_infos.Add(aa, new string[]{ it.Name, it.description() }); 
                    }
                    catch { }
                });
                // The map is built locally and swapped in whole, so readers see either the old map
                // or the finished one, never a partly filled one.
                _all_system_info = all_infos;
            });
        }

    }
}
