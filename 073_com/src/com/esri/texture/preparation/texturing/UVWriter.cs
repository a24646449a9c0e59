namespace com.esri.texture.preparation.texturing
{
	public class UVWriter : java.lang.Object
	{
	}
}
