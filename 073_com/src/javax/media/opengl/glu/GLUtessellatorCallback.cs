/*
 * Declares the tessellator callbacks begin, edgeFlag, vertex, end, combine and error, each in a
 * plain form and in a Data form that takes an extra object argument.
 */
namespace javax.media.opengl.glu
{
	using global::java.lang;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	internal interface GLUtessellatorCallback
	{
		void begin(int i);
		
		void beginData(int i, object obj);
		
		void edgeFlag(bool b);
		
		void edgeFlagData(bool b, object obj);
		
		void vertex(object obj);
		
		void vertexData(object obj1, object obj2);
		
		void end();
		
		void endData(object obj);
		
		/// <summary>
		/// Following the GLU tessellator convention, combine receives new vertex coordinates, the
		/// neighbouring vertex data, their weights and an output slot for the merged vertex data.
		/// </summary>
		void combine(double[] darr, object[] objarr1, float[] farr, object[] objarr2);

		void combineData(double[] darr, object[] objarr1, float[] farr, object[] objarr2, object obj);
		
		void error(int i);

		void errorData(int i, object obj);
	}
}
