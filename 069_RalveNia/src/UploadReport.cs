/*
 * Uploads crash dumps and ".euei" reports to per-region endpoints, choosing the target URL from
 * the file extension. UploadReport resolves the URL with GetUploadUrl, then sends crash dumps at
 * or above the size limit through UploadLargeFile, which signs a direct S3 PUT with AWS Signature
 * Version 4, and everything else through UploadSmallFile's plain PUT. An optional XML companion
 * file follows on the small-file path, and only when the main upload succeeded. ErrorInfo is an
 * XML-serializable record holding a token, an optional email and an error file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace RalveNia
{
    /// <summary>
    /// The public fields must be set before any upload, because GetUploadUrl returns the URL fields
    /// as they are and UploadLargeFile builds its host and credential scope from LargeCrashBucket
    /// and AWSName.
    /// </summary>
    public class UploadRegion
    {
        // AWS region name
        public string AWSName;

        // Upload URL's
        public string EUEIUploadUrl;
        public string CrashUploadUrl;
        /// <summary>
        /// Bucket name used as a virtual-host prefix, so a bucket "b" gives the host
        /// "b.s3.amazonaws.com".
        /// </summary>
        public string LargeCrashBucket;

        // If a file is smaller than this limit we will regard it as small and upload with a single PUT.
        private const int LARGE_CRASH_SIZE_BYTES = 10485760;

        /// <summary>
        /// Matches the extension case-insensitively: "Report.DMP" gives CrashUploadUrl and "x.euei"
        /// gives EUEIUploadUrl, while a null or empty path, a missing extension or any other
        /// extension gives null.
        /// </summary>
        public string GetUploadUrl(string filePath)
        {
            if (String.IsNullOrEmpty(filePath))
                return null;
            string extension = Path.GetExtension(filePath);
            if (String.IsNullOrEmpty(extension))
                return null;
            extension = extension.ToLower();
            switch (extension)
            {
                case ".dmp":
                    return CrashUploadUrl;
                case ".euei":
                    return EUEIUploadUrl;
            }
            return null;
        }

        /// <summary>
        /// Returns only the main file's result; the outcome of the XML upload is ignored.
        /// </summary>
        public bool UploadReport(string filePath, string destFileName = null, string xmlFilePath = null, string destXmlFileName = null)
        {
            string uploadUrl = GetUploadUrl(filePath);
            if (String.IsNullOrEmpty(uploadUrl))
                return false;

            if (String.IsNullOrEmpty(destFileName))
                destFileName = Path.GetFileName(filePath);

            FileInfo info = new FileInfo(filePath);
            bool success;
            // The large path is taken by comparing the URL string, so it applies to .dmp files;
            // for example, a 12,000,000-byte dump goes to UploadLargeFile and a 5,000,000-byte one
            // goes to UploadSmallFile.
            if (info.Length >= LARGE_CRASH_SIZE_BYTES && uploadUrl == CrashUploadUrl)
            {
                success = UploadLargeFile(filePath, destFileName);
            }
            else
            {
                success = UploadSmallFile(uploadUrl, filePath, destFileName);
            }

            // The XML file goes to the same URL as the main file and always uses a single PUT,
            // whatever its size.
            if (success && !String.IsNullOrEmpty(xmlFilePath) && File.Exists(xmlFilePath))
            {
                if (String.IsNullOrEmpty(destXmlFileName))
                    destXmlFileName = Path.GetFileName(xmlFilePath);

                UploadSmallFile(uploadUrl, xmlFilePath, destXmlFileName);
            }

            return success;
        }

        /// <summary>
        /// Sends the whole file in one WebClient PUT, with the destination name in the "name" query
        /// parameter; any exception, including a non-success HTTP status, yields false. For
        /// example, ".DMP" becomes the Content-Type "application/dmp".
        /// </summary>
        public static bool UploadSmallFile(string uploadUrl, string filePath, string destFileName)
        {
            try
            {
                string extension = Path.GetExtension(filePath).Substring(1).ToLower();
                using (WebClient client = new WebClient())
                {
                    // Grants the bucket owner full control of the stored object.
                    client.Headers.Add("x-amz-acl", "bucket-owner-full-control");
                    client.Headers.Add("Accept", "*/*");
                    client.Headers.Add("Content-Type", "application/" + extension);
                    client.QueryString.Add("name", destFileName);

                    byte[] response = client.UploadFile(uploadUrl, "PUT", filePath);
                    string responseStr = client.Encoding.GetString(response);
                    return true;
                }
            }
            catch
            {
                return false;
            }

        }

        public bool UploadLargeFile(string filePath, string destFileName)
        {
            string accessKey = "YOUR_AWS_ACCESS_KEY";
            string secretKey = "YOUR_AWS_SECRET_KEY";

            string extension = Path.GetExtension(filePath).Substring(1).ToLower();
            // A single timestamp feeds both strings, so the date in the credential scope matches
            // the x-amz-date header.
            DateTime now = DateTime.UtcNow;
            string dateTime = now.ToString("yyyyMMddTHHmmssZ");
            string date = now.ToString("yyyyMMdd");

            // Service settings
            string method = "PUT";
            string service = "s3";
            string host = LargeCrashBucket + "." + service + ".amazonaws.com";
            string contentType = "application/" + extension;

            byte[] requestPayload;
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                requestPayload = new byte[stream.Length];
                stream.Read(requestPayload, 0, requestPayload.Length);
            }

            //now perform the hash from the byte array
            string payloadHash = ToHex(HashFromByte(requestPayload));

            // Request parameters that we need to hash
            var parameters = new Dictionary<string, string>();
            parameters.Add("Content-Type", contentType);
            parameters.Add("Host", host);
            parameters.Add("x-amz-content-sha256", payloadHash); // AWS requires a hash of the HTTP payload otherwise the request will be rejected, also required to be sent as a request header
            parameters.Add("x-amz-date", dateTime);

            // Canonical headers are lowercase "name:value" lines joined by newlines, and the
            // signed-header list is the same names joined by semicolons
            // ("content-type;host;x-amz-content-sha256;x-amz-date"). Both come from the same
            // dictionary, so they list the headers in the same order.
            List<string> combinedHeaders = new List<string>();
            foreach (KeyValuePair<string, string> p in parameters)
            {
                combinedHeaders.Add(p.Key.ToLower() + ":" + p.Value);
            }
            string canonicalHeaders = String.Join("\n", combinedHeaders.ToArray());

            List<string> allHeaders = new List<string>();
            foreach (KeyValuePair<string, string> p in parameters)
            {
                allHeaders.Add(p.Key.ToLower());
            }
            string signedHeaders = String.Join(";", allHeaders.ToArray());

            // Canonical request lines are the method, the URI path, an empty query string, the
            // canonical headers, a blank line ending the header block, the signed headers and the
            // payload hash.
            List<string> canonicalRequestHash = new List<string>();
            canonicalRequestHash.Add(method);
            canonicalRequestHash.Add(new Uri("https://" + host + "/" + destFileName).AbsolutePath);
            canonicalRequestHash.Add("");
            canonicalRequestHash.Add(canonicalHeaders);
            canonicalRequestHash.Add("");
            canonicalRequestHash.Add(signedHeaders);
            canonicalRequestHash.Add(payloadHash);
            string canonicalRequest = String.Join("\n", canonicalRequestHash.ToArray());
            string canonicalRequestHashString = ToHex(HashFromString(canonicalRequest));

            // Credential scope is date/region/s3/aws4_request; it appears in both the string to
            // sign and the Authorization header.
            List<string> credentialParts = new List<string>();
            credentialParts.Add(date);
            credentialParts.Add(AWSName);
            credentialParts.Add(service);
            credentialParts.Add("aws4_request");

            // String to sign is the algorithm name, the timestamp, the scope and the hex SHA-256
            // of the canonical request, joined by newlines.
            List<string> stringToSign = new List<string>();
            stringToSign.Add("AWS4-HMAC-SHA256");
            stringToSign.Add(dateTime);
            stringToSign.Add(String.Join("/", credentialParts.ToArray()));
            stringToSign.Add(canonicalRequestHashString);
            string stringToSignStr = String.Join("\n", stringToSign.ToArray());

            // AWS4 signature stuff
            byte[] signingKey = getSignatureKey(secretKey, date, AWSName, service);
            byte[] signature = HmacSHA256(stringToSignStr, signingKey);
            // Combines the access key, scope, signed headers and hex signature into the SigV4
            // Authorization value.
            string authorization = "AWS4-HMAC-SHA256 Credential=" + accessKey + "/" + String.Join("/", credentialParts.ToArray()) + ", SignedHeaders=" + signedHeaders + ", Signature=" + ToHex(signature);

            HttpWebRequest wr = (HttpWebRequest)HttpWebRequest.Create("https://" + host + "/" + destFileName);
            try
            {
                wr.Headers.Add("Authorization", authorization);
                wr.ContentType = contentType;
                wr.Host = host;
                foreach (KeyValuePair<string, string> p in parameters)
                {
                    if (p.Key.ToLower() != "content-type" && p.Key.ToLower() != "host") // Content-Type and Host are set above, they require more than just to be added to the headers
                        wr.Headers.Add(p.Key, p.Value);
                }
                wr.Method = method;

                // Writing the request body must come after every header and the method are set.
                using (Stream s = wr.GetRequestStream())
                {
                    s.Write(requestPayload, 0, requestPayload.Length);
                }

                // The response body is read and discarded; an error status from GetResponse raises
                // an exception, which is caught and returned as false.
                using (WebResponse response = wr.GetResponse())
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        StreamReader reader = new StreamReader(responseStream);
                        reader.ReadToEnd();
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Two lowercase hex digits per byte, so {0x0A, 0xFF} gives "0aff".
        /// </summary>
        private static string ToHex(byte[] array)
        {
            string s = "";
            for (int i = 0; i < array.Length; i++)
            {
                s = s + String.Format("{0:x2}", array[i]);
            }
            return s;
        }

        private static byte[] HmacSHA256(string data, byte[] key)
        {
            KeyedHashAlgorithm algorithm = KeyedHashAlgorithm.Create("HmacSHA256");
            algorithm.Key = key;

            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(data));
        }

        private static byte[] HashFromString(string data)
        {
            HashAlgorithm algorithm = HashAlgorithm.Create("SHA256");

            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(data));
        }

        private static byte[] HashFromByte(byte[] data)
        {
            HashAlgorithm algorithm = HashAlgorithm.Create("SHA256");

            return algorithm.ComputeHash(data);
        }

        /// <summary>
        /// Derives the SigV4 signing key by chaining HMAC-SHA256 over the date, then the region,
        /// the service and "aws4_request", starting from "AWS4" plus the secret key.
        /// </summary>
        private static byte[] getSignatureKey(String key, String dateStamp, String regionName, String serviceName)
        {
            byte[] kSecret = Encoding.UTF8.GetBytes(("AWS4" + key).ToCharArray());
            byte[] kDate = HmacSHA256(dateStamp, kSecret);
            byte[] kRegion = HmacSHA256(regionName, kDate);
            byte[] kService = HmacSHA256(serviceName, kRegion);

            return HmacSHA256("aws4_request", kService);
        }
    }

    /// <summary>
    /// XmlSerializer writes this as an &lt;errorInfo&gt; root in the given namespace; when Email is
    /// null it is written with xsi:nil, while null TokenID or ErrorFile values are left out.
    /// </summary>
    [XmlRoot("errorInfo", Namespace = "http://report.example/")]
    public class ErrorInfo
    {
        [XmlElement("tokenID", IsNullable = false)]
        public string TokenID;

        [XmlElement("email", IsNullable = true)]
        public string Email;

        [XmlElement("errorFile", IsNullable = false)]
        public string ErrorFile;
    }
}
