namespace org.renleza.util
{
	using global::IKVM.Attributes;
	using global::java.io;
	using global::java.lang.reflect;
	using global::java.util;
	
	
	/// <summary> Manifest attributes class.
	/// <p>
	/// This class defines a map of values.
	/// 
	/// </summary>
	[global::System.Serializable]
	[global::IKVM.Attributes.Signature("Ljava/util/HashMap<Ljava/lang/String;Ljava/lang/String;>;")]
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	public class Attributes : HashMap
	{
		/// <summary>
		/// Fixed serial id, so instances serialized earlier can still be read back.
		/// </summary>
		private const long serialVersionUID = -8942922659874890436L;
		
		public virtual string getValue(string name)
		{
			// Returns null when the name is absent. The cast assumes every stored value is a
			// string.
			return (string) get(name);
		}
		
		/// <summary> Constructs a new, empty Attributes object with default size.
		/// 
		/// </summary>
		public Attributes():base()
		{
		}

		/// <summary>
		/// Serialization constructor for .NET, hidden from the Java side.
		/// </summary>
		[HideFromJava]
		protected Attributes(global::System.Runtime.Serialization.SerializationInfo a, global::System.Runtime.Serialization.StreamingContext b) : base(a, b)
		{
		}
	}
}
