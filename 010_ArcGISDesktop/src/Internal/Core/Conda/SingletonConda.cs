/*
 * Data shapes for conda results: an error holder whose two properties are private, and Actions, a
 * prefix with lists for extract, fetch, link and unlink.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core.Conda
{
    #region "extensions"

    public class CondaError
    {
        private string Error { get; set; }
        private string ErrorType { get; set; }
    }

    public class Actions
    {
        public List<string> Extract { get; set; }
        public List<string> Fetch { get; set; }
        public List<string> Link { get; set; }
        public string Prefix { get; set; }
        public List<string> Unlink { get; set; }
    }
    #endregion
}
