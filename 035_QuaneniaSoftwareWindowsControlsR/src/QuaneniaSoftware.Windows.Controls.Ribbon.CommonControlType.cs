namespace QuaneniaSoftware.Windows.Controls.Ribbon {

	/// <summary>
	/// Specifies the type of a common ribbon control.
	/// </summary>
	public enum CommonControlType {

		/// <summary>Indicates some other type of control (possibly an automation provider).</summary>
		Other,

		/// <summary>Indicates the control is a button.</summary>
		Button,

		/// <summary>Indicates the control is a checkbox.</summary>
		CheckBox,
		
		/// <summary>Indicates the control is a combo-box.</summary>
		ComboBox,
		
		/// <summary>Indicates the control is a group.</summary>
		Group,

		/// <summary>Indicates the control is a popup-button.</summary>
		PopupButton,
		
		/// <summary>Indicates the control is a radio-button.</summary>
		RadioButton,
		
		/// <summary>Indicates the control is a split-button.</summary>
		SplitButton,

		/// <summary>Indicates the control is a text-box.</summary>
		TextBox
	}
}
