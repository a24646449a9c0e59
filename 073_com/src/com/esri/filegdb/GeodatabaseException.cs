/*
 * An exception type that carries only a text message, passed unchanged to java.lang.Exception, and
 * adds no fields or behaviour of its own.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using IKVM.Attributes;

namespace com.esri.filegdb
{
	[Serializable]
	[Modifiers(Modifiers.Super, true)]
	internal class GeodatabaseException : java.lang.Exception
	{
		private const long serialVersionUID = 7339920840234574639L;

		[LineNumberTable(new byte[4] { 159, 140, 130, 106 })]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GeodatabaseException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Rebuilds the exception from .NET serialization data, which the [Serializable] marker on
		/// this derived exception type relies on.
		/// </summary>
		[HideFromJava]
		protected GeodatabaseException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
