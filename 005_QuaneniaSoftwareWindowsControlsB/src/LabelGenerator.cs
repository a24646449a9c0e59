using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Represents an implementation that generates label text.
	/// </summary>
	public class LabelGenerator : ILabelGenerator {
		private static readonly Regex AllSameCaseLetters = new("^(?:[a-z]+|[A-Z]+)$", RegexOptions.Compiled);
		private static readonly Regex SupportedKey = new(@"^[a-z0-9_-]+$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		/// <summary>
		/// Inserts a break before a capital that follows a lower-case letter or digit, and before a
		/// digit that follows a letter: "openFile2" becomes "Open File 2".
		/// </summary>
		private static readonly Regex PascalCaseWordBreak = new(@"((?<=[a-z0-9])(?:[A-Z])|(?<=[a-zA-Z])(?:[0-9]))", RegexOptions.Compiled);
		/// <summary>
		/// Splits a run of capitals before its last one when lower-case follows, so "XMLFile"
		/// becomes "XML File".
		/// </summary>
		private static readonly Regex PascalLeadingUpperCaseWordBreak = new(@"(?<=[A-Z]+)([A-Z])(?![A-Z]|$)", RegexOptions.Compiled);

		/// <summary>
		/// Only the first character is raised; the rest keeps its case so later word-break patterns
		/// still see inner capitals.
		/// </summary>
		private static string ConvertCamelCaseToPascalCase(string camelCase) {
			var length = camelCase?.Length ?? 0;
			if (length == 1)
				return camelCase.ToUpper();
			else if (length > 1)
				return camelCase[0].ToString().ToUpper() + camelCase[1..];
			else
				return camelCase;
		}

		/// <summary>
		/// Unlike the camel-case helper, the tail is lowered: "SAVE" becomes "Save".
		/// </summary>
		private static string ConvertWordToTitleCase(string word) {
			var length = word?.Length ?? 0;
			if (length == 1)
				return word.ToUpper();
			else if (length > 1)
				return word[0].ToString().ToUpper() + word[1..].ToLower();
			else
				return word;
		}

		/// <summary>
		/// Returns the label text for the command.
		/// </summary>
		/// <param name="command">The command to convert.</param>
		/// <returns>The label text for the command.</returns>
		public virtual string FromCommand(ICommand command) {

			// NotACommand is a placeholder and must not produce a label.
			if (command == ApplicationCommands.NotACommand)
				return null;

			// RoutedUICommand must be tested first because it derives from RoutedCommand; its
			// display Text is preferred over the Name.
			return command switch {
				RoutedUICommand routedUICommand => routedUICommand.Text,
				RoutedCommand routedCommand => routedCommand.Name,
				_ => null,
			};
		}

		/// <summary>
		/// Returns the label text for the string key.
		/// </summary>
		/// <param name="key">The string key to convert.</param>
		/// <returns>The label text for the string key.</returns>
		public virtual string FromKey(string key) {
			if (string.IsNullOrWhiteSpace(key))
				return null;

			// Keys with spaces or other punctuation are treated as already readable and returned
			// unchanged.
			if (!SupportedKey.IsMatch(key))
				return key;

			// Dashed or underscored keys become title-cased words: "quick-access_bar" gives "Quick
			// Access Bar".
			var words = key.Split(new[] { '-', '_' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 1)
				return string.Join(" ", words.Select(w => ConvertWordToTitleCase(w)));

			// Single-case keys have no word breaks to find, so the whole key is title-cased:
			// "PASTE" gives "Paste".
			if (AllSameCaseLetters.IsMatch(key))
				return ConvertWordToTitleCase(key);

			var camelCase = ConvertCamelCaseToPascalCase(key);
			var identifier = PascalCaseWordBreak.Replace(camelCase, " $1");
			var identifierPartAndAcronym = identifier
				.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(w => PascalLeadingUpperCaseWordBreak.Replace(w?.Trim(), " $1"));

			return string.Join(" ", identifierPartAndAcronym);
		}
	}
}
