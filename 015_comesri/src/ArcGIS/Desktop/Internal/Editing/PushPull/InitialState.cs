/*
 * Carries an optional 2D cursor point given at construction.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Editing.PushPull;

internal class InitialState
{
  internal Point? cursor2D;

  public InitialState(Point? cursor2D) => this.cursor2D = cursor2D;
}
