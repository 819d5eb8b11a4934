/*
 * Keeps a downloadable executable in a folder on the system drive and launches it on request. The
 * ensure method creates the folder and deletes a copy whose version info is missing or begins with
 * 9. If no copy is left, it starts a 100 ms timer, whose handler stops the timer, downloads into a
 * "_part" file, renames that file to the final name and raises the events. Events run on the
 * timer's thread-pool thread, except the success event, which is sent to the UI dispatcher.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Timers;
using System.Windows;

namespace Utilities.Helper
{
    public class TeamViewerDownloadHelper
    {
        #region constants

        private const string SYSTEMDRIVE = "SYSTEMDRIVE";

        #endregion

        #region properties

        public string SystemDrive
        {
            get
            {
                // The backslash makes the value a drive root, so "C:" becomes "C:\" and
                // Path.Combine builds an absolute folder path rather than a drive-relative one.
                return Environment.GetEnvironmentVariable(SYSTEMDRIVE) + @"\";
            }
        }

        public bool TeamViewerFileExists
        {
            get
            {
                return File.Exists(_teamViewerExe);
            }
        }

        /// <summary>
        /// Returns the main window handle of the first process whose name contains the search word
        /// in any case, or IntPtr.Zero if none matches. Every Process in the list is disposed
        /// before returning.
        /// </summary>
        public IntPtr TeamViewerProcessHandle
        {
            get
            {
                IntPtr handle = IntPtr.Zero;
                Process[] processlist = Process.GetProcesses();
                foreach (Process process in processlist)
                {
                    if (process.ProcessName.ToLower().Contains("teamviewer"))
                    {
                        handle = process.MainWindowHandle;
                        break;
                    }
                }
                foreach (Process process in processlist)
                {
                    process.Dispose();
                }
                return handle;
            }
        }

        /// <summary>
        /// Reports true if a fixed web address can be opened for reading; any exception counts as
        /// no connection.
        /// </summary>
        public bool CheckForInternetConnection()
        {
            try
            {

                using (WebClient client = new WebClient())
                {
                    using (client.OpenRead("http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region events

        public event Action TeamViewerDownloadSuccessful;
        public event Action TeamViewerDownloadStartet;
        public event Action TeamViewerDownloadFailed;

        #endregion

        #region ctor

        readonly Uri _teamViewerDownloadUri = new Uri("https://downloads.example/images/TeamViewerQS_de.exe");
        private readonly System.Timers.Timer _timer;
        private readonly string _teamViewerPath;
        private readonly string _teamViewerExe;
        private readonly string _teamViewerDownloadExe;

        public TeamViewerDownloadHelper()
        {
            _teamViewerPath = Path.Combine(SystemDrive, "TeamViewer");

            _teamViewerExe = Path.Combine(_teamViewerPath, "TeamViewerQS_de.exe");
            // Downloads land in a separate "_part" file, so an interrupted download never occupies
            // the path used by the existence check and the launcher.
            _teamViewerDownloadExe = _teamViewerExe + "_part";
            _timer = new System.Timers.Timer(100);
            _timer.Elapsed += _timer_Elapsed;
        }
        #endregion

        #region public methods

        public void StartProcess()
        {
            if (TeamViewerFileExists)
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = _teamViewerExe;
                    process.Start();
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Counts failed attempts since the last reset; it returns to zero only when a failure
        /// finds it already at five.
        /// </summary>
        private int downloadCounter;

        public bool EnsureTeamViewerDownloaded()
        {
            bool retVal = false;
            if (!Directory.Exists(_teamViewerPath))
            {
                try
                {
                    Directory.CreateDirectory(_teamViewerPath);
                }
                catch (Exception)
                {}
            }
            if (Directory.Exists(_teamViewerPath))
            {
                if (File.Exists(_teamViewerExe))
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(_teamViewerExe);
                    // Deleting such a copy makes the check below find no file, so a new download
                    // is scheduled.
                    if (info == null || info.ProductVersion == null || info.ProductVersion.StartsWith("9"))
                    {
                        File.Delete(_teamViewerExe);
                        Thread.Sleep(5);
                    }
                }
                // Enabled is true only while a start waits for its tick, so repeated calls during
                // that wait schedule nothing more. The method returns true only when this call
                // scheduled a download.
                if (!File.Exists(_teamViewerExe) && !_timer.Enabled)
                {
                    _timer.Start();
                    retVal = true;
                }
            }
            return retVal;
        }

        #endregion

        #region private methods

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping on entry makes each tick a single attempt; the retry branch restarts the
            // timer.
            _timer.Stop();
            if (TeamViewerDownloadStartet != null)
            {
                TeamViewerDownloadStartet();
            }

            if (TryDownloadFile(_teamViewerDownloadUri, _teamViewerDownloadExe))
            {
                // If a file already exists at the final path, the downloaded part stays where it
                // is and no event is raised.
                if (File.Exists(_teamViewerExe) == false)
                {
                    try
                    {
                        File.Move(_teamViewerDownloadExe, _teamViewerExe);
                        if (TeamViewerDownloadSuccessful != null)
                        {
                            Application.Current.Dispatcher.Invoke(() => TeamViewerDownloadSuccessful());
                        }
                    }
                    catch (Exception)
                    {
                        if (TeamViewerDownloadFailed != null)
                        {
                            TeamViewerDownloadFailed();
                        }
                    }
                }
            }
            else
            {
                // Up to five retries follow the first failure, each 100 ms after the one before,
                // so six attempts fail before the failure event is raised.
                if (downloadCounter < 5)
                {
                    downloadCounter++;
                    _timer.Start();
                }
                else
                {
                    downloadCounter = 0;
                    if (TeamViewerDownloadFailed != null)
                    {
                        TeamViewerDownloadFailed();
                    }
                }
            }
        }

        public bool TryDownloadFile(System.Uri address, string fileName)
        {
            bool downloaded = false;
            using (WebClient client = new WebClient())
            {
                try
                {
                    client.DownloadFile(address, fileName);
                    downloaded = true;
                }
                catch (Exception)
                {
                }
            }
            return downloaded;
        }

        #endregion

    }
}
