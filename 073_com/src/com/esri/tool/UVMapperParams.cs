namespace com.esri.tool
{
	public class UVMapperParams : java.lang.Object
	{
	}
}
