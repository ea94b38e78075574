namespace DRAREREX.GUI {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class GuiRes {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal GuiRes() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DRAREREX.GUI.GuiRes", typeof(GuiRes).Assembly);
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
        ///   Looks up a localized string similar to Connected to the core.
        /// </summary>
        internal static string IntellectConnectedString {
            get {
                return ResourceManager.GetString("IntellectConnectedString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disconnected from the core.
        /// </summary>
        internal static string IntellectDisconnectedString {
            get {
                return ResourceManager.GetString("IntellectDisconnectedString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vehicle tracer.
        /// </summary>
        internal static string IntellectIsRunCaptionString {
            get {
                return ResourceManager.GetString("IntellectIsRunCaptionString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The core cannot be reached. Go on without it?.
        /// </summary>
        internal static string IntellectIsRunString {
            get {
                return ResourceManager.GetString("IntellectIsRunString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The log file cannot be opened; file logging is off.
        /// </summary>
        internal static string Log4NetExceptionString {
            get {
                return ResourceManager.GetString("Log4NetExceptionString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown event.
        /// </summary>
        internal static string UnknownEventString {
            get {
                return ResourceManager.GetString("UnknownEventString", resourceCulture);
            }
        }
    }
}
