using com.esri.lib3d.ui;
using com.esri.ogl.gl;

namespace com.esri.tool.impl;

/// <summary>
/// Represents a SWT style key or mouse event.
/// </summary>
internal class Event
{
    internal const int KeyDown        = 1;
    internal const int MouseVerticalWheel = 37;
    internal const int KeyUp          = 2;
    
    /// <summary>
    /// <code>KEYCODE_BIT</code> is OR'ed into the key code
    /// for non-ASCII keys (function keys and keypad keys). 
    /// </summary>
    internal const int KEYCODE_BIT    = unchecked((int) 0x01000000);

    /// <summary>
    /// <code>ARROW_UP</code> is the keycode for the cursor control Up key
    /// </summary>
    internal const int ARROW_UP       = KEYCODE_BIT + 1; // 0x01000001
    
    /// <summary>
    /// <code>ARROW_DOWN</code> is the keycode for the cursor control Down key
    /// </summary>
    internal const int ARROW_DOWN = KEYCODE_BIT + 2; //0x01000002

    /// <summary>
    /// <code>ESC</code> (\u001b) is the ASCII code for the Escape key
    /// </summary>
    internal const char ESC = (char) 0x1b;
    /// <summary>
    /// The type of event.
    /// </summary>
    internal readonly int type;
    
    /// <summary>
    /// The number of repeats of the event.
    /// </summary>
    internal readonly int count;
    
    /// <summary>
    /// The key code for a key event, where the key code
    /// is one of the key constants or the unicode
    /// value for a character.
    /// </summary>
    internal readonly int keyCode;
    
    /// <summary>
    /// Mutable, unlike the other fields; set from the key code or the typed character.
    /// </summary>
    internal char character;
    
    /// <summary>
    /// Constructs a new instance of this class.
    /// </summary>
    internal Event(int type, int count)
    {
        this.type = type;
        this.count = count;
    }

    /// <summary>
    /// Key events always carry a repeat count of zero.
    /// </summary>
    internal Event(int keyCode, bool up) : this(up ? KeyUp : KeyDown, 0)
    {
        this.keyCode = keyCode;
        // For keys with KEYCODE_BIT set the cast to char drops the high bits, so ARROW_UP yields
        // character 0x0001, not a printable key.
        character = (char) keyCode;
    }
    
    internal Event(char keyChar, bool up) : this(up ? KeyUp : KeyDown, 0)
    {
        keyCode = keyChar;
        character = keyChar;
    }
}
