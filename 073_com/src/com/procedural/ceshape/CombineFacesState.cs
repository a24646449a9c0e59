namespace com.procedural.ceshape
{
	public class CombineFacesState : java.lang.Object
	{
	}
}
