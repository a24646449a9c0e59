/*
 * Builds and updates the WPF flow document that holds the code assistant conversation.
 * new_ai_request puts a Section at the top of the document with the user's prompt paragraph and a
 * placeholder response table, and returns that Section. Each ipc_message is then passed to
 * update_ai_request, which swaps the Section's last block for a new table built by
 * make_ai_responce, reusing the previous title and button paragraphs when their state has not
 * changed. add_welcome builds the starting section tagged 0, which the first request clears. When
 * a message reports the model is not installed, add_install supplies an install button that
 * streams install progress into its own paragraph and offers a link to rerun the request.
 */
using ArcGIS.Desktop.Framework.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.GeoProcessing.AI.CodeAssistant {
    public static class FormatDocumentUtil {
        /// <summary>
        /// Brushes are looked up in application resources on first use rather than at type
        /// initialization; each is null when the key is missing or is not a Brush.
        /// </summary>
        private static readonly Lazy<Brush> Esri_Gray100 = new(() => Application.Current.TryFindResource("Esri_Gray100") as Brush);
        private static readonly Lazy<Brush> Esri_Orange4 = new(() => Application.Current.TryFindResource("Esri_Orange4") as Brush);
        private static readonly Lazy<Brush> Esri_Red6 = new(() => Application.Current.TryFindResource("Esri_Red6") as Brush);
        private static readonly Lazy<Brush> Esri_BlueDark = new(() => Application.Current.TryFindResource("Esri_BlueDark") as Brush);

        /// <summary>
        /// Label shown as the title of finished responses. It is set only from the first
        /// generate-log message seen while it is empty, and nothing here resets it, so it holds
        /// across later requests.
        /// </summary>
        private static string _current_model = "";

        private const string install_text = "The AI model is currently unavailable.\r\n\r\nWould you like to download and install the required components?\r\n\r\n";

        /// <summary>
        /// An empty name or "CircularAnimationControl" gives a 16x16 spinner; any other name is
        /// looked up as a DrawingImage in the main window's resources. Tag keeps the name in both
        /// cases.
        /// </summary>
        private static FrameworkElement make_image(string res_name) {
            if(string.IsNullOrEmpty(res_name) || res_name == "CircularAnimationControl")
                return new CircularAnimationControl() {
                    Width = 16, Height = 16,
                    Margin = new Thickness(0, 0, 4, -2),
                    Tag = res_name,
                    Visibility = Visibility.Visible
                };

            return new Image() {
                Source = Application.Current.MainWindow.TryFindResource(res_name) as DrawingImage,
                Width = 16, Height = 16,
                Margin = new Thickness(0, 0, 4, -2),
                Tag = res_name
            };
        }

        /// <summary>
        /// The paragraph's Tag stores the raw prompt; update_ai_request and continue_user_request
        /// read it back from the section's first block.
        /// </summary>
        private static Paragraph make_p1(in string user) {
            var p = new Paragraph {
                Padding = new Thickness(6), Margin = new Thickness(6, 16, 6, 0),
                Background = Esri_Gray100.Value, Tag = user
            };
            var bo = new Bold();
            bo.Inlines.Add(new Run("> ") { Foreground = Esri_Orange4.Value });
            bo.Inlines.Add(new Run(user));
            p.Inlines.Add(bo);
            return p;
        }

        /// <summary>
        /// +------------+------------+
        /// |  image     | btn copy   |
        /// +------------+------------+
        /// |            text         |
        /// +------------+------------+
        /// </summary>
        private static Block make_ai_responce(in string request, in ipc_message msg, in Block from = null) {
            // The previous response table, or null for the placeholder; its title and button
            // paragraphs are reused when their state matches, so a spinner or button is not
            // rebuilt on every streamed message.
            var tbl = from as Table;
            var table = new Table { Padding = new Thickness(0, 0, 0, 6), Margin = new Thickness(12, 4, 6, 0) };
            table.Columns.Add(new TableColumn { Width = new GridLength(0.5, GridUnitType.Star) });
            table.Columns.Add(new TableColumn { Width = new GridLength(0.5, GridUnitType.Star) });
            table.RowGroups.Add(new TableRowGroup());
            var row = new TableRow();
            Paragraph title = null;
            // image_s is the title icon, image_c the right-column button icon (empty means no
            // button), text_t the title text, text_c the blue body text and text_o red error text
            // appended after it.
            string image_s, image_c, text_t, text_c;
            string text_o = string.Empty;
            // img_type becomes the title paragraph's Tag; the old title is reused only when its
            // Tag equals the new value, e.g. two successive partial messages (both 6) keep the
            // same spinner and title text.
            int img_type;
            string status = "";
            string udir = "";
            switch(msg.kind) {
                case "initializing" : {
                    img_type = 0;
                    image_s = "CircularAnimationControl";
                    image_c = "";
                    text_t = "Initializing...";
                    text_c = "";
                    break;
                }
                case "generate-begin": {
                    img_type = 6;
                    image_s = "CircularAnimationControl";
                    image_c = "GenericButtonRed16";
                    (udir, status, _) = msg.value_as_triple();
                    text_t = "[" + udir + "] Generating...";
                    text_c = "";
                    break;
                }
                case "generate-log": {
                    if(string.IsNullOrEmpty(_current_model)) {
                        (_, _, string lmsg) = msg.value_as_triple();
                        // The log text is checked for a fixed model marker to pick between the two
                        // labels.
                        _current_model = (lmsg != null && lmsg.Contains("\"model\": \"1-mini-2025-")) ? "GPT 4.1 mini" : "Phi";
                    }
                    // Log messages change nothing on screen; returning the old block makes
                    // update_ai_request remove it and add it back with the message's id as its
                    // Tag.
                    return from;
                }
                case "generate-end" : {
                    image_c = "";
                    text_t = _current_model;
                    img_type = 2;

                    (udir, status, text_c) = msg.value_as_triple();

                    // On "ok" the title shows the AI icon and a copy button is offered for the
                    // generated text; otherwise the text moves to text_o so it shows in red, with
                    // "error" when it is null, and no button is offered.
                    if(status == "ok") { 
                        image_s = "AI16";
                        image_c = "CopyURL16";
                    }
                    else {
                        image_s = "GenericError16";
                        text_o = text_c ?? "error";
                        text_c = "";
                    }
                    break;
                }
                default : {
                    // Streamed partial messages keep the spinner and a cancel button; text_c
                    // carries the text received so far, and a non-ok status is shown in red below
                    // it.
                    if(msg.kind != null && msg.kind.StartsWith("generate-partial")) {
                        img_type = 6;
                        image_s = "CircularAnimationControl";
                        image_c = "GenericButtonRed16";
                        (udir, status, text_c) = msg.value_as_triple();
                        text_t = "[" + udir + "] Generating...";
                        if(status != "ok") {
                            text_o = status;
                        }
                    }
                    else {
                        // Any other kind is shown as a finished plain message, with the icon
                        // chosen by CodeAssistantUtil.IsOK.
                        image_s = CodeAssistantUtil.IsOK(msg) ? "AI16" : "GenericError16";
                        image_c = "";
                        text_t = "";
                        text_c = msg.value_as_string() ?? "";
                        img_type = 2;
                    }
                    break;
                }
                // Status messages are checked in order: model not installed (warning, install
                // content added in the body later), queued (spinner with cancel), install in
                // progress (warning text), then any other status (plain AI icon).
                case "status": {
                    (udir, status, _) = msg.value_as_triple();
                    if(msg.IsModelNotInstalled()) {
                        image_s = "GenericWarning16";
                        image_c = "";
                        text_t = "";
                        img_type = 3;
                        text_c = "";
                        break;
                    }
                    if(status == "generate-queue") {
                        // Queueing... State
                        img_type = 4;
                        image_s = "CircularAnimationControl";
                        image_c = "GenericButtonRed16";
                        text_t = "[" + udir + "] queueing...";
                        text_c = "";
                        break;
                    }
                    if(status == "install-progress") {
                        img_type = 5;
                        image_s = "GenericWarning16";
                        image_c = "";
                        text_t = "";
                        text_c = "Module installation in progress... Try again layer.";
                        break;
                    }
                    image_s = "AI16";
                    image_c = "";
                    text_t = "";
                    img_type = 5;
                    text_c = "";
                    break;
                }
                case "exception":
                case "error":
                    image_s = "GenericError16";
                    image_c = "";
                    text_t = "";
                    img_type = 2;
                    text_o = msg.value_as_string() ?? "error";
                    text_c = "";
                    // Errors tied to a prompt also post feedback with that prompt and the message.
                    if(!string.IsNullOrEmpty(request)) {
                        // ** Feed back paramer error
                        CodeAssistantUtil.PostUserFeedback(request, msg, "I_agree");
                    }
                    break;
            }

            // title line
            if(tbl != null) {
                // Titles built here always carry an int Tag, so the previous table's first-cell
                // paragraph can be compared by img_type.
                var t = tbl.RowGroups[0].Rows[0].Cells[0].Blocks.FirstBlock as Paragraph;
                if(t != null && (int)t.Tag == img_type)
                    title = t;
            }
            if(title is null) {
                // A new title holds the icon inline followed by the title text; Name records the
                // icon resource name.
                title = new Paragraph(new InlineUIContainer(make_image(image_s))) {
                    TextAlignment = TextAlignment.Left, Margin = new Thickness(0, 0, 0, 2),
                    Name = image_s, Tag = img_type
                };
                title.Inlines.Add(new Run(text_t));
            }
            row.Cells.Add(new TableCell(title));

            // image line
            Paragraph image = null;
            if(tbl != null) {
                var t = tbl.RowGroups[0].Rows[0].Cells[1].Blocks.FirstBlock as Paragraph;
                // The button paragraph is reused when its Name equals image_c, including when both
                // are empty, so an unchanged cancel button keeps its click handler.
                if(t != null && t.Name == image_c)
                    image = t;
            }
            if(image == null) {
                // With an empty image_c this paragraph stays empty but still fills the second
                // column.
                image = new Paragraph { TextAlignment = TextAlignment.Right, Name = image_c };
                if(!string.IsNullOrEmpty(image_c)) {
                    var h = new Hyperlink(new InlineUIContainer(make_image(image_c))) {
                        Name = image_c, TextDecorations = null, Background = Esri_Gray100.Value,
                        ToolTip = image_c == "GenericButtonRed16" ? ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources.CancelButtonText : ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources.PyWindow_Copy,
                        CommandParameter = image_c == "GenericButtonRed16" ? msg._hReference : (new string[2] { request , text_c }),
                    };
                    h.Click += image_c == "GenericButtonRed16" 
                        ? new RoutedEventHandler((object o, RoutedEventArgs e) => {
                            var h = o as Hyperlink;
                            // Cancels only while the connection handle is still alive; otherwise
                            // the click does nothing.
                            if(h != null && h.CommandParameter is WeakReference<ConnectionHandle> hr) {
                                if(hr.TryGetTarget(out var handle))
                                    handle.TryCancel();
                            }
                        })
                        : new RoutedEventHandler((object o, RoutedEventArgs e) => {
                            var h = o as Hyperlink;
                            // The clipboard gets two header comment lines, the second naming the
                            // prompt, followed by the generated code.
                            if(h != null && h.CommandParameter is string[] s)
                                Clipboard.SetText("# Code generated by ArcGIS Pro Arcpy Code Assistant Beta\n# Prompt: " + s[0] + "\n" + s[1]);
                       });

                    image.Inlines.Add(h);
                }
            }
            if(image != null)
                row.Cells.Add(new TableCell(image));
            table.RowGroups[0].Rows.Add(row);

            // text line
            var text = new Paragraph();
            // For a model that is not installed, the body becomes the install text, the Install
            // button and the optional model info link instead of message text.
            if(msg.IsModelNotInstalled()) {
                // ** add hyperlink
                text.Inlines.AddRange(add_install(msg._hReference));
            }
            else {
                switch(msg.kind) {
                    case "error":
                    case "exception":
                        // Both error kinds set text_c to empty, so whenever a previous table
                        // exists its body paragraph is reused, keeping text already streamed
                        // visible with the error appended in red.
                        if(tbl != null && string.IsNullOrEmpty(text_c)) {
                            var i = tbl.RowGroups[0].Rows[1].Cells[0].Blocks.FirstBlock as Paragraph;
                            if(i != null)
                                text = i ?? text;
                        }
                        break;
                }

                // ** info
                if(!string.IsNullOrEmpty(text_c))
                    text.Inlines.Add(new Run(text_c) { Foreground = Esri_BlueDark.Value });
                // ** error or warn
                if(!string.IsNullOrEmpty(text_o)) {
                    // The line break is added only when the body already holds something.
                    if(text.Inlines.Count > 0)
                        text.Inlines.Add(new LineBreak());
                    text.Inlines.Add(new Run(text_o) { Foreground = Esri_Red6.Value });
                }
            }

            row = new TableRow();
            // The body cell spans both columns of the table.
            row.Cells.Add(new TableCell(text) { ColumnSpan = 2 });
            table.RowGroups[0].Rows.Add(row);

            return table;
        }

        /// <summary>
        /// Accepts a FlowDocumentScrollViewer, whose selection is first collapsed to its start, or
        /// a FlowDocument; anything else returns null. The returned Section is the handle later
        /// passed to update_ai_request.
        /// </summary>
        public static object new_ai_request(object o, in string request) {
            FlowDocument ft;
            if(o is FlowDocumentScrollViewer doc) {
                doc.Selection.Select(doc.Selection.Start, doc.Selection.Start);
                ft = doc.Document;
            }
            else if(o is FlowDocument ft1) {
                ft = ft1;
            }
            else
                return null;

            // A first block tagged 0 is the welcome section from add_welcome, so it is cleared
            // before the first real request is shown.
            if(ft.Blocks.FirstBlock?.Tag is int type && type == 0)
                ft.Blocks.Clear();

            // The Tag is computed before insertion: the first request after the welcome is cleared
            // gets 1, the next gets 2.
            var sec = new Section(make_p1(in request)) { Tag = ft.Blocks.Count + 1 };
            var b2 = make_ai_responce(in request, new ipc_message("ok", "initializing", null));
            sec.Blocks.Add(b2);
            if(ft.Blocks.Count > 0) {
                // The newest request is put at the top of the document.
                ft.Blocks.InsertBefore(ft.Blocks.FirstBlock, sec);
            }
            else {
                ft.Blocks.Add(sec);
            }
            return sec;
        }

        /// <summary>
        /// Returns true when s is not a Section; otherwise returns whether the message is OK and
        /// reports the model as not installed.
        /// </summary>
        public static bool update_ai_request(object s, in ipc_message msg) {
            var sec = s as Section;
            if(sec == null) return true;

            var user_request = (sec.Blocks.FirstBlock as Paragraph)?.Tag as string ?? string.Empty;
            var old_block = sec.Blocks.LastBlock;
            // The id names what the message would draw: a status by its status field, a
            // "generate-partial" message by its text length, anything else by kind. E.g. two
            // partial messages of 120 characters share "generate-partial:120", so the second one
            // is skipped.
            string id = msg.kind switch {
                "status" => msg.kind + ":" + msg.value_as_triple().Item2,
                "generate-partial" => $"generate-partial:{msg.value_as_string().Length}",
                _ => msg.kind
            };
            bool is_model_install = msg.IsOK() && msg.IsModelNotInstalled();
            // The placeholder table has no Tag, so the first message always redraws it; a repeated
            // id returns without rebuilding.
            if((string)(old_block as FrameworkContentElement).Tag == id)
                return is_model_install;

            var b = make_ai_responce(user_request, in msg, old_block);
            b.Tag = id;

            // The old block is removed only after the new one is built, because make_ai_responce
            // reads its paragraphs.
            sec.Blocks.Remove(old_block);
            sec.Blocks.Add(b);

            return is_model_install;
        }

        /// <summary>
        /// The welcome section is tagged 0 so new_ai_request recognizes and clears it. Its first
        /// line becomes a centered bold heading; in the rest, empty strings become line breaks and
        /// lines starting with '&gt;' show an orange marker followed by blue example text.
        /// </summary>
        internal static Block add_welcome() {
            var s = new Section { Tag = 0 };
            s.Blocks.Add(new Paragraph(new Bold(new Run(welcome[0]))) { TextAlignment = TextAlignment.Center, Padding = new Thickness(0, 12, 0, 12) });
            var content = new Paragraph { Padding = new Thickness(12, 0, 12, 0) };

            content.Inlines.AddRange(
                welcome.Skip(1).Select(str => {
                    if(string.IsNullOrEmpty(str))
                        return (Inline)new LineBreak();
                    if(str[0] == '>') {
                        var t = new Span();
                        t.Inlines.Add(new Run(">") { Foreground = Esri_Orange4.Value });
                        t.Inlines.Add(new Run(str[1..]) { Foreground = Esri_BlueDark.Value });
                        return t;
                    }
                    return new Run(str);
                })
            );

            // An optional banner file named in the config is appended in gray; any read failure is
            // ignored and the banner is omitted.
            if(CodeAssistantUtil.get_config().TryGetValue("banner_path", out var fn)) {
                try {
                    var ts = File.ReadAllText(fn);
                    content.Inlines.Add(new LineBreak());
                    content.Inlines.Add(new LineBreak());
                    content.Inlines.Add(new Run(ts) { Foreground = Application.Current.TryFindResource("Esri_Gray150") as Brush });
                }
                catch { }
            }
            s.Blocks.Add(content);
            return s;
        }

        /// <summary>
        /// Walks up logical parents starting from e's parent (e itself is not tested) and returns
        /// the nearest one of type T, or null once a parent is missing or is not a TextElement.
        /// </summary>
        public static T find_parent<T>(TextElement e) where T : TextElement {
            while(e != null) {
                if((e as FrameworkContentElement)?.Parent is T p)
                    return p;
                e = (e as FrameworkContentElement)?.Parent as TextElement;
            }
            return null;
        }

        /// <summary>
        /// Reruns generation for the prompt stored in the section's first paragraph and feeds each
        /// message to update_ai_request; does nothing if the connection handle is gone.
        /// </summary>
        private static async void continue_user_request(Section section, WeakReference<ConnectionHandle> hr) {
            if(hr.TryGetTarget(out var handle)) {
                string user = (section.Blocks.FirstBlock as Paragraph).Tag as string;
                await foreach(ipc_message m in CodeAssistantUtil.Generate(handle, user, true)) {
                    update_ai_request(section, m);
                }
            }
        }

        /// <summary>
        /// The items are produced lazily as the caller's AddRange enumerates them: install text,
        /// the Install button, then the optional model info link.
        /// </summary>
        private static IEnumerable<Inline> add_install(WeakReference<ConnectionHandle> hr) {
            yield return new Run(install_text);

            var btn = new Button {
                Tag = "install_model",
                Content = "Install...",
                ToolTip = "Click to download",
                Padding = new Thickness(4, 2, 4, 2),
                CommandParameter = hr
            };
            var icm = new InlineUIContainer(btn);

            // The handler finds the paragraph that holds the button, disables the button, and
            // streams install messages into that paragraph.
            var evt = new RoutedEventHandler(async (object o, RoutedEventArgs e) => {
                var btn = o as Button;
                InlineUIContainer i_uic = (btn as FrameworkElement)?.Parent as InlineUIContainer;
                Paragraph p = find_parent<Paragraph>(i_uic);
                if(p is null) return;

                // Collects the temporary spinner, the "Installation begin." run and its line break
                // so they can be removed when the stream ends; on a failed install the list is
                // cleared, so they stay visible with the error.
                var rm_list = new List<Inline>();

                btn.IsEnabled = false;
                var fn_progress = (ipc_message m) => {
                    if(m.kind == "install-begin") {
                        p.Inlines.Add(new LineBreak());
                        p.Inlines.Add(new LineBreak());
                        p.Inlines.Add(new InlineUIContainer(make_image("CircularAnimationControl")));
                        rm_list.Add(p.Inlines.LastInline);
                        p.Inlines.Add(new Run("Installation begin."));
                        rm_list.Add(p.Inlines.LastInline);
                        p.Inlines.Add(new LineBreak());
                        rm_list.Add(p.Inlines.LastInline);
                        // This last run is not in rm_list; install-partial and install-end
                        // overwrite its Text, so it stays as the progress or completion line.
                        var r = new Run("Wait to complete...");
                        p.Inlines.Add(r);
                    }
                    else if(m.kind == "install-partial") {
                        var s = m.value_as_triple().Item3;
                        // A "progressor:" prefix is stripped before the text is shown.
                        var txt = s.StartsWith("progressor:") ? s.Substring("progressor:".Length) : s;
                        (p.Inlines.LastInline as Run).Text = txt;
                    }
                    else if(m.kind == "install-end") {
                        // On "ready" a Continue link is added; clicking it reruns the request for
                        // the enclosing Section through the message's connection reference.
                        if(m.value_as_triple().Item2 == "ready") {
                           (p.Inlines.LastInline as Run).Text = "Installation is complete.";
                            p.Inlines.Add(new LineBreak());
                            var l1 = new Hyperlink(new Run("Continue")) {
                                ToolTip = "Click to continue"
                            };
                            l1.Click += (s, t) => {
                                continue_user_request(find_parent<Section>(s as TextElement), m._hReference);
                            };
                            p.Inlines.Add(l1);
                        } 
                        else {
                            btn.IsEnabled = true;
                            rm_list.Clear();
                            p.Inlines.Add(new Run(m.value_as_string()));
                        }
                    }
                };
                if(btn.CommandParameter is WeakReference<ConnectionHandle> hr && hr.TryGetTarget(out var handle)) {
                    await foreach(ipc_message m in CodeAssistantUtil.InstallModules(handle)) {
                        // A non-OK message re-enables the button and appends its raw value, then
                        // still goes to fn_progress; OK messages that report the model as not
                        // installed are skipped.
                        if(!m.IsOK()) {
                            btn.IsEnabled = true;
                            p.Inlines.Add(new Run(m.value.ToString()));
                        }
                        else if(m.IsModelNotInstalled()) {
                            continue;
                        }
                        fn_progress(m);
                    }

                    // Runs once the install stream has finished.
                    foreach(var ri in rm_list)
                        p.Inlines.Remove(ri);
                }

            });

            btn.Click += evt;
            btn.CommandParameter = hr;

            yield return icm;

            // Adds the model info link only when the config has "model_info_url"; the link text
            // defaults to the URL's path unless "model_info_title" is set.
            if(CodeAssistantUtil.get_config()?.TryGetValue("model_info_url", out var model_info_url) is true) {
                yield return new LineBreak();
                yield return new LineBreak();
                yield return new Run("For more information about the model, please visit this website");
               
                var uri = new Uri(model_info_url);
                string title = uri.LocalPath;
                if(CodeAssistantUtil.get_config()?.TryGetValue("model_info_title", out var model_info_title) is true)
                    title = model_info_title;

                var model_link = new Hyperlink(new Run(title)) {
                    NavigateUri = uri,
                    ToolTip = model_info_url
                };
                model_link.RequestNavigate += xdoc.doNavigate;

                yield return new LineBreak();
                yield return model_link;
            }
        }

        /// <summary>
        /// The first line is the welcome heading; the others follow the empty-line and '&gt;'
        /// formatting in add_welcome.
        /// </summary>
        private static readonly string[] welcome = [
            "Thanks for participating in the ArcPy Assistant Beta Program!",
            "",
            "The assistant is designed to assist you in Python scripting and is trained on the ArcPy module for ArcGIS Pro 3.5. Prompt the assistant with what you want to accomplish, and it will return a Python code snippet that you can copy.",
            "",
            "",
            "For example, you might ask one of the following:",
            "",
            "> Create a new point feature class",
            "",
            "> How many records in the dataset?",
            "",
            "> List the feature classes in my geodatabase"
        ];
    }
}
