/*
 * Shows the stored SettingsV2 values in the designer's controls, and turns every later edit into a
 * new SettingsV2 that is saved at once. The constructor fills the controls from
 * SettingsV2.CurrentSettings through DisplaySettings, which falls back to fixed defaults on any
 * error. Only after that does the constructor attach its own saving handler. Each control's change
 * handler raises SettingsChanged with the Settings property, which rebuilds a whole SettingsV2
 * from the current state of the controls. SetColor, GetColor and the monitor helpers translate
 * between stored values and the list strings set up in the designer, so those strings and the
 * switch labels here must stay in step.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using BikeDashboard.HRM;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Settings
{
    public partial class SettingsControl : OptimizedRefreshUserControl
    {
        /// <summary>
        /// Subscribers receive a freshly built settings object for every change, not just the field
        /// that changed.
        /// </summary>
        public delegate void SettingsChangedEventHandler(SettingsV2 newSettings);
        public event SettingsChangedEventHandler SettingsChanged;

        public SettingsControl()
        {
            InitializeComponent();
            // Loading runs before the saving handler is attached at the end of the constructor, so
            // the change events fired while the controls are filled find SettingsChanged empty and
            // nothing is saved. Attaching earlier would build Settings from half-filled controls,
            // where an unselected list's SelectedItem is null and ToString throws.
            DisplaySettings();

            // Replaces the designer's placeholder text with the executing assembly's version,
            // prefixed with "v.".
            lVersion.Text = "v." + Assembly.GetExecutingAssembly().GetName().Version;

            InitClick(nudSampleFrequencyInSeconds,
                      cbAutoConnectOnStartup,
                      cbCenterOnCurrentPosition,
                      cbDrawActualRoute,
                      cmbActualRouteColor,
                      cmbPlannedRouteColor,
                      cmbSystemOfMeasurement,
                      cmbHrmType,
                      cmbHrmComPort);

            // Every raised SettingsChanged reaches this static handler, which calls Save on the
            // new settings. Subscribers attached later run after it.
            this.SettingsChanged += new SettingsChangedEventHandler(SettingsControl_SettingsChanged);
        }

        private void DisplaySettings()
        {
            // Any failure while loading, such as an unknown monitor type, replaces every field
            // with the defaults below. Fields already loaded before the failure are overwritten
            // too.
            try
            {
                // TotalSeconds is rounded to a whole number. A stored value outside the control's
                // 1 to 120 range makes NumericUpDown throw, which lands in the catch below.
                nudSampleFrequencyInSeconds.Value = Convert.ToInt32(SettingsV2.CurrentSettings.SampleFrequencyInSeconds.TotalSeconds);
                cbCenterOnCurrentPosition.Checked = SettingsV2.CurrentSettings.CenterOnCurrentPosition;
                cbAutoConnectOnStartup.Checked = SettingsV2.CurrentSettings.AutoConnectGpsOnStartup;
                cbDrawActualRoute.Checked = SettingsV2.CurrentSettings.DrawRoute;
                SetColor(cmbActualRouteColor, SettingsV2.CurrentSettings.ActualRouteColor);
                SetColor(cmbPlannedRouteColor, SettingsV2.CurrentSettings.PlannedRouteColor);
                // The enum name is matched against the list's strings; this is the reverse of the
                // Enum.Parse in Settings.
                cmbSystemOfMeasurement.SelectedItem = SettingsV2.CurrentSettings.Measures.ToString();

                DisplayHrmMonitor(SettingsV2.CurrentSettings);
            }
            catch (Exception)
            {
                // The fallback interval is 15 seconds, which differs from the designer's initial
                // 5.
                nudSampleFrequencyInSeconds.Value = 15;
                cbCenterOnCurrentPosition.Checked = true;
                cbAutoConnectOnStartup.Checked = true;
                cbDrawActualRoute.Checked = true;
                SetColor(cmbActualRouteColor, Color.Blue);
                SetColor(cmbPlannedRouteColor, Color.Green);
                cmbSystemOfMeasurement.SelectedItem = "Metric";

                cmbHrmType.SelectedItem = "None";
                cmbHrmComPort.Visible = false;
                lHrmMonitorCom.Visible = false;
            }
        }

        private void DisplayHrmMonitor(SettingsV2 settings)
        {
            // A null monitor means none is configured, so the port controls are hidden.
            if (settings.HeartRateMonitor == null)
            {
                cmbHrmType.SelectedItem = "None";
                cmbHrmComPort.Visible = false;
                lHrmMonitorCom.Visible = false;
            }
            else
            {
                // Each adaptor type that SetHrmMonitor stores is mapped back to its list entry. Any
                // other stored type throws, and the catch in DisplaySettings resets everything.
                switch (settings.HeartRateMonitorType)
                {
                    case "BikeDashboard.HRM.ZephyrHxMAdaptor":
                        cmbHrmType.SelectedItem = "Zephyr HxM";
                        break;
                    case "BikeDashboard.HRM.ZephyrHRMAdaptor":
                        cmbHrmType.SelectedItem = "Zephyr HRM";
                        break;
                    default:
                        throw new NotImplementedException();
                }

                // The port controls are shown only once a known type has been selected, and the
                // stored port string is then matched against the list's COM entries.
                cmbHrmComPort.Visible = true;
                lHrmMonitorCom.Visible = true;
                cmbHrmComPort.SelectedItem = settings.HeartRateMonitorComPort;
            }
        }

        public SettingsV2 Settings
        {
            get
            {
                // Every read builds a new object from the controls, so callers get a snapshot that
                // later edits don't change. It needs a selection in each colour, measurement and
                // monitor-type list, because SelectedItem.ToString throws on null.
                SettingsV2 settings = new SettingsV2();

                // The decimal control value becomes seconds; for example, 5 gives a TimeSpan of 5
                // seconds.
                settings.SampleFrequencyInSeconds = TimeSpan.FromSeconds(Convert.ToDouble(nudSampleFrequencyInSeconds.Value));
                settings.CenterOnCurrentPosition = cbCenterOnCurrentPosition.Checked;
                settings.AutoConnectGpsOnStartup = cbAutoConnectOnStartup.Checked;
                settings.DrawRoute = cbDrawActualRoute.Checked;
                // GetColor's default covers only text outside the four names. A list with no
                // selection fails before GetColor is called.
                settings.ActualRouteColor = GetColor(cmbActualRouteColor.SelectedItem.ToString(), Color.Blue);
                settings.PlannedRouteColor = GetColor(cmbPlannedRouteColor.SelectedItem.ToString(), Color.Green);
                // The name is parsed ignoring case, so each list entry must name a member of
                // SystemOfMeasurement or Enum.Parse throws.
                settings.Measures = (SystemOfMeasurement)Enum.Parse(typeof(SystemOfMeasurement), cmbSystemOfMeasurement.SelectedItem.ToString(), true);

                SetHrmMonitor(settings);

                return settings;
            }
        }

        private void SetHrmMonitor(SettingsV2 settings)
        {
            // A type without a port counts as no monitor. The port selection is null before any
            // port is picked and after cmbHrmType switches to None, and the as-cast plus ?? turns
            // that into an empty string.
            if (cmbHrmType.SelectedItem.ToString() == "None" ||
                (cmbHrmComPort.SelectedItem as string ?? string.Empty) == string.Empty)
            {
                settings.HeartRateMonitor = null;
            }
            else
            {
                switch (cmbHrmType.SelectedItem.ToString())
                {
                    case "Zephyr HxM":
                        // These type names must match the cases DisplayHrmMonitor maps back, or
                        // reloading the settings throws and resets every field to defaults.
                        settings.HeartRateMonitorType = "BikeDashboard.HRM.ZephyrHxMAdaptor";
                        break;
                    case "Zephyr HRM":
                        settings.HeartRateMonitorType = "BikeDashboard.HRM.ZephyrHRMAdaptor";
                        break;
                    default:
                        throw new NotImplementedException();
                }

                settings.HeartRateMonitorComPort = cmbHrmComPort.SelectedItem.ToString();
            }
        }

        static void SettingsControl_SettingsChanged(SettingsV2 newSettings)
        {
            // Persists the settings each time the event is raised, so every single edit in the
            // control writes them out.
            newSettings.Save();
        }


        private static void SetColor(ComboBox list, Color color)
        {
            string colorName;

            // Matches by ARGB value, so any colour with one of these four values matches whatever
            // its name. Any other value gives an empty name.
            switch (color.ToArgb())
            {
                case -16776961:
                    colorName = "Blue";
                    break;
                case -16744448:
                    colorName = "Green";
                    break;
                case -256:
                    colorName = "Yellow";
                    break;
                case -65536:
                    colorName = "Red";
                    break;
                default:
                    colorName = string.Empty;
                    break;
            }

            // No item equals the empty name, so an unknown colour falls through to the first item.
            foreach (string colorString in list.Items)
            {
                if (colorString == colorName)
                {
                    list.SelectedItem = colorString;
                    return;
                }
            }

            // Index 0 is the first designer entry, Yellow in both colour lists. This is not the
            // Blue or Green default that GetColor uses.
            list.SelectedIndex = 0;
        }

        private static Color GetColor(string value, Color defaultColor)
        {
            switch (value)
            {
                case "Yellow":
                    return Color.Yellow;
                case "Green":
                    return Color.Green;
                case "Blue":
                    return Color.Blue;
                case "Red":
                    return Color.Red;
            }

            // Reached only for text outside the four names. The caller passes the same Blue and
            // Green that DisplaySettings uses as defaults.
            return defaultColor;
        }

        private void nudSampleFrequencyInSeconds_ValueChanged(object sender, EventArgs e)
        {
            // The null check skips building Settings when nobody is subscribed, which is the case
            // while the constructor fills the controls.
            if (this.SettingsChanged != null)
                this.SettingsChanged(this.Settings);
        }

        private void cbCenterOnCurrentPosition_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.SettingsChanged != null)
                this.SettingsChanged(this.Settings);
        }

        private void cbDrawActualRoute_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.SettingsChanged != null)
            {
                this.SettingsChanged(this.Settings);
            }
        }

        private void cbAutoConnectOnStartup_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.SettingsChanged != null)
                this.SettingsChanged(this.Settings);
        }

        private void cmbPlannedRouteColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SettingsChanged != null)
                this.SettingsChanged(this.Settings);
        }

        private void cmbActualRoute_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SettingsChanged != null)
                this.SettingsChanged(this.Settings);
        }

        private void cmbSystemOfMeasurement_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SettingsChanged != null)
                this.SettingsChanged(this.Settings);
        }

        private void cmbHrmComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SettingsChanged != null)
                this.SettingsChanged(this.Settings);
        }

        private void cmbHrmType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a monitor type reveals the port list and saves; while no port is picked the
            // saved settings hold no monitor, and picking one saves through
            // cmbHrmComPort_SelectedIndexChanged.
            if (cmbHrmType.SelectedItem.ToString() == "None")
            {
                lHrmMonitorCom.Visible = false;
                cmbHrmComPort.Visible = false;
                // Clearing the port means a later switch back to a monitor type starts without a
                // port, so SetHrmMonitor stores no monitor until one is picked.
                cmbHrmComPort.SelectedItem = null;

                if (this.SettingsChanged != null)
                    this.SettingsChanged(this.Settings);
            }
            else
            {
                cmbHrmComPort.Visible = true;
                lHrmMonitorCom.Visible = true;

                // If a port is still selected from the previous type, this save stores the new
                // type with that port at once.
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this.Settings);
            }
        }
    }
}
