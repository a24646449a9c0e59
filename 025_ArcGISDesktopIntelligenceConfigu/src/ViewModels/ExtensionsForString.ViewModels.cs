namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    /// <summary>
    /// The view models import both this part's and 024's string extensions, which hold the same
    /// field picker conversion; this one, nearer to them, picks this part's.
    /// </summary>
    internal static class ExtensionsForStringViewModels
    {
        internal static string ConvertFieldPickerNoneToEmptyString(this string field) =>
            Helpers.ExtensionsForString.ConvertFieldPickerNoneToEmptyString(field);
    }
}
