// Stand-in for the ArcObjects assemblies (ESRI.ArcGIS.*), which can't be had here: only the types and
// members that the add-in calls. Point.Project hands the real work on to ProjNET.
using System;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StartupObjectAttribute : Attribute { }

    public abstract class AddInEntryPoint
    {
        protected virtual bool Initialize(object hook) { return true; }
        protected virtual void Shutdown() { }
        // The host's way in to the protected members.
        internal bool HostInitialize(object hook) { return Initialize(hook); }
        internal void HostShutdown() { Shutdown(); }
    }

    public abstract class Tool
    {
        public bool Enabled { get; protected set; }
        protected virtual void OnUpdate() { }
        protected virtual void OnMouseDown(MouseEventArgs arg) { }
        internal void HostUpdate() { OnUpdate(); }
        internal void HostMouseDown(int x, int y) { OnMouseDown(new MouseEventArgs { X = x, Y = y }); }

        /// <summary>A click in pixels from the top left of the map window.</summary>
        public class MouseEventArgs
        {
            public int X { get; internal set; }
            public int Y { get; internal set; }
        }
    }
}

namespace ESRI.ArcGIS.Framework
{
    public interface IApplication { object Document { get; } }
    public interface IDockableWindowManager { }
    public interface IDocumentEvents_Event { }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication { }
    public interface IMxDocument { ESRI.ArcGIS.Carto.IMap FocusMap { get; } }
}

namespace ESRI.ArcGIS.Carto
{
    public interface IMap { ESRI.ArcGIS.Geometry.ISpatialReference SpatialReference { get; } }
    public interface IActiveView { ESRI.ArcGIS.Display.IScreenDisplay ScreenDisplay { get; } }
}

namespace ESRI.ArcGIS.Display
{
    public interface IScreenDisplay { IDisplayTransformation DisplayTransformation { get; } }
    public interface IDisplayTransformation { ESRI.ArcGIS.Geometry.IPoint ToMapPoint(int x, int y); }
}

namespace ESRI.ArcGIS.Geometry
{
    public interface ISpatialReference { }
    public interface IGeographicCoordinateSystem : ISpatialReference { }
    public interface IProjectedCoordinateSystem : ISpatialReference { }

    /// <summary>Wraps a ProjNet coordinate system; one that is neither geographic nor projected is unknown.</summary>
    internal class SpatialReference : ISpatialReference
    {
        internal readonly CoordinateSystem System;
        internal SpatialReference(CoordinateSystem system) { System = system; }

        internal static ISpatialReference Of(CoordinateSystem system)
        {
            if (system is GeographicCoordinateSystem) return new Geographic(system);
            if (system is ProjectedCoordinateSystem) return new Projected(system);
            return new SpatialReference(system);
        }

        class Geographic : SpatialReference, IGeographicCoordinateSystem { internal Geographic(CoordinateSystem s) : base(s) { } }
        class Projected : SpatialReference, IProjectedCoordinateSystem { internal Projected(CoordinateSystem s) : base(s) { } }
    }

    public enum esriSRGeoCSType { esriSRGeoCS_WGS1984 = 4326 }

    public interface ISpatialReferenceFactory { IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType); }

    public class SpatialReferenceEnvironmentClass : ISpatialReferenceFactory
    {
        public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType)
        {
            // This stub knows only WGS 1984 and throws ArgumentException for any other code,
            // unlike ArcObjects, which creates any of its many predefined geographic coordinate
            // systems.
            if (gcsType != (int)esriSRGeoCSType.esriSRGeoCS_WGS1984)
                throw new ArgumentException("Unknown geographic coordinate system " + gcsType);
            return (IGeographicCoordinateSystem)SpatialReference.Of(GeographicCoordinateSystem.WGS84);
        }
    }

    public interface IPoint
    {
        double X { get; set; }
        double Y { get; set; }
        ISpatialReference SpatialReference { get; set; }
        void PutCoords(double x, double y);
        void Project(ISpatialReference newReferenceSystem);
    }

    public class Point : IPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public ISpatialReference SpatialReference { get; set; }
        public void PutCoords(double x, double y) { X = x; Y = y; }

        public void Project(ISpatialReference newReferenceSystem)
        {
            var from = ((SpatialReference)SpatialReference).System;
            var to = ((SpatialReference)newReferenceSystem).System;
            double[] xy = new CoordinateTransformationFactory().CreateFromCoordinateSystems(from, to).MathTransform.Transform(new[] { X, Y });
            PutCoords(xy[0], xy[1]);
            SpatialReference = newReferenceSystem;
        }
    }
}

namespace ESRI.ArcGIS.esriSystem
{
    public interface UID { object Value { get; set; } }
    public class UIDClass : UID { public object Value { get; set; } }
}
