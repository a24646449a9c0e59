/*
 * Wraps Google BigQuery access for callers that report errors as strings or status codes instead
 * of exceptions. A caller sets AuthenticationType, calls SetCredential to build a
 * GoogleCredential, then SetClient to create the BigQueryClient that the listing and loading
 * methods use. SetDefaultDataset supplies the dataset that LoadFromParquetFile writes into. The
 * listing methods return an empty string on success or the exception message on failure, while the
 * load method returns 0 or 1 and passes any message out through a parameter.
 */
using System;
using Google.Cloud.BigQuery.V2;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Bigquery.v2.Data;

using System.Collections.ObjectModel;
using System.Linq;

using Google.Api.Gax;
using System.IO;

namespace BigQueryUtil
{
    public class CDWBigQuery
    {

        #region Constants
        /// <summary>
        /// Selector values compared against AuthenticationType in SetCredential: -1 means
        /// application default credentials, 1 means an access token.
        /// </summary>
        private int _unknownAuthentication = -1;

        /// <summary>
        /// Not assigned, so it holds 0; an AuthenticationType of 0 selects the service account JSON
        /// branch.
        /// </summary>
        private int _serviceAuthentication;
        private int _userAuthentication = 1;
        /// <summary>
        /// Status codes returned by LoadFromParquetFile: 1 for failure and 0 for success.
        /// </summary>
        private int _false = 1;
        private int _ok = 0;
        #endregion

        #region private Members

        // *********** Credentials ************
        private Google.Apis.Auth.OAuth2.GoogleCredential _googleCredentialBQ = null;

        // *********** Client *****************
        private BigQueryClient _clientBQ = null;

        #endregion

        #region Properties

        /// <summary>in case value = UNKNOWN, is GoogleCredential.GetApplicationDefault()
        /// in case value = 1, is a user
        /// </summary>
        private int _authenticationType = -1;
        /// <summary>
        /// Starts at -1, so SetCredential uses application default credentials unless the caller
        /// changes it first.
        /// </summary>
        public int AuthenticationType { get => _authenticationType; set => _authenticationType = value; }

        private string _credentialFile = string.Empty;
        public string CredentialFile { get => _credentialFile; set => _credentialFile = value; }

        private string _projectID = string.Empty;
        public string ProjectID { get => _projectID; set => _projectID = value; }



        /// <summary>
        /// Used as the dataset id for Parquet uploads; null after SetDefaultDataset is called
        /// without an argument.
        /// </summary>
        private string _defaultDataset = string.Empty;
        public string DefaultDataset { get => _defaultDataset; set => _defaultDataset = value; }




        /// <summary>
        /// Filled by SetCredential and passed to BigQueryClient.Create by SetClient.
        /// </summary>
        public GoogleCredential GoogleCredentialBQ { get => _googleCredentialBQ; set => _googleCredentialBQ = value; }
        public BigQueryClient ClientBQ { get => _clientBQ; set => _clientBQ = value; }

        #endregion

        #region Functions
        /// <summary>Sets GoogleCredential
        /// Creates it depending on the type of aithentication
        /// </summary>
        /// <param name="tokenValue"></param>
        public void SetCredential(string tokenValue)
        {
            // *********** Credentials ************


            if (AuthenticationType == _serviceAuthentication)
            {
                // Only AggregateException is caught in each branch; any other exception type
                // reaches the caller. When the catch runs, GoogleCredentialBQ keeps its previous
                // value.
                try
                {
                    // tokenValue must be the text of a credential JSON document, not a path; the
                    // CredentialFile property is not read here.
                    GoogleCredentialBQ = GoogleCredential.FromJson(tokenValue);

                }
                catch (AggregateException ex)
                {

                }

                return;
            }

            if (AuthenticationType == _userAuthentication)
            {
                try
                {
                    // Builds a credential from a bare access token with no way to refresh it, so
                    // calls fail once the token expires.
                    GoogleCredentialBQ = GoogleCredential.FromAccessToken(tokenValue,null);


                }
                catch (AggregateException ex)
                {

                }

                return;
            }

            // Values other than -1, 0 and 1 match no branch and leave the credential unchanged.
            if (AuthenticationType == _unknownAuthentication)
            {
                try
                {
                    // Blocks on the async lookup; .Result wraps failures in AggregateException,
                    // which is why that type is caught.
                    GoogleCredentialBQ = GoogleCredential.GetApplicationDefaultAsync().Result;
                }
                catch (AggregateException ex)
                {

                }

                return;
            }
        }

        /// <summary>Sets the default BigQuery client. If project ID = null, gets the default plan
        /// from GCP 
        /// </summary>
        /// <param name="projectID"></param>

