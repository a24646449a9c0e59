#pragma warning disable 1591

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Text;

	/// <summary>
	/// Defines methods used to help generate UI features.
	/// </summary>
	internal static class EnumHelper {
		/// <summary>
		/// Separator used by Enum.ToString for combined flag values, so it is also used to split
		/// them.
		/// </summary>
		public static char EnumValueSeparator { get { return ','; } }

		/// <summary>
		/// Attempts to coerce a specified <see cref="Type"/> for an <see cref="enum"/> value that may be null.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> of the object.</param>
		/// <param name="value">The object value.</param>
		/// <returns>The <see cref="Type"/> for the object.</returns>
		public static Type CoerceEnumType(Type type, object value) {
			if ((type == null) && (value != null))
				type = value.GetType();
			return type;
		}

		/// <summary>
		/// Converts an <see cref="object" /> to a <see cref="string" />.
		/// </summary>
		/// <param name="value">The object value to convert to a String.</param>
		/// <param name="useDisplayAttributes">Whether to use <see cref="EnumEditor"/> attributes for conversion.</param>
		/// <returns>The resulting String.</returns>
		public static string ConvertToString(object value, bool useDisplayAttributes) {
			if (value == null)
				return null;

			if (useDisplayAttributes) {
				var realType = value.GetType();
				string name = EnumHelper.GetDisplayAttributeName(realType, value);
				// When the combined value has no single display name, each flag name is looked up
				// separately and joined with ", "; a part with no matching field adds nothing.
				if (String.IsNullOrEmpty(name)) {
					string[] subValues = value.ToString().Split(new char[] { EnumHelper.EnumValueSeparator });
					var result = new StringBuilder();
					for (int index = 0; index < subValues.Length; index++) {
						if (index > 0)
							result.Append(", ");
						result.Append(EnumHelper.GetDisplayAttributeName(realType, subValues[index].Trim()));
					}

					return result.ToString();
				}
				return name;
			}
			else
				return value.ToString();
		}

		/// <summary>
		/// Generates an ordered list of <see cref="IPart" /> objects to use when constructing a UI primitive for the <see cref="EnumEditor" />.
		/// </summary>
		public static IList<IPart> GenerateParts() {
			List<IPart> parts = new List<IPart>();
			EnumPart part = new EnumPart();
			parts.Add(part);
			return new global::System.Collections.ObjectModel.ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// Gets the <see cref="Array"/> of browsable values in a specified enumeration type.
		/// </summary>
		/// <param name="enumType">The <see cref="Type"/> of enumeration.</param>
		/// <returns>An array of enumeration values that are browsable.</returns>
		public static Array GetBrowsableValues(Type enumType) {
			// Fields marked EditorBrowsableState.Never are left out of the values offered in the
			// editor.
			var nonBrowsableValues =
				(
					from f in enumType.GetFields()
					let editorBrowsableAttribute = f.GetCustomAttributes(typeof(EditorBrowsableAttribute), true).FirstOrDefault() as EditorBrowsableAttribute
					where (editorBrowsableAttribute != null) && (editorBrowsableAttribute.State == EditorBrowsableState.Never)
					select f.GetValue(null)
				).ToArray();

			if (nonBrowsableValues.Length > 0)
				return (from v in Enum.GetValues(enumType).OfType<object>() where !nonBrowsableValues.Contains(v) select v).ToArray();
			return Enum.GetValues(enumType);
		}

		/// <summary>
		/// Gets a default value for a specific enum type.
		/// </summary>
		/// <param name="enumType">The <see cref="Type"/> of enum.</param>
		/// <returns>A default enumeration value.</returns>
		public static object GetDefaultValue(Type enumType) {
			if ((enumType != null) && (enumType.IsEnum)) {
				var values = Enum.GetValues(enumType);
				// Prefers the member whose value equals zero, then the first declared value; a
				// non-enum or null type gives null.
				foreach (object value in values)
					if (0.Equals(value))
						return value;
				if (values.Length > 0)
					return values.GetValue(0);
			}
			return null;
		}

		/// <summary>
		/// Gets the value of a display attribute.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> of enum.</param>
		/// <param name="value">The value name to evaluate.</param>
		/// <returns>The display name or <see langword="null" />.</returns>
		public static string GetDisplayAttributeName(Type type, string value) {
			if ((type != null) && (value != null)) {
				FieldInfo fieldInfo = type.GetField(value);
				if (fieldInfo != null) {
					var descriptionAttributes = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
					if ((descriptionAttributes != null) && (descriptionAttributes.Length > 0)) {
						string description = descriptionAttributes[0].Description;
						if (!String.IsNullOrEmpty(description))
							return description;
					}

					var displayAttributes = fieldInfo.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];
					if ((displayAttributes != null) && (displayAttributes.Length > 0)) {
						string name = displayAttributes[0].GetName();
						if (!String.IsNullOrEmpty(name))
							return name;
					}

					// With no usable attributes this overload falls back to the name itself,
					// unlike the object overload, which returns null.
					return value.ToString();
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the value of a display attribute.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> of enum.</param>
		/// <param name="value">The value to evaluate.</param>
		/// <returns>The display name or <see langword="null" />.</returns>
		public static string GetDisplayAttributeName(Type type, object value) {
			if ((type != null) && (value != null)) {
				FieldInfo fieldInfo = type.GetField(value.ToString());
				if (fieldInfo != null) {
					var descriptionAttributes = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
					// The first Description attribute wins even when its text is empty, so it can
					// hide a Display attribute.
					if ((descriptionAttributes != null) && (descriptionAttributes.Length > 0))
						return descriptionAttributes[0].Description;

					var displayAttributes = fieldInfo.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];
					if ((displayAttributes != null) && (displayAttributes.Length > 0)) {
						string name = displayAttributes[0].GetName();
						if (!String.IsNullOrEmpty(name))
							return name;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the value within an enum that has a display attribute.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> of enum.</param>
		/// <param name="name">The name to evaluate.</param>
		/// <returns>The enum value with the display name or <see langword="null" />.</returns>
		public static object GetValue(Type type, string name) {
			if ((type != null) && (name != null)) {
				var fieldInfos = type.GetFields();
				foreach (FieldInfo fieldInfo in fieldInfos) {
					var descriptionAttributes = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
					if ((descriptionAttributes != null) && (descriptionAttributes.Length > 0)) {
						// Matching checks the description, then the display name, then the field
						// name, each case-insensitively in the current culture, and returns on the
						// first match in field order.
						if (String.Compare(descriptionAttributes[0].Description, name, StringComparison.CurrentCultureIgnoreCase) == 0)
							return fieldInfo.GetValue(fieldInfo.Name) as Enum;
					}

					var displayAttributes = fieldInfo.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];
					if ((displayAttributes != null) && (displayAttributes.Length > 0)) {
						if (String.Compare(displayAttributes[0].GetName(), name, StringComparison.CurrentCultureIgnoreCase) == 0)
							return fieldInfo.GetValue(fieldInfo.Name) as Enum;
					}

					if (String.Compare(fieldInfo.Name, name, StringComparison.CurrentCultureIgnoreCase) == 0)
						return fieldInfo.GetValue(fieldInfo.Name) as Enum;
				}
			}
			return null;
		}

		/// <summary>
		/// Determines whether a specified <see cref="Type"/> of an enum contains a bitfield.
		/// </summary>
		/// <param name="type">The <see cref="Type" /> of enum.</param>
		/// <returns>
		/// 	<b>true</b> if the enum contains a bitfield; otherwise, <b>false</b>.
		/// </returns>
		public static bool IsFlagEnum(Type type) {
			return ((type != null) && (type.IsEnum) && (type.IsDefined(typeof(FlagsAttribute), true)));
		}

		/// <summary>
		/// Determines if a specific value is a valid member of an enum, disregarding Flags.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> of enum.</param>
		/// <param name="value">The value to check.</param>
		/// <returns><see langword="true" /> if the value is valid; otherwise <see langword="false" />.</returns>
		public static bool IsValidValue(Type type, object value) {
			if ((type != null) && (type.IsEnum) && (value != null)) {
				//
				// Bitfield enums are handled differently if defined as a flag enum type.
				//
				if ((IsFlagEnum(type))) {
					int calcValue = 0;
					// A flag value is valid when every set bit belongs to some declared member;
					// the int casts assume an int-based enum.
					foreach (object subValue in Enum.GetValues(type))
						calcValue |= (int)subValue;

					int intValue = (int)value;
					return ((calcValue & intValue) == intValue);
				}
				else
					return Enum.IsDefined(type, value);
			}
			return false;
		}

		/// <summary>
		/// Attempts to convert a <see cref="String"/> value to an <see cref="Enum"/>.
		/// </summary>
		/// <param name="enumType">The <see cref="Type"/> of enum.</param>
		/// <param name="text">The string text to convert.</param>
		/// <param name="useDisplayAttributes">Whether to use <see cref="EnumEditor"/> attributes for conversion.</param>
		/// <param name="value">The resulting object value.</param>
		/// <returns><see langword="true" /> if the value was converted successfully; otherwise, <see langword="false" />.</returns>
		/// <remarks>
		/// <note type="caution">
		/// It is required that the <paramref name="value"/> parameter be the first parameter following the required string
		/// parameters so VersionStart 6.f.Runtime platform code will distinguish between platform and custom overloads.
		/// </note>
		/// </remarks>
		public static bool TryConvertFromString(Type enumType, string text, bool useDisplayAttributes, out object value) {
			if (enumType == null) {
				value = null;
				return false;
			}

			//
			// This allows us to support an empty string as a null value.
			//
			value = null;
			if (String.IsNullOrEmpty(text))
				return true;

			if (useDisplayAttributes) {
				// Each separated name is resolved on its own and the values are ORed together;
				// names that match nothing are skipped, and text with no match at all fails.
				var subValues = text.ToString().Split(new char[] { EnumValueSeparator });
				int intResult = 0;
				bool matched = false;
				foreach (var subValue in subValues) {
					value = GetValue(enumType, subValue.Trim());
					matched |= (value != null);
					if (value != null)
						intResult |= Convert.ToInt32(value, CultureInfo.InvariantCulture);
				}

				if (!matched) {
					value = null;
					return false;
				}

				try {
					value = Enum.ToObject(enumType, intResult) as Enum;
					return true;
				}
				catch (ArgumentException) { }
			}
			else {
				//
				// Check to see if first character is a digit, '-' or '+', since Enum.Parse will succeed in that case
				//
				if ((Char.IsDigit(text[0])) || (text[0] == '-') || (text[0] == '+'))
					return false;

				try {
					value = Enum.Parse(enumType, text, true);
					return true;
				}
				catch (ArgumentException) { }
			}

			return false;
		}
	}
}
