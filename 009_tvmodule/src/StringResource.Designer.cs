namespace tv_module {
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

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("tv_module.StringResource", typeof(StringResource).Assembly);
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
        ///   Looks up a localized string similar to Event.
        /// </summary>
        internal static string ANALYTIC_TITLE {
            get {
                return ResourceManager.GetString("ANALYTIC_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Camera.
        /// </summary>
        internal static string CAM_TITLE {
            get {
                return ResourceManager.GetString("CAM_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Detector.
        /// </summary>
        internal static string DETECTOR_TITLE {
            get {
                return ResourceManager.GetString("DETECTOR_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        internal static string EVENTS {
            get {
                return ResourceManager.GetString("EVENTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Camera {0}.
        /// </summary>
        internal static string FORMAT_CAM_NAME {
            get {
                return ResourceManager.GetString("FORMAT_CAM_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lane {0}.
        /// </summary>
        internal static string FORMAT_COLUMN_NAME {
            get {
                return ResourceManager.GetString("FORMAT_COLUMN_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lane {0}: {1}.
        /// </summary>
        internal static string FORMAT_LABEL_INFO {
            get {
                return ResourceManager.GetString("FORMAT_LABEL_INFO", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lane.
        /// </summary>
        internal static string LANE_TITLE {
            get {
                return ResourceManager.GetString("LANE_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lost cargo.
        /// </summary>
        internal static string LOSTD_CARGO_ANALYTIC {
            get {
                return ResourceManager.GetString("LOSTD_CARGO_ANALYTIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of vehicles.
        /// </summary>
        internal static string NUMBER_VEHICLES {
            get {
                return ResourceManager.GetString("NUMBER_VEHICLES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Other events.
        /// </summary>
        internal static string OTHER_EVENTS {
            get {
                return ResourceManager.GetString("OTHER_EVENTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overspeed.
        /// </summary>
        internal static string OVERSPEED_ANALYTIC {
            get {
                return ResourceManager.GetString("OVERSPEED_ANALYTIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Road accident.
        /// </summary>
        internal static string ROAD_ACCIDENT_ANALYTIC {
            get {
                return ResourceManager.GetString("ROAD_ACCIDENT_ANALYTIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Speed decrease.
        /// </summary>
        internal static string SPEED_DECREASE_ANALYTIC {
            get {
                return ResourceManager.GetString("SPEED_DECREASE_ANALYTIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string TIME_TITLE {
            get {
                return ResourceManager.GetString("TIME_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident.
        /// </summary>
        internal static string TITLE_INCIDENT_REPORT {
            get {
                return ResourceManager.GetString("TITLE_INCIDENT_REPORT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Traffic statistic.
        /// </summary>
        internal static string TITLE_STATISTIC_REPORT {
            get {
                return ResourceManager.GetString("TITLE_STATISTIC_REPORT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Traffic jam.
        /// </summary>
        internal static string TRAFFIC_JAM_ANALYTIC {
            get {
                return ResourceManager.GetString("TRAFFIC_JAM_ANALYTIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Traffic violations.
        /// </summary>
        internal static string TRAFFIC_VIOLATIONS {
            get {
                return ResourceManager.GetString("TRAFFIC_VIOLATIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event type.
        /// </summary>
        internal static string TYPE_EVENT {
            get {
                return ResourceManager.GetString("TYPE_EVENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stopped vehicle.
        /// </summary>
        internal static string VEHICLE_STOP_ANALYTIC {
            get {
                return ResourceManager.GetString("VEHICLE_STOP_ANALYTIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        internal static string WARNING {
            get {
                return ResourceManager.GetString("WARNING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear the incident list?.
        /// </summary>
        internal static string WARNING_CLEAN {
            get {
                return ResourceManager.GetString("WARNING_CLEAN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong direction.
        /// </summary>
        internal static string WRONG_DIRECTION_ANALYTIC {
            get {
                return ResourceManager.GetString("WRONG_DIRECTION_ANALYTIC", resourceCulture);
            }
        }
    }
}
