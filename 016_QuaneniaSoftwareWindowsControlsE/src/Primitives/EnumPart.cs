/*
 * Spins an enum field between the request's Minimum and Maximum, and claims the remaining text
 * when parsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QuaneniaSoftware.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents an editor part for an <see cref="Enum"/> field.
	/// </summary>
	internal class EnumPart : PartBase<object>, ISpinnablePart<object>
	{
		/// <inheritdoc/>
		public bool ApplyIncrementalChange(IncrementalChangeRequest<object> request)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			if (request.Value == null)
				return false;

			var oldValue = request.Value;
			if (oldValue != null)
			{
				switch (request.Kind)
				{
					case IncrementalChangeRequestKind.Decrease:
					case IncrementalChangeRequestKind.MultipleDecrease:
						// Any decrease jumps straight to Minimum rather than stepping; only when
						// already at Minimum, with a non-default wrap mode and a Maximum set, does
						// it wrap to Maximum. Increases mirror this toward Maximum.
						if ((oldValue.Equals(request.Minimum)) && (request.SpinWrapping != SpinWrapping.Default) && (request.Maximum != null))
							request.Value = request.Maximum;
						else if (request.Minimum != null)
							request.Value = request.Minimum;
						break;
					case IncrementalChangeRequestKind.Increase:
					case IncrementalChangeRequestKind.MultipleIncrease:
						if ((oldValue.Equals(request.Maximum)) && (request.SpinWrapping != SpinWrapping.Default) && (request.Minimum != null))
							request.Value = request.Minimum;
						else if (request.Maximum != null)
							request.Value = request.Maximum;
						break;
				}
			}

			// object.Equals compares the boxed values, whereas != on object would compare
			// references.
			return !object.Equals(oldValue, request.Value);
		}

		/// <inheritdoc/>
		public override bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
		{
			// Consumes everything from startOffset to the end; null text throws here.
			offset = text.Length;

			return (offset > startOffset);
		}
	}
}
