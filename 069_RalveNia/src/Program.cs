/*
 * Uploads one error file and a companion XML metadata file to a region chosen from the registry,
 * and returns an integer status code to the caller. Main takes three arguments and checks that the
 * parent process is the expected reporter executable. It then points the process temp variables at
 * the user's temp folder and calls UploadErrorFile. UploadErrorFile checks the file, picks a
 * region through GetSelectedRegion, writes the XML next to the info file, uploads both, and
 * finally tries to delete the info and XML files. Region lookup starts from the two built-in
 * entries in Regions and adds registry-defined ones on demand.
 */
using System;

namespace RalveNia
{
    class Program
    {
        /// <summary>
        /// 50 * 1024 * 1024 = 52,428,800 bytes; a file of exactly that size still passes, because
        /// the check uses a strict greater-than.
        /// </summary>
        private const int MAX_FILESIZE_BYTES = 50 * 1024 * 1024;
        private const string DEFAULT_REGION = "NorthAmerica";
        /// <summary>
        /// The native call fills the out string with the product name that ProductSettingsRegPath
        /// embeds in its registry path; its return value is ignored.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("DADFLib.dll")]
        private static extern int GetProductName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string name);

        private const string RegionsRegistryPath = @"Software\ESRI\Settings\EUEI Regions";
        private string _productSettingsRegPath;
        /// <summary>
        /// The path is built on first access and cached for the instance, so the native call runs
        /// only while the cached value is null or empty.
        /// </summary>
        private string ProductSettingsRegPath
        {
            get
            {
                if (string.IsNullOrEmpty(_productSettingsRegPath))
                {
                    string name = null;
                    GetProductName(out name);
                    _productSettingsRegPath = @"Software\ESRI\" + name + @"\Settings";
                }
                return _productSettingsRegPath;
            }
        }

        /// <summary>
        /// Status codes: -1 means not exactly three arguments, -6 means the parent is not the
        /// reporter, and -7 means the parent check threw. Any other value comes from
        /// UploadErrorFile.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 3)
                return -1;

            try
            {
                // The read-only "Creating Process ID" counter for this process's instance gives
                // the parent's process ID as its raw value.
                var counter = new System.Diagnostics.PerformanceCounter("Process", "Creating Process ID", "RalveNia", true);
                var processID = (int)counter.RawValue;

                var process = System.Diagnostics.Process.GetProcessById(processID);
                // Reading MainModule can throw, for example on denied access or when the parent
                // has exited; the catch below turns that into -7.
                if (!process.MainModule.ModuleName.Equals("ESRIReporter.exe", StringComparison.CurrentCultureIgnoreCase))
                    return -6;
            }
            catch
            {
                return -7;
            }
            //Try to make sure we can get a temporary location incase the calling process denied access
            //Will not neccessarily help if the process is to only have write access to 1 folder
            var currentTemp = System.IO.Path.GetTempPath();
            // Only the user-level TEMP is read here, with TMP as a fallback when TEMP is empty.
            var userTemp = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
            if (string.IsNullOrEmpty(userTemp))
                userTemp = Environment.GetEnvironmentVariable("TMP", EnvironmentVariableTarget.User);

            // Only this process's environment changes, and only when both paths are known and
            // differ ignoring case.
            if (!string.IsNullOrEmpty(currentTemp) && !string.IsNullOrEmpty(userTemp) && !(currentTemp.Equals(userTemp, StringComparison.InvariantCultureIgnoreCase)))
            {
                Environment.SetEnvironmentVariable("TMP", userTemp);
                Environment.SetEnvironmentVariable("TEMP", userTemp);
            }

