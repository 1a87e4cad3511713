/*
 * Runs a bike computer's main window, in which five full-screen views share the form and the bar
 * at the bottom activates one at a time. Startup is split: the constructor builds controls and
 * menu hooks, and a thread-pool timer later marshals the heart-monitor connection and map setup
 * onto the UI thread. Each timed GPS fix updates the dashboard and, at most once per sample
 * interval, becomes a waypoint appended to the map's actual route, which then drives training
 * checks, graphs and redraws. The trace is written as GPX every minute and on disconnect, exit and
 * new-trace requests, with a lock on the form serialising saves and renames. Replay pushes a GPX
 * file's points back through the same fix handler once per second.
 */
using FatFingazUserInterface.Keyboard;
using System.IO;
using FatFingazUserInterface.FilesManagement;
using System.Reflection;
using FatFingazUserInterface;
using BikeDashboard.Logic;
using BikeDashboard.FatFingaz;
using FatFingazUserInterface.ListSelection;
using BikeDashboard.Gps;
using BikeDashboard.HRM;
using BikeDashboard.Logic.FileConnectors;
using System.Windows.Forms;
using BikeDashboard.Logic.Trainings;
using System;
using BikeDashboard.Settings;
using System.Threading;
using System.Drawing;

namespace BikeDashboard
{
    /// <summary>
    /// Main form: owns the GPS receiver, the current trace and the timers that save or replay it,
    /// and routes menu answers to the actions below.
    /// </summary>
    public class fBikeDashboard : Form
    {
        /// <summary>
        /// Startup shortcut path; Reset writes it so the program is started again after the device
        /// restarts, and the constructor deletes it so that relaunch happens only once.
        /// </summary>
        const string autoRestartFileName = @"\Windows\Startup\RestartBikeDashboard.lnk";        
        private System.ComponentModel.IContainer components = null;
        private SaveFileDialog saveFileDialog1;
        private GraphControl graphControl1;
        private PocketMapControl pocketMapControl1;
        private Settings.SettingsControl settingsControl1;
        private TrainingControl trainingControl1;
        private CurrentDatav3 currentDatav31;
        private SwapScreenBar swapScreenBar1;
        Gps.Gps gps;
        /// <summary>
        /// Time of the last fix kept as a waypoint; at DateTime.MinValue the next timed fix is
        /// always kept.
        /// </summary>
        DateTime lastSampleOn;
        /// <summary>
        /// Fires once, one second after construction, to finish startup off the constructor.
        /// </summary>
        private readonly System.Threading.Timer tmrInit;
        Training training;

        /// <summary>
        /// Trace being recorded, named after its start time; its name picks the GPX file. Null
        /// until the first CreateNewTrace.
        /// </summary>
        Route currentTrace;
        /// <summary>
        /// Per-minute autosave timer, replaced by each CreateNewTrace.
        /// </summary>
        System.Threading.Timer tmrSaveTrace;
        /// <summary>
        /// Replay timer; testRoute holds the points being replayed and counter the index of the
        /// next one to send.
        /// </summary>
        System.Threading.Timer tmrTestData;
        Route testRoute;
        int counter;
        DateTime lastTimeKeyPressed = DateTime.MinValue;
        /// <summary>
        /// Menus are built once and reused for every dialog.
        /// </summary>
        FatFingaz.MainMenu mainMenu = new FatFingaz.MainMenu();        
        GpsMenu gpsMenu = new GpsMenu();
        MapMenu mapMenu = new MapMenu();
        RouteMenu routeMenu = new RouteMenu();
        ReplayGpxMenu replayGpxMenu = new ReplayGpxMenu();

        public fBikeDashboard()
        {
            // The startup shortcut from a previous reboot is removed before anything else, so a
            // later crash or reboot does not relaunch from it.
            RemoveAutoRestartFile();
            InitializeComponent();
            // Due in 1 s with a 10 s period; Init disposes it on the first callback.
            tmrInit = new System.Threading.Timer(Init, null, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(10.0));

            // Needs both controls created, so it must follow InitializeComponent.
            graphControl1.PocketMapControl = pocketMapControl1;

            InitMenuHandlers();
            CheckDirectoriesExist();
            // The dashboard view is the one shown at launch.
            currentDatav31.Activated = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fBikeDashboard));
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.swapScreenBar1 = new SwapScreenBar();
            this.currentDatav31 = new CurrentDatav3();
            this.trainingControl1 = new TrainingControl();
            this.settingsControl1 = new Settings.SettingsControl();
            this.pocketMapControl1 = new PocketMapControl();
            this.graphControl1 = new GraphControl();
            this.SuspendLayout();

