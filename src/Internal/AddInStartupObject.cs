using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Desktop.AddIns;

namespace Google_Street_View.Internal
{
    /// <summary>
    /// Entry point to manage loading/unloading of multiple add-in hooks in this library.
    /// </summary>
    [StartupObjectAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class AddInStartupObject : ESRI.ArcGIS.Desktop.AddIns.AddInEntryPoint
    {
        /// <summary>
        /// Shared instance; the first initialized object collects the hooks of all later instances.
        /// </summary>
        private static AddInStartupObject _sAddInHostManager;
        List<object> m_addinHooks = null;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public AddInStartupObject()
        {
        }

        /// <summary>
        /// Initialization sequence for the host add-in manager library.
        /// </summary>
        /// <remarks>This serves as a singleton instantiator of the manager.</remarks>
        /// <returns>false if this instance is "subsequent", that is, not the first instantiation</returns>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override bool Initialize(object hook)
        {
            // Only the first instance becomes the manager; later ones add their hook to its list.
            bool initHere = _sAddInHostManager == null;
            if (initHere)
            {
                _sAddInHostManager = this;
                m_addinHooks = new List<object>();
                m_addinHooks.Add(hook);
            }
            else
            {
                // Skips duplicates, so each hook appears once.
                if (!_sAddInHostManager.m_addinHooks.Contains(hook))
                    _sAddInHostManager.m_addinHooks.Add(hook);
            }
            // False tells the framework this instance is not the primary one.
            return initHere;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void Shutdown()
        {
            // shutdown sequence is analagous to Application.Shutdown event
            _sAddInHostManager = null;
            // After shutdown GetHook returns null until a new Initialize runs.
            m_addinHooks = null;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal static T GetHook<T>() where T : class
        {
            // Returns the first registered hook of type T, or null if none matches or nothing is
            // initialized.
            if (_sAddInHostManager != null)
                foreach (object o in _sAddInHostManager.m_addinHooks)
                    if (o is T)
                        return o as T;
            return default(T);
        }

        /// <summary>
        /// A public accessor for the singleton so that add-ins can refer to this object.
        /// </summary>
        public static AddInStartupObject GetThis()
        {
            // Null before the first Initialize and after Shutdown.
            return _sAddInHostManager;
        }
    }
}
