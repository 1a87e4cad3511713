/*
 * Wraps the Windows CE power calls in coredll.dll behind static helpers that force system power
 * states, reset the idle timer, and get or set the power state of named devices. Unattended mode
 * and idle-suspend inhibition are process-wide switches kept in static fields, so calling a setter
 * twice has no further effect. Inhibition runs a background thread that resets the idle timer on a
 * fixed interval until it is aborted. Disposing any instance, or finalizing one that was never
 * disposed, turns both switches off, even if other code turned them on.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace BikeDashboard.PowerNotifications
{
	/// <summary>
	/// Summary description for PowerManagement.
	/// </summary>
	public class PowerManagement : IDisposable 
	{
        /// <summary>
        /// Values passed as the first argument to PowerPolicyNotify; SetUnattendedMode and
        /// ReleaseUnattendedMode use only UnattendedMode.
        /// </summary>
        public enum PowerMode
        {
            ReevaluateStat = 1,  //The stat will be completely reevaluated.
            PowerChange = 2,     //A power related change occurred.
            UnattendedMode = 3,
            SuspendKeyOrPwrButtonPressed = 4, //The user requested that a suspend action take place by pressing the suspend key or power button.
            SuspendKeyReleased = 5,           //The user requested that a suspend action take place by releasing the sus
            AppButtonPressed = 6,             //A user-configurable MW_ACTIVITY or MW_SUSPEND button was pressed. Microsoft Windows Mobile based devices typically have an application button or Zoom control for this function.
        }

        [DllImport("CoreDll.dll")]
        public static extern void PowerPolicyNotify(PowerMode powermode, int flags);

        private const int POWER_STATE_ON = 0x10000;
        private const int POWER_STATE_OFF = 0x20000;
        private const int POWER_STATE_SUSPEND = 0x200000;

        private const int POWER_NAME = 1;
        private const int POWER_FORCE = 4096;

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetSystemPowerState(
            string psState,
            int StateFlags,
            int Options);

        [DllImport("coredll.dll")]
        private static extern int SystemIdleTimerReset();

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetPowerRequirement(
            string DeviceName,
            DevicePowerState State,
            uint dwDeviceFlags,
            string Name,
            ulong Reserved);

        [DllImport("coredll.dll")]
        private static extern int SetDevicePower(
            string DeviceName,
            uint dwDeviceFlags,
            DevicePowerState State);

        [DllImport("coredll.dll")]
        private static extern int GetDevicePower(
            string DeviceName,
            uint dwDeviceFlags,
            out DevicePowerState State);


        public enum DevicePowerState
        {
            Unspecified = -1,
            D0 = 0,
            D1,
            D2,
            D3,
            D4
        }

        /// <summary>
        /// Runs only if Dispose was not called, since Dispose suppresses finalization.
        /// </summary>
        ~PowerManagement()
        {
            Dispose();
        }
        #region IDisposable Members

        /// <summary>
        /// Because both calls act on static state, this ends unattended mode and idle inhibition
        /// for the whole process, not just for this instance.
        /// </summary>
        public void Dispose()
        {
            ReleaseUnattendedMode();
            AllowIdleSuspend();
            GC.SuppressFinalize(this);
        }

        
        #endregion

        /// <summary>
        /// Guards PowerPolicyNotify, so repeated Set or Release calls send at most one enter or
        /// leave notification per change.
        /// </summary>
        private static bool _inUnattendedMode;
        /// <summary>
        /// Flag 1 enters unattended mode; ReleaseUnattendedMode sends flag 0 to leave it.
        /// </summary>
        public static void SetUnattendedMode()
        {
            if (!(_inUnattendedMode))
            {
                PowerPolicyNotify(PowerMode.UnattendedMode, 1);
                _inUnattendedMode = true;
            }
        }

        public static void ReleaseUnattendedMode()
        {
            if (_inUnattendedMode)
            {
                PowerPolicyNotify(PowerMode.UnattendedMode, 0);
                _inUnattendedMode = false;
            }
        }

        /// <summary>
        /// All the SetPower helpers pass a null state name, so the state is chosen by the flag
        /// alone, and POWER_FORCE is set each time. The return value is dropped.
        /// </summary>
        public static void SetPowerOn()
        {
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

// ReSharper disable InconsistentNaming
        private const int POWER_STATE_IDLE = 0x00100000;
// ReSharper restore InconsistentNaming

        public static void SetPowerStateIdle() 
        {
            SetSystemPowerState(null, POWER_STATE_IDLE, POWER_FORCE);
        }

        public static void ResetIdleTimer()
        {
            SystemIdleTimerReset();            
        }

        /// <summary>
        /// Non-null exactly while inhibition is active; InhibitIdleSuspend and AllowIdleSuspend use
        /// it as the on/off switch.
        /// </summary>
        private static Thread _idleThread;

        public static void InhibitIdleSuspend()
        {
            if (_idleThread == null)
            {
                _idleThread = new Thread(IdleResetThreadProc);
                // As a background thread, it does not keep the process alive on exit.
                _idleThread.IsBackground = true;
                _idleThread.Start();
            }
        }

        public static void AllowIdleSuspend()
        {
            if (!(_idleThread == null))
            {
                // Abort is the only way the loop in IdleResetThreadProc ends.
                _idleThread.Abort();
                _idleThread = null;
            }
        }

        public static int SetPowerRequirement(String device, DevicePowerState powerState)
        {
            // Combines POWER_NAME and POWER_FORCE, giving 1 | 4096 = 4097.
            return SetPowerRequirement(device, powerState, POWER_NAME | POWER_FORCE, null, 0);
        }

        public static int SetDevicePower(String device, DevicePowerState powerState)
        {
            return SetDevicePower(device, POWER_NAME, powerState);
        }

        /// <summary>
        /// The native return code is dropped, so callers cannot tell whether powerState was
        /// actually filled in.
        /// </summary>
        public static void GetDevicePower(String device, out DevicePowerState powerState)
        {
            GetDevicePower(device, POWER_NAME, out powerState);
        }

        private static void IdleResetThreadProc()
        {
            while(true)
            {
                 // The timer is reset after each sleep, not before the first one, so the first
                 // reset comes 30 seconds after InhibitIdleSuspend.
                 Thread.Sleep(30000);//every 30 seconds
                SystemIdleTimerReset();
                TraceIdleResetHeart();
            }

            // ReSharper disable FunctionNeverReturns
        }
            // ReSharper restore FunctionNeverReturns

        private static byte _idleResetHeartbeatCount;
        /// <summary>
        /// Counts resets in a byte that wraps from 255 back to 0 in the default unchecked context;
        /// nothing shown reads it.
        /// </summary>
        private static void TraceIdleResetHeart()
        {
            _idleResetHeartbeatCount ++;
        }
    }
}
