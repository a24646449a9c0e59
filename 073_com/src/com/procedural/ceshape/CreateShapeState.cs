namespace com.procedural.ceshape
{
	public class CreateShapeState : java.lang.Object
	{
	}
}
