/*
 * Tests the route logic without any user interface. This covers GPX save and read, completing
 * traces that carry only positions and times, training targets, the race marker, unit conversions
 * and the graph picture. Point builds waypoints at longitude 6.0 with times counted in seconds
 * from Start, and ReadGpx wraps track points in a minimal GPX document.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using BikeDashboard.Logic;
using BikeDashboard.Logic.FileConnectors;
using BikeDashboard.Logic.Graph;
using BikeDashboard.Logic.Measures;
using BikeDashboard.Logic.Trainings;
using Xunit;

namespace BikeDashboard.Tests
{
    public class LogicTests
    {
        static readonly DateTime Start = new DateTime(2020, 6, 1, 10, 0, 0);

        /// <summary>
        /// Distance is in kilometres, speed in km/h and altitude in metres. The longitude is always
        /// 6.0 unless a test changes it afterwards.
        /// </summary>
        static WayPoint Point(double latitude, int seconds, double km, double kmh, double metres)
        {
            return new WayPoint
            {
                Coordinates = new Coordinates { Latitude = latitude, Longitude = 6.0 },
                Timestamp = Start.AddSeconds(seconds),
                Distance = new Distance(Distance.Unit.Kilometres, km),
                Speed = new Speed(Speed.Unit.Kmh, kmh),
                Altitude = new Altitude(Altitude.Unit.Metre, metres)
            };
        }

        static Route ReadGpx(string trackPoints)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("<gpx><trk><trkseg>" + trackPoints + "</trkseg></trk></gpx>");
            // Reads from memory with no file on disk. The name given is the route's name.
            return new GpxConnector().Read("trace", new MemoryStream(bytes));
        }

        [Fact]
        public void GpxSaveThenReadKeepsEveryRecordedField()
        {
            var route = new Route("ride") { Point(45.0, 0, 0, 0, 250.5), Point(45.01, 150, 1.25, 27.5, 0) };
            route[0].HeartRate = 120;
            route[1].HeartRate = 135;
            route[1].Coordinates.Longitude = 6.02;
            // 1000 feet is 304.8 m, which is the value checked after reading the file back.
            route[1].Altitude = new Altitude(Altitude.Unit.Foot, 1000);   // saved and read back in metres

            var saved = new MemoryStream();
            new GpxConnector().Save(saved, route);
            Route read = new GpxConnector().Read("ride", new MemoryStream(saved.ToArray()));

            Assert.Equal(2, read.Count);
            // All four flags are set after reading, because saving wrote times, speeds, distances
            // and heart rates.
            Assert.True(read.TimePresent && read.SpeedInfoPresent && read.DistanceInfoPresent && read.HeartRateInfoPresent);
            Assert.Equal(45.01, read[1].Coordinates.Latitude, 9);
            Assert.Equal(6.02, read[1].Coordinates.Longitude, 9);
            Assert.Equal(250.5, read[0].Altitude.ToMetre().Value, 6);
            Assert.Equal(304.8, read[1].Altitude.ToMetre().Value, 6);
            Assert.Equal(Start, read[0].Timestamp);
            Assert.Equal(Start.AddSeconds(150), read[1].Timestamp);
            Assert.Equal(1.25, read[1].Distance.ToKilometers().Value, 9);
            Assert.Equal(27.5, read[1].Speed.ToKmh().Value, 9);
            Assert.Equal(new[] { 120, 135 }, new[] { read[0].HeartRate, read[1].HeartRate });
        }

        [Fact]
        public void TraceWithOnlyPositionsAndTimesIsCompletedBeforeReplay()
        {
            // Three steps of 0.001 degree of latitude (111.195 m) every 10 s.
            Route route = ReadGpx(
                "<trkpt lat=\"45.000\" lon=\"6.0\"><ele>100</ele><time>2020-06-01T10:00:00Z</time></trkpt>" +
                "<trkpt lat=\"45.001\" lon=\"6.0\"><ele>110</ele><time>2020-06-01T10:00:10Z</time></trkpt>" +
                "<trkpt lat=\"45.002\" lon=\"6.0\"><ele>105</ele><time>2020-06-01T10:00:20Z</time></trkpt>" +
                "<trkpt lat=\"45.003\" lon=\"6.0\"><ele>120</ele><time>2020-06-01T10:00:30Z</time></trkpt>");
            Assert.True(route.TimePresent);
            Assert.False(route.DistanceInfoPresent || route.SpeedInfoPresent);

            // Fills in distance and speed from the positions and times.
            route.CompleteData();

            Assert.Equal(0, route[0].Distance.ToKilometers().Value, 9);
            for (int i = 1; i < 4; i++)
            {
                // The cumulative distance after i steps is i × 0.111195 km.
                Assert.Equal(0.111195 * i, route[i].Distance.ToKilometers().Value, 4);
                Assert.Equal(40.03, route[i].Speed.ToKmh().Value, 1);   // 0.111195 km in 10 s
            }
            // Three steps: 3 × 0.111195 = 0.333585 km.
            Assert.Equal(0.333585, route.Length.ToKilometers().Value, 4);
            // The climbs are 100→110 (10 m) and 105→120 (15 m), 25 m in all. The one descent is
            // 110→105, 5 m.
            Assert.Equal(25, route.TotalClimb.ToMetre().Value, 9);
            Assert.Equal(5, route.TotalDescent.ToMetre().Value, 9);

            // A trace without times cannot be replayed: the replay refuses it on this flag.
            Assert.False(ReadGpx("<trkpt lat=\"45.0\" lon=\"6.0\"><ele>100</ele></trkpt>").TimePresent);
        }

        [Fact]
        public void SavedTrainingIsReachedOnlyWhenEveryTargetIsMet()
        {
            // 20 km in one hour (20 km/h average), top speed 25 km/h, 200 m up and 100 m down.
            var route = new Route("ride") { Point(45.0, 0, 0, 18, 100), Point(45.1, 1800, 10, 25, 300), Point(45.2, 3600, 20, 22, 200) };
            // Each met target sits just under the route's figures: 20 km, 60 min, 200 m up, 100 m
            // down, 25 km/h top speed and 20 km/h average. Each unmet target sits just over.
            Target[] met = { new LengthTarget(19), new DurationTarget(TimeSpan.FromMinutes(55)), new AscentTarget(150),
                             new DescentTarget(90), new MaxSpeedTarget(24), new AverageSpeedTarget(19) };
            Target[] notMet = { new LengthTarget(21), new DurationTarget(TimeSpan.FromMinutes(61)), new AscentTarget(201),
                                new DescentTarget(101), new MaxSpeedTarget(26), new AverageSpeedTarget(21) };

            // unmet = -1 builds a training where every target is met. Each other value swaps in
            // the single unmet target at that index.
            for (int unmet = -1; unmet < met.Length; unmet++)
            {
                var training = new Training();
                for (int i = 0; i < met.Length; i++)
                    training.Targets.Add(i == unmet ? notMet[i] : met[i]);

                var file = new MemoryStream();
                training.Save(file);
                // The save and load round trip must keep the count, the order and the type of each
                // target.
                Training loaded = Training.Load(new MemoryStream(file.ToArray()));

                Assert.Equal(6, loaded.Targets.Count);
                for (int i = 0; i < met.Length; i++)
                    Assert.IsType(met[i].GetType(), loaded.Targets[i]);
                // The training is reached only in the pass where no target was swapped.
                Assert.True(loaded.TargetsReached(route) == (unmet == -1), "unmet target: " + unmet);
            }
        }

        [Fact]
        public void RaceMarkerIsThePlannedPositionAfterTheTimeRiddenSinceJoiningThePlannedRoute()
        {
            // Planned: one point every 0.001 degree (about 111 m), 10 s and 0.1 km apart.
            var planned = new Route("plan");
            // Ten planned points at 36 km/h: 0.1 km every 10 s.
            for (int i = 0; i < 10; i++)
                planned.Add(Point(45.0 + i * 0.001, i * 10, i * 0.1, 36, 100));

            // Never within 5 m of the planned route: no marker.
            var elsewhere = new Route("elsewhere") { Point(44.9, 0, 0, 20, 100) };
            Assert.Null(planned.ComparablePosition(elsewhere));

            // Ridden from the planned start, slower: after 40 s the plan is at its 5th point, 0.4 km.
            DateTime ridingStart = Start.AddDays(1);
            // Times start a day later, but only the 40 s ridden since the first point matters. The
            // plan at 40 s is its fifth point, 45.004 and 0.4 km.
            var ridden = new Route("ride") { Point(45.0, 86400, 0, 18, 100), Point(45.001, 86420, 0.1, 18, 100), Point(45.002, 86440, 0.2, 18, 100) };
            WayPoint marker = planned.ComparablePosition(ridden);
            Assert.Equal(45.004, marker.Coordinates.Latitude, 9);
            Assert.Equal(0.4, marker.Distance.ToKilometers().Value, 9);
            Assert.True(marker.Distance > ridden[2].Distance);   // the plan is ahead

            // As the ride goes on, the marker moves on with it; the planned route is left as it was.
            ridden.Add(Point(45.003, 86460, 0.3, 18, 100));
            // Ridden 60 s now, so the marker is the plan's seventh point, 45.006 and 0.6 km.
            marker = planned.ComparablePosition(ridden);
            Assert.Equal(45.006, marker.Coordinates.Latitude, 9);
            Assert.Equal(0.6, marker.Distance.ToKilometers().Value, 9);
            Assert.Equal(0.4, planned[4].Distance.ToKilometers().Value, 9);

            // Joining at the planned 4th point (30 s, 0.3 km into the plan) with 0 km ridden: 20 s
            // later the plan is at 50 s, 0.2 km further on than the joining point.
            var joined = new Route("joined") { Point(45.003, 0, 0, 20, 100), Point(45.0031, 20, 0.11, 20, 100) };
            marker = planned.ComparablePosition(joined);
            Assert.Equal(45.005, marker.Coordinates.Latitude, 9);
            Assert.Equal(0.2, marker.Distance.ToKilometers().Value, 9);
        }

        [Fact]
        public void DashboardUnitsConvertBetweenTheSystemsOfMeasurement()
        {
            Assert.Equal(Speed.Unit.Kmh, Speed.GetDefaultUnit(SystemOfMeasurement.Metric));
            Assert.Equal(Speed.Unit.Mph, Speed.GetDefaultUnit(SystemOfMeasurement.Imperial));
            Assert.Equal(Speed.Unit.Knot, Speed.GetDefaultUnit(SystemOfMeasurement.Nautical));
            Assert.Equal(Distance.Unit.Kilometres, Distance.GetDefaultUnit(SystemOfMeasurement.Metric));
            Assert.Equal(Distance.Unit.Miles, Distance.GetDefaultUnit(SystemOfMeasurement.Imperial));
            Assert.Equal(Distance.Unit.NauticalMiles, Distance.GetDefaultUnit(SystemOfMeasurement.Nautical));
            Assert.Equal(Altitude.Unit.Metre, Altitude.GetDefaultUnit(SystemOfMeasurement.Metric));
            Assert.Equal(Altitude.Unit.Foot, Altitude.GetDefaultUnit(SystemOfMeasurement.Imperial));

            // One mile is 1.609344 km, so 16.09344 km is 10 miles.
            Assert.Equal(10, new Speed(Speed.Unit.Kmh, 16.09344).To(Speed.Unit.Mph).Value, 9);
            Assert.Equal(16.09344, new Speed(Speed.Unit.Mph, 10).To(Speed.Unit.Kmh).Value, 9);
            Assert.Equal(10, new Distance(Distance.Unit.Kilometres, 16.09344).To(Distance.Unit.Miles).Value, 9);
            Assert.Equal(16.09344, new Distance(Distance.Unit.Miles, 10).To(Distance.Unit.Kilometres).Value, 9);
            // 100 m / 0.3048 m per foot = 328.084 ft.
            Assert.Equal(328.084, new Altitude(Altitude.Unit.Metre, 100).To(Altitude.Unit.Foot).Value, 3);
            Assert.Equal(30.48, new Altitude(Altitude.Unit.Foot, 100).To(Altitude.Unit.Metre).Value, 9);

            // 10 kn = 18.52 km/h = 11.508 mph, and 10 nmi = 11.508 mi; back again 10 mph = 8.690 kn.
            Assert.Equal(8.690, new Speed(Speed.Unit.Mph, 10).To(Speed.Unit.Knot).Value, 3);
            Assert.Equal(8.690, new Distance(Distance.Unit.Miles, 10).To(Distance.Unit.NauticalMiles).Value, 3);
            Assert.Equal(11.508, new Distance(Distance.Unit.NauticalMiles, 10).To(Distance.Unit.Miles).Value, 3);
            Assert.Equal(11.508, new Speed(Speed.Unit.Knot, 10).To(Speed.Unit.Mph).Value, 3);

            // Speed variation is in metres per second each second, whatever the unit asked for:
            // from 0 to 36 km/h (10 m/s) in 5 s gives 2.
            var route = new Route("ride") { Point(45.0, 0, 0, 0, 100), Point(45.0, 5, 0.025, 36, 100) };
            // The result is checked for every speed unit, and the value at index 1 stays the same.
            foreach (Speed.Unit unit in new[] { Speed.Unit.Kmh, Speed.Unit.Mph, Speed.Unit.Knot })
                Assert.Equal(2, route.GetSpeedVariationHistory(unit)[1].Value, 9);
        }

        [Fact]
        public void GraphFillsTheAreaUnderTwoOrMoreValuesOnly()
        {
            var graph = new TimeBasedGraph(10, Brushes.Yellow, Color.White, Color.Red);
            var values = new TimedValueList { new TimedValue { Timestamp = Start, Value = 0 } };

            // With only one value, nothing is drawn and the pixel stays the background colour.
            using (var blank = (Bitmap)graph.GetPicture(values, 100, 60, 80, 50))
                Assert.Equal(Color.White.ToArgb(), blank.GetPixel(80, 40).ToArgb());

            // From (10, 50) up to (90, 0): the point (80, 40) lies under the line.
            values.Add(new TimedValue { Timestamp = Start.AddSeconds(10), Value = 10 });
            using (var picture = (Bitmap)graph.GetPicture(values, 100, 60, 80, 50))
            {
                Assert.Equal(new Size(100, 60), picture.Size);
                // The line's height at x = 80 is 50 − 70/80 × 50 = 6.25. Point (80, 40) lies below
                // it and is filled.
                Assert.Equal(Color.Yellow.ToArgb(), picture.GetPixel(80, 40).ToArgb());
                // At x = 20 the line is at 50 − 10/80 × 50 = 43.75, so (20, 10) lies above it and
                // stays white.
                Assert.Equal(Color.White.ToArgb(), picture.GetPixel(20, 10).ToArgb());
            }

            // Two values at the same time span no time: a blank picture.
            values[1].Timestamp = Start;
            using (var blank = (Bitmap)graph.GetPicture(values, 100, 60, 80, 50))
                Assert.Equal(Color.White.ToArgb(), blank.GetPixel(80, 40).ToArgb());
        }
    }
}
