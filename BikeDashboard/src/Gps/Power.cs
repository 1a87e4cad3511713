/*
 * Wraps Windows CE coredll calls that force a system power state, announce unattended mode, reset
 * the idle timer and set or read the power state of a named device. Two pieces of static state tie
 * the class together: a flag that keeps unattended-mode notifications paired, and one background
 * thread that resets the idle timer every 30 seconds. Dispose and the finalizer undo both through
 * ReleaseUnattendedMode and AllowIdleSuspend. Because that state is static, disposing any instance
 * affects every caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace BikeDashboard.Gps
{
    /// <summary>
    /// Manage the Windows CE power state of the device.
    /// </summary>
    public class Power : IDisposable
    {
        private const int POWER_STATE_ON = 0x00010000; // On state
        private const int POWER_STATE_OFF = 0x00020000; // No power, resume on system activity
        private const int POWER_STATE_SUSPEND = 0x00200000; // Lowest state with system and device context maintained
        private const int POWER_NAME = 0x00000001;
        private const int POWER_FORCE = 0x00001000;

        /// <summary>
        /// True between SetUnattendedMode and ReleaseUnattendedMode, so each notification is sent
        /// only once however often either method is called.
        /// </summary>
        private static bool _inUnattendedMode;
        /// <summary>
        /// Null when no idle-reset thread is running, and both InhibitIdleSuspend and
        /// AllowIdleSuspend test for that.
        /// </summary>
        private static Thread _idleThread;
        /// <summary>
        /// Bumped once per idle-timer reset; being a byte, it wraps from 255 back to 0.
        /// </summary>
        private static byte _idleResetHeartbeatCount;

        public enum PowerMode
        {
            ReevaluateStat = 1,
            PowerChange = 2,
            UnattendedMode = 3,
            SuspendKeyOrPwrButtonPressed = 4,
            SuspendKeyReleased = 5,
            AppButtonPressed = 6
        }

        public enum DevicePowerState
        {
            Unspecified = -1,

            // Full On: full power, full functionality
            D0,

            // Low Power On: fully functional at low power/performance
            D1,

            // Standby: partially powered with automatic wake
            D2,

            // Sleep: partially powered with device initiated wake
            D3,

            // Off: unpowered
            D4
        }

        [DllImport("CoreDll.dll")]
        public static extern void PowerPolicyNotify(PowerMode powermode, int flags);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetSystemPowerState(string psState, Int32 StateFlags, Int32 Options);

        [DllImport("coredll.dll")]
        private static extern int SystemIdleTimerReset();

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetPowerRequirement(
            string DeviceName,
            DevicePowerState State,
            UInt32 dwDeviceFlags,
            string Name,
            UInt64 Reserved);

        [DllImport("coredll.dll")]
        private static extern int SetDevicePower(
            string DeviceName, 
            UInt32 dwDeviceFlags, 
            DevicePowerState State);

        [DllImport("coredll.dll")]
        private static extern int GetDevicePower(
            string DeviceName, 
            UInt32 dwDeviceFlags, 
            out DevicePowerState State);


        /// <summary>
        /// Runs the same cleanup as Dispose, so an instance that is never disposed still releases
        /// unattended mode and stops the idle thread.
        /// </summary>
        ~Power()
        {
            Dispose();
        }

        /// <summary>
        /// Each step checks its own state first, so calling this a second time does nothing.
        /// SuppressFinalize stops the finalizer from repeating the work.
        /// </summary>
        public void Dispose()
        {
            ReleaseUnattendedMode();
            AllowIdleSuspend();

            GC.SuppressFinalize(this);
        }

        public static void SetUnattendedMode()
        {
            if (!_inUnattendedMode)
            {
                // Flag 1 enters unattended mode, and the field is set only after the call.
                PowerPolicyNotify(PowerMode.UnattendedMode, 1);
                _inUnattendedMode = true;
            }
        }

        public static void ReleaseUnattendedMode()
        {
            if (_inUnattendedMode)
            {
                // Flag 0 leaves the unattended mode entered in SetUnattendedMode.
                PowerPolicyNotify(PowerMode.UnattendedMode, 0);
                _inUnattendedMode = false;
            }
        }

        public static void SetPowerOn()
        {
            // With no state name given, the state flag argument picks the target state, and
            // POWER_FORCE asks for the change to be forced.
            SetSystemPowerState(null, POWER_STATE_ON, POWER_FORCE);
        }

        public static void SetPowerOff()
        {
            SetSystemPowerState(null, POWER_STATE_OFF, POWER_FORCE);
        }

        public static void SetPowerSuspend()
        {
            SetSystemPowerState(null, POWER_STATE_SUSPEND, POWER_FORCE);
        }

        public static void SetPowerStateIdle()
        {
            SetSystemPowerState(null, 0x00100000, POWER_FORCE);
        }

        /// <summary>
        /// Resets the system idle timer.
        /// </summary>
        public static void ResetIdleTimer()
        {
            SystemIdleTimerReset();
        }

        /// <summary>
        /// Creates a thread dedicated to resetting the system idle timer every 30 seconds.
        /// </summary>
        public static void InhibitIdleSuspend()
        {
            // Starts a thread only if none exists, so repeated calls still leave a single thread.
            if (_idleThread == null)
            {
                _idleThread = new Thread(IdleResetThreadProc);
                // A background thread does not keep the process alive at exit.
                _idleThread.IsBackground = true;
                _idleThread.Start();
            }
        }

        public static void AllowIdleSuspend()
        {
            if (_idleThread != null)
            {
                // Ends the thread's endless loop. Clearing the field lets a later
                // InhibitIdleSuspend start a new thread.
                _idleThread.Abort();
                _idleThread = null;
            }
        }

        public static int SetPowerRequirement(string device, DevicePowerState powerState)
        {
            // POWER_NAME marks the device argument as a name. The optional name is null, the
            // reserved value is 0, and the native result goes back to the caller unchanged.
            return SetPowerRequirement(device, powerState, POWER_NAME | POWER_FORCE, null, 0);
        }

        public static int SetDevicePower(string device, DevicePowerState powerState)
        {
            return SetDevicePower(device, POWER_NAME, powerState);
        }

        public static void GetDevicePower(string device, out DevicePowerState powerState)
        {
            // The native return value is dropped, so callers see only what the out parameter
            // receives.
            GetDevicePower(device, POWER_NAME, out powerState);
        }
        
        private static void IdleResetThreadProc()
        {
            // The loop has no exit of its own and stops only when the thread is aborted or the
            // process ends. It sleeps before each reset, so the first reset comes 30 seconds after
            // start.
            while (true)
            {
                Thread.Sleep(30 * 1000); // 30 seconds
                SystemIdleTimerReset();
                TraceIdleResetHeart();
            }
        }

        private static void TraceIdleResetHeart()
        {
            _idleResetHeartbeatCount++;
        }
    }
}
