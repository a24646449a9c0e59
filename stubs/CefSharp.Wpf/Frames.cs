// Stand-in (browser control, see ChromiumWebBrowser.cs): a browser's main frame and how a load was
// started. No engine runs here, so a script sent to a frame goes nowhere.
namespace CefSharp
{
    /// <summary>How a navigation was started; the stand-in starts loads only through Load.</summary>
    public enum TransitionType
    {
        Explicit = 4040
    }

    public static class FrameExtensions
    {
        /// <summary>The browser's main frame, at its address.</summary>
        public static IFrame GetMainFrame(this IWebBrowser browser)
        {
            return new StandInFrame(browser.Address);
        }

        /// <summary>Runs a script in the frame's page (no engine here, so it goes nowhere).</summary>
        public static void ExecuteJavaScriptAsync(this IFrame frame, string code, string scriptUrl = "about:blank", int startLine = 1)
        {
        }
    }
}
