namespace org.renleza.lib3d2.snapper
{
	public abstract class PushPullSnapper : Snapper
	{
	}
}