            this.swapScreenBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.swapScreenBar1.Location = new System.Drawing.Point(0, 272);
            this.swapScreenBar1.Name = "swapScreenBar1";
            this.swapScreenBar1.Size = new System.Drawing.Size(240, 48);
            this.swapScreenBar1.TabIndex = 5;
            this.swapScreenBar1.SelectionChange += new ImageButton.ImageButtonClickHandler(this.swapScreenBar1_SelectionChange);

            this.currentDatav31.Dock = System.Windows.Forms.DockStyle.Fill;
            this.currentDatav31.Location = new System.Drawing.Point(0, 0);
            this.currentDatav31.Name = "currentDatav31";
            this.currentDatav31.Size = new System.Drawing.Size(240, 320);
            this.currentDatav31.TabIndex = 4;

            this.trainingControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trainingControl1.Location = new System.Drawing.Point(0, 0);
            this.trainingControl1.Name = "trainingControl1";
            this.trainingControl1.Size = new System.Drawing.Size(240, 320);
            this.trainingControl1.TabIndex = 3;

            this.settingsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsControl1.Location = new System.Drawing.Point(0, 0);
            this.settingsControl1.Name = "settingsControl1";
            this.settingsControl1.Size = new System.Drawing.Size(240, 320);
            this.settingsControl1.TabIndex = 2;

            this.pocketMapControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pocketMapControl1.Location = new System.Drawing.Point(0, 0);
            this.pocketMapControl1.Name = "pocketMapControl1";
            this.pocketMapControl1.Size = new System.Drawing.Size(240, 320);
            this.pocketMapControl1.TabIndex = 1;

