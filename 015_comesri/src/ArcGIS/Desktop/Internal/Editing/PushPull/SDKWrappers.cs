/*
 * Two value structs carry pointer input: screen x and y, a modifiers value and a snap-types value;
 * the cursor event also records whether a button is down and the click count.
 */
namespace ArcGIS.Desktop.Internal.Editing.PushPull;

internal struct Editor3DCursorEvent
{
  internal int x, y;
  internal int modifiers;
  internal uint snapTypes;
  internal bool isDown;
  internal int clickCount;

  public Editor3DCursorEvent(int x, int y, int modifiers, uint snapTypes, bool isDown,
    int clickCount) => (this.x, this.y, this.modifiers, this.snapTypes, this.isDown, this.clickCount) =
    (x, y, modifiers, snapTypes, isDown, clickCount);
}

internal struct Editor3DDeleteEvent
{
  internal int x, y;
  internal int modifiers;
  internal uint snapTypes;

  public Editor3DDeleteEvent(int x, int y, int modifiers, uint snapTypes) => (this.x, this.y, this.modifiers,
    this.snapTypes) = (x, y, modifiers, snapTypes);
}
