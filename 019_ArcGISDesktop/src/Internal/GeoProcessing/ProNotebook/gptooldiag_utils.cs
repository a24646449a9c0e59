/*
 * Opens a notebook in an embedded browser after starting the Python kernel and notebook server
 * that back it. InterpreterStateManager runs a fixed chain of steps: get the interpreter, create a
 * connection file, launch the kernel, then launch the server with a shared random token and path
 * seed. BrowserStateManager uses that token and seed to build a localhost URL whose notebook path
 * is encoded by PathCrypto. It then polls the server and points the browser at the URL. Both
 * managers run their steps on a pool thread and report through a callback, while ProNotebookSync
 * forwards tool-execution events from the interpreter into the project's history item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ProNotebook
{
  /// <summary>
  /// Turns a file path into a URL-safe token: the path bytes are XOR-ed with a SHA-256 keystream
  /// and prefixed with an 8-byte HMAC tag, both keyed from a 10-character seed. The constructor
  /// runs the 600,000-iteration key derivation once, so every later EncryptPath call reuses _key.
  /// </summary>
  public class PathCrypto
  {
    private readonly byte[] _key;
    private readonly string _seed;

    /// <summary>
    /// The seed must be exactly 10 characters; null or empty throws ArgumentNullException, and any
    /// other length throws ArgumentException.
    /// </summary>
    public PathCrypto(string seed = "1010101010")
    {
      if (string.IsNullOrEmpty(seed))
        throw new ArgumentNullException(nameof(seed));
      if (seed.Length != 10)
        throw new ArgumentException("Seed must be 10 characters long.", nameof(seed));
      _seed = seed;
      _key = DerivedKey(seed);
    }

    /// <summary>
    /// PBKDF2-SHA256 with a fixed salt makes the key a pure function of the seed, so any holder of
    /// the same seed derives the same 32-byte key.
    /// </summary>
    private static byte[] DerivedKey(string seed)
    {
      byte[] salt = Encoding.UTF8.GetBytes("pro-kernel-salt");
      return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(seed), salt, iterations: 600_000,
                                       hashAlgorithm: HashAlgorithmName.SHA256, outputLength: 32);
    }

    public string EncryptPath(string plainText)
    {
      // Backslashes become forward slashes before encoding, so the same path written with either
      // separator yields the same token.
      string normalized = plainText.Replace('\\', '/');
      byte[] plainBytes = Encoding.UTF8.GetBytes(normalized);
      byte[] cipherBytes = XorCipher(plainBytes);
      byte[] mac;
      try
      {
        using (var hmac = IncrementalHash.CreateHMAC(HashAlgorithmName.SHA256, _key))
        {
          hmac.AppendData(cipherBytes);
          // Only the first 8 of the 32 HMAC bytes are kept as the tag; it is computed over the
          // ciphertext, not the plain path.
          mac = hmac.GetHashAndReset().Take(8).ToArray();
        }
      }
      catch { return "_"; }
      // Layout is tag then ciphertext, encoded as unpadded base64url. For a 10-byte path that is
      // 18 bytes, giving 24 characters; a 40-byte path gives 48 bytes and 64 characters.
      var combined = mac.Concat(cipherBytes).ToArray();
      return Convert.ToBase64String(combined)
                   .Replace('+', '-')
                   .Replace('/', '_')
                   .TrimEnd('=');
    }

    /// <summary>
    /// The keystream depends only on the key and the length, so equal paths always give equal
    /// ciphertext and the same token.
    /// </summary>
    private byte[] XorCipher(byte[] plainBytes)
    {
      byte[] keyStream = GenerateKeyStream(plainBytes.Length);
      var cipherBytes = new byte[plainBytes.Length];
      for (int i = 0; i < plainBytes.Length; i++)
        cipherBytes[i] = (byte)(plainBytes[i] ^ keyStream[i]);
      return cipherBytes;
    }

    /// <summary>
    /// Builds the keystream from 32-byte blocks SHA256(key || counter), truncating the last block.
    /// For 40 bytes, block 0 fills bytes 0–31 and block 1 supplies its first 8 bytes.
    /// </summary>
    private byte[] GenerateKeyStream(int length)
    {
      byte[] stream = new byte[length];
      int offset = 0;
      int counter = 0;

      using (var sha256 = SHA256.Create())
      {
        while (offset < length)
        {
          byte[] counterBytes = BitConverter.GetBytes(counter);
          // The counter is written as 4 big-endian bytes whatever the machine's byte order, so the
          // keystream does not depend on the host.
          if (BitConverter.IsLittleEndian)
            Array.Reverse(counterBytes);

          byte[] input = _key.Concat(counterBytes).ToArray();
          byte[] block = sha256.ComputeHash(input);

          int toCopy = Math.Min(block.Length, length - offset);
          Array.Copy(block, 0, stream, offset, toCopy);
          offset += toCopy;
          counter++;
        }
      }

      return stream;
    }
  }
  
  /// <summary>
  /// Steps the embedded browser through building the URL, waiting for the server and navigating,
  /// all on one background task. The callback fires at the end whether or not a step failed.
  /// </summary>
  public class BrowserStateManager
	{
		internal delegate void BrowserStateCallback();
		enum eBrowserViewState
		{
			eInitialize = 0, eBuildURL, eWaitForServer, eNavigate, eFinal, eStopNext
		};
		enum eBrowserError
		{
			eNone = 0, eFailedToLaunchServer, eFailedToNavigateToURL, eFailed
		}

		/// <summary>
		/// Maximum number of HTTP polls WaitForServer makes before it reports a navigation failure.
		/// </summary>
		private static int maxRequestTries = 10;
		eBrowserViewState state = eBrowserViewState.eInitialize;
		eBrowserError error = eBrowserError.eNone;
		string url;
		string notebookPath;
		int port;
		/// <summary>
		/// Held weakly, so this manager does not keep the browser control alive; if the control is
		/// collected, navigation records an error instead.
		/// </summary>
		WeakReference<ArcGIS.Desktop.Internal.Framework.Controls.WebViewBrowser> browser;
		string token;
		PathCrypto pathcrpyto;
		BrowserStateCallback callback;

    /// <summary>
    /// The ref parameter is only read into the weak reference. The PathCrypto seed must be 10
    /// characters or this constructor throws.
    /// </summary>
    public BrowserStateManager(string nbPath, int p, ref WebViewBrowser br, string nbToken, string pathCryptoSeed)
    {
      this.notebookPath = nbPath;
      this.browser = new WeakReference<WebViewBrowser>(br);
      this.port = p;
      this.token = nbToken;
      this.pathcrpyto = new PathCrypto(pathCryptoSeed);
    }


    /// <summary>
    /// Returns the machine to its start state for a new path; a following RegisterCallback runs all
    /// steps again.
    /// </summary>
    internal void ResetUrl(string nbPath)
    {
      this.notebookPath = nbPath;
      this.state = eBrowserViewState.eInitialize;
      this.error = eBrowserError.eNone;
    }

    internal bool HasNext()
    {
      if (eBrowserViewState.eFinal == this.state || eBrowserViewState.eStopNext == this.state)
        return false;

      return true;
    }

    /// <summary>
    /// After Close, errors are no longer reported, so a stopped run is not treated as a failure.
    /// </summary>
    internal bool HasError()
    {
      if (eBrowserViewState.eStopNext == this.state)
        return false;

      return this.error != eBrowserError.eNone ? true : false;
    }

    internal bool FailedUrlNavigation()
    {
      if (this.error == eBrowserError.eFailedToNavigateToURL)
        return true;

      return false;
    }

    /// <summary>
    /// Setting eStopNext ends the step loop and makes WaitForServer stop polling at its next check.
    /// </summary>
    internal void Close()
    {
      state = eBrowserViewState.eStopNext;
    }

    /// <summary>
    /// Starts the steps without awaiting them, so this returns at once and the callback later runs
    /// on a pool thread.
    /// </summary>
    internal void RegisterCallback(BrowserStateCallback cb)
    {
      this.callback = cb;
      InitializeInternals();
      
    }
    Task<bool> InitializeInternals()
    {
      return Task<bool>.Run(() =>
      {
        while (HasNext())
        {
          RunNext();
        }
        // Runs after the loop has ended for any reason; the callback should query HasError or
        // FailedUrlNavigation to tell the cases apart.
        this.callback();

        return true;
      });
    }

    void BuildURL()
    {
      var input = pathcrpyto.EncryptPath(notebookPath);
      // The token sent as a query parameter must match the one the server was started with, and
      // the encoded path must come from the same seed.
      url = "http://localhost:" + this.port.ToString() + "/notebooks/enc/" + input + ".ipynb?token=" + this.token;
    }

    async Task<bool> ServerStatus()
    {
      using var client = new HttpClient();
      using var x = await client.GetAsync(url);

      if (x.StatusCode != HttpStatusCode.OK)
        return false;

      return true;
    }

    /// <summary>
    /// Blocks the calling task until polling ends. A poll that throws counts as a failed try, like
    /// a non-200 response.
    /// </summary>
    void WaitForServer()
    {
      Task.Run(() =>
            {
              int maxTries = maxRequestTries;
              do
              {
                // A Close during polling exits early with tries left, so no error is recorded.
                if (eBrowserViewState.eStopNext == state)
                  break;

                try
                {
                  var x = Task<bool>.Run(async () => await ServerStatus()).Result;
                  if (true == x)
                    break;
                }
                catch { }
                maxTries -= 1;
              } while (maxTries > 0);

              // Ten failed polls bring maxTries to 0 and record the error. Success on the third
              // poll leaves 8, so no error is recorded.
              if (maxTries <= 0)
              {
                error = eBrowserError.eFailedToNavigateToURL;
              }
            }).Wait();
    }
    void NavigateToWebPage()
    {
      WebViewBrowser target;
      this.browser.TryGetTarget(out target);
      if (null != target)
      {
        var uri = new Uri(url);
        // Source is set through the application dispatcher because the control belongs to the UI
        // thread; Invoke waits until the assignment is done.
        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {target.Source = uri;}));
      }
      else
      {
        error = eBrowserError.eFailedToNavigateToURL;
      }
    }
    void ThrowError()
    {
    }
		/// <summary>
		/// Each call first advances the state and then runs the step for the new state. Four calls
		/// take eInitialize through build, wait and navigate to eFinal.
		/// </summary>
		internal void RunNext()
		{
      if (eBrowserViewState.eStopNext == state)
        return;

      switch (state)
      {
        case eBrowserViewState.eInitialize:
          state = eBrowserViewState.eBuildURL;
          {
            Run();
            break;
          }
        case eBrowserViewState.eBuildURL:
          state = eBrowserViewState.eWaitForServer;
          {
            Run();
            break;
          }
        case eBrowserViewState.eWaitForServer:
          state = eBrowserViewState.eNavigate;
          {
            Run();
            break;
          }
        case eBrowserViewState.eNavigate:
          state = eBrowserViewState.eFinal;
          {
            break;
          }
      }
    }
		/// <summary>
		/// If the previous step recorded an error, the current step is skipped and the state jumps
		/// to eFinal, which ends the loop.
		/// </summary>
		void Run()
		{
      if (HasError())
      {
        state = eBrowserViewState.eFinal;
        return;
      }

      switch (state)
      {
        case eBrowserViewState.eBuildURL:
          {
            BuildURL();
            break;
          }
        case eBrowserViewState.eWaitForServer:
          {
            WaitForServer();
            break;
          }
        case eBrowserViewState.eNavigate:
          {
            NavigateToWebPage();
            break;
          }
        case eBrowserViewState.eStopNext:
          break;
        default:
          {
            ThrowError();
            break;
          }
      }
    }
  }
  /// <summary>
  /// Starts the kernel and notebook server once per process: initialization state, the token, the
  /// seed and callback queues are static and shared. Callbacks registered while a run is in
  /// progress are queued and released together when it ends.
  /// </summary>
  internal class InterpreterStateManager
	{
    /// <summary>
    /// Two queues used in turn. TriggerCallbacks moves registrations to the other queue before it
    /// drains the current one, so callbacks added during draining wait for the next run.
    /// </summary>
    static int listSize = 2;
    static int listIndex = 0;
    static bool isInitialized = false;
    /// <summary>
    /// Generated once per process, so the server launch and every browser URL use the same token
    /// and seed.
    /// </summary>
    static string token = GenerateToken();
    static string pathCryptoSeed = GenerateTokenForPathCrypto();
    static List<Queue<InterpreterStateCallback>> callbackQueueList = new List<Queue<InterpreterStateCallback>>();
    static readonly object initializationLock = new object();
    static readonly object indexlock = new object();

    internal delegate void InterpreterStateCallback(eInterpreterError error);
    internal enum eInterpreterError
    {
      eNone = 0, eFailedToCreateConnectionFile, eFailedToLaunchKernel, eFailedToLaunchServer, eFailed
    }
    internal enum eInterpreterState
    {
      eInitialize = 0, eLaunchInterpreter, eCreateConnectionFile, eLaunchKernel, eLaunchServer, eFinal, eStopNext
    }

    static internal string ActiveEnvironment { get; set; }

    public string Token { get { return token; } }
    public string PathCryptoSeed { get { return pathCryptoSeed; } }

    ProNotebookSync sync = null;
    ArcGIS.Desktop.GeoProcessing.PythonInterpreter pythonInterpreter = null;
    int port = 8778;
    string connectionFile = "";
    eInterpreterError error = eInterpreterError.eNone;
    eInterpreterState state = eInterpreterState.eInitialize;

    /// <summary>
    /// Before initialization completes, the callback is queued and a run is started; a run already
    /// in progress holds the lock, so the new task waits and then drains the queue. Afterwards the
    /// callback is called at once with this instance's error.
    /// </summary>
    internal void RegisterCallback(InterpreterStateCallback callback)
    {
      if (callbackQueueList.Count == 0)
      {
        for (int i = 0; i < listSize; i++)
        {
          callbackQueueList.Add(new Queue<InterpreterStateCallback>());
        }
      }

      lock (indexlock)
      {
        int index = listIndex;
      }

      if (!isInitialized)
      {
        lock (indexlock)
        {
          callbackQueueList[listIndex].Enqueue(callback);
        }
        InitializeInternals();
      }
      else
      {
        callback(this.error);
      }
    }
    /// <summary>
    /// Clearing isInitialized after a failure makes the next RegisterCallback repeat every step
    /// from the start.
    /// </summary>
    void ResetAndReTry()
    {
      isInitialized = false;
      state = eInterpreterState.eInitialize;
      error = eInterpreterError.eNone;
    }

    /// <summary>
    /// 32 random bytes give 44 base64 characters with one '=', 43 after trimming, and the Substring
    /// keeps 32.
    /// </summary>
    static string GenerateToken(int length = 32)
    {
      byte[] tokenData = new byte[length];
      using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
      {
        rng.GetBytes(tokenData);
      }

      string token = Convert.ToBase64String(tokenData)
                          .Replace("+", "-")
                          .Replace("/", "_")
                          .TrimEnd('=');

      return token.Substring(0, Math.Min(length, token.Length));
    }
    /// <summary>
    /// Each random byte modulo 10 gives one digit, for example 237 gives 7. Ten digits match the
    /// 10-character length PathCrypto requires.
    /// </summary>
    static string GenerateTokenForPathCrypto(int length = 10)
    {
      using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
      {
        StringBuilder sb = new StringBuilder(length);
        byte[] rand = new byte[length];
        rng.GetBytes(rand);
        for (int i = 0; i < length; i++)
          sb.Append(rand[i] % 10); // only 0-9
        return sb.ToString();
      }
    }

    /// <summary>
    /// The error is read before ResetAndReTry clears it, so callbacks get the failure that
    /// happened. Exceptions from callbacks are swallowed, so one callback cannot stop the rest.
    /// </summary>
    internal void TriggerCallbacks()
    {
      Queue<InterpreterStateCallback> callbackQueue;

      lock (indexlock)
      {
        callbackQueue = callbackQueueList[listIndex];
        listIndex = (listIndex + 1) % listSize;
      }
      var localError = error;
      if (HasError())
      {
        ResetAndReTry();
      }

      while (callbackQueue.Count > 0)
      {
        var callback = callbackQueue.Dequeue();
        try
        {
          callback(localError);
        }
        catch { }
      }
    }
    /// <summary>
    /// The lock serializes runs. A task that enters after a successful run only drains the queue,
    /// and one that enters after a reset runs the steps again.
    /// </summary>
    Task<bool> InitializeInternals()
    {
      return Task<bool>.Run(() =>
      {
        lock (initializationLock)
        {
          if (isInitialized)
          {
            TriggerCallbacks();
            return true;
          }
          
          if (HasNext())
          {
            while (HasNext())
            {
              RunNext();
            }
            // Set after the loop even when a step failed; the TriggerCallbacks below then clears
            // it through ResetAndReTry.
            isInitialized = true;
          }

          TriggerCallbacks();
          return true;
        }
      }); 
    }

    internal eInterpreterState State()
    {
      return state;
    }

    internal bool HasNext()
    {
      if (eInterpreterState.eFinal == this.state || eInterpreterState.eStopNext == this.state)
        return false;

      return true;
    }

    internal bool HasError()
    {
      return this.error != eInterpreterError.eNone ? true : false;
    }

    internal void SetPort(int p)
    {
      this.port = p;
    }

    /// <summary>
    /// Interrupts only after the steps have reached a stop state with no error, so
    /// pythonInterpreter has been set.
    /// </summary>
    internal void InterruptKernel()
    {
      if (!HasNext() && !HasError())
      {
        pythonInterpreter.InterruptKernel();
      }
    }

    /// <summary>
    /// Registers a ProNotebookSync with the interpreter's notebook service so that tool-execution
    /// events from the kernel reach the project history. A missing service or a failed Advise
    /// records eFailed.
    /// </summary>
    void LaunchIntepreter()
    {
      pythonInterpreter = ArcGIS.Desktop.GeoProcessing.PythonInterpreter.GetInterpreter();
      var s = pythonInterpreter.GetNotebookService();

      if(null != s)
      {
        sync = new ProNotebookSync();
        try
        {
          (s as ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync)?.Advise(sync);
        }
        catch
        {
          error = eInterpreterError.eFailed;
          return;
        }
      }
      else
      {
        error = eInterpreterError.eFailed;
        return;
      }          
    }
    /// <summary>
    /// Blocks until the interpreter returns a path. An exception, an empty path or the
    /// interpreter's failure string all record eFailedToCreateConnectionFile, which stops the
    /// remaining steps.
    /// </summary>
    void CreateConnectionFile()
    {
      try
      {
        pythonInterpreter.CreateConnectionFile().ContinueWith(t => { connectionFile = t.Result; }).Wait();
      }
      catch { connectionFile = ""; }

      if (String.IsNullOrEmpty(connectionFile) || connectionFile == "failed_create_connection_path")
      {
        error = eInterpreterError.eFailedToCreateConnectionFile;
      }
    }
    /// <summary>
    /// A non-negative result from the interpreter means success; a negative result or an exception
    /// records eFailedToLaunchKernel.
    /// </summary>
    void LaunchKernel()
    {
      try
      {
        if (Task<int>.Run(async () => await pythonInterpreter.LaunchNotebookKernel(connectionFile)).Result >= 0)
          return;
      }
      catch { };
      error = eInterpreterError.eFailedToLaunchKernel;
    }
    /// <summary>
    /// Backslashes are escaped before quotes, so the backslash added for a quote is not doubled.
    /// For example, C:\env\python.exe becomes 'C:\\env\\python.exe'.
    /// </summary>
    private static string PythonLiteral(string s)
    {
      return "'" + s.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
    }
    /// <summary>
    /// A missing service, or any exception from it, ends in the throw below; LaunchServer catches
    /// it and records eFailedToLaunchServer.
    /// </summary>
    static string GetActiveEnvironment()
    {
      var notebookService = ServiceManager.Find<INotebookService>();
      try
      {
        if (notebookService != null)
        {
          notebookService.FallbackIfVersionMismatch();
          return notebookService.ActiveEnvironmentPath();
        }
      }
      catch (Exception ex)
      {

      }
      throw new Exception("No active environment found");
    }
    /// <summary>
    /// Builds a short Python script and hands it to the interpreter. The script sets up matplotlib
    /// and multiprocessing, then starts a child python.exe from the active environment without a
    /// window to run the launcher with this process's id, port, token and seed. It then exits.
    /// </summary>
    void LaunchServer()
    {
      string Code;
      try
      {
        var folder = Path.GetDirectoryName(connectionFile);
        ActiveEnvironment = GetActiveEnvironment();

			  string theme = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "dark" : "default";
        
				// Paths go into double-quoted Python strings inside the -c argument, so
				// backslashes are turned into forward slashes and cannot form escape sequences
				// there.
				var con_id = connectionFile.Replace("\\", "/");
				var root_dir = Project.Current.HomeFolderPath.Replace("\\", "/");
        var procName = Path.GetFileName(Environment.ProcessPath);
				var arguments = $"from pro_notebook_integration.utils.launcher import start_thread; " +
					$"start_thread(proc_name=\\\"{procName}\\\", " +
					$"proc_id={Environment.ProcessId}, " +
					$"con_id=\\\"{con_id}\\\", " +
					$"port={port}, " +
					$"root_dir=\\\"{root_dir}\\\", " +
					$"token=\\\"{token}\\\", " +
					$"password=\\\"\\\", " +
					$"is_required=False, " +
					$"theme=\\\"{theme}\\\", " +
					$"path_crypto_seed=\\\"{PathCryptoSeed}\\\")";

				// https://learn.microsoft.com/en-us/windows/win32/procthread/process-creation-flags
				int processCreationFlags = 0x08000000; // --> CREATE_NO_WINDOW

        // The interpreter path is used both for multiprocessing and as the Popen executable, so it
        // is quoted once for reuse.
        var pythonExe = PythonLiteral(ActiveEnvironment + "\\python.exe");
        string MplcommandLine = "os.environ['MPLBACKEND'] = 'module://matplotlib_inline.backend_inline'\n";
        if (theme == "dark")
        {
          MplcommandLine += "from matplotlib.style import use; " +
			    "use('dark_background'); " +
			    "del use\n";
        }
          
        // Within the -c argument each escaped quote becomes a plain double quote, so the launcher
        // receives calls such as proc_name="name".
        Code =
    "import subprocess as sp\n" +
    "import os\n" +
    "import signal\n" +
    "import atexit\n" +
    "import sys\n" +
    "import multiprocessing\n" +
    "from pro_notebook_integration.utils.patch import patch_subprocess\n" +
    "patch_subprocess(); " +
    "del patch_subprocess\n" +
    MplcommandLine +
    $"multiprocessing.set_executable({pythonExe})\n" +
    "process = sp.Popen(\n" +
    $"    [{pythonExe}, '-c', \"{arguments}\"],\n" +
    $"    creationflags={processCreationFlags})\n" +
    "sys.exit()";
        // The returned string is not inspected; only an exception marks the launch as failed.
        var result = Task<string>.Run(async () => await pythonInterpreter.LaunchNotebookServer(Code)).Result;
		  }
      catch
      {
        error = eInterpreterError.eFailedToLaunchServer;
      }
    }
		internal void Close()
		{
      state = eInterpreterState.eStopNext;
    }
		internal void ThrowError()
		{
		}
		/// <summary>
		/// Executes the step for the state RunNext has just set. An earlier error skips the step
		/// and moves straight to eFinal.
		/// </summary>
		void Run()
    {
      if (HasError())
      {
        state = eInterpreterState.eFinal;
        return;
      }

      switch (state)
      {
        case eInterpreterState.eLaunchInterpreter:
          {
            LaunchIntepreter();
            break;
          }
        case eInterpreterState.eCreateConnectionFile:
          {
            CreateConnectionFile();
            break;
          }
        case eInterpreterState.eLaunchKernel:
          {
            LaunchKernel();
            break;
          }
        case eInterpreterState.eLaunchServer:
          {
            LaunchServer();
            break;
          }
        case eInterpreterState.eStopNext:
          break;
        default:
          {
            ThrowError();
            break;
          }
      }
    }
		/// <summary>
		/// Five calls on success: interpreter, connection file, kernel, server, then eFinal with no
		/// step run.
		/// </summary>
		void RunNext()
		{
      if (eInterpreterState.eStopNext == state)
        return;

      switch (state)
      {
        case eInterpreterState.eInitialize:
          state = eInterpreterState.eLaunchInterpreter;
          {
            Run();
            break;
          }
        case eInterpreterState.eLaunchInterpreter:
          state = eInterpreterState.eCreateConnectionFile;
          {
            Run();
            break;
          }
        case eInterpreterState.eCreateConnectionFile:
          state = eInterpreterState.eLaunchKernel;
          {
            Run();
            break;
          }
        case eInterpreterState.eLaunchKernel:
          state = eInterpreterState.eLaunchServer;
          {
            Run();
            break;
          }
        case eInterpreterState.eLaunchServer:
          state = eInterpreterState.eFinal;
          {
            break;
          }
      }
    }
  }
  /// <summary>
  /// Receives tool-execution events from the interpreter and routes them to the history item found
  /// when execution begins; hitem is replaced at each begin.
  /// </summary>
  internal class ProNotebookSync : IPythonServiceSync, IGPToolExecuteSync
  {
    bool cancel;
    internal bool needRefresh = false;
    public ProNotebookSync() { }

    public void OnOutput(string txt, int type)
    {

    }
    /// <summary>
    /// Runs the progress cancel command only when the value changes to true.
    /// </summary>
    internal bool Cancel
    {
      set
      {
        if (cancel == value) return;
        cancel = value;
        if (hitem?.HistoryData != null && cancel)
        {
          hitem.HistoryData.Progress.OnCancel.Execute(null);
        }
      }
    }
    void IGPToolExecuteSync.OnProgressMessage(string txt)
    {
      if (hitem?.HistoryData != null)
        hitem.HistoryData.Progress.Text = txt;
    }
    void IGPToolExecuteSync.OnProgressPos(int pos)
    {
      if (hitem?.HistoryData != null)
        hitem.HistoryData.Progress.Pos = pos;
    }
    /// <summary>
    /// Reports -1 while a cancel is set and 0 otherwise.
    /// </summary>
    int IGPToolExecuteSync.IsCanceled()
    {
      return cancel ? -1 : 0;
    }
    void IGPToolExecuteSync.OnMessage(string xml)
    {
      hitem?.HistoryData?.add_message_xml(xml);
    }

    HistoryProjectItem hitem = null;
    void IGPToolExecuteSync.OnBeginExecute(string path_id)
    {
      hitem = gpResultImplEx.queryHistoryItem(path_id);
			GPToolExecuteEventExt.PublishStart(path_id, hitem?.HistoryData?.ToolInfo.GetPath(), false, hitem?.HistoryData?.GPResult);
		}
    /// <summary>
    /// Marks that a refresh is needed, updates and commits the result from the returned XML, and
    /// refreshes the project only when the result did not fail. Errors while doing this are
    /// swallowed.
    /// </summary>
    void IGPToolExecuteSync.OnEndExecute(string ret_xml)
    {
      needRefresh = true;
      if (hitem?.HistoryData != null)
      {
        try
        {
          var gpresult = (hitem.HistoryData.GPResult as gpResultImpl);
          gpResultImplEx.update_fromXML(gpresult, ret_xml);
          var root = XDocument.Parse(ret_xml).Root;

          var isFail = ((IGPResult)gpresult).IsFailed;
          hitem.HistoryData.commit_result(null);
          if (!isFail)
            gpResultImplEx.refresh_project_by_result(gpresult);
        }
        catch
        {
        }
      }
			// The end event is published even when no history item was found, with null values in
			// that case.
			GPToolExecuteEventExt.PublishEnd(hitem?.ID, hitem?.HistoryData?.ToolInfo.GetPath(), hitem?.HistoryData?.GPResult);
		}
    int IGPToolExecuteSync.ServiceCommand(string cmd)
    {
      return 0;
    }
  }
}
