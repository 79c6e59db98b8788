/*
 * Compares a remote version string with CurrentVersion and, when the remote one is newer,
 * downloads a fixed set of game files into the application's base directory, extracts the archive
 * among them, and then starts the downloaded executable. CheckForUpdatesAsync is the entry point,
 * IsNewerVersion makes the decision and DownloadUpdateAsync does the work. Progress and failures
 * are reported only through the TextBlock given to the constructor and through the console.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using StringData;

namespace Updater
{
    internal class Updater
    {
        private const string VersionUrl = "https://downloads.example/game/version";
        private const string UpdateBaseUrl = "https://downloads.example/game/Update/";
        public static readonly string CurrentVersion = StringTable.굱();
        /// <summary>
        /// Owned by the caller and written after awaits; this works because MainWindow calls from
        /// the UI thread and the awaits resume there.
        /// </summary>
        private TextBlock statusText;

        public Updater(TextBlock statusText)
        {
            this.statusText = statusText;
        }

        public async Task CheckForUpdatesAsync()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    statusText.Text = "Checking for updates...\nPlease wait";

                    string latestVersion = await client.GetStringAsync(VersionUrl);

                    statusText.Text = "Comparing versions...\nPlease wait";

                    // Trim removes surrounding whitespace in the response, such as a trailing
                    // newline, before the comparison.
                    if (IsNewerVersion(latestVersion.Trim(), CurrentVersion))
                    {
                        await DownloadUpdateAsync();
                    }
                    else
                    {
                        statusText.Text = "Your game is up to date...\nPlease wait";
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including a network failure while fetching the version, ends
                // with this same status text; the details go only to the console.
                statusText.Text = "Game is not installed or folder path is invalid...";
                Console.WriteLine("Update error: " + ex.Message);
            }
        }

        private bool IsNewerVersion(string latest, string current)
        {
            Version latestParsed;
            Version currentParsed;
            // Example: latest "1.2.10" and current "1.2.9" both parse, and 10 > 9 gives true,
            // where a plain string comparison would give false.
            if (Version.TryParse(latest, out latestParsed) && Version.TryParse(current, out currentParsed))
            {
                return latestParsed > currentParsed;
            }
            // Used when either string is not a valid Version; string.Compare is culture-sensitive,
            // and equal strings give 0, which returns false.
            return string.Compare(latest, current) > 0;
        }

        private async Task DownloadUpdateAsync()
        {
            try
            {
                // Files are handled in this order; a failure on one stops the rest and leaves the
                // earlier files already replaced.
                string[] files = { "UnityCrashHandler64.exe", "Project Atomic.exe", "Project Atomic_Data.zip" };

                using (HttpClient client = new HttpClient())
                {
                    foreach (string fileName in files)
                    {
                        string fileUrl = UpdateBaseUrl + fileName;
                        string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);

                        statusText.Text = "Downloading " + fileName + "...\nPlease wait";

                        // Each file is read fully into memory and then written over any existing
                        // copy.
                        byte[] data = await client.GetByteArrayAsync(fileUrl);

                        File.WriteAllBytes(filePath, data);

                        // The extension check is case-sensitive, so only a lowercase .zip name is
                        // extracted, and the archive itself stays on disk.
                        if (Path.GetExtension(fileName) == ".zip")
                        {
                            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            using (ZipArchive archive = ZipFile.OpenRead(filePath))
                            {
                                foreach (ZipArchiveEntry entry in archive.Entries)
                                {
                                    string entryPath = Path.GetFullPath(Path.Combine(baseDirectory, entry.FullName));
                                    // Each entry is resolved to a full path that must begin with
                                    // the base directory; otherwise an IOException ends the
                                    // update.
                                    if (!entryPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
                                    {
                                        throw new IOException("Archive entry is outside the game folder: " + entry.FullName);
                                    }
                                    Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                                    // Entries with an empty Name are folder entries, so only their
                                    // directory is created; other entries overwrite existing
                                    // files.
                                    if (entry.Name.Length > 0)
                                    {
                                        entry.ExtractToFile(entryPath, true);
                                    }
                                }
                            }
                        }
                    }
                }

                statusText.Text = "Launcher is updating...\nPlease wait";

                // Starts the downloaded executable; the message box that follows blocks this
                // method until it is dismissed.
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Project Atomic.exe"));
                MessageBox.Show("Launcher is updating...\nPlease wait", "Evdevio Launcher", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                statusText.Text = "Game Updated Failed...";
                Console.WriteLine("Unhandled error while downloading: " + ex.Message);
            }
        }
    }
}
