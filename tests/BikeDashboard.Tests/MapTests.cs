/*
 * Checks distance and destination on the earth's surface. It reads a raster map from the program's
 * own map file and from an OziExplorer calibration file, draws a map window with a route, and
 * drives the map view's zoom and drag limits. Images and map files go to fresh temporary folders,
 * which each test deletes at its end.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BikeDashboard.Settings;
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

            // Going 1000 m due east keeps the latitude to three decimals and increases the
            // longitude.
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
            // The map covers one degree each way, latitude 46.0 to 45.0 and longitude 6.0 to 7.0,
            // over a white 100 × 100 image.
            File.WriteAllText(mapFile, "<Map><TopLeft><Latitude>46.0</Latitude><Longitude>6.0</Longitude></TopLeft>"
                + "<BottomRight><Latitude>45.0</Latitude><Longitude>7.0</Longitude></BottomRight><MapFileName>town.png</MapFileName></Map>");

            var route = new Route("ride");
            route.Add(new WayPoint { Coordinates = At(45.75, 6.25) });
            route.Add(new WayPoint { Coordinates = At(45.25, 6.75) });
            var map = new Map { Background = BikeDashboardMapConnector.GetRasterMap(mapFile), ActualRoute = route };

            Assert.Equal(45.5, map.GetCenter().Latitude, 6);
            Assert.Equal(6.5, map.GetCenter().Longitude, 6);

            // The window is the whole map drawn at 50 × 50. The route points, a quarter and three
            // quarters across each axis, fall at pixels 12.5 and 37.5, so (25, 25) lies on the
            // line between them.
            using (var image = (Bitmap)map.GetImage(At(46.0, 6.0), At(45.0, 7.0), new Size(50, 50), Color.Green, Color.Blue))
            {
                Assert.Equal(new Size(50, 50), image.Size);
                Assert.Equal(Color.White.ToArgb(), image.GetPixel(45, 5).ToArgb());
                // The route runs along the diagonal, from a quarter to three quarters of the image.
                Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(25, 25).ToArgb());
            }

            // A window whose top, at 46.5, lies beyond the map's 46.0 throws GetPictureException.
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
            // The calibration maps pixel (10, 20) to 6.1, 45.8 and pixel (90, 80) to 6.9, 45.2.
            // Each pixel is therefore 0.01° of longitude and −0.01° of latitude.
            File.WriteAllLines(mapFile, new[]
            {
                "OziExplorer Map Data File Version 2.2", "valley", "valley.png", "1 ,Map Code,", "WGS 84,WGS 84,   0.0000,   0.0000,WGS 84",
                "Reserved 1", "MMPNUM,2", "MMPXY,1,10,20", "MMPXY,2,90,80", "MMPLL,1,   6.100000,  45.800000", "MMPLL,2,   6.900000,  45.200000",
                "MM1B,10.0", "IWH,Map Image Width/Height,100,100"
            });

            RasterMap map = OziExplorerMapConnector.GetRasterMap(mapFile);

            // Extended from the first calibration point to pixel 0: 45.8 + 20 × 0.01 = 46.0 and
            // 6.1 − 10 × 0.01 = 6.0. At pixel 100 the corner is 45.0 and 7.0.
            Assert.Equal(46.0, map.TopLeft.Latitude, 6);
            Assert.Equal(6.0, map.TopLeft.Longitude, 6);
            Assert.Equal(45.0, map.BottomRight.Latitude, 6);
            Assert.Equal(7.0, map.BottomRight.Longitude, 6);
            map.BackgroundImage.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MapViewZoomsAndPansWithinTheMapAndRollsBackPastIt()
        {
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            SettingsV2.CurrentSettings = new SettingsV2 { CenterOnCurrentPosition = false };
            var view = new PocketMapControl { Size = new Size(240, 320) };
            // About 2 km square.
            view.Map = new Map { Background = new RasterMap(new Bitmap(400, 400), At(45.197, 5.715), At(45.179, 5.740)) };
            var trace = new Route("ride");
            trace.Add(new WayPoint { Coordinates = At(45.188, 5.7275), Heading = 90 });
            view.SetCurrentRoute(trace);
            view.Activated = true;

            // Each unzoom doubles the metres per pixel, so reaching 4 after two steps means the
            // view started at 1.
            Assert.True(view.Unzoom());
            Assert.True(view.Unzoom());
            // At 8 m a pixel the view would be wider than the map.
            Assert.False(view.Unzoom());
            Assert.Equal(4, view.GetMetersPerPixel());

            FieldInfo center = typeof(PocketMapControl).GetField("center", Private);
            MethodInfo mouseDown = typeof(PocketMapControl).GetMethod("PocketMapControl_MouseDown", Private);
            MethodInfo mouseUp = typeof(PocketMapControl).GetMethod("PocketMapControl_MouseUp", Private);
            System.Action<int, int, int, int> drag = (fromX, fromY, toX, toY) =>
            {
                mouseDown.Invoke(view, new object[] { view, new MouseEventArgs(MouseButtons.Left, 1, fromX, fromY, 0) });
                mouseUp.Invoke(view, new object[] { view, new MouseEventArgs(MouseButtons.Left, 1, toX, toY, 0) });
            };

            // Dragging 25 pixels right moves the view 100 m west; the recorded point stays put.
            drag(100, 100, 125, 100);
            Assert.InRange(((Coordinates)center.GetValue(view)).DistanceInMeters(At(45.188, 5.7275)), 99, 101);
            Assert.True(((Coordinates)center.GetValue(view)).Longitude < 5.7275);
            Assert.Equal(5.7275, trace[0].Coordinates.Longitude);

            // A drag of 1200 m would leave the map: the view stays where it was, its picture shown.
            Coordinates before = (Coordinates)center.GetValue(view);
            // 300 pixels at 4 m is 1200 m. The center is left as the very same object, and the
            // picture box still holds an image as wide as itself.
            drag(0, 0, 300, 0);
            Assert.Same(before, center.GetValue(view));
            var picture = (PictureBox)typeof(PocketMapControl).GetField("mapPicture", Private).GetValue(view);
            Assert.Equal(picture.Width, picture.Image.Width);

            // A recorded position near the map's edge leaves the view where it was.
            view.CenterOn(At(45.188, 5.7152));
            Assert.Same(before, center.GetValue(view));

            // Centred there while hidden, the view shows its previous picture, and a zoom step
            // whose picture fails either way is refused.
            view.Activated = false;
            // The centering is done while the view is hidden. Once it is shown again, both zoom
            // directions are refused and the scale stays at 4.
            view.CenterOn(At(45.188, 5.7152));
            view.Activated = true;
            Assert.False(view.Zoom());
            Assert.False(view.Unzoom());
            Assert.Equal(4, view.GetMetersPerPixel());
        }
    }
}
