/*
 * Backs an OAuth sign-in dialog shown in WebView2: each navigation start is checked for the
 * redirect to a fixed local callback, the authorization code is cut from that URL and handed to
 * Bim360Cloud, and the outcome lands in DialogResult.
 */
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Framework.Contracts;
using Microsoft.Web.WebView2.Core;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class Bim360OAuthViewModel : ViewModelBase
    {
        private readonly Bim360Cloud _bim360Cloud;
        private bool? _dialogResult;
        private readonly string _address;

        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        internal Bim360OAuthViewModel(Bim360Cloud bim360Cloud, string address)
        {
            _bim360Cloud = bim360Cloud;
            _address = address;
        }

        public string Address => _address;


        /// <summary>
        /// Empty URIs and any navigation outside the callback prefix return at once, so ordinary
        /// sign-in pages load untouched.
        /// </summary>
        public async void OnAuthCodeReceived(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Uri))
            {
                return;
            }

            var callbackUrl = @"http://localhost:3000/api/forge/callback/oauth";
            if (!e.Uri.StartsWith(callbackUrl))
            {
                return;
            }

            // The lookbehind keeps "code=" out of the match, and the run stops at the first
            // character outside the set, such as '&': "...?code=ab12&state=x" yields "ab12".
            var regex = new Regex(@"(?<=code=)([A-z\d-\._~\+\/])*");

            var match = regex.Match(e.Uri);
            if (!match.Success)
            {
                return;
            }

            bool result = await _bim360Cloud.SetAuthCodeAsync(match.Value);
            DialogResult = result;
        }
    }
}
