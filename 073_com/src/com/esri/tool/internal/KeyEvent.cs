namespace com.esri.tool.@internal
{
	using global::java.lang;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	public class KeyEvent : Event
	{
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Final)]
		public int keyCode;
		
		public char character;

		/// <summary>A key press or release; codes from SWT.KEYCODE_BIT up are keys without a character.</summary>
		public KeyEvent(int keyCode, bool up)
			: base(up ? SWT.KeyUp : SWT.KeyDown, 1)
		{
			this.keyCode = keyCode;
			character = keyCode < SWT.KEYCODE_BIT ? (char)keyCode : '\0';
		}
	}
}
