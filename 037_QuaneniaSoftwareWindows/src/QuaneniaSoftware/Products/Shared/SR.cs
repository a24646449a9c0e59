/*
 * Maps each SRName member to a built-in English UI string held in one static dictionary.
 * GetString(SRName) looks the member up and returns its own name when no entry exists.
 * GetString(string) first parses a member name and then defers to GetString(SRName), so both
 * overloads share the same fallback. In the button texts, the leading underscore marks the WPF
 * access key.
 */
using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Products.Shared
{
	/// <summary>The names of the shared library's string resources.</summary>
	public enum SRName
	{
		/// <summary>
		/// GetString(string) resolves these member names as text, so renaming a member changes
		/// which string names callers can reach.
		/// </summary>
		UIDialogButtonAbortText,
		UIDialogButtonCancelText,
		UIDialogButtonCloseText,
		UIDialogButtonHelpText,
		UIDialogButtonIgnoreText,
		UIDialogButtonNoText,
		UIDialogButtonOKText,
		UIDialogButtonRetryText,
		UIDialogButtonYesText,
		UIDialogTitleErrorText,
		UIDialogTitleIndeterminateText,
		UIDialogTitleInformationText,
		UIDialogTitleQuestionText,
		UIDialogTitleWarningText,
		UIExceptionPromptCopyElementText,
		UIExceptionPromptDetailsLabelText,
		UIExceptionPromptToggleDetailsCollapsedText,
		UIExceptionPromptToggleDetailsExpandedText,
		UIToggleSwitchIndeterminateText,
		UIToggleSwitchOffText,
		UIToggleSwitchOnText,
	}

	/// <summary>The shared library's string resources.</summary>
	internal static class SR
	{
		/// <summary>
		/// Each of the 21 SRName members has an entry here. A member added without one comes back
		/// as its own name, so UIToggleSwitchOnText would read "UIToggleSwitchOnText".
		/// </summary>
		private static readonly Dictionary<SRName, string> Strings = new Dictionary<SRName, string>
		{
			[SRName.UIDialogButtonAbortText] = "_Abort",
			[SRName.UIDialogButtonCancelText] = "Cancel",
			[SRName.UIDialogButtonCloseText] = "_Close",
			[SRName.UIDialogButtonHelpText] = "_Help",
			[SRName.UIDialogButtonIgnoreText] = "_Ignore",
			[SRName.UIDialogButtonNoText] = "_No",
			[SRName.UIDialogButtonOKText] = "OK",
			[SRName.UIDialogButtonRetryText] = "_Retry",
			[SRName.UIDialogButtonYesText] = "_Yes",
			[SRName.UIDialogTitleErrorText] = "Error",
			[SRName.UIDialogTitleIndeterminateText] = "Working",
			[SRName.UIDialogTitleInformationText] = "Information",
			[SRName.UIDialogTitleQuestionText] = "Question",
			[SRName.UIDialogTitleWarningText] = "Warning",
			[SRName.UIExceptionPromptCopyElementText] = "Copy",
			[SRName.UIExceptionPromptDetailsLabelText] = "Details:",
			[SRName.UIExceptionPromptToggleDetailsCollapsedText] = "Show details",
			[SRName.UIExceptionPromptToggleDetailsExpandedText] = "Hide details",
			[SRName.UIToggleSwitchIndeterminateText] = "Indeterminate",
			[SRName.UIToggleSwitchOffText] = "Off",
			[SRName.UIToggleSwitchOnText] = "On",
		};

		/// <summary>Returns the string of the named resource.</summary>
		public static string GetString(SRName name) => Strings.TryGetValue(name, out var text) ? text : name.ToString();

		/// <summary>Returns the string of the resource named by <paramref name="name"/>, an <see cref="SRName"/> member name.</summary>
		public static string GetString(string name)
		{
			// Because ignoreCase is false, "uitoggleswitchontext" throws. Numeric text also
			// parses: "0" gives UIDialogButtonAbortText, and "99" gives an undefined value that
			// falls back to "99".
			if (!Enum.TryParse(name, false, out SRName srName))
				throw new ArgumentException($"The string resource name '{name}' is not valid.", nameof(name));
			return GetString(srName);
		}
	}
}
