using System;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>Whether an edit box's spinner buttons show.</summary>
	public enum SpinnerVisibility
	{
		/// <summary>The spinner shows.</summary>
		Visible,
		/// <summary>The spinner takes no space.</summary>
		Collapsed,
	}

	/// <summary>When an edit box reads its text back into its value.</summary>
	[Flags]
	public enum PartEditBoxCommitTriggers
	{
		/// <summary>Only when asked to (<see cref="PartEditBoxBase{T}.CommitText"/>).</summary>
		None = 0,
		/// <summary>When the box loses keyboard focus.</summary>
		LostFocus = 0x1,
		/// <summary>When ENTER is pressed.</summary>
		EnterKey = 0x2,
		/// <summary>When ENTER is pressed (the name the Core part's boxes use).</summary>
		Enter = EnterKey,
		/// <summary>On each change of the text.</summary>
		Change = 0x4,
		/// <summary>On each change of the text (the name the Core part's boxes use).</summary>
		TextChanged = Change,
		/// <summary>When asked to (<see cref="PartEditBoxBase{T}.CommitText"/>), which is always possible.</summary>
		Explicit = 0x8,
	}
}
