/*
 * Gives static access to the host ArcMap application and to objects derived from it. The
 * application comes from the hooks that AddInStartupObject collects and is cached once found. The
 * document, dockable window manager and document events are recast from it on every read, so all
 * of them are null until a hook exists.
 */
using Google_Street_View.Internal;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;

namespace Google_Street_View
{
    internal static class ArcMap
    {
        private static IApplication s_app = null;
        private static IDocumentEvents_Event s_docEvent;

        public static IApplication Application
        {
            get
            {
                // This retries on each read while the field is still null, so an early read before
                // the hook is registered does not leave the field stuck at null.
                if (s_app == null)
                    s_app = AddInStartupObject.GetHook<IMxApplication>() as IApplication;
                return s_app;
            }
        }
        public static IMxDocument Document
        {
            get
            {
                if (Application != null)
                    return Application.Document as IMxDocument;
                return null;
            }
        }
        public static IMxApplication ThisApplication
        { 
            get
            {
                return Application as IMxApplication;
            }
        }
        public static IDockableWindowManager DockableWindowManager
        {
            get
            {
                return Application as IDockableWindowManager;
            }
        }
        public static IDocumentEvents_Event Events
        {
            get
            {
                // The field is overwritten on every read from the current document, and it is null
                // when there is no document.
                s_docEvent = Document as IDocumentEvents_Event;
                return s_docEvent;
            }
        }
    }
}
