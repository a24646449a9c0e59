/*
 * A checked exception that carries only a message string.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace org.renleza.util
{
	[global::System.Serializable]
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class SAXException : global::java.lang.Exception
	{
		
		/// <summary>
		/// Fixed serialization version; changing it stops previously serialized instances from
		/// being read back.
		/// </summary>
		private const long serialVersionUID = -7801860546532847453L;
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			159, 141, 162, 106
		})]
		public SAXException(string msg)
			: 
				base(msg)
		{
			
		}

        /// <summary>
        /// Lets .NET serialization rebuild the exception from stored data; it is hidden from Java
        /// callers.
        /// </summary>
        [global::IKVM.Attributes.HideFromJava]
        protected SAXException(global::System.Runtime.Serialization.SerializationInfo a, global::System.Runtime.Serialization.StreamingContext b) : 
				base(a, b)
		{
		}
    }
}
