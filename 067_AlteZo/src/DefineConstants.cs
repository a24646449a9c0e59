/// <summary>
/// Holds one shared constant, FRAME_FLAG_KEY, equal to 1.
/// </summary>
internal static class DefineConstants
{
    public const int FRAME_FLAG_KEY = 1;
}
