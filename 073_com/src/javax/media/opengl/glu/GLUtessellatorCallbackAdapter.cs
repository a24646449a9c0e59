/*
 * Gives each tessellator callback declared here an empty body, so a subclass overrides only the
 * callbacks it needs. Any callback left alone does nothing when the tessellator calls it.
 */
using System;
using System.Runtime.CompilerServices;
using java.lang;
using IKVM.Attributes;

namespace javax.media.opengl.glu
{
	[Modifiers(Modifiers.Super, true)]
	internal class GLUtessellatorCallbackAdapter : global::java.lang.Object, GLUtessellatorCallback
	{
		[LineNumberTable(16)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GLUtessellatorCallbackAdapter()
		{
		}

		[LineNumberTable(18)]
		public virtual void begin(int type)
		{
		}

		[LineNumberTable(20)]
		public virtual void edgeFlag(bool boundaryEdge)
		{
		}

		[LineNumberTable(22)]
		public virtual void vertex(object vertexData)
		{
		}

		[LineNumberTable(24)]
		public virtual void end()
		{
		}

		[LineNumberTable(27)]
		public virtual void error(int errnum)
		{
		}

		/// <summary>
		/// The empty body leaves outData unset, so a subclass must fill outData[0] when the
		/// tessellator has to create new vertices at intersections.
		/// </summary>
		[LineNumberTable(30)]
		public virtual void combine(double[] coords, object[] data, float[] weight, object[] outData)
		{
		}

		/// <summary>
		/// The _Data variants also receive the polygon data object, and they are separate methods:
		/// overriding begin does not change what beginData does.
		/// </summary>
		[LineNumberTable(32)]
		public virtual void beginData(int type, object polygonData)
		{
		}

		[LineNumberTable(35)]
		public virtual void edgeFlagData(bool boundaryEdge, object polygonData)
		{
		}

		[LineNumberTable(37)]
		public virtual void vertexData(object vertexData, object polygonData)
		{
		}

		[LineNumberTable(39)]
		public virtual void endData(object polygonData)
		{
		}

		[LineNumberTable(41)]
		public virtual void errorData(int errnum, object polygonData)
		{
		}

		[LineNumberTable(45)]
		public virtual void combineData(double[] coords, object[] data, float[] weight, object[] outData, object polygonData)
		{
		}
	}
}
