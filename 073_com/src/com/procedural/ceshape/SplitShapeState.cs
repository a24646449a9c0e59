namespace com.procedural.ceshape
{
	public class SplitShapeState : java.lang.Object
	{
	}
}
