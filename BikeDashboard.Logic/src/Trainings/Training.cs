using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BikeDashboard.Logic.Trainings
{
	[Serializable]
	[XmlInclude(typeof(MaxSpeedTarget))]
	[XmlInclude(typeof(LengthTarget))]
	[XmlInclude(typeof(AverageSpeedTarget))]
	[XmlInclude(typeof(AscentTarget))]
	[XmlInclude(typeof(DescentTarget))]
	[XmlInclude(typeof(DurationTarget))]
	public class Training
	{
		private readonly List<Target> targets;

		/// <summary>
		/// Keeps the caller's list without copying it, so later changes to that list show up here.
		/// </summary>
		internal Training(List<Target> targets)
		{
			this.targets = targets;
		}

		public Training()
		{
			this.targets = new List<Target>();
		}

		/// <summary>
		/// Checks if all training targets are reached
		/// </summary>
		/// <param name="route">Route to check</param>
		/// <returns>True if all training targets are reached, false otherwise</returns>
		public bool TargetsReached(Route route)
		{
			// Returns true on an empty list; stops at the first target that is not met.
			foreach (var target in this.targets)
				if (!target.TargetReached(route))
					return false;
			return true;
		}

		/// <summary>
		/// Gets all training targets
		/// </summary>
		public List<Target> Targets
		{
			get { return targets; }
		}

		public void Save(Stream stream)
		{
			// Serialization needs every Target subclass listed by XmlInclude on this class.
			var serializer = new XmlSerializer(typeof(Training));
			serializer.Serialize(stream, this);
		}

		public static Training Load(Stream stream)
		{
			var serializer = new XmlSerializer(typeof(Training));
			return serializer.Deserialize(stream) as Training;
		}
	}
}
