using System.ComponentModel;

namespace ServiceContracts
{
    /// <summary>
    /// The callbacks of the animation service: the map's animation view model hands itself to the
    /// service when it exports the animation, and the service reports back through it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IAnimationServiceSync
    {
    }
}
