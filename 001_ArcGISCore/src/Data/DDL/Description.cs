using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>
	/// Description base class.
	/// </summary>
	public abstract class Description
	{

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Description() { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _name;
		/// <summary>
		/// The name of the definition.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Sets the description name.
		/// </summary>
		/// <param name="name"> Must be set to a value that does not start with a number and does not contain any invalid description characters.<para>
		/// Also, the name must not be null, empty, or contain more than 160 characters.</para></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void SetName(string name)
		{
			// The name is trimmed before the length and character checks, so "  Roads " is stored
			// as "Roads" and a name of only spaces is rejected as empty.
			string descriptionName = CheckDescriptionNameLength(name);

			// Derived classes can replace the character rule through IsValidIdentifierName; the
			// length rule always applies.
			if (!IsValidIdentifierName(descriptionName))
				throw new ArgumentException("The description name has an invalid character.");

			_name = descriptionName;
		}

		/// <summary>
		/// Check if the name is valid; it should not start with a number and not contain any invalid characters.
		/// </summary>
		/// <param name="name">The name to be checked for invalid characters.</param>
		/// <returns>Whether the name is valid or not.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool IsValidIdentifierName(string name)
		{
			return CheckDescriptionNameValidChars(name);
		}

		internal static string CheckDescriptionNameLength(string name)
		{
			// A null name becomes an empty string here so that it fails with the same "null or
			// empty" message.
			string descriptionName = name != null ? name.Trim() : string.Empty;

			if (string.IsNullOrEmpty(descriptionName))
				throw new ArgumentException("The description name cannot be null or empty.");

			//Specify maximum length of 160 characters
			if (descriptionName.Length > 160)
				throw new ArgumentException("The description name is too long.");

			return descriptionName;
		}

		internal static bool CheckDescriptionNameValidChars(string name)
		{
			// Any character from the shared invalid set makes the name invalid, wherever it
			// appears.
			if (name.IndexOfAny(GeodatabaseUtil.DDL_INVALID_DESCRIPTION_CHARACTERS) != -1)
				return false;

			// Reading the first character assumes a non-empty name, which
			// CheckDescriptionNameLength guarantees when called through SetName.
			if (char.IsDigit(name[0]))
				return false;

			return true; //valid
		}
	}
}