            var program = new Program();
            return program.UploadErrorFile(args[0], args[1], args[2]);
        }

        /// <summary>
        /// Keys use the default case-sensitive comparer, so a registry region name must match a key
        /// exactly. AddCustomRegions can add more entries for the lifetime of the instance.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, UploadRegion> Regions = new System.Collections.Generic.Dictionary<string, UploadRegion>
        {
            { "NorthAmerica", new UploadRegion { AWSName="us-west-1", EUEIUploadUrl="https://us-events.upload.example", CrashUploadUrl="https://us-crash.upload.example", LargeCrashBucket="na-s3-006" } },
            { "EU", new UploadRegion { AWSName="eu-west-1", EUEIUploadUrl="https://eu-events.upload.example", CrashUploadUrl="https://eu-crash.upload.example", LargeCrashBucket="eu-s3-006" } }
        };
        /// <summary>
        /// Together with RegistryViews this sets the search order: LocalMachine 64-bit,
        /// LocalMachine 32-bit, CurrentUser 64-bit, then CurrentUser 32-bit.
        /// </summary>
        private Microsoft.Win32.RegistryHive[] RegistryHives = new Microsoft.Win32.RegistryHive[] { Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryHive.CurrentUser };
        private Microsoft.Win32.RegistryView[] RegistryViews = new Microsoft.Win32.RegistryView[] { Microsoft.Win32.RegistryView.Registry64, Microsoft.Win32.RegistryView.Registry32 };

        /// <summary>
        /// Returns -2 for a missing file, -3 for an oversized file, -8 for a failed upload and 0 on
        /// success.
        /// </summary>
        public int UploadErrorFile(string filePath, string email, string infoFilePath)
        {
            if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath))
                return -2;

            //Only upload files under a pretty large limit
            var info = new System.IO.FileInfo(filePath);
            if (info.Length > MAX_FILESIZE_BYTES)
                return -3;

            //Get the upload region
            UploadRegion region = GetSelectedRegion();

            //Create a tokenId and file name
            var tokenId = System.Guid.NewGuid().ToString("N");
            var extension = System.IO.Path.GetExtension(filePath);
            // For example, "crash.dmp" becomes "crash_" plus the token's 32 hex digits plus
            // ".dmp"; the "N" format leaves out hyphens, so the upload name is unique per run.
            var fileName = string.Format("{0}_{1}{2}", System.IO.Path.GetFileNameWithoutExtension(filePath), tokenId, extension);

            //Write an xml file to go with the upload so we can group crashes/deadlocks from similar places
            var xmlFilePath = WriteXmlFile(fileName, infoFilePath, email, tokenId);
            // The finally block runs on every exit from this try, including the early -8 returns,
            // so the cleanup always runs.
            try
            {
                //Attempt to upload to S3
                if (!region.UploadReport(filePath, fileName, xmlFilePath, null))
                    return -8;
            }
            catch
            {
                return -8;
            }
            finally
            {
                //Don't care if ESRIReporter is holding onto the info file handle and we can't delete it
                try
                {
                    // Delete failures, including a null path when no XML was written, are
                    // swallowed here.
                    System.IO.File.Delete(infoFilePath);
                }
                catch { }
                //Don't care if xml file wasn't able to be deleted since it is in temp and OS will get it later
                try
                {
                    System.IO.File.Delete(xmlFilePath);
                }
                catch { }
            }
            return 0;
        }

        /// <summary>
        /// Returns the path of the written XML, or null if the info file does not exist or any
        /// read, serialize or write step throws.
        /// </summary>
        private string WriteXmlFile(string errorFile, string infoFilePath, string email, string tokenId)
        {
            if (!System.IO.File.Exists(infoFilePath))
                return null;

            // The XML sits beside the info file and is named after the upload name, for example
            // "crash_<token>.dmp.xml".
            var xmlFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(infoFilePath), errorFile + ".xml");
            try
            {
                string infoFileContents;
                // The info file is read as UTF-16 little-endian text.
                using (var infoFileReader = new System.IO.StreamReader(infoFilePath, System.Text.Encoding.Unicode))
                {
                    infoFileContents = infoFileReader.ReadToEnd();
                }

                var errorInfo = new ErrorInfo();
                errorInfo.TokenID = tokenId;
                // The email and the info file contents are joined with no separator.
                errorInfo.Email = string.Format("{0}{1}", email, infoFileContents);
                errorInfo.ErrorFile = errorFile;

                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ErrorInfo));
                using (var xmlFileStream = new System.IO.FileStream(xmlFilePath, System.IO.FileMode.Create))
                {
                    serializer.Serialize(xmlFileStream, errorInfo);
                }
                return xmlFilePath;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Example: a registry value "EU" is found directly, and one naming an unknown region
        /// triggers a one-time registry load before the second lookup. When the name is still
        /// missing or the value is absent, the result stays NorthAmerica.
        /// </summary>
        private UploadRegion GetSelectedRegion()
        {
            UploadRegion selectedRegion = Regions[DEFAULT_REGION];

            string regionName = null;
            regionName = GetSelectedRegionKeyName();
            if (!string.IsNullOrEmpty(regionName))
            {
                // Custom regions load only on a miss, so a built-in name never triggers the
                // registry scan.
                if (!Regions.ContainsKey(regionName))
                    AddCustomRegions();

                if (Regions.ContainsKey(regionName))
                    selectedRegion = Regions[regionName];
            }

            return selectedRegion;
        }

        private string GetSelectedRegionKeyName()
        {
            foreach (var hive in RegistryHives)
            {
                foreach (var view in RegistryViews)
                {
                    try
                    {
                        using (var key = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, view))
                        {
                            using (var product = key.OpenSubKey(ProductSettingsRegPath, false))
                            {
                                if (product != null)
                                {
                                    var region = product.GetValue("EueiRegion");
                                    if (region != null)
                                    {
                                        // The first hive and view pair that has the value wins,
                                        // and later pairs are not read.
                                        return region.ToString().Trim();
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            return null;
        }

        /// <summary>
        /// Stops at the first base key that adds at least one region, so later hives are not
        /// consulted even if they define the wanted name.
        /// </summary>
        private bool AddCustomRegions()
        {
            foreach (var hive in RegistryHives)
            {
                foreach (var view in RegistryViews)
                {
                    try
                    {
                        using (var key = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, view))
                        {
                            // Errors opening a base key are swallowed and the search moves on to
                            // the next pair.
                            if (AddCustomRegions(key))
                                return true;
                        }
                    }
                    catch { }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only if at least one new region was added from the regions key under
        /// parentKey.
        /// </summary>
        private bool AddCustomRegions(Microsoft.Win32.RegistryKey parentKey)
        {
            var addedRegions = false;
            try
            {
                using (var product = parentKey.OpenSubKey(RegionsRegistryPath, false))
                {
                    if (product == null)
                        return false;

                    var subKeyNames = product.GetSubKeyNames();
                    if (subKeyNames == null)
                        return false;

                    foreach (var subKey in subKeyNames)
                    {
                        if (string.IsNullOrWhiteSpace(subKey))
                            continue;

                        // Existing entries, built-in or loaded earlier, are never overwritten.
                        if (Regions.ContainsKey(subKey))
                            continue;

                        using (var subProduct = product.OpenSubKey(subKey))
                        {
                            if (subProduct == null)
                                continue;

                            try
                            {
                                var r = new UploadRegion();
                                // A missing value makes GetValue return null, and the ToString
                                // call then throws; the catch skips that subkey, so all four
                                // values are required.
                                r.AWSName = subProduct.GetValue("AWSRegion").ToString().Trim();
                                r.EUEIUploadUrl = subProduct.GetValue("EUEIUploadUrl").ToString().Trim();
                                r.CrashUploadUrl = subProduct.GetValue("CrashUploadUrl").ToString().Trim();
                                r.LargeCrashBucket = subProduct.GetValue("LargeCrashBucket").ToString().Trim();
                                // The region is added under the subkey name exactly as written,
                                // which is what GetSelectedRegion later matches against.
                                this.Regions.Add(subKey, r);
                                addedRegions = true;
                            }
                            catch { continue; }
                        }
                    }
                }
            }
            catch { }
            // If opening the regions key throws, the outer catch keeps whatever was added before
            // the failure.
            return addedRegions;
        }
    }
}
