/*
 * Drives the whole program through its main form the way a rider would, with taps, menu answers
 * and key presses. Each test gets a fresh instance, so the constructor and Dispose run around
 * every test. The constructor resets the static SettingsV2.CurrentSettings, empties the workout
 * and training folders, opens the form, and pumps messages until start-up has finished. Tap raises
 * the protected OnClick through reflection and runs the handler at once, so a handler that opens a
 * modal dialog blocks until that dialog closes. For that reason Answer must arm its timer before
 * the tap; the timer then picks buttons from inside the dialog's own message loop. All tests share
 * the static settings and the same folders, which is why the assembly turns off parallel test
 * runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BikeDashboard.Gps;
using BikeDashboard.Graphs;
using BikeDashboard.Logic;
using BikeDashboard.Logic.FileConnectors;
using BikeDashboard.Logic.Measures;
using BikeDashboard.Logic.Trainings;
using BikeDashboard.Settings;
using FatFingazUserInterface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BikeDashboard.Tests
{
    /// <summary>
    /// The program as the rider runs it: the main form, its views, its menus answered by taps.
    /// </summary>
    public class DashboardTests : IDisposable
    {
        /// <summary>
        /// Flags for reaching non-public instance members. Several tests read private fields of the
        /// views, or call protected methods, through these flags.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The main form, built and shown again for every test and disposed after it.
        /// </summary>
        readonly fBikeDashboard form;

        public DashboardTests()
        {
            // The settings are replaced before the form is built, so the form reads them while it
            // starts. The two-second sample rate is the one the live-fix test counts on when it
            // expects three of six fixes to be recorded.
            SettingsV2.CurrentSettings = new SettingsV2 { AutoConnectGpsOnStartup = false, SampleFrequencyInSeconds = TimeSpan.FromSeconds(2) };
            // Both folders are deleted so that files left by an earlier test cannot be counted.
            // Later tests call Single on these folders and expect exactly one file.
            foreach (string folder in new[] { SettingsV2.CurrentSettings.WorkoutFilesFolder, SettingsV2.CurrentSettings.TrainingFilesFolder })
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);

            form = new fBikeDashboard();
            // Showing the form creates its handle, which the start-up's Invoke calls need.
            form.Show();
            // Init comes one second after the start, off the UI thread, and sets up the form
            // through Invoke.
            PumpUntil(() => form.Text.EndsWith(Assembly.GetAssembly(typeof(fBikeDashboard)).GetName().Version.ToString()));
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Checks the condition before each wait, so a condition that is already true returns
        /// without pumping anything. Otherwise the loop pumps the message queue every 20 ms, which
        /// lets Invoke calls, timers and dialogs run on this thread. The test fails once 15 seconds
        /// have passed.
        /// </summary>
        static void PumpUntil(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(15);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        static void Tap(Control control)
        {
            // OnClick is protected, so it is called through reflection. This raises Click
            // synchronously, with no mouse event and no need for the control to be visible.
            typeof(Control).GetMethod("OnClick", Private).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Walks the tree depth first, yielding each control before its own children. The root
        /// itself is not yielded.
        /// </summary>
        static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Taps, in the dialogs that open next, the buttons with these texts in turn; "=text" types
        /// the text on the keyboard.
        /// </summary>
        static void Answer(params string[] answers)
        {
            var queue = new Queue<string>(answers);
            // A Windows Forms timer ticks on the UI thread, including while a modal dialog runs
            // its own message loop. That is how it can answer dialogs that a blocked Tap has
            // opened.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Looks for the last visible message box in Application.OpenForms. When no dialog
                // is open, the tick does nothing and the next tick tries again.
                Form dialog = Application.OpenForms.OfType<FatFingazMessageBox>().LastOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                // Every dialog runs on the UI thread, as this timer does.
                Assert.False(dialog.InvokeRequired);
                // The answer is only peeked at here. It stays queued until its button is actually
                // found, so a dialog that does not offer that button yet leaves the answer for a
                // later tick.
                string answer = queue.Peek();
                if (answer.StartsWith("="))
                {
                    // "=text" fills the dialog's only text box and then taps OK. Single throws if
                    // the dialog has no text box or has more than one.
                    AllControls(dialog).OfType<TextBox>().Single().Text = answer.Substring(1);
                    answer = "OK";
                }
                Control button = AllControls(dialog).OfType<RoundedButton>().FirstOrDefault(b => b.Text == answer);
                if (button == null)
                    return;
                // The answer is dequeued, and the timer is disposed after the last one, before the
                // tap. If the tap opens a nested dialog and blocks, later ticks must already see
                // the next answer, and no tick may reuse this one.
                queue.Dequeue();
                if (queue.Count == 0)
                    timer.Dispose();
                Tap(button);
            };
            timer.Start();
        }

        /// <summary>
        /// A key pressed as the message loop hands it on: preprocessed by the focused control,
        /// then sent to it.
        /// </summary>
        void Press(Keys key)
        {
            // Follows the ActiveControl chain from the form down to the innermost focused control.
            Control focused = form;
            while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
                focused = ((ContainerControl)focused).ActiveControl;
            // The key goes in the message's wParam. Reading Handle creates the control's handle if
            // it does not exist yet.
            Message keyDown = Message.Create(focused.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            // PreProcessMessage returns true when the key was consumed. Only an unconsumed key is
            // passed to the protected WndProc, as the message loop would do.
            if (!focused.PreProcessMessage(ref keyDown))
                typeof(Control).GetMethod("WndProc", Private).Invoke(focused, new object[] { keyDown });
        }

        T View<T>() where T : Control
        {
            // The views are direct children of the form. Single throws if there is no view of the
            // type, or more than one.
            return form.Controls.OfType<T>().Single();
        }

        /// <summary>
        /// Arms the answers first, then taps the dashboard view, which opens the menu. The tap
        /// returns only after the answered dialogs have closed.
        /// </summary>
        void Menu(params string[] answers)
        {
            Answer(answers);
            Tap(View<CurrentDatav3>());
        }

        /// <summary>
        /// A trace as other devices write it: position, altitude and time, no speed or distance.
        /// </summary>
        static void WriteGpx(string folder, string name, int points)
        {
            // Each point lies 0.0001° further east, 1 m higher and 2 s later than the one before.
            // The seconds are written as two digits, so at most 30 points (i*2 up to 58) stay
            // within the minute.
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name + ".gpx"), "<gpx><trk><trkseg>" + string.Concat(Enumerable.Range(0, points).Select(i =>
                "<trkpt lat=\"45.188\" lon=\"" + (5.724 + i * 0.0001).ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"><ele>" + (200 + i)
                + "</ele><time>2026-06-01T10:00:" + (i * 2).ToString("00") + "</time></trkpt>").ToArray()) + "</trkseg></trk></gpx>");
        }

        [Fact]
        public void StartShowsTheDashboardAndTheBarSwitchesViews()
        {
            Assert.True(View<CurrentDatav3>().Activated);
            Assert.True(Directory.Exists(SettingsV2.CurrentSettings.MapsFilesFolder));
            // The maps folder and a map already exist after start-up, before any map is opened.
            Assert.NotNull(View<PocketMapControl>().Map);

            var views = new Dictionary<string, OptimizedRefreshUserControl>
            {
                { "OpenMap", View<PocketMapControl>() }, { "OpenGraphs", View<GraphControl>() },
                { "OpenTraining", View<TrainingControl>() }, { "OpenSettings", View<SettingsControl>() },
                { "OpenDash", View<CurrentDatav3>() }
            };
            // After each tap on a bar button, exactly one view is activated: the one the button's
            // ActionName names.
            foreach (ImageButton button in View<SwapScreenBar>().Controls.OfType<ImageButton>())
            {
                Tap(button);
                Assert.Equal(new[] { views[button.ActionName] }, views.Values.Where(v => v.Activated));
            }

            // A monitor that cannot be reached: the start asks whether to exit, and NO goes on.
            SettingsV2.CurrentSettings.HeartRateMonitorType = "BikeDashboard.HRM.ZephyrHxMAdaptor";
            // A port that cannot be opened makes start-up ask whether to exit. "NO" is armed
            // before the second form is built, and PumpUntil's DoEvents lets the timer answer
            // while start-up runs.
            SettingsV2.CurrentSettings.HeartRateMonitorComPort = "/dev/no-such-port";
            Answer("NO");
            using (var withMonitor = new fBikeDashboard())
            {
                withMonitor.Show();
                PumpUntil(() => withMonitor.Text.EndsWith(Assembly.GetAssembly(typeof(fBikeDashboard)).GetName().Version.ToString()));
            }
        }

        [Fact]
        public void LiveFixesAreShownRecordedAtTheSampleRateAndSavedOnDisconnect()
        {
            string fixes = Path.GetTempFileName();
            // Six fixes, one per line: latitude, longitude 0.0001° apart, 18, 90, altitude 212 +
            // i, and 8. The assertions below read the third and fourth fields back as speed in
            // km/h and heading.
            File.WriteAllLines(fixes, Enumerable.Range(0, 6).Select(i => "45.188 " + (5.724 + i * 0.0001).ToString(System.Globalization.CultureInfo.InvariantCulture) + " 18 90 " + (212 + i) + " 8").ToArray());
            // The test relies on the GPS receiver reading its fixes from the file that this
            // variable names.
            Environment.SetEnvironmentVariable("GPSAPI_FIXES_FILE", fixes);
            var map = View<PocketMapControl>();

            // Before any trace there is nothing to rename.
            Menu("ROUTE MENU", "Rename Route");

            Menu("GPS", "CONNECT");
            // Waits until three points are recorded, then checks below that no more come.
            PumpUntil(() => map.Map.ActualRoute != null && map.Map.ActualRoute.Count == 3);

            // Six fixes a second apart, one recorded every two seconds.
            Thread.Sleep(1500);
            Application.DoEvents();
            Assert.Equal(3, map.Map.ActualRoute.Count);
            Assert.Equal(18, ((Speed)typeof(CurrentDatav2).GetField("currentSpeed", Private).GetValue(View<CurrentDatav3>())).ToKmh().Value);
            Assert.Equal(90, map.Map.ActualRoute[2].Heading);
            // 0.0001° of longitude at latitude 45.188 is about 7.84 m. Four such steps give about
            // 0.0314 km, the distance of the fifth fix, so the third recorded point is that fix.
            Assert.InRange(map.Map.ActualRoute[2].Distance.ToKilometers().Value, 0.030, 0.032);

            Menu("GPS", "DISCONNECT");
            // The constructor emptied this folder, so the single GPX file is the one saved on
            // disconnect, and it holds the three recorded points.
            string saved = Directory.GetFiles(SettingsV2.CurrentSettings.WorkoutFilesFolder, "*.gpx").Single();
            using (FileStream file = File.OpenRead(saved))
                Assert.Equal(3, new GpxConnector().Read("saved", file).Count);

            // "=Evening ride" types the new name and taps OK. Afterwards the renamed file is the
            // only one in the folder.
            Menu("ROUTE MENU", "Rename Route", "=Evening ride");
            Assert.Equal("Evening ride.gpx", Path.GetFileName(Directory.GetFiles(SettingsV2.CurrentSettings.WorkoutFilesFolder).Single()));

            // Reset with no fix since: the distance ridden shows zero.
            var dashboard = View<CurrentDatav3>();
            // The reset asks two questions. They are answered YES and then NO before pbReset, a
            // private field, is tapped.
            Answer("YES", "NO");
            Tap((Control)typeof(CurrentDatav2).GetField("pbReset", Private).GetValue(dashboard));
            Assert.Equal(0, ((Distance)typeof(CurrentDatav2).GetProperty("Distance", Private).GetValue(dashboard)).Value);

            // CONNECT while connected closes the first receiver: after DISCONNECT no fix comes.
            Menu("GPS", "CONNECT");
            // After reconnecting, the route starts again, so a count of one means the first new
            // fix has arrived.
            PumpUntil(() => map.Map.ActualRoute.Count == 1);
            Menu("GPS", "CONNECT");
            Menu("GPS", "DISCONNECT");
            int recorded = map.Map.ActualRoute.Count;
            DateTime until = DateTime.Now.AddSeconds(3);
            // Pumps messages for three seconds, giving any receiver that still runs the chance to
            // add fixes.
            PumpUntil(() => DateTime.Now > until);
            Assert.Equal(recorded, map.Map.ActualRoute.Count);
        }

        [Fact]
        public void ReplayedTraceIsRecordedCheckedAgainstTheOpenedTrainingAndGraphed()
        {
            Directory.CreateDirectory(SettingsV2.CurrentSettings.TrainingFilesFolder);
            var training = new Training();
            // A single target of 0.02 km (20 m), saved in the training folder as short.trn.
            training.Targets.Add(new LengthTarget(0.02));
            using (FileStream file = File.Create(Path.Combine(SettingsV2.CurrentSettings.TrainingFilesFolder, "short.trn")))
                training.Save(file);
            // The four-point trace spans three steps of 0.0001° east, about 3 × 7.84 = 23.5 m.
            // That is more than the 20 m target, so replaying it reaches the training.
            WriteGpx(SettingsV2.CurrentSettings.WorkoutFilesFolder, "morning", 4);
            var trainingView = View<TrainingControl>();

            Menu("OPEN TRAINING", "short.trn");
            Assert.Single(trainingView.Training.Targets);

            // The answers pick the routes folder and then the file within it.
            Menu("GPS", "REPLAY GPX FILE", "My Routes", "morning.gpx");
            var map = View<PocketMapControl>();
            // The points are 2 s apart, the same as the sample rate, so all four are recorded.
            PumpUntil(() => map.Map.ActualRoute != null && map.Map.ActualRoute.Count == 4);

            Assert.Equal("Training reached", AllControls(trainingView).OfType<Label>().Single().Text);

            // The graph view draws the recorded route's curves when it is shown.
            Tap(View<SwapScreenBar>().Controls.OfType<ImageButton>().Single(b => b.ActionName == "OpenGraphs"));
            // Each graph control keeps its drawn picture in the private image field. The field is
            // set once the graph view has been shown.
            Assert.All(View<GraphControl>().Controls.OfType<TimeBasedGraphControl>(), graph => Assert.NotNull(typeof(TimeBasedGraphControl).GetField("image", Private).GetValue(graph)));
        }

        [Fact]
        public void RouteMenuOpensAPlannedRouteToRaceAgainst()
        {
            WriteGpx(SettingsV2.CurrentSettings.WorkoutFilesFolder, "rival", 5);
            var map = View<PocketMapControl>();

            // After the file is picked, the answer "SURE" confirms racing against it.
            Menu("ROUTE MENU", "My Routes", "rival.gpx", "SURE");

            Assert.Equal(5, map.Map.PlannedRoute.Count);
            Assert.True(map.RaceMode);
        }

        [Fact]
        public void MapsMenuOpensAMapFileAndCreatesABlankMap()
        {
            // Start-up has already created this folder, so files can be written to it directly.
            string folder = SettingsV2.CurrentSettings.MapsFilesFolder;
            using (var bitmap = new System.Drawing.Bitmap(100, 100))
                bitmap.Save(Path.Combine(folder, "town.png"));
            File.WriteAllText(Path.Combine(folder, "town.mbd"), "<Map><TopLeft><Latitude>46.0</Latitude><Longitude>6.0</Longitude></TopLeft>"
                + "<BottomRight><Latitude>45.0</Latitude><Longitude>7.0</Longitude></BottomRight><MapFileName>town.png</MapFileName></Map>");
            var map = View<PocketMapControl>();

            // The map file sets the top-left corner to latitude 46.0 and longitude 6.0. The final
            // question is answered "NO".
            Menu("MAPS MENU", "OPEN MAP", "town.mbd", "NO");
            Assert.Equal(46.0, map.Map.Background.TopLeft.Latitude);

            Menu("MAPS MENU", "CREATE BLANK MAP");
            // The blank map replaces the opened one, and its top-left latitude is 90.
            Assert.Equal(90, map.Map.Background.TopLeft.Latitude);
        }

        [Fact]
        public void DownKeyUnzoomsTheMapViewOnlyWhileItShows()
        {
            var map = View<PocketMapControl>();
            double metersPerPixel = map.GetMetersPerPixel();

            // While the dashboard is showing, Down leaves the map's scale unchanged.
            Press(Keys.Down);
            Assert.Equal(metersPerPixel, map.GetMetersPerPixel());

            Tap(View<SwapScreenBar>().Controls.OfType<ImageButton>().Single(b => b.ActionName == "OpenMap"));
            Press(Keys.Down);
            // Once the map view is showing, one Down doubles the metres per pixel.
            Assert.Equal(2 * metersPerPixel, map.GetMetersPerPixel());
        }

        [Fact]
        public void SettingsChangesAreSavedAtOnceAndUsed()
        {
            var settingsView = View<SettingsControl>();
            var sampleRate = (NumericUpDown)typeof(SettingsControl).GetField("nudSampleFrequencyInSeconds", Private).GetValue(settingsView);

            // Setting Value raises the change event, which saves the setting at once.
            sampleRate.Value = 7;

            Assert.Equal(TimeSpan.FromSeconds(7), SettingsV2.CurrentSettings.SampleFrequencyInSeconds);

            // Another monitor type with a port already picked is saved too.
            var hrmType = (ComboBox)typeof(SettingsControl).GetField("cmbHrmType", Private).GetValue(settingsView);
            // HxM is chosen, then port COM3, then a different type. The last type must be saved
            // with the port that was picked before it.
            hrmType.SelectedItem = "Zephyr HxM";
            ((ComboBox)typeof(SettingsControl).GetField("cmbHrmComPort", Private).GetValue(settingsView)).SelectedItem = "COM3";
            hrmType.SelectedItem = "Zephyr HRM";
            Assert.Equal("BikeDashboard.HRM.ZephyrHRMAdaptor", SettingsV2.CurrentSettings.HeartRateMonitorType);

            // Clearing the private static field makes the next read of CurrentSettings load them
            // again. The value can only still be 7 if it was saved.
            typeof(SettingsV2).GetField("currentSettings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.Equal(TimeSpan.FromSeconds(7), SettingsV2.CurrentSettings.SampleFrequencyInSeconds);

            // The settings view shows them again as saved.
            using (var reloaded = new SettingsControl())
            {
                Assert.Equal("Zephyr HRM", ((ComboBox)typeof(SettingsControl).GetField("cmbHrmType", Private).GetValue(reloaded)).SelectedItem);
                Assert.Equal(7, ((NumericUpDown)typeof(SettingsControl).GetField("nudSampleFrequencyInSeconds", Private).GetValue(reloaded)).Value);
            }
        }
    }
}
