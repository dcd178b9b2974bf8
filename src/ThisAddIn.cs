/*
 * Holds fixed add-in metadata strings and the identifier of the StreetView tool, and adds a string
 * extension that wraps an identifier in a UID object.
 */
using System;

using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geometry;

namespace Google_Street_View
{
    internal static class ThisAddIn
    {
        #region properties/constants
        internal static string Name
        {
            get { return "Google_Street_View"; }
        }
        internal static string AddInID
        {
            get { return "{832965d4-34cd-4106-afd0-b9e925bf3e72}"; }
        }
        internal static string Company
        {
            get { return "PELVEREL"; }
        }
        internal static string Version
        {
            get { return "1.0"; }
        }
        internal static string Description
        {
            get { return "Open Google Street View using the coordinates clicked within map."; }
        }
        internal static string Author
        {
            get { return "galneto"; }
        }
        internal static string Date
        {
            get { return "2/5/2015"; }
        }

        /// <summary>
        /// Groups the command identifier strings; StreetView is the only one defined here.
        /// </summary>
        internal class IDs
        {
            internal static string StreetView
            {
                get { return "PELVEREL_Google_Street_View_StreetView"; }
            }

            public IDs()
            {
            }
        }
        #endregion

        /// <summary>
        /// The extension method builds a new UIDClass on every call and sets its Value to the given
        /// string, so ThisAddIn.IDs.StreetView.ToUID() gives a UID whose Value is that tool
        /// identifier.
        /// </summary>
        internal static UID ToUID(this string id)
        {
            UID uid = new UIDClass();
            uid.Value = id;
            return uid;
        }
    }
}
