/*
 * Reads heart rate from a serial port. The ComPort setter builds the port at 115200 baud, 8N1, and
 * must run before Name, Connect or ComPort's getter. After Connect, each DataReceived reads the
 * waiting bytes and scans them for frames, raising NewHeartRate once per frame found.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace BikeDashboard.HRM
{
	public class ZephyrHRMAdaptor : IHeartRateMonitorAdapter
	{
		SerialPort sp;
		byte[] readBuffer;
		private int currentHeartRate;
		
		public event ZephyrHxMAdaptor.HeartRateActionHandler NewHeartRate;

		public string Name
		{
			get { return "Zephyr HRM (port " + sp.PortName + ")"; }
		}
		
		public void Connect()
		{			
			sp.Open();
			sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);			
		}

		void sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			readBuffer = new byte[sp.BytesToRead];
			sp.Read(readBuffer, 0 , readBuffer.Length);
			
			ProcessBytes(readBuffer, 0);
		}
		
		public void Disconnect()
		{
			sp.Close();
		}

		void ProcessBytes(byte[] bytes, int startAt)
		{
			int currentByte = startAt;
			while (currentByte + 2 < bytes.Length && !(bytes[currentByte] == 0x02 && bytes[currentByte + 2] == 0x37)) currentByte++;
			
			// Each read gets a fresh buffer, so a frame cut off at the end of a read is dropped.
			if (currentByte + 12 >= bytes.Length) return;
			
			byte heartRate = bytes[currentByte + 12];
			currentHeartRate = heartRate;
			if (NewHeartRate != null) NewHeartRate(heartRate, DateTime.Now);
			
			// Resumes 60 bytes past the frame start; past the end, the scan and length check
			// simply return.
			ProcessBytes(bytes, currentByte + 60);
		}
		
		public string ComPort
		{
			get { return sp.PortName; }
			set { sp = new SerialPort(value, 115200, Parity.None, 8, StopBits.One); }
		}

		public int CurrentHeartRate { get{ return currentHeartRate; } }
	}
}
