using System.Collections.Generic;

namespace QuaneniaSoftware.Text.RegularExpressions {

	/// <summary>
	/// A set of characters, given as the characters themselves.
	/// </summary>
	public class CharClass {

		private readonly HashSet<char> characters;

		/// <summary>Initializes a set of the characters of a string.</summary>
		public CharClass(string characters) {
			this.characters = new HashSet<char>(characters ?? string.Empty);
		}

		/// <summary>Whether the set holds a character.</summary>
		public bool Contains(char ch) => this.characters.Contains(ch);
	}
}
