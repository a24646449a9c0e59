/*
 * A ListBox that looks up its default style under its own type.
 */
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls
{
  public class HorizontalListBox : ListBox
  {
    public HorizontalListBox()
    {
      DefaultStyleKey = typeof (HorizontalListBox);
    }
  }
}
