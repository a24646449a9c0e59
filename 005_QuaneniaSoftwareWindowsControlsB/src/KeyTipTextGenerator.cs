using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Represents an implementation that generates key tip text.
	/// </summary>
	public class KeyTipTextGenerator : IKeyTipTextGenerator {
		/// <summary>
		/// Each pattern captures the first character of a word in group 1, which FromLabel
		/// upper-cases.
		/// </summary>
		private static readonly Regex AnyWordLowerCaseFirstCharacter = new("\\b(\\p{Ll})", RegexOptions.Compiled);
		private static readonly Regex AnyWordOtherFirstCharacter = new("\\b(\\p{Lo})", RegexOptions.Compiled);
		private static readonly Regex AnyWordUpperCaseOrDigitFirstCharacter = new("\\b([\\p{Lu}\\d])", RegexOptions.Compiled);
		/// <summary>
		/// Matches a one- or two-digit number that opens the label as a whole word, e.g. "12" in
		/// "12 Point".
		/// </summary>
		private static readonly Regex LeadingDigits = new(@"^(\d{1,2})\b", RegexOptions.Compiled);
		/// <summary>
		/// The lookahead requires at least two more word characters, so only words of three or more
		/// characters count as significant.
		/// </summary>
		private static readonly Regex SignificantWordLowerCaseFirstCharacter = new("\\b(\\p{Ll})(?=\\w{2,})", RegexOptions.Compiled);
		private static readonly Regex SignificantWordUpperCaseOrDigitFirstCharacter = new(@"\b([\p{Lu}\d])(?=\w{2,})", RegexOptions.Compiled);

		/// <summary>
		/// Order sets priority: leading digits, then capitals or digits starting longer words, then
		/// lower-case, then any word in the same order. For "Open file", "O" is taken before "f".
		/// </summary>
		private static IEnumerable<Regex> GetPrioritizedRegexes() {
			yield return LeadingDigits;
			yield return SignificantWordUpperCaseOrDigitFirstCharacter;
			yield return SignificantWordLowerCaseFirstCharacter;
			yield return AnyWordUpperCaseOrDigitFirstCharacter;
			yield return AnyWordLowerCaseFirstCharacter;
			yield return AnyWordOtherFirstCharacter;
		}

		/// <summary>
		/// Returns the key tip text for the command.
		/// </summary>
		/// <param name="command">The command to convert.</param>
		/// <returns>The key tip text for the command.</returns>
		public virtual string FromCommand(ICommand command) {
			// Only routed commands carry gestures; the first key gesture that yields a letter
			// wins, else null.
			if (command is RoutedCommand routedCommand && routedCommand.InputGestures != null)
				return routedCommand.InputGestures
					.OfType<KeyGesture>()
					.Select(x => this.FromKeyGesture(x))
					.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x));

			return null;
		}

		/// <summary>
		/// Returns the key tip text for the key gesture.
		/// </summary>
		/// <param name="keyGesture">The key gesture to convert.</param>
		/// <returns>The key tip text for the key gesture.</returns>
		public virtual string FromKeyGesture(KeyGesture keyGesture) {
			if (keyGesture != null) {
				var keyText = keyGesture.Key.ToString();
				// Only single-letter key names qualify, so Key.A gives "A" while Key.F5 or
				// Key.Enter give null.
				if (keyText?.Length == 1 && char.IsLetter(keyText[0]))
					return keyText[0].ToString();
			}

			return null;
		}

		/// <summary>
		/// Returns the key tip text for the label.
		/// </summary>
		/// <param name="label">The label to convert.</param>
		/// <returns>The key tip text for the label.</returns>
		public virtual string FromLabel(string label) {
			if (string.IsNullOrWhiteSpace(label))
				return null;

			// Underscores mark access keys in WPF labels and would otherwise count as word
			// characters, breaking the word-boundary matches.
			label = label.Replace("_", string.Empty);
			foreach (var regex in GetPrioritizedRegexes()) {
				var match = regex.Match(label);
				if (match?.Success == true)
					return match.Groups[1].Value.ToUpper();
			}

			return null;
		}
	}
}
