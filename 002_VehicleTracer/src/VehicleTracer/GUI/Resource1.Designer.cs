namespace VehicleTracer.GUI {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource1 {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource1() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VehicleTracer.GUI.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all resource lookups.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Detector disconnected.
        /// </summary>
        internal static string DetectorDisconnected {
            get {
                return ResourceManager.GetString("DetectorDisconnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Detector reconnected.
        /// </summary>
        internal static string DetectorReconnected {
            get {
                return ResourceManager.GetString("DetectorReconnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No control monitor is set up for the video archive.
        /// </summary>
        internal static string ErrorControlMonitorSetup {
            get {
                return ResourceManager.GetString("ErrorControlMonitorSetup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Detector {0} has no camera set up.
        /// </summary>
        internal static string ErrorDetectorCamSetup {
            get {
                return ResourceManager.GetString("ErrorDetectorCamSetup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setting error.
        /// </summary>
        internal static string ErrorSetting {
            get {
                return ResourceManager.GetString("ErrorSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External database connected.
        /// </summary>
        internal static string ExternalDbConnected {
            get {
                return ResourceManager.GetString("ExternalDbConnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External database disconnected.
        /// </summary>
        internal static string ExternalDbDisconnected {
            get {
                return ResourceManager.GetString("ExternalDbDisconnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sound file not found.
        /// </summary>
        internal static string IncorrectSoundPath {
            get {
                return ResourceManager.GetString("IncorrectSoundPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No settings for detector {0}.
        /// </summary>
        internal static string NotFoundDetectorSetting {
            get {
                return ResourceManager.GetString("NotFoundDetectorSetting", resourceCulture);
            }
        }
    }
}
