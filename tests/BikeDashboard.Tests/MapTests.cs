using System.Drawing;
using System.IO;
using BikeDashboard.Logic;
using BikeDashboard.Logic.FileConnectors;
using Xunit;

namespace BikeDashboard.Tests
{
    public class MapTests
    {
        static Coordinates At(double latitude, double longitude)
        {
            return new Coordinates { Latitude = latitude, Longitude = longitude };
        }

        [Fact]
        public void DistanceAndDestinationAgreeOnTheEarthsSurface()
        {
            Coordinates paris = At(48.8566, 2.3522);
            // One degree of latitude is about 111.2 km.
            Assert.InRange(paris.DistanceInMeters(At(49.8566, 2.3522)), 111000, 111400);

            Coordinates east = paris.FindDestination(90, 1000);
            Assert.Equal(paris.Latitude, east.Latitude, 3);
            Assert.True(east.Longitude > paris.Longitude);
            Assert.InRange(paris.DistanceInMeters(east), 999.5, 1000.5);

            Coordinates south = paris.FindDestination(180, 500);
            Assert.True(south.Latitude < paris.Latitude);
            Assert.InRange(paris.DistanceInMeters(south), 499.5, 500.5);
        }

        [Fact]
        public void OpenedMapShowsItsImageWithTheRoutesAndRefusesAWindowOutsideIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            using (var bitmap = new Bitmap(100, 100))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.White);
                bitmap.Save(Path.Combine(folder, "town.png"));
            }
            string mapFile = Path.Combine(folder, "town.mbd");
            File.WriteAllText(mapFile, "<Map><TopLeft><Latitude>46.0</Latitude><Longitude>6.0</Longitude></TopLeft>"
                + "<BottomRight><Latitude>45.0</Latitude><Longitude>7.0</Longitude></BottomRight><MapFileName>town.png</MapFileName></Map>");

            var route = new Route("ride");
            route.Add(new WayPoint { Coordinates = At(45.75, 6.25) });
            route.Add(new WayPoint { Coordinates = At(45.25, 6.75) });
            var map = new Map { Background = BikeDashboardMapConnector.GetRasterMap(mapFile), ActualRoute = route };

            Assert.Equal(45.5, map.GetCenter().Latitude, 6);
            Assert.Equal(6.5, map.GetCenter().Longitude, 6);

            using (var image = (Bitmap)map.GetImage(At(46.0, 6.0), At(45.0, 7.0), new Size(50, 50), Color.Green, Color.Blue))
            {
                Assert.Equal(new Size(50, 50), image.Size);
                Assert.Equal(Color.White.ToArgb(), image.GetPixel(45, 5).ToArgb());
                // The route runs along the diagonal, from a quarter to three quarters of the image.
                Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(25, 25).ToArgb());
            }

            Assert.Throws<GetPictureException>(() => map.GetImage(At(46.5, 6.0), At(45.0, 7.0), new Size(50, 50), Color.Green, Color.Blue));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void OziExplorerMapCornersAreExtendedFromItsCalibrationPoints()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            using (var bitmap = new Bitmap(100, 100))
                bitmap.Save(Path.Combine(folder, "valley.png"));
            string mapFile = Path.Combine(folder, "valley.map");
            File.WriteAllLines(mapFile, new[]
            {
                "OziExplorer Map Data File Version 2.2", "valley", "valley.png", "1 ,Map Code,", "WGS 84,WGS 84,   0.0000,   0.0000,WGS 84",
                "Reserved 1", "MMPNUM,2", "MMPXY,1,10,20", "MMPXY,2,90,80", "MMPLL,1,   6.100000,  45.800000", "MMPLL,2,   6.900000,  45.200000",
                "MM1B,10.0", "IWH,Map Image Width/Height,100,100"
            });

            RasterMap map = OziExplorerMapConnector.GetRasterMap(mapFile);

            Assert.Equal(46.0, map.TopLeft.Latitude, 6);
            Assert.Equal(6.0, map.TopLeft.Longitude, 6);
            Assert.Equal(45.0, map.BottomRight.Latitude, 6);
            Assert.Equal(7.0, map.BottomRight.Longitude, 6);
            map.BackgroundImage.Dispose();
            Directory.Delete(folder, true);
        }
    }
}
