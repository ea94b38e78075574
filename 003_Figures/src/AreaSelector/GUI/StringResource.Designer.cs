namespace AreaSelector.GUI {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringResource {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal StringResource() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AreaSelector.GUI.StringResource", typeof(StringResource).Assembly);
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
        ///   Looks up a localized string similar to Both.
        /// </summary>
        internal static string both {
            get {
                return ResourceManager.GetString("both", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From camera.
        /// </summary>
        internal static string from_camera {
            get {
                return ResourceManager.GetString("from_camera", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start video.
        /// </summary>
        internal static string start_video {
            get {
                return ResourceManager.GetString("start_video", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stop video.
        /// </summary>
        internal static string stop_video {
            get {
                return ResourceManager.GetString("stop_video", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To camera.
        /// </summary>
        internal static string to_camera {
            get {
                return ResourceManager.GetString("to_camera", resourceCulture);
            }
        }
    }
}
