namespace VehiclePlateSearch {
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

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VehiclePlateSearch.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong frame signature code {0}, {1} expected.
        /// </summary>
        internal static string BadFormatCode {
            get {
                return ResourceManager.GetString("BadFormatCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not specified.
        /// </summary>
        internal static string CountyNotSpecified {
            get {
                return ResourceManager.GetString("CountyNotSpecified", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to deleted .
        /// </summary>
        internal static string deleteDetector {
            get {
                return ResourceManager.GetString("deleteDetector", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Errors in the search (double-click here to see them).
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} must not be empty.
        /// </summary>
        internal static string FieldEmpty {
            get {
                return ResourceManager.GetString("FieldEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plate search.
        /// </summary>
        internal static string FormHeaderResource {
            get {
                return ResourceManager.GetString("FormHeaderResource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Found: {0}.
        /// </summary>
        internal static string FormSearchResult {
            get {
                return ResourceManager.GetString("FormSearchResult", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is nothing to print.
        /// </summary>
        internal static string NothingToPrint {
            get {
                return ResourceManager.GetString("NothingToPrint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not specified.
        /// </summary>
        internal static string NotSpecified {
            get {
                return ResourceManager.GetString("NotSpecified", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printing is not possible.
        /// </summary>
        internal static string PrintImpossible {
            get {
                return ResourceManager.GetString("PrintImpossible", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Searching....
        /// </summary>
        internal static string Searching {
            get {
                return ResourceManager.GetString("Searching", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search complete.
        /// </summary>
        internal static string ServerSearchComplete {
            get {
                return ResourceManager.GetString("ServerSearchComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Searching events.
        /// </summary>
        internal static string ServerSearchRunEvent {
            get {
                return ResourceManager.GetString("ServerSearchRunEvent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Searching plates.
        /// </summary>
        internal static string ServerSearchRunTransfer {
            get {
                return ResourceManager.GetString("ServerSearchRunTransfer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} records are to be printed. Print them all?.
        /// </summary>
        internal static string TooMuchToPrint {
            get {
                return ResourceManager.GetString("TooMuchToPrint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        internal static string TooMuchToPrintCaption {
            get {
                return ResourceManager.GetString("TooMuchToPrintCaption", resourceCulture);
            }
        }
    }
}
