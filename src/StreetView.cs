using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Desktop.AddIns;


namespace Google_Street_View
{
    /// <summary>
    /// Map tool that opens Street View at the clicked location; the click is converted to map
    /// units, then to WGS84 latitude and longitude.
    /// </summary>
    public class StreetView : ESRI.ArcGIS.Desktop.AddIns.Tool
    {
        private IMxDocument mxdoc;
        private IActiveView pActiveView;
        private IMap pMainDataframe;

        public StreetView()
        {
        }

        protected override void OnUpdate()
        {
            // Enabled only once the add-in hook has supplied an application object.
            Enabled = ArcMap.Application != null;
        }

        protected override void OnMouseDown(ESRI.ArcGIS.Desktop.AddIns.Tool.MouseEventArgs arg)
        {
            try
            {
                // Create new spatial reference factory class and pass new geographic coordinate class with wgs84 factory code
                ISpatialReferenceFactory pSpatialReferenceFactory = new SpatialReferenceEnvironmentClass();
                // Street View expects WGS84 degrees, so the clicked point is always projected into
                // this system before building the URL.
                IGeographicCoordinateSystem pGeographicCoordinateSystem = pSpatialReferenceFactory.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
                ISpatialReference wgs84 = pGeographicCoordinateSystem;

                // Setup Global Variables
                mxdoc = ArcMap.Application.Document as IMxDocument;        // ArcMap Document
                // The data frame in focus is the one clicked in, whichever its place in the map
                // collection.
                pMainDataframe = mxdoc.FocusMap;                            // Main map: the data frame in focus
                // Main Map Spatial Reference
                ISpatialReference mainspatialreference = pMainDataframe.SpatialReference;

                // Only a geographic or projected system can be projected to WGS84; an unknown
                // system would give meaningless coordinates.
                if (mainspatialreference is IGeographicCoordinateSystem || mainspatialreference is IProjectedCoordinateSystem)
                {
                    // Global Variables
                    pActiveView = pMainDataframe as IActiveView;            // Active view from main map for display


                    // Create point to project - Make sure point is same spatial ref as map
                    IPoint projectpoint = new ESRI.ArcGIS.Geometry.Point();
                    // These are screen pixel values; only the spatial reference of this point is
                    // used later.
                    projectpoint.PutCoords(arg.X, arg.Y);
                    projectpoint.SpatialReference = mainspatialreference;

                    // Create display point covert from cursor position
                    // Converts the pixel position into map units through the focused frame's display
                    // transformation.
                    IPoint displayPoint = pActiveView.ScreenDisplay.DisplayTransformation.ToMapPoint(arg.X, arg.Y);
                    // The point must carry the map's system, or Project has nothing to convert
                    // from.
                    displayPoint.SpatialReference = projectpoint.SpatialReference;
                    // Project point to WGS84.
                    displayPoint.Project(wgs84);

                    // Latitude comes first, then longitude, at 6 decimals; invariant culture keeps
                    // a '.' separator, e.g. 51.5,-0.12 rather than 51,5.
                    string streetviewurl = string.Format("http://maps.google.com/?cbll={0},{1}&cbp=12,90,0,0,5&layer=c", Convert.ToString(Math.Round(displayPoint.Y, 6), CultureInfo.InvariantCulture), Convert.ToString(Math.Round(displayPoint.X, 6), CultureInfo.InvariantCulture));
                    
                    //Displays Google Street View
                    Process.Start(streetviewurl);

                }
                else
                {
                    // Reached when the main map's spatial reference is neither geographic nor
                    // projected.
                    MessageBox.Show("Unknown Coordinate System", "Error", MessageBoxButtons.OK);
                }
             
            }
            catch (Exception ex)
            {
                // Any failure in lookup, projection or launching the browser is shown instead of
                // escaping into the host application.
                MessageBox.Show("Error: " + ex, "Error Message", MessageBoxButtons.OK);
            }

        }

    }

}
