using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ESRI.ArcGIS.ArcMapUI;
using Google_Street_View;
using Google_Street_View.Internal;
using ProjNet.CoordinateSystems;
using Xunit;

namespace Tests
{
    public class StreetViewTests
    {
        /// <summary>
        /// This is four directories above the test output. The arguments built from it are split at
        /// spaces, so the path must hold none.
        /// </summary>
        static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        /// <summary>
        /// The whole Web Mercator square is shown in a 400 by 400 window. Pixel 200,100 maps to x 0
        /// and y 10018754.17, half way from the centre to the top.
        /// </summary>
        static readonly string WebMercatorClick = "--extent -20037508.34,-20037508.34,20037508.34,20037508.34 --size 400,400 --click 200,100";

        [Fact]
        public void HostLoadsEnablesClicksAndUnloadsTheAddIn()
        {
            // ArcMap.Application caches the first application for the process, so the cases run in this order.
            var tool = new StreetView();
            tool.HostUpdate();
            Assert.False(tool.Enabled);
            Assert.Null(AddInStartupObject.GetThis());

            var app = ArcMapHost.Application.Current;
            AddInStartupObject first = new AddInStartupObject(), later = new AddInStartupObject();
            Assert.True(first.HostInitialize(app));
            Assert.False(later.HostInitialize("later hook"));
            Assert.False(later.HostInitialize("later hook"));
            var hooks = (List<object>)typeof(AddInStartupObject).GetField("m_addinHooks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(first);
            Assert.Equal(new object[] { app, "later hook" }, hooks);
            Assert.Same(first, AddInStartupObject.GetThis());
            Assert.Same(app, AddInStartupObject.GetHook<IMxApplication>());
            // The host application implements IMxApplication but not IMxDocument, so no hook
            // matches.
            Assert.Null(AddInStartupObject.GetHook<IMxDocument>());
            tool.HostUpdate();
            Assert.True(tool.Enabled);
            first.HostShutdown();
            Assert.Null(AddInStartupObject.GetThis());
            Assert.Null(AddInStartupObject.GetHook<IMxApplication>());

            // The host as it runs: an unknown coordinate system, then a click whose browser can't be
            // opened, as Mono can't without the preloaded stand-in.
            var captions = new List<string>();
            var timer = new Timer { Interval = 200 };
            // This Windows Forms timer ticks on this thread only while a message loop runs, such
            // as that of a box the add-in shows. Each tick records and closes every open form so
            // Main can carry on.
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    captions.Add(box.Text);
                    box.Close();
                }
            };
            timer.Start();
            string dir = AppContext.BaseDirectory;
            Assert.Equal(0, ArcMapHost.Program.Main((dir + " " + WebMercatorClick).Split(' ')));
            Assert.Equal(0, ArcMapHost.Program.Main((dir + " --wkt " + Root + "/stubs/webmercator.wkt " + WebMercatorClick).Split(' ')));
            timer.Stop();
            Assert.Equal(new[] { "Error", "Error Message" }, captions);
            Assert.Same(app, ArcMap.Application);
            Assert.Same(app, ArcMap.ThisApplication);
            Assert.Same(app, ArcMap.DockableWindowManager);
            Assert.Same(app.Document, ArcMap.Document);
            // Events is the very object Document is, as the host's document also implements
            // IDocumentEvents_Event.
            Assert.Same(app.Document, ArcMap.Events);
        }

        [Fact]
        public void ClickOnAProjectedMapOpensStreetViewAtItsLatitudeAndLongitude()
        {
            // The point 0, 10018754.17 from the click projects to longitude 0 and latitude
            // 66.51326.
            Assert.Equal("http://maps.google.com/?cbll=66.51326,0&cbp=12,90,0,0,5&layer=c\n",
                Start("--wkt " + Root + "/stubs/webmercator.wkt " + WebMercatorClick, "C.UTF-8"));
        }

        [Fact]
        public void ClickOnAGeographicMapKeepsItsCoordinatesWithADecimalPoint()
        {
            string wkt = Path.GetTempFileName();
            File.WriteAllText(wkt, GeographicCoordinateSystem.WGS84.WKT);
            // Pixel 55,45 in 200 pixels over 20 degrees maps to x -10 + 5.5 = -4.5 and y 60 - 4.5
            // = 55.5. The German locale writes a decimal comma, which the address must not pick
            // up.
            Assert.Equal("http://maps.google.com/?cbll=55.5,-4.5&cbp=12,90,0,0,5&layer=c\n",
                Start("--wkt " + wkt + " --extent -10,40,10,60 --size 200,200 --click 55,45", "de_DE.UTF-8"));
        }

        [Fact]
        public void DeclarationCarriesTheAddInsIdentity()
        {
            XElement config = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Config.esriaddinx")).Root;
            // Elements are matched by local name, so the file's XML namespace doesn't matter.
            // Single throws if an element is missing or repeated.
            Func<string, string> value = name => config.Elements().Single(e => e.Name.LocalName == name).Value;
            Assert.Equal(new[] { ThisAddIn.Name, ThisAddIn.AddInID, ThisAddIn.Company, ThisAddIn.Version, ThisAddIn.Description, ThisAddIn.Author, ThisAddIn.Date },
                new[] { "Name", "AddInID", "Company", "Version", "Description", "Author", "Date" }.Select(value));
            Assert.Equal(ThisAddIn.IDs.StreetView, (string)config.Descendants().Single(e => e.Name.LocalName == "Tool").Attribute("id"));
            Assert.Equal(ThisAddIn.IDs.StreetView, ThisAddIn.IDs.StreetView.ToUID().Value);
        }

        static string Start(string args, string language)
        {
            var info = new ProcessStartInfo(Root + "/stubs/arcmap", Root + "/src/bin/Debug/net48 " + args) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["LANG"] = language;
            using (Process arcmap = Process.Start(info))
            {
                // Reading to the end before waiting keeps a full output pipe from stalling the
                // child.
                string output = arcmap.StandardOutput.ReadToEnd();
                arcmap.WaitForExit();
                Assert.Equal(0, arcmap.ExitCode);
                return output;
            }
        }
    }
}
