namespace com.esri.tool.@internal
{
	using global::java.lang;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	public class KeyEvent : Event
	{
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Final)]
		public int keyCode;
		
		public char character;
	}
}