            this.graphControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphControl1.Location = new System.Drawing.Point(0, 0);
            this.graphControl1.Name = "graphControl1";
            this.graphControl1.Size = new System.Drawing.Size(240, 320);
            this.graphControl1.TabIndex = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.swapScreenBar1);
            this.Controls.Add(this.currentDatav31);
            this.Controls.Add(this.trainingControl1);
            this.Controls.Add(this.settingsControl1);
            this.Controls.Add(this.pocketMapControl1);
            this.Controls.Add(this.graphControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "fBikeDashboard";
            this.Text = "Bike Dashboard";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fBikeDashboard_KeyDown);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates each configured folder that is missing. The first failure skips the folders
        /// after it and shows a single message; startup then carries on.
        /// </summary>
        private void CheckDirectoriesExist()
        {
            SettingsV2 settings = SettingsV2.CurrentSettings;

            try
            {
                if (!Directory.Exists(settings.MapsFilesFolder))
                {
                    Directory.CreateDirectory(settings.MapsFilesFolder);
                }

                if (!Directory.Exists(settings.WorkoutFilesFolder))
                {
                    Directory.CreateDirectory(settings.WorkoutFilesFolder);
                }

                if (!Directory.Exists(settings.TrainingFilesFolder))
                {
                    Directory.CreateDirectory(settings.TrainingFilesFolder);
                }

                if (!Directory.Exists(settings.TracesFilesFolder))
                {
                    Directory.CreateDirectory(settings.TracesFilesFolder);
                }
            }
            catch (Exception)
            {
                OkOnlyMessageBox.ShowDialog("Problem with your directories settings!", new Font("Tahoma", 14F, FontStyle.Bold));
            }
        }

        /// <summary>
        /// Both the view's own menu event and a plain click on it open the main menu.
        /// </summary>
        private void InitMenuHandlers()
        {
            currentDatav31.MenuCall += new EventHandler(MenuCall);
            currentDatav31.Click += new EventHandler(MenuCall);

            pocketMapControl1.MenuCall += new EventHandler(MenuCall);
            pocketMapControl1.Click += new EventHandler(MenuCall);

            graphControl1.MenuCall += new EventHandler(MenuCall);
            graphControl1.Click += new EventHandler(MenuCall);

            trainingControl1.MenuCall += new EventHandler(MenuCall);
            trainingControl1.Click += new EventHandler(MenuCall);

            settingsControl1.MenuCall += new EventHandler(MenuCall);
            settingsControl1.Click += new EventHandler(MenuCall);
        }

        void MenuCall(object sender, EventArgs e)
        {
            ShowMainMenu();
        }

        public void Init(object state)
        {
            // Disposing on the first callback makes the setup below run once, although the timer
            // was given a 10-second period.
            tmrInit.Dispose();
            // The timer callback runs off the UI thread, so the monitor's dialog, form and control
            // setup must be marshalled through Invoke.
            this.Invoke(new InitFormDetails(ConnectHeartMonitor));
            // Answering the monitor's dialog with exit has closed the form.
            if (IsDisposed) return;
            this.Invoke(new InitFormDetails(InitForm));
        }

        /// <summary>
        /// Attaches the reading handler, then connects. On failure the user may exit; answering no
        /// carries on without live heart rate, with the handler still attached. Does nothing when
        /// no monitor is configured.
        /// </summary>
        private void ConnectHeartMonitor()
        {
            if (SettingsV2.CurrentSettings.HeartRateMonitor != null)
            {
                try
                {
                    SettingsV2.CurrentSettings.HeartRateMonitor.NewHeartRate += new ZephyrHxMAdaptor.HeartRateActionHandler(adap_NewHeartRate);
                    SettingsV2.CurrentSettings.HeartRateMonitor.Connect();
                }
                catch (Exception)
                {
                    if (YesNoMessageBox.ShowDialog("Could not connect to '" + SettingsV2.CurrentSettings.HeartRateMonitor.Name + "'. Do you want to exit?", new Font("Tahoma", 14F, FontStyle.Bold)) == DialogResult.Yes)
                    {
                        ExitApplication();
                    }
                }
            }
        }

        /// <summary>
        /// Only the dashboard receives each reading; waypoints read the monitor's CurrentHeartRate
        /// separately when a fix is kept.
        /// </summary>
        private void adap_NewHeartRate(int heartRate, DateTime readingDate)
        {
            currentDatav31.UpdateHrData(heartRate, readingDate);
        }

        /// <summary>
        /// Runs on the UI thread through Init. The blank map is made without prompting, because no
        /// trace exists yet to reset.
        /// </summary>
        private void InitForm()
        {
            this.Text += " " + Assembly.GetExecutingAssembly().GetName().Version;
            CreateBlankMap(false);
            settingsControl1.SettingsChanged += new Settings.SettingsControl.SettingsChangedEventHandler(settingsControl1_SettingsChanged);

            if (SettingsV2.CurrentSettings.AutoConnectGpsOnStartup)
            {
                // Connecting creates the first trace and its autosave timer.
                mi_Gps_Connect_Click(null, null);
            }

            // Guarantees that the first timed fix after startup becomes a waypoint.
            lastSampleOn = DateTime.MinValue;
            pocketMapControl1.ActualRouteColor = SettingsV2.CurrentSettings.ActualRouteColor;
            pocketMapControl1.PlannedRouteColor = SettingsV2.CurrentSettings.PlannedRouteColor;
            pocketMapControl1.OnZoom += new EventHandler(pocketMapControl1_OnZoomAction);
            pocketMapControl1.OnUnzoom += new EventHandler(pocketMapControl1_OnZoomAction);

            currentDatav31.NewTrace += new EventHandler(currentDatav31_NewTrace);
        }

        /// <summary>
        /// Save must come first: CreateNewTrace replaces currentTrace, whose name chooses the file
        /// being written.
        /// </summary>
        void currentDatav31_NewTrace(object sender, EventArgs e)
        {
            SaveTrace();
            CreateNewTrace();
        }

        private void settingsControl1_SettingsChanged(SettingsV2 newSettings)
        {
            // Only the route colours are pushed to a control; other settings are read from
            // CurrentSettings each time they are used.
            SettingsV2.CurrentSettings = newSettings;
            pocketMapControl1.ActualRouteColor = SettingsV2.CurrentSettings.ActualRouteColor;
            pocketMapControl1.PlannedRouteColor = SettingsV2.CurrentSettings.PlannedRouteColor;
        }

        private void pocketMapControl1_OnZoomAction(object sender, EventArgs e)
        {
        }

        private void mi_OpenMap_Click(object sender, EventArgs e)
        {
            try
            {
                FatFingazOpenFile ffof = new FatFingazOpenFile();
                ffof.FolderPath = SettingsV2.CurrentSettings.MapsFilesFolder;
                ffof.FileFilter = "*.mbd";
                ffof.ShowDialog();

                // An empty SelectedFile means the user closed the picker without choosing.
                if (ffof.SelectedFile != String.Empty)
                {
                    if (YesNoMessageBox.ShowDialog("Do you want to start a new trace?", FatFingazMessageBox.DefaultFont) == DialogResult.Yes)
                    {
                        SaveTrace();
                        CreateNewTrace();
                    }

                    RasterMap rMap = BikeDashboardMapConnector.GetRasterMap(ffof.SelectedFile);
                    // A fresh Map object replaces the old one, so the current trace has to be
                    // attached to it again.
                    pocketMapControl1.Map = new Logic.Map() { Background = rMap };
                    pocketMapControl1.SetCurrentRoute(currentTrace);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while trying to open map : " + ex.ToString());
            }
        }

        #region Handlers

        private void mi_Exit_Click(object sender, EventArgs e)
        {
            // Only an explicit No cancels; any other answer saves and exits.
            if (YesNoMessageBox.ShowDialog("Do you really want to exit BikeDashboard?", new Font("Tahoma", 20F, FontStyle.Regular)) == DialogResult.No)
            {
                return;
            }

            SaveTrace();
            ExitApplication();
        }

        /// <summary>
        /// Timers are stopped and the receiver closed before the views are disposed, so no save,
        /// replay tick or fix arrives during shutdown. The trace is not saved here; callers that
        /// want it saved call SaveTrace first.
        /// </summary>
        private void ExitApplication()
        {
            if (tmrSaveTrace != null)
            {
                tmrSaveTrace.Dispose();
            }

            if (tmrTestData != null)
            {
                tmrTestData.Dispose();
            }

            if (gps != null)
            {
                gps.Close();
            }

            // A copy of the list is walked, because disposing a control removes it from Controls.
            foreach (Control ctrl in new System.Collections.ArrayList(Controls))
            {
                if (ctrl is OptimizedRefreshUserControl)
                {
                    (ctrl as OptimizedRefreshUserControl).Activated = false;
                    ctrl.Dispose();
                }
            }

            Application.Exit();
        }

        private void CreateNewTrace()
        {
            // Names resolve to the second, from local time.
            string newName = DateTime.Now.ToString("yyyyMMdd HHmmss");
            currentTrace = new Route(newName);
            // The first automatic save comes one minute after the trace starts and then every
            // minute. It runs on a thread-pool thread; the previous trace's timer is stopped.
            if (tmrSaveTrace != null)
            {
                tmrSaveTrace.Dispose();
            }
            tmrSaveTrace = new System.Threading.Timer(TimedSaveTrace, null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1.0));

            pocketMapControl1.SetCurrentRoute(currentTrace);
        }

        /// <summary>
        /// Thread-pool callback of the autosave timer; SaveTrace's lock keeps it from overlapping a
        /// manual save or a rename.
        /// </summary>
        private void TimedSaveTrace(Object state)
        {
            SaveTrace();
        }
        /// <summary>
        /// Writes nothing until the trace has at least one point. The file name comes from
        /// currentTrace, while the points written are those of the map's ActualRoute, the list
        /// AddPosition appends to. File.Create overwrites the previous save, so each save holds the
        /// whole route so far.
        /// </summary>
        private void SaveTrace()
        {
            lock (this)
            {
                if (currentTrace != null && currentTrace.Count > 0)
                {
                    // The folder is checked again here, because settings can be changed after
                    // startup.
                    if (!Directory.Exists(SettingsV2.CurrentSettings.WorkoutFilesFolder))
                    {
                        Directory.CreateDirectory(SettingsV2.CurrentSettings.WorkoutFilesFolder);
                    }

                    string aFileName = SettingsV2.CurrentSettings.WorkoutFilesFolder + @"\" + currentTrace.Name + ".gpx";

                    // The route is locked as AddPosition locks it, so no point is added while it is
                    // written.
                    using (FileStream aFile = File.Create(aFileName))
                    lock (pocketMapControl1.Map.ActualRoute)
                    {
                        GpxConnector gpx = new GpxConnector();
                        gpx.Save(aFile, pocketMapControl1.Map.ActualRoute);
                        aFile.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Loads a GPX file as the planned route shown on the map, then asks whether to race
        /// against it. Any error is shown in full and leaves the map as it was.
        /// </summary>
        private void OpenRoute(string folderPath)
        {
            try
            {
                FatFingazOpenFile ffof = new FatFingazOpenFile();
                ffof.FolderPath = folderPath;
                ffof.FileFilter = "*.gpx";
                ffof.ShowDialog();

                if (ffof.SelectedFile != String.Empty)
                {
                    GpxConnector gpx = new GpxConnector();
                    Route selectedRoute;

                    using (FileStream aFile = File.OpenRead(ffof.SelectedFile))
                    {
                        // The route is named after the file name without its folder.
                        selectedRoute = gpx.Read(Path.GetFileName(ffof.SelectedFile), aFile);
                    }

                    pocketMapControl1.SetPlannedRoute(selectedRoute);

                    pocketMapControl1.RaceMode = (YesNoMessageBox.ShowDialog("Do you want to race against this trace?", FatFingazMessageBox.DefaultFont, "SURE", "NO WAY") == DialogResult.Yes);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while trying to open route : " + ex.ToString());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fixes without a time are dropped entirely. Others always refresh the dashboard, but
        /// become waypoints only when at least SampleFrequencyInSeconds has passed since the last
        /// kept fix; with 5 s, fixes at 0 s, 2 s and 5 s keep 0 s and 5 s and skip 2 s.
        /// </summary>
        void GpsLocationChanged(object sender, GpsEventArgs e)
        {
            if (e.DateTime == null) return;

            UpdateDash(e);

            if (e.DateTime.Value.Subtract(lastSampleOn) >= SettingsV2.CurrentSettings.SampleFrequencyInSeconds)
            {
                lastSampleOn = e.DateTime.Value;
                AddPosition(e);
            }
        }

        /// <summary>
        /// Matches GpsLocationChanged so replay can Invoke it on the UI thread.
        /// </summary>
        public delegate void AddPositionEventHandler(object sender, GpsEventArgs e);

        /// <summary>
        /// Parameterless signature that Init uses to run setup steps through Invoke.
        /// </summary>
        private delegate void InitFormDetails();

        private void UpdateDash(GpsEventArgs e)
        {
            currentDatav31.UpdateGpsData(e);
        }

        /// <summary>
        /// Appends the fix to the map's actual route, creating a route if the map has none, then
        /// updates everything that reads the route. Steps after the append see the new point.
        /// </summary>
        private void AddPosition(GpsEventArgs e)
        {
            WayPoint aPt = GetWayPoint(e);

            if (pocketMapControl1.Map.ActualRoute == null) pocketMapControl1.Map.ActualRoute = new Route("new route");

            // Same lock as SaveTrace takes, so a timed save never writes a half-changed list.
            lock (pocketMapControl1.Map.ActualRoute)
            {
                pocketMapControl1.Map.ActualRoute.Add(aPt);
            }

            if (trainingControl1.Training != null)
            {
                // The whole route is passed on each point, and only when a training is loaded.
                trainingControl1.CheckRoute(pocketMapControl1.Map.ActualRoute);
            }

            if (graphControl1.CurrentData) graphControl1.UpdatePerformancesGraph();

            // With DrawRoute off the map is not redrawn for new points; otherwise centring on the
            // point or a plain repaint refreshes it.
            if (SettingsV2.CurrentSettings.DrawRoute)
            {
                if (SettingsV2.CurrentSettings.CenterOnCurrentPosition)
                {
                    pocketMapControl1.CenterOn(aPt.Coordinates);
                }
                else
                {
                    pocketMapControl1.Repaint();
                }
            }
        }

        /// <summary>
        /// Copies the fix's data into a waypoint, adding the monitor's current heart rate when a
        /// monitor is configured.
        /// </summary>
        private WayPoint GetWayPoint(GpsEventArgs e)
        {
            WayPoint aPoint = new WayPoint();
            if (SettingsV2.CurrentSettings.HeartRateMonitor != null)
            {
                aPoint.HeartRate = SettingsV2.CurrentSettings.HeartRateMonitor.CurrentHeartRate;
            }
            aPoint.Heading = e.Heading;
            aPoint.Altitude = e.Altitude;
            aPoint.Speed = e.Speed;

            aPoint.Coordinates = new Coordinates();
            aPoint.Coordinates.Longitude = e.Longitude;
            aPoint.Coordinates.Latitude = e.Latitude;
            // Adds the zone's UTC offset to the fix time: at UTC+2 a fix at 10:00 is stored as
            // 12:00. SendTestData subtracts the offset again, so replay sends 10:00.
            aPoint.Timestamp = e.DateTime.Value.Add(TimeZone.CurrentTimeZone.GetUtcOffset(e.DateTime.Value));
            aPoint.Distance = e.DistanceTravelled;

            return aPoint;
        }

        private void mi_BlankMap_Click(object sender, EventArgs e)
        {
            CreateBlankMap(true);
        }

        /// <summary>
        /// Interactive calls offer to start a new trace, defaulting to No, but only when a map with
        /// an actual route is shown. Either way a new blank map replaces the current one and the
        /// current trace is attached to it.
        /// </summary>
        private void CreateBlankMap(bool interactive)
        {
            if (interactive)
            {
                if (pocketMapControl1.Map != null && pocketMapControl1.Map.ActualRoute != null)
                {
                    //Reset the trace only if user wants to:
                    if (MessageBox.Show("Do you want to start a new trace?", "Reset trace", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        SaveTrace();
                        CreateNewTrace();
                    }
                }
            }
            pocketMapControl1.Map = new Map()
            {
                Background = RasterMap.BlankMap
            };
            pocketMapControl1.SetCurrentRoute(currentTrace);
        }
        #endregion

        private void currentDatav31_KeyDown(object sender, KeyEventArgs e)
        {
            tabs_KeyDown(sender, e);
        }

        private void tabs_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void GoToLeftTab()
        {
        }

        private void GoToRightTab()
        {
        }

        // The desktop framework's views move the focus with Up and Down before the KeyPreview
        // sees them, which the phone's do not: the form previews those keys first.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData == Keys.Up || keyData == Keys.Down) && ProcessKeyPreview(ref msg))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void fBikeDashboard_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the map view showing takes the keys.
            if (pocketMapControl1.Activated)
            {
                pocketMapControl1.PocketMapControl_KeyDown(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// On failure the message is shown and the trace created above stays in place.
        /// </summary>
        private void mi_Gps_Connect_Click(object sender, EventArgs e)
        {
            try
            {
                // A receiver already open is closed and its trace saved, as DISCONNECT does. Each
                // connect then starts a fresh trace and its save timer before the receiver is
                // opened.
                mi_Gps_Disconnect_Click(null, null);
                CreateNewTrace();
                GpsSettings gpsSettings = new GpsSettings();
                gpsSettings.MinSatellitesToUse = 3;
                gpsSettings.OnPowerOff = GpsSettings.OnPowerOffMode.Track;
                gpsSettings.SignalStrengthThreshold = 20;
                gpsSettings.IgnitionOffInterval = 120;
                gpsSettings.IgnitionOffRadius = 10;
                gpsSettings.PollIntervalInMilliseconds = 500;

                gps = new Gps.Gps(gpsSettings);

                // The handler is attached before Open, so fixes raised from the moment the
                // receiver opens are handled.
                gps.OnLocationChanged += new EventHandler<GpsEventArgs>(GpsLocationChanged);
                gps.ReceivingGPSCheckInterval = 2;
                gps.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error when trying to open GPS receiver : " + ex.ToString());
            }
        }

        /// <summary>
        /// Closes the receiver, saves the trace and stops autosaving; the gps field keeps the
        /// closed receiver. Nothing happens if no receiver was ever created.
        /// </summary>
        private void mi_Gps_Disconnect_Click(object sender, EventArgs e)
        {
            if (gps != null)
            {
                try
                {
                    gps.Close();
                    SaveTrace();
                    if (tmrSaveTrace != null)
                    {
                        tmrSaveTrace.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error when trying to close GPS receiver : " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Loads a GPX file and replays it as live fixes once per second from its first point.
        /// Files without times are refused, because fix timing and sampling depend on them; missing
        /// distance or speed is filled in by CompleteData. A running replay's timer is stopped
        /// first.
        /// </summary>
        private void SendGpxData(string folderPath)
        {
            try
            {
                FatFingazOpenFile ffof = new FatFingazOpenFile();
                ffof.FolderPath = folderPath;
                ffof.FileFilter = "*.gpx";
                ffof.ShowDialog();

                if (ffof.SelectedFile != String.Empty)
                {
                    GpxConnector gpx = new GpxConnector();
                    Route selectedRoute;

                    using (FileStream aFile = File.OpenRead(ffof.SelectedFile))
                    {
                        selectedRoute = gpx.Read(Path.GetFileName(ffof.SelectedFile), aFile);
                    }

                    if (!selectedRoute.TimePresent)
                    {
                        MessageBox.Show("Cannot replay this trace file: no time data");
                        return;
                    }

                    if (!selectedRoute.DistanceInfoPresent || !selectedRoute.SpeedInfoPresent)
                    {
                        selectedRoute.CompleteData();
                    }

                    testRoute = selectedRoute;
                    counter = 0;
                    if (tmrTestData != null)
                    {
                        tmrTestData.Dispose();
                    }
                    tmrTestData = new System.Threading.Timer(SendTestData, null, TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(1.0));
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error while trying to open route : " + ex.ToString());
            }
        }

        /// <summary>
        /// Thread-pool callback. With three points, ticks send indexes 0, 1 and 2; on the fourth
        /// tick counter is 3 and 3 &lt; 4, so the timer disposes itself.
        /// </summary>
        private void SendTestData(Object state)
        {
            if (testRoute.Count < counter + 1)
            {
                tmrTestData.Dispose();
                return;
            }

            WayPoint aPoint = testRoute[counter++];
            // Reverses the local-time shift GetWayPoint applied, so the fix carries UTC as a
            // receiver's would.
            DateTime utcTime = aPoint.Timestamp - TimeZone.CurrentTimeZone.GetUtcOffset(aPoint.Timestamp);

            object[] parms = new object[2];
            // Speed and heading are rounded to whole numbers by Convert.ToInt32.
            parms[1] = new GpsEventArgs(GpsEventType.Driving, aPoint.Coordinates.Latitude, aPoint.Coordinates.Longitude, Convert.ToInt32(aPoint.Speed.ToKmh().Value), Convert.ToInt32(aPoint.Heading), 10, utcTime, aPoint.Distance.ToKilometers().Value,10, aPoint.Altitude.ToMetre().Value);

            // The fix handler updates controls, so it runs on the UI thread; the sender slot is
            // left null.
            this.Invoke(new AddPositionEventHandler(GpsLocationChanged), parms);
        }

        /// <summary>
        /// Loads a training file and hands it to the training view; from then on AddPosition checks
        /// each new route point against it.
        /// </summary>
        private void OpenTraining()
        {
            try
            {
                FatFingazOpenFile ffof = new FatFingazOpenFile();
                ffof.FolderPath = SettingsV2.CurrentSettings.TrainingFilesFolder;
                ffof.FileFilter = "*.trn";
                ffof.ShowDialog();

                if (ffof.SelectedFile != String.Empty)
                {
                    using (FileStream aFile = File.OpenRead(ffof.SelectedFile))
                    {
                        training = Training.Load(aFile);
                        trainingControl1.Training = training;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while trying to open route : " + ex.ToString());
            }
        }

        #region Menus

        /// <summary>
        /// Answers are matched as text; BACK and any unlisted answer close the menu without action.
        /// </summary>
        private void ShowMainMenu()
        {
            string result = mainMenu.GetDialogAnswer().ToString();

            switch (result)
            {
                case "BACK": return; 
                case "MAPS MENU":
                    ShowMapMenu(); break;
                case "ROUTE MENU":
                    ShowRouteMenu(); break;
                case "REBOOT DEVICE":
                    if (YesNoMessageBox.ShowDialog("Are you sure you want to restart your device?", new Font("Tahoma", 14F, FontStyle.Bold)) == DialogResult.Yes)
                    {
                        // The trace is saved first, since the device reset ends the program.
                        SaveTrace();
                        Reset();
                    }
                    break;
                case "OPEN TRAINING":
                    OpenTraining();
                    break;
                case "GPS":
                    ShowGpsMenu();
                    break;
                case "EXIT BikeDashboard":
                    mi_Exit_Click(null, null); break;
                case "?":
                    OkOnlyMessageBox.ShowDialog("BikeDashboard developed by Jane Rider. Documentation, Desktop software and more available on bikedashboard.example", new Font("Tahoma", 14F, FontStyle.Bold));
                    break;
            }
        }

        private void RemoveAutoRestartFile()
        {
            if (File.Exists(autoRestartFileName))
            {
                File.Delete(autoRestartFileName);
            }
        }

        /// <summary>
        /// Writes the startup shortcut, pointing at the running assembly's CodeBase, only if none
        /// exists (an existing one is left as it is), then resets the device.
        /// </summary>
        private void Reset()
        {
            string resetFileContents = "52#\"" + Assembly.GetExecutingAssembly().GetName().CodeBase + "\"";

            if (!File.Exists(autoRestartFileName))
            {
                using (StreamWriter sw = File.CreateText(autoRestartFileName))
                {
                    sw.Write(resetFileContents);
                    sw.Close();
                }
            }

            ResetDevice.DoReset();
        }

        /// <summary>
        /// Renames the current trace and, when it has points and a saved file, moves that file to
        /// the new name. An empty or unchanged name does nothing, and a name whose file already
        /// exists is refused.
        /// </summary>
        private void RenameRoute()
        {
            // Before the first trace there is nothing to rename.
            if (currentTrace == null) return;
            FatFingazKeyboard ffk = new FatFingazKeyboard();
            ffk.TypedText = currentTrace.Name;
            ffk.ShowDialog();

            if (ffk.TypedText != currentTrace.Name && ffk.TypedText != string.Empty)
            {
                // Shares SaveTrace's lock, so a timed save cannot write under the old name while
                // the file is moved.
                lock (this)
                {
                    string oldFileName = SettingsV2.CurrentSettings.WorkoutFilesFolder + @"\" + currentTrace.Name + ".gpx";
                    string newFileName = Path.GetDirectoryName(oldFileName) + @"\" + ffk.TypedText + ".gpx";

                    if (File.Exists(newFileName))
                    {
                        OkOnlyMessageBox.ShowDialog("A file with this name already exists", new Font("Tahoma", 24.0f, FontStyle.Bold));
                        return;
                    }


                    if (currentTrace.Count > 0 && File.Exists(oldFileName))
                    {
                        File.Move(oldFileName, newFileName);
                    }
                    // Later saves use the new name.
                    currentTrace.Name = ffk.TypedText;
                }
            }
        }

        /// <summary>
        /// In this and the other submenus BACK reopens the main menu; unlisted answers just close
        /// the menu.
        /// </summary>
        private void ShowGpsMenu()
        {
            string result = gpsMenu.GetDialogAnswer().ToString();

            switch (result)
            {
                case "BACK": ShowMainMenu(); break;
                case "CONNECT": mi_Gps_Connect_Click(null, null); break;
                case "DISCONNECT": mi_Gps_Disconnect_Click(null, null); break;
                case "REPLAY GPX FILE": ShowReplayGpxMenu(); break;
            }
        }

        private void ShowReplayGpxMenu()
        {
            string result = replayGpxMenu.GetDialogAnswer().ToString();

            switch (result)
            {
                case "BACK": ShowMainMenu(); break;
                case "My Routes":
                    // The workout folder is where SaveTrace writes recorded traces.
                    SendGpxData(SettingsV2.CurrentSettings.WorkoutFilesFolder);
                    break;
                case "External traces file":
                    SendGpxData(SettingsV2.CurrentSettings.TracesFilesFolder);
                    break;
            }
        }

        private void ShowRouteMenu()
        {
            string result = routeMenu.GetDialogAnswer().ToString();

            switch (result)
            {
                case "BACK": ShowMainMenu(); break;
                case "My Routes":
                    OpenRoute(SettingsV2.CurrentSettings.WorkoutFilesFolder);
                    break;
                case "External traces file":
                    OpenRoute(SettingsV2.CurrentSettings.TracesFilesFolder);
                    break;
                case "Rename Route":
                    RenameRoute();
                    break;
            }
        }

        private void ShowMapMenu()
        {
            string result = mapMenu.GetDialogAnswer().ToString();

            switch (result)
            {
                case "BACK": ShowMainMenu(); break;                
                case "OPEN MAP":
                    mi_OpenMap_Click(null, null); break;
                case "CREATE BLANK MAP":
                    mi_BlankMap_Click(null, null); break;
            }
        }
        #endregion

        /// <summary>
        /// Every view is deactivated before the chosen one is activated, so exactly one stays
        /// active; an unknown ActionName leaves all of them inactive.
        /// </summary>
        private void swapScreenBar1_SelectionChange(ImageButton sender)
        {
            currentDatav31.Activated = false;
            pocketMapControl1.Activated = false;
            graphControl1.Activated = false;
            trainingControl1.Activated = false;
            settingsControl1.Activated = false;

            switch (sender.ActionName)
            {
                case "OpenDash":
                    currentDatav31.Activated = true;
                    break;
                case "OpenMap":
                    pocketMapControl1.Activated = true;
                    break;
                case "OpenGraphs":
                    graphControl1.Activated = true;
                    break;
                case "OpenTraining":
                    trainingControl1.Activated = true;
                    break;
                case "OpenSettings":
                    settingsControl1.Activated = true;
                    break;
            }
        }
    }
}
