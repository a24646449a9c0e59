/*
 * Flattens a tree of inlines into a lazy, depth-first sequence of leaf inlines. It descends into
 * hyperlinks and into containers that hold a TextObject. While a hyperlink's children are being
 * yielded, that hyperlink's Url is on top of HypelinkUrls, so a consumer can check the stack
 * during enumeration to learn which link the current leaf belongs to.
 */
using System;
using System.Collections.Generic;

namespace dalraRa.ReportingCoreBase
{
	public class InlineFlatIterator : IEnumerable<TextInline>
	{
		IEnumerable<TextInline> inlines;

		public InlineFlatIterator(IEnumerable<TextInline> inlines)
		{
			this.inlines = inlines;
			HypelinkUrls = new Stack<String>(1);
		}

		public Stack<String> HypelinkUrls { get; private set; }

		public IEnumerator<TextInline> GetEnumerator()
		{
			foreach (TextInline run in UnwindInlines(inlines))
				yield return run;
		}

		private IEnumerable<TextInline> UnwindInlines(IEnumerable<TextInline> inlines)
		{
			foreach (TextInline inline in inlines)
				if (inline is TextRun)
					yield return inline;
				else if (inline is InlineContainer)
				{
					// A container with non-text content is yielded as a single leaf. A container
					// with null content produces nothing.
					Content content = ((InlineContainer)inline).Content;
					if (content is TextObject)
					{
						foreach (TextInline run in UnwindInlines(((TextObject)content).Inlines))
							yield return run;
					}
					else if (content != null)
						yield return inline;
				}
				else if (inline is HyperlinkObject)
				{
					HyperlinkObject hyperlinkObject = (HyperlinkObject)inline;
					// The Url is pushed before the children are visited and popped after them.
					// With nested hyperlinks the innermost Url is on top.
					HypelinkUrls.Push(hyperlinkObject.Url);
					foreach (TextInline run in UnwindInlines(hyperlinkObject.Inlines))
						yield return run;
					HypelinkUrls.Pop();
				}
				else
					yield return inline;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
