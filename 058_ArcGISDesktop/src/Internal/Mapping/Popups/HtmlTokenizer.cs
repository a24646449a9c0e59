using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
    /// <summary>
    /// The order of tokens matches the HTML grammar the tokenizer walks; EOF is always last and
    /// ends the token stream.
    /// </summary>
    internal enum HtmlTokenType
    {
        OpeningTagStart, /*!< opening tag start, e.g. '<a' of '<a href="site.example">' */
        ClosingTagStart, /*!< closing tag start, e.g. '</a' of '</a>' */
        TagEnd, /*!< tag end, i.e '>' */
        EmptyTagEnd, /*!< empty tag end, i.e '/>' */
        EqualSign, /*!< attribute affectation, i.e '=' */
        Name, /*!< name, e.g. 'href' in '<a href="site.example">' */
        Atom, /*!< attribute value or any other free style, e.g. '"site.example" in '<a href="site.example">' */
        Text, /*!< any interleaved text between two tags */
        Comment, /*!< comment, i.e '<!-- comment -->' */
        EOF /*!< end of stream */
    }
}

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Html
{
    /// <summary>
    /// Takes raw HTML and returns the sanitized string that should be displayed in place of the
    /// input.
    /// </summary>
    public interface IHtmlSanitizer
    {
        string Sanitize(string html);
    }
}
