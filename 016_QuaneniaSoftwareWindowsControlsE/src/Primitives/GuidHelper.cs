#pragma warning disable 1591

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Defines methods used to help generate UI features.
	/// </summary>
	internal static class GuidHelper {
		public const string DefaultFormat = "D";

		/// <summary>
		/// Converts a nullable <see cref="Guid"/> to a <see cref="String"/>.
		/// </summary>
		/// <param name="value">The Guid value to convert to a String.</param>
		/// <param name="format">The format pattern of the Guid value.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		public static string ConvertToString(Guid? value, string format) {
			if (value == null)
				return null;

			string result = value.Value.ToString(format);
			// A single upper-case format letter yields upper-case hex digits; anything else yields
			// lower case.
			if ((format != null) && (format.Length == 1) && (Char.IsUpper(format[0])))
				return result.ToUpperInvariant();
			return result.ToLowerInvariant();
		}

		/// <summary>
		/// Creates a new random <see cref="Guid"/>.
		/// </summary>
		public static Guid CreateNewGuid() {
			return Guid.NewGuid();
		}

		/// <summary>
		/// Generates an ordered list of <see cref="IPart"/> objects to use when constructing a UI primitive for the <see cref="GuidEditor"/>.
		/// </summary>
		/// <param name="format">The format specification that determines the formatting.</param>
		public static IList<IPart> GenerateParts(string format) {
			format = GuidHelper.GetResolvedFormat(format);

			List<IPart> parts = new List<IPart>();
			GuidPart part = new GuidPart();
			part.Format = format;
			parts.Add(part);

			return new global::System.Collections.ObjectModel.ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// Gets the resolved format specification used to convert a value to and from its String representation.
		/// </summary>
		/// <param name="format">The format specification that determines the formatting.</param>
		public static string GetResolvedFormat(string format) {
			if (format != null)
				format = format.Trim();
			// Only the single letters N, D, B or P in either case are accepted; anything else
			// falls back to D.
			if ((format == null) || (format.Length != 1) || (!("NnDdBbPp".Contains(format))))
				format = GuidHelper.DefaultFormat;

			return format;
		}

		/// <summary>
		/// Attempts to convert a <see cref="String"/> value to a <see cref="Guid"/>.
		/// </summary>
		/// <param name="text">The string text to convert.</param>
		/// <param name="value">The resulting Guid value.</param>
		/// <returns><see langword="true" /> if the value was converted successfully; otherwise, <see langword="false" />.</returns>
		/// <remarks>
		/// <note type="caution">
		/// It is required that the <paramref name="value"/> parameter be the first parameter following the required string
		/// parameters so VersionStart 6.f.Runtime platform code will distinguish between platform and custom overloads.
		/// </note>
		/// </remarks>
		public static bool TryConvertFromString(string text, out Guid? value) {
			value = null;
			// Empty or null text converts successfully to a null value.
			if (String.IsNullOrEmpty(text))
				return true;

			Guid tryValue;
			if (Guid.TryParse(text, out tryValue)) {
				value = tryValue;
				return true;
			}

			return false;
		}
	}
}
