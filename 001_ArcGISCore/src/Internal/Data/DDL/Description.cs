/*
 * Base for schema descriptions that hold a validated, trimmed name. The protected Name setter
 * rejects empty, overlong or badly formed names and passes the character rule to the virtual
 * IsValidIdentifierName, so derived types can relax it.
 */
using ArcGIS.Core.Data;
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public abstract class Description
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _name;

		/// <summary>
		/// Built on the first name check and then shared by every Description subclass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected static char[] _invalidDescriptionChars;

		public string Name
		{
			get
			{
				return _name;
			}
			protected set
			{
				// A null name becomes empty and surrounding whitespace is dropped, so "  Roads "
				// is stored as "Roads" and a blank name fails the next check.
				string text = value?.Trim() ?? string.Empty;
				if (string.IsNullOrEmpty(text))
				{
					throw new ArgumentException("The description name cannot be null or empty.");
				}
				// The limit applies to the trimmed text: 160 characters pass and 161 throw.
				if (text.Length > 160)
				{
					throw new ArgumentException("The description name is too long.");
				}
				if (!IsValidIdentifierName(text))
				{
					throw new ArgumentException("The description name has an invalid character.");
				}
				_name = text;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Description()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool IsValidIdentifierName(string name)
		{
			if (_invalidDescriptionChars == null)
			{
				_invalidDescriptionChars = new char[35]
				{
					'!',
					'"',
					'#',
					'$',
					'%',
					'&',
					'\'',
					'(',
					')',
					'*',
					'+',
					',',
					'-',
					'.',
					'/',
					':',
					';',
					'<',
					'=',
					'>',
					'?',
					'@',
					'[',
					'\\',
					']',
					'^',
					'`',
					'{',
					'|',
					'}',
					'~',
					'\t',
					'\n',
					'\r',
					' '
				};
			}
			// Any listed punctuation or whitespace character rejects the name; underscore is not
			// listed, so "Road_2" passes.
			if (name.IndexOfAny(_invalidDescriptionChars) != -1)
			{
				return false;
			}
			// A leading digit is rejected, so "2Roads" fails; name is never empty here because the
			// setter checks that first.
			if (char.IsDigit(name[0]))
			{
				return false;
			}
			return true;
		}
	}
}
