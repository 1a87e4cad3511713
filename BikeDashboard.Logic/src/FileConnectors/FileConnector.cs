namespace BikeDashboard.Logic.FileConnectors
{
	/// <summary>
	/// Base class for reading and writing of routes
	/// </summary>
	public abstract class FileConnector
	{
		/// <summary>
		/// Reads a .gpx file
		/// </summary>
		/// <param name="routeName">The name of the route</param>
		/// <param name="stream">The file stream with the .gpx file </param>
		public abstract Route Read(string routeName, System.IO.Stream stream);

		/// <summary>
		/// Saves the route to an output stream
		/// </summary>
		/// <param name="stream">The output stream</param>
		/// <param name="route">The route</param>
		public abstract void Save(System.IO.Stream stream, Route route);
	}
}
