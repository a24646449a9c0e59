/*
 * Defines a few OpenGL primitive-mode constants with their standard values, for code that passes
 * or receives a primitive type as an int.
 */
using System;
using System.Runtime.CompilerServices;
using java.lang;
using IKVM.Attributes;

namespace javax.media.opengl
{
	[Modifiers(Modifiers.Super, true)]
	internal class GL : global::java.lang.Object
	{
		public const int GL_TRIANGLES = 4;

		public const int GL_TRIANGLE_FAN = 6;

		public const int GL_TRIANGLE_STRIP = 5;

		public const int GL_LINE_LOOP = 2;

		[LineNumberTable(3)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GL()
		{
		}
	}
}
