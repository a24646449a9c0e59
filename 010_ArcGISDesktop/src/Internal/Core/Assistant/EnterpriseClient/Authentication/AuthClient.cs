/*
 * Gets a portal access token by posting the stored username and password as form fields to the
 * server's generateToken REST endpoint and reading the token string from the JSON reply.
 * GetTokenAsync builds the request, PostAsync sends it, and Deserialize extracts the token.
 * Timeouts, transport errors, non-success status codes, error replies, malformed JSON and a
 * missing token all surface as AIAssistantsClientException.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Authentication;

/// <summary>
/// Authentication client for logging into the Enterprise portal.
/// </summary>
public sealed class AuthClient : IAuthClient
{
    private readonly string _server;
    private readonly string _username;
    private readonly string _password;

    /// <summary>
    /// Static, so every instance shares one client and its connection pool instead of creating one
    /// per request.
    /// </summary>
    private static readonly HttpClient _portalClient = new HttpClient();

    public AuthClient(string server, string username, string password)
    {
        this._server = server;
        this._username = username;
        this._password = password;
    }

    /// <summary>
    /// Logs into the Enterprise portal and generates a new authentication token.
    /// </summary>
    /// <returns>
    /// A valid authentication token.
    /// </returns>
    /// <exception cref="AIAssistantsClientException">
    /// If some error occurs while deserializing the response or while generating the token itself.
    /// </exception>
    public async Task<string?> GetTokenAsync()
    {
        var url = $"https://{_server}/sharing/rest/generateToken";
        var referer = $"https://www.arcgis.com";

        // Per the generateToken API, expiration is in minutes, so 20160 asks for a 14-day token.
        // Client "referer" ties the token to the referer value, and f=pjson requests JSON output.
        var parameters = new List<KeyValuePair<string, string>>
        {
            new ("username", _username),
            new ("password", _password),
            new ("client", "referer"),
            new ("referer", referer),
            new ("expiration", "20160"),
            new("f", "pjson")
        };

        var response = await PostAsync(url, parameters);

        // A non-2xx reply stops here before the body is read, and only the numeric status code
        // goes into the message.
        if (!response.IsSuccessStatusCode)
        {
            throw new AIAssistantsClientException(
                $"The server returned the following status code: {(int)response.StatusCode}.");
        }

        var jsonResponse = await response.Content.ReadAsStringAsync();

        var token = Deserialize(jsonResponse);
        return token;
    }

    private static string Deserialize(string json)
    {
        try
        {
            using var jDocument = JsonDocument.Parse(json);
            var jElement = jDocument.RootElement;

            // An error property wins even when a token is also present, and its details are not
            // included in the message.
            if (jElement.TryGetProperty("error", out _))
            {
                throw new AIAssistantsClientException("Unexpected error generating token!");
            }

            if (jElement.TryGetProperty("token", out var token))
            {

                // GetString returns null for a JSON null, which hits the throw. For a non-string
                // value it throws InvalidOperationException, which the catch below does not
                // translate.
                return token.GetString()
                       ?? throw new AIAssistantsClientException("Token must be a string!");
            }

            throw new AIAssistantsClientException("Response must contain token");
        }
        catch (JsonException)
        {
            // Only parse failures reach this handler, and the original JsonException is not kept
            // as the inner exception.
            throw new AIAssistantsClientException("Error deserializing response.");
        }
    }

    private static async Task<HttpResponseMessage> PostAsync(
        string url,
        IEnumerable<KeyValuePair<string, string>> parameters)
    {
        try
        {
            return await _portalClient.PostAsync(url, new FormUrlEncodedContent(parameters));
        }
        catch (TaskCanceledException)
        {
            // HttpClient reports its timeout as TaskCanceledException. No cancellation token is
            // passed, so this handler treats the exception as a timeout.
            throw new AIAssistantsClientException("The server took too long to respond.");
        }
        catch (HttpRequestException)
        {
            throw new AIAssistantsClientException("An error occurred while sending the request to the server.");
        }
    }
}
