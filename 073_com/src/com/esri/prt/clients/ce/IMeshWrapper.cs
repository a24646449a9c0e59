/*
 * Declares a named mesh held as flat arrays for vertices, texture coordinates, indices,
 * texture-coordinate indices, per-face counts, holes and texture start faces. It has getters for
 * each array and setters for all but holes and textures.
 */
namespace com.esri.prt.clients.ce
{
	using global::java.lang;
	
	public interface IMeshWrapper
	{
		string getName();
		
		int getFaceCount();
		
		float[] getVertices();
		
		float[] getTexCoords();
		
		int[] getIndices_();
		
		int[] getTcIndices();
		
		int[] getCounts();
		
		int[] getHoles();
		
		int[] getTexturesStartFaces();
		
		string[] getTextures();
		
		void setVertices(float[] ptss);
		
		void setIndices(int[] ints);
		
		void setCounts(int[] ints);
		
		void setTexturesStartFaces(int[] ints);
		
		void setTexCoords(float[] texCoords);

		
		void setTcIndices(int[] tcIndices);
	}
}
