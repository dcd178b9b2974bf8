// Stand-in for ArcMap, the add-in's host program, which can't be had here: it loads the add-in from
// its declaration, Config.esriaddinx, opens a document with one map and hands clicks to the declared tool.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ProjNet.CoordinateSystems;

namespace ArcMapHost
{
    /// <summary>The application; ArcMap has one a process, whose document is the one open now.</summary>
    internal class Application : IApplication, IMxApplication, IDockableWindowManager
    {
        internal static readonly Application Current = new Application();
        public object Document { get; internal set; }
    }

    internal class Document : IMxDocument, IDocumentEvents_Event
    {
        internal Document(IMap focusMap) { FocusMap = focusMap; }
        public IMap FocusMap { get; private set; }
    }

    /// <summary>A map in a window: pixels from the top left map to the visible extent, y upwards.</summary>
    internal class Map : IMap, IActiveView, IScreenDisplay, IDisplayTransformation
    {
        readonly double[] extent, size;
        internal Map(ISpatialReference spatialReference, double[] extent, double[] size)
        {
            SpatialReference = spatialReference;
            this.extent = extent;
            this.size = size;
        }
        public ISpatialReference SpatialReference { get; private set; }
        public IScreenDisplay ScreenDisplay { get { return this; } }
        public IDisplayTransformation DisplayTransformation { get { return this; } }

        public IPoint ToMapPoint(int x, int y)
        {
            IPoint point = new ESRI.ArcGIS.Geometry.Point();
            // Pixels map linearly onto one fixed extent with no rotation, whereas ArcMap's display
            // transformation can also rotate the map and follows the user's pans and zooms.
            point.PutCoords(extent[0] + x * (extent[2] - extent[0]) / size[0], extent[3] - y * (extent[3] - extent[1]) / size[1]);
            return point;
        }
    }

    internal static class Program
    {
        const string Usage = "usage: arcmap ADDIN_DIR [--wkt FILE] --extent XMIN,YMIN,XMAX,YMAX --size WIDTH,HEIGHT --click X,Y [--click X,Y ...]";

        /// <summary>
        /// Unlike ArcMap, which the user drives, this host takes the extent, the window size and
        /// the clicks from its arguments. It replays each click after an update check that can
        /// disable the tool, and it exits with 2 on bad arguments.
        /// </summary>
        internal static int Main(string[] args)
        {
            string wkt = null;
            double[] extent = null, size = null;
            var clicks = new System.Collections.Generic.List<double[]>();
            try
            {
                for (int i = 1; i < args.Length; i += 2)
                {
                    if (args[i] == "--wkt") wkt = File.ReadAllText(args[i + 1]);
                    else if (args[i] == "--extent") extent = Numbers(args[i + 1], 4);
                    else if (args[i] == "--size") size = Numbers(args[i + 1], 2);
                    else if (args[i] == "--click") clicks.Add(Numbers(args[i + 1], 2));
                    else throw new ArgumentException(args[i]);
                }
                if (extent == null || size == null || clicks.Count == 0) throw new ArgumentException();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message + Environment.NewLine + Usage);
                return 2;
            }

            ISpatialReference spatialReference = ESRI.ArcGIS.Geometry.SpatialReference.Of(wkt == null ? null : new CoordinateSystemFactory().CreateFromWkt(wkt));
            Application.Current.Document = new Document(new Map(spatialReference, extent, size));

            XElement addIn = XDocument.Load(Path.Combine(args[0], "Config.esriaddinx")).Root;
            XNamespace ns = addIn.Name.Namespace;
            addIn = addIn.Element(ns + "AddIn");
            Assembly library = Assembly.LoadFrom(Path.Combine(args[0], (string)addIn.Attribute("library")));
            var startup = (AddInEntryPoint)Activator.CreateInstance(library.GetTypes().First(t => t.IsDefined(typeof(StartupObjectAttribute), false)));
            startup.HostInitialize(Application.Current);

            string toolClass = (string)addIn.Descendants(ns + "Tool").First().Attribute("class");
            var tool = (Tool)library.CreateInstance((string)addIn.Attribute("namespace") + "." + toolClass);
            foreach (double[] click in clicks)
            {
                tool.HostUpdate();
                if (tool.Enabled)
                    tool.HostMouseDown((int)click[0], (int)click[1]);
            }
            startup.HostShutdown();
            return 0;
        }

        static double[] Numbers(string text, int count)
        {
            double[] numbers = text.Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
            if (numbers.Length != count) throw new FormatException(text);
            return numbers;
        }
    }
}
