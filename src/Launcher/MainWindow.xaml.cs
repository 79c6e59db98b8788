/*
 * Drives the launcher window. The constructor wires Discord rich presence, a five-second polling
 * timer, the version label and a fixed list of news items, and on Loaded an Updater checks for
 * updates and reports into LauncherUpdateText. The timer and StartGame share the isGameRunning
 * flag, which sets the Play button text and decides whether PlayButton_Click starts the game or
 * only shows a message. The game process started here is kept in game so OnClosed can end it
 * before shutting down Discord and stopping the timer. Mouse handlers move the window when it is
 * dragged anywhere on its surface.
 */
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Threading;
using StringData;

namespace Launcher
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Polls for the game process every five seconds; started in the constructor and stopped in
        /// OnClosed.
        /// </summary>
        private DispatcherTimer timer;
        private ObservableCollection<NewsItem> _newsItems;
        /// <summary>
        /// The constructor fills this collection, but NewsCount is given a sorted List copy, so
        /// later changes here do not reach that control.
        /// </summary>
        public ObservableCollection<NewsItem> NewsItems { get => _newsItems; set => _newsItems = value; }
        /// <summary>
        /// Mouse position relative to the window when the drag began; every move is measured
        /// against it.
        /// </summary>
        private Point startPoint;
        private bool isDragging = false;
        /// <summary>
        /// Process returned by StartGame; it stays null until the game is launched from here, and
        /// only this instance is killed on close.
        /// </summary>
        private Process game;
        /// <summary>
        /// Timer_Tick overwrites this with the result of the process poll, while StartGame sets it
        /// at once so the button text changes before the next tick.
        /// </summary>
        private bool isGameRunning = false;

        public MainWindow()
        {
            InitializeComponent();
            // Discord is initialized before the timer starts because each tick calls
            // Discord_RunCallbacks.
            this.InitializeDiscordRpc();
            this.InitializeTimer();
            // The flag is still false here, so the button text is correct before the first tick
            // five seconds later.
            this.UpdatePlayButtonText();
            VersionText.Text = StringTable.괦() + Updater.Updater.CurrentVersion;
            // The update check runs on Loaded, so the network request is kept out of window
            // construction.
            this.Loaded += MainWindow_Loaded;
            NewsItems = new ObservableCollection<NewsItem>
            {
                new NewsItem
                {
                    ImageUrl = StringTable.굤(),
                    Title = StringTable.괷(),
                    Description = StringTable.굑(),
                    Date = StringTable.괢(),
                    AdditionalInfo = StringTable.괈()
                },
                new NewsItem
                {
                    ImageUrl = StringTable.굤(),
                    Title = StringTable.굡(),
                    Description = StringTable.광(),
                    Date = StringTable.괢(),
                    AdditionalInfo = StringTable.괖()
                },
                new NewsItem
                {
                    ImageUrl = StringTable.괪(),
                    Title = StringTable.군(),
                    Description = StringTable.괓(),
                    Date = StringTable.괸(),
                    AdditionalInfo = StringTable.괈()

                }
            };

            // Date is a string, so the descending order comes from string comparison; ToList makes
            // the copy that the control shows.
            NewsCount.ItemsSource = NewsItems.OrderByDescending(n => n.Date).ToList();
        }

        /// <summary>
        /// The handler is async void because it is an event handler, and CheckForUpdatesAsync
        /// catches its own exceptions inside its body.
        /// </summary>
        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Updater.Updater updater = new Updater.Updater(LauncherUpdateText);
            await updater.CheckForUpdatesAsync();
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only TextBlocks whose DataContext is a NewsItem react, and AdditionalInfo is used as
            // the address to open.
            if (sender is TextBlock textBlock && textBlock.DataContext is NewsItem newsItem)
            {
                string url = newsItem.AdditionalInfo;
                if (!string.IsNullOrEmpty(url))
                {
                    // With UseShellExecute the string goes to the shell, which opens it with the
                    // default handler, such as the browser for a web address.
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
            }
        }

        private void InitializeDiscordRpc()
        {
            DiscordRpc.Discord_Initialize(StringTable.굴(), IntPtr.Zero, false, null);
        }

        private void InitializeTimer()
        {
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(5);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The poll is by process name, so a game started outside the launcher also counts as
            // running.
            isGameRunning = IsProcessRunning(StringTable.괆());

            GameStatusText.Text = isGameRunning ? StringTable.굁() : StringTable.굶();
            UpdatePlayButtonText();
            // Pending Discord callbacks are serviced here, once per tick.
            DiscordRpc.Discord_RunCallbacks();
        }

        private bool IsProcessRunning(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            // Any number of matching processes counts as running; an empty array means not
            // running.
            return processes.Length > 0;
        }

        public void UpdatePresence(string state, string details)
        {
            // startTimestamp is set to the current time on each call, so the elapsed time Discord
            // shows restarts whenever presence is updated.
            DiscordRpc.RichPresence presence = new DiscordRpc.RichPresence
            {
                state = state,
                details = details,
                startTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                largeImageKey = StringTable.괘(),
                largeImageText = StringTable.괼(),
                smallImageKey = StringTable.괘(),
                smallImageText = StringTable.굝(),
                instance = 1
            };

            // A failure while updating presence is shown in a message box and not passed back to
            // StartGame.
            try
            {
                DiscordRpc.Discord_UpdatePresence(ref presence);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.괺() + ex.Message, StringTable.굧(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Only the process started by StartGame is killed, and only if it has not yet exited;
            // a game that only the timer poll found is left running.
            if (game != null && !game.HasExited)
            {
                game.Kill();
            }
            DiscordRpc.Discord_Shutdown();
            timer.Stop();
            base.OnClosed(e);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Shuts down the whole application, not just this window.
            Application.Current.Shutdown();
        }
        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag can lag up to five seconds behind the real process state because only the
            // timer refreshes it.
            if (!isGameRunning)
            {
                StartGame();
            }
            else
            {
                MessageBox.Show(StringTable.굋(), StringTable.괝(), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void StartGame()
        {
            try
            {
                // The game executable is looked up in the launcher's own base directory, the same
                // folder the Updater writes into.
                string gameExecutablePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.괤());

                if (System.IO.File.Exists(gameExecutablePath))
                {
                    game = Process.Start(gameExecutablePath);
                    // Set at once so the button updates now; the next tick replaces it with the
                    // poll result.
                    isGameRunning = true;
                    UpdatePlayButtonText();
                    UpdatePresence(StringTable.괗(), StringTable.괳());
                }
                else
                {
                    MessageBox.Show(StringTable.굚(), StringTable.굧(), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from Process.Start and from building the presence, and shows
                // the exception text to the user.
                MessageBox.Show(StringTable.괭() + ex.Message, StringTable.굧(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void UpdatePlayButtonText()
        {
            PlayButton.Content = isGameRunning ? StringTable.괞() : StringTable.괔();
        }
        /// <summary>
        /// Runs the same check as on Loaded, but from a button; each click creates a new Updater
        /// that writes to the same LauncherUpdateText.
        /// </summary>
        private async void ButtonUpdaterFunction(object sender, RoutedEventArgs e)
        {
            Updater.Updater updater = new Updater.Updater(LauncherUpdateText);
            await updater.CheckForUpdatesAsync();
        }
        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                isDragging = true;
                startPoint = e.GetPosition(this);
                // Capturing the mouse keeps MouseMove and MouseUp coming to the window even when
                // the pointer leaves it during a fast drag.
                Mouse.Capture(this);
            }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                Point currentPosition = e.GetPosition(this);
                // Example: the drag starts at (10,10) and the pointer moves to (15,12), so the
                // window shifts by (5,2) and the pointer is back at (10,10) relative to it. This
                // is why startPoint never needs updating.
                Left += currentPosition.X - startPoint.X;
                Top += currentPosition.Y - startPoint.Y;
            }
        }

        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
            {
                isDragging = false;
                // Releasing capture returns mouse input to whatever element is under the pointer.
                Mouse.Capture(null);
            }
        }
    }

    /// <summary>
    /// Holds one news entry. Every field is a string, including Date, and AdditionalInfo is also
    /// the address opened on click.
    /// </summary>
    public class NewsItem
    {
        public string ImageUrl { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Date { get; set; }
        public string AdditionalInfo { get; set; }
    }
}
