/*
 * Two enums whose members take default values counting up from zero.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    public enum EnumDirection
    {
        Input,
        Output
    }

    public enum EnumParameterType
    {
        Required,
        Optional,
        Derived
    }
}
