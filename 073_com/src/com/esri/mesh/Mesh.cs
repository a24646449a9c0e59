namespace com.esri.mesh
{
	public class Mesh : java.lang.Object
	{
	}
}