        public string SetClient(string projectId = null)
        {
            // ************ Errors *************
            string controlCatchInt = string.Empty;

            // Must run after SetCredential, because the credential is read at this point. The
            // ProjectID property is not used here.
            try
            {
                // A null projectId is replaced by the platform's default project, or an empty
                // string when none is known. An empty string from the caller goes through the
                // else branch.
                if (projectId == null)

                    //Second parameter should be a
                    //GoogleCredentials instance
                    ClientBQ = BigQueryClient.Create(Platform.Instance().ProjectId ?? string.Empty, GoogleCredentialBQ);

                else
                    //Second parameter should be a
                    //GoogleCredentials instance
                    ClientBQ = BigQueryClient.Create(projectId, GoogleCredentialBQ);

            }
            catch (Exception ex)
            {
                // On failure the returned message is the only signal, and ClientBQ keeps whatever
                // value it had before.
                return ex.Message;

            }

            return controlCatchInt = string.Empty;

        }
        public void SetDefaultDataset(string defaultDataset = null)
        {
            // Both branches store the argument as given, so a null argument leaves DefaultDataset
            // null.
            if (defaultDataset == null)
                DefaultDataset = null;
            else
                DefaultDataset = defaultDataset;

        }




        /// <summary>
        /// On failure projList stays null; on success it holds one id per project visible to the
        /// credential.
        /// </summary>
        public string GetProjectList(out ObservableCollection<string> projList)
        {
            // ************ Errors *************
            string controlCatchInt = string.Empty;

            // ************ Output *************
            projList = null;

            // ************ Buffer *************
            ObservableCollection<string> projListOutput = new ObservableCollection<string>();

            try
            {

                // Enumeration fetches pages while the loop runs, so paging errors also land in the
                // catch below.
                foreach (var project in ClientBQ.ListProjects())
                {

                    projListOutput.Add(project.ProjectId);
                }

            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            projList = projListOutput;
            return controlCatchInt = string.Empty;
        }

        /// <summary>
        /// ListDatasets with no argument lists the datasets of the project the client was created
        /// with.
        /// </summary>
        public string GetDatasetsList(out ObservableCollection<string> datasetList)
        {
            // ************ Errors *************
            string controlCatchInt = string.Empty;

            // ************ Output *************
            datasetList = null;

            // ************ Buffer *************
            ObservableCollection<string> datasetListOutput = new ObservableCollection<string>();

            try
            {

                // ToList reads every page before any name is added, so an error partway through
                // leaves the output empty.
                foreach (var dataset in ClientBQ.ListDatasets().ToList())
                {

                    datasetListOutput.Add(dataset.Reference.DatasetId);
                }

            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            datasetList = datasetListOutput;

            return controlCatchInt = string.Empty;
        }

        /// <summary>
        /// Requires ClientBQ and DefaultDataset to be set; returns _ok or _false, with the job's
        /// error messages in errorResult on failure.
        /// </summary>
        public int LoadFromParquetFile(string tableName, string parquetFilePath, out string errorResult)
        {
            errorResult = string.Empty;


            // The table is created on first load and each later load appends rows, so loading the
            // same file twice duplicates its data.
            UploadParquetOptions parquetOpMiscoptions = new UploadParquetOptions
            {
                AllowUnknownFields = true,
                CreateDisposition = CreateDisposition.CreateIfNeeded,
                WriteDisposition = WriteDisposition.WriteAppend
            };


            // File.Open sits outside the try, so a missing or locked file throws to the caller
            // instead of returning _false. FileShare.ReadWrite lets other processes keep writing
            // to the file during the upload.
            using (FileStream parquetStreamIn = File.Open(parquetFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                try
                {
                   
                        // PollUntilCompleted blocks until the load job ends. A job can finish and
                        // still have failed, which is checked next.
                        var resultBQ = (ClientBQ.UploadParquet(
                   DefaultDataset, tableName, parquetStreamIn, parquetOpMiscoptions)
                   ).PollUntilCompleted();
                    

                    if (resultBQ.Status.ErrorResult != null)
                    {
                        
                        errorResult = resultBQ.Status.ErrorResult.Message;

                        // Builds the main message plus one line per listed error; for example, a
                        // main message "A" with errors "B" and "C" gives "A\nB\nC".
                        foreach (ErrorProto er in resultBQ.Status.Errors)
                        {
                            errorResult += "\n";

                            errorResult += er.Message.ToString();
                        }

                        return _false;
                    }
                }
                catch (Exception ex)
                {
                    // Client and transport exceptions are turned into the same _false result as
                    // job errors.
                    errorResult = ex.Message;
                    return _false;

                }
            }

            return _ok;

        }

        #endregion
    }
}
