/*
 * Supplies Python-window autocompletion. On a request it captures the caret's line text and
 * column, then on a thread-pool thread parses the XML from ProviderUtils.GetAutocomplete, turning
 * each candidate element into an AutocompleteCandidate and then a CompletionItem. Back on the UI
 * dispatcher it opens the completion session or, when no session was built, shows the reply's help
 * text as quick info. RequestSession returns false on every path, so the editor does not wait; any
 * popup appears later.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Text;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	public class PyCompletionProvider : CompletionProviderBase
	{
		public PyCompletionProvider() : base()
		{
			// Each new provider starts with the ProviderUtils cache cleared.
			ProviderUtils.clean_cache();
		}
		public override bool RequestSession(QuaneniaSoftware.Windows.Controls.SyntaxEditor.IEditorView view, bool canCommitWithoutPopup)
		{
			// No request is made while the geoprocessing thread is busy.
			if (ArcGIS.Desktop.GeoProcessing.GeoprocessingModule.IsGPThreadBusy())
				return false;
			var rd = view.CurrentSnapshot.GetReader(view.Selection.CaretOffset);
			var ctl = rd.SnapshotLine;
			string cur_str = ctl.Text;
			// Caret column within its line, e.g. caret offset 120 on a line starting at 110 gives
			// 10.
			int pos = view.Selection.CaretOffset - ctl.StartOffset;
			// Line text, column, view, commit flag and provider travel to the worker as one state
			// object; the worker reads only the text and column before returning to the
			// dispatcher.
			Tuple<string, int, QuaneniaSoftware.Windows.Controls.SyntaxEditor.IEditorView, bool, PyCompletionProvider> tpl = new(cur_str, pos, view, canCommitWithoutPopup, this);

			ThreadPool.QueueUserWorkItem(async (args) => {
				var x = args as Tuple<string, int, QuaneniaSoftware.Windows.Controls.SyntaxEditor.IEditorView, bool, PyCompletionProvider>;
				QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.CompletionSession? session = null;
				string? help_etl = null;
				try
				{
					string? aotucompl_x = await ProviderUtils.GetAutocomplete(x.Item1, x.Item2);
					if (string.IsNullOrEmpty(aotucompl_x))
						return;

					// Expected shape: an autocompletelookup root with an optional help child and a
					// candidates child. A parse error lands in the catch with both session and
					// help still null, so nothing is shown.
					System.Xml.Linq.XElement root = System.Xml.Linq.XDocument.Parse(aotucompl_x).Element("autocompletelookup");
					if (root == null)
						return;
					help_etl = root.Element("help")?.Value;
					System.Xml.Linq.XElement candidates = root.Element("candidates");
					if (candidates == null)
						return;

					// An empty candidates element builds no session, which lets the help text be
					// shown instead.
					if (!candidates.IsEmpty)
					{
						session = new CompletionSession()
						{
							CanCommitWithoutPopup = x.Item4
						};
						session.Committed += Session_Committed;
						session.AllowedCharacters = new QuaneniaSoftware.Text.RegularExpressions.CharClass("_.");
						// Both long "candidate" and short "c" elements are read, long ones first.
						// The projection runs lazily inside AddRange within the batch.
						IEnumerable<CompletionItem> ci2insert = candidates.Descendants("candidate").Concat(candidates.Descendants("c")).Select(candidate => {
							AutocompleteCandidate ac = new AutocompleteCandidate(candidate);
							string _cur_ = x.Item1;
							return toCompletionItem(in _cur_, x.Item2, in ac);
						});
						using (session.Items.CreateBatch())
						{
							session.Items.AddRange(ci2insert);
						}
						// With more than one item the popup is forced, even if the caller allowed
						// committing a single match directly.
						if (session.Items.Count > 1)
							session.CanCommitWithoutPopup = false;
					}                    
				}
				catch
				{
				}
				var view = x.Item3;
				// The session and quick info are opened through the application dispatcher. Invoke
				// blocks the worker until that work is done.
				Application.Current.Dispatcher.Invoke(() => {
					session?.Open(view);

					if ((session == null) && !string.IsNullOrEmpty(help_etl))
					{
						// Expands the <BI> shorthand into nested bold and italic HTML before
						// rendering.
						help_etl = help_etl.Replace("<BI>", "<b><i>");
                        help_etl = help_etl.Replace("</BI>", "</i></b>");
						var quickInfo = new QuickInfoSession()
						{
							Content = new HtmlContentProvider(help_etl).GetContent()
						};
						quickInfo.Open(view, new TextRange(view.Selection.CaretOffset));
                    }
                });
			}, tpl);
			return false;
		}
		/// <summary>
		/// After a commit whose selected item text contains an opening parenthesis, asks the view's
		/// IntelliPrompt for a quick-info session.
		/// </summary>
		private static void Session_Committed(object sender, EventArgs e)
		{
			if (sender is CompletionSession session)
			{
				if(session.Selection.Item.Text.Contains('('))
					session.View.IntelliPrompt.RequestQuickInfoSession();
			}
		}

		private static CompletionItem toCompletionItem(in string cur_str, int pos, in AutocompleteCandidate ac)
		{
			string text = ac.Value;
			string? commitKey = null;
			string displ = ac.Caption;
			// A negative start offset qualifies the text with arcpy. A tool with parts A "Clip"
			// and B "analysis" becomes "arcpy.analysis.Clip", shown as "Clip [analysis]"; a
			// function becomes "arcpy." plus its caption. A trailing "()" is cut to "(" and ")" is
			// passed as the item's commit key, e.g. "arcpy.f()" becomes "arcpy.f(".
			if (ac.StartFromOffset < 0)
			{
                if (ac.Type == AutocompleteCandidate.eType.Tool)
					{ text = "arcpy." + ac.DisplayTextB + "." + ac.DisplayTextA; displ = ac.DisplayTextA + " [" + ac.DisplayTextB + "]"; }
				else if (ac.Type == AutocompleteCandidate.eType.Function)
					{ text = "arcpy." + ac.DisplayTextA; }
                if (text.EndsWith("()"))
				{ text = text.Substring(0, text.Length - 1); commitKey = ")"; }
            }

            var itm = new CompletionItem(displ ?? "",
				new CommonImageSourceProvider(type2type(ac.Type)),
				new PlainTextContentProvider(ac.description),
				text,
				commitKey,
				null);
			return itm;
		}

		/// <summary>
		/// Layer and Table share one image. Default, Keyword, More and Error all fall to the
		/// default case.
		/// </summary>
		static CommonImageKind type2type(AutocompleteCandidate.eType type)
		{
			switch (type)
			{
				case AutocompleteCandidate.eType.Function: return CommonImageKind.Method;
				case AutocompleteCandidate.eType.Method: return CommonImageKind.Method;
				case AutocompleteCandidate.eType.Object: return CommonImageKind.Constant;
				case AutocompleteCandidate.eType.Tool: return CommonImageKind.ExtensionMethod;
				case AutocompleteCandidate.eType.Module: return CommonImageKind.Namespace;
				case AutocompleteCandidate.eType.Field: return CommonImageKind.Property;
				case AutocompleteCandidate.eType.Layer: return CommonImageKind.OpenTag;
				case AutocompleteCandidate.eType.Table: return CommonImageKind.OpenTag;
				default: return CommonImageKind.Field;
			}
		}
	}

}
