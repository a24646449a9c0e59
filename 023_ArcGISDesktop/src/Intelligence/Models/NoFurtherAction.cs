/*
 * Declares an empty class with no members beyond a parameterless constructor.
 */
namespace ArcGIS.Desktop.Intelligence.Models
{
    internal class NoFurtherAction
    {
        public NoFurtherAction() : base()
        {
        }
    }
}
