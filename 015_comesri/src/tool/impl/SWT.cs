/*
 * Holds integer codes for key and wheel event kinds and for keys; arrow codes carry bit 24, above
 * every char value.
 */
namespace com.esri.tool.impl
{
    internal sealed class SWT
    {
        internal const int KeyDown = 1;
        internal const int KeyUp = 2;
        internal const int MouseVerticalWheel = 37;

        /* event keys */
        internal const int KEYCODE_BIT = (1 << 24);
        internal const int ARROW_UP = KEYCODE_BIT + 1;
        internal const int ARROW_DOWN = KEYCODE_BIT + 2;

        /* other keys */
        internal const char ESC = (char)27;
    }
}
