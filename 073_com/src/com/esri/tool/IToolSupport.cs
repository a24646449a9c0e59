/*
 * Declares the operations a tool needs from its host and leaves each to a subclass, except the
 * default elevation. Items are referred to by long values: three create methods return them, and
 * the set and destroy methods take one back as their first argument.
 */
using System;

namespace com.esri.tool
{
	public abstract class IToolSupport : java.lang.Object
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable((ushort)11)]
		
		public IToolSupport() {
		}

		public abstract void log(int i, byte[] barr);

		[global::IKVM.Attributes.LineNumberTable((ushort)159)]
		
		public virtual float getDefaultElevation() {
			// Zero is the elevation unless a subclass overrides this.
			return 0.0f;
		}

		public abstract long createLine(int i1, int i2);

		public abstract long createHandle(float f1, float f2, float f3, float f4);

		public abstract long createShape();

		public abstract void setStyle(long l, int i);

		public abstract void setPoints(long l, float[] farr);

		public abstract void setHandle(long l, float f1, float f2, float f3, float f4);

		public abstract void setShape(long l, Shape s);

		public abstract void setEnabled(long l, bool b);

		public abstract void destroy(long l);

		public abstract void setCursor(int i);

		/// <summary>
		/// Returns nothing, so any result must come back through the three arrays the caller passes
		/// in.
		/// </summary>
		public abstract void getCamera(int[] iarr, float[] farr, double[] darr);

		public abstract void runOnEventThread(IEventThreadFunction ietf);

		public abstract void toolCursorInfo(ITool it, float f1, float f2, float f3, float f4, float f5, float f6, float f7, int i);

		public abstract void findNearestGridIntersection(float[] farr, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8);
	}
}
