/*
 * Declares a shape component with indexed vertices that copies its vertex and texture-coordinate
 * data into caller arrays.
 */
namespace com.esri.tool
{
	using global::org.renleza.math;
	
	public interface IComponent
	{
		void copyTexcoords(float[] tcs, int index);
		
		Shape getShape();
		
		void copyVertices(float[] vs, int index);
		
		IVertex getVertex(int i);

		
		int getVertexCount();
	}
}
