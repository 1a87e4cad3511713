/*
 * Builds the heart-rate monitor named in the settings, checks that it is cached, that connecting
 * to a missing port fails, and that a packet fed to the byte parser raises the heart-rate event.
 */
using System;
using System.Reflection;
using BikeDashboard.HRM;
using BikeDashboard.Settings;
using Xunit;

namespace BikeDashboard.Tests
{
    public class HeartRateTests
    {
        [Fact]
        public void MonitorChosenInSettingsReadsHxMPacketsAndFailsToConnectToAMissingPort()
        {
            var settings = new SettingsV2 { HeartRateMonitorType = "BikeDashboard.HRM.ZephyrHxMAdaptor", HeartRateMonitorComPort = "/dev/no-such-port" };
            IHeartRateMonitorAdapter monitor = settings.HeartRateMonitor;

            Assert.IsType<ZephyrHxMAdaptor>(monitor);
            // Reading the property twice returns the same instance.
            Assert.Same(monitor, settings.HeartRateMonitor);
            Assert.ThrowsAny<Exception>(() => monitor.Connect());

            int reading = 0;
            monitor.NewHeartRate += delegate(int heartRate, DateTime readingDate) { reading = heartRate; };
            // Noise, then a packet: 0x02 marker, 0x37 length, heart rate at byte 12.
            byte[] bytes = new byte[70];
            // The packet starts at byte 3 after noise: length at 3 + 2 = 5, heart rate at 3 + 12 =
            // 15.
            bytes[3] = 0x02;
            bytes[5] = 0x37;
            bytes[15] = 72;
            // ProcessBytes is declared on ZephyrHRMAdaptor and is invoked here on the HxM
            // instance, starting at offset 0.
            typeof(ZephyrHRMAdaptor).GetMethod("ProcessBytes", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monitor, new object[] { bytes, 0 });

            Assert.Equal(72, reading);
            Assert.Equal(72, monitor.CurrentHeartRate);
        }
    }
}
