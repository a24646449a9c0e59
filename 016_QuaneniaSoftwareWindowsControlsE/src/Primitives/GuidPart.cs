/*
 * Gives a GUID field a spin action and claims the remaining text when parsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a GUID editor part.
	/// </summary>
	internal class GuidPart : FormattedPartBase<Guid?>, ISpinnablePart<Guid?>
	{
		/// <inheritdoc/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<Guid?> request)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			if (request.Value == null)
				return false;

			// Every Kind replaces a non-null value with a new GUID, and the result is reported as
			// changed without comparing.
			request.Value = GuidHelper.CreateNewGuid();
			return true;
		}

		/// <inheritdoc/>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
		{
			offset = text.Length;

			return (offset > startOffset);
		}
	}
}
