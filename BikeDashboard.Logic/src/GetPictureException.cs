using System;

namespace BikeDashboard.Logic
{
	/// <summary>
	/// Thrown by Map.GetImage when the window asked for leaves the background map.
	/// </summary>
	public class GetPictureException : Exception
	{
		public GetPictureException(string message)
			: base(message)
		{
		}
	}
}
