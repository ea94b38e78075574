/*
 * Holds a plate detector's settings as a plain XML-serializable object whose property names double
 * as XML element names and property-grid captions. The constructor fills in defaults, and
 * XmlSerializer builds each instance through that public parameterless constructor before
 * assigning only the elements present in the input, so any setting missing from stored XML keeps
 * its constructor default. Four nested enums hold the choice-valued settings; the rest are int,
 * UInt32, bool and Double values with no range checks.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PeldeTra
{
    /// <summary>
    /// Serializable allows runtime serialization, and XmlRoot fixes the root element to
    /// CalvaraDetectorParams in the empty namespace, so XmlSerializer throws on a document whose
    /// root has another name or namespace; the ComponentModel attributes give the category and
    /// caption a property grid shows.
    /// </summary>
    [Serializable]
    [XmlRoot("CalvaraDetectorParams", Namespace = "", IsNullable = false)]
    [Category("Settings")]
    [Description("CalvaraDetectorParams")]
    [DisplayName("CalvaraDetectorParams")]
    public class CalvaraDetectorParams
    {
        /// <summary>
        /// Members take implicit values 0 to 6 in declaration order, so VodiL_NDEVTYPES is 3 and
        /// VodiK_NVGPU_DEV is 4; XmlSerializer stores the member name rather than the number, so
        /// renaming a member breaks saved XML, while reordering changes only the value any integer
        /// cast sees.
        /// </summary>
        public enum VPW_DNN_DEVICES
        {
            VodiK_CPU_DEV,
            VodiK_GPU_DEV,
            VodiK_MYRIAD_DEV,
            VodiL_NDEVTYPES,
            VodiK_NVGPU_DEV,
            VodiK_NVDLA_DEV,
            VodiK_HDDL_DEV
        };

        /// <summary>
        /// Values 0 to 2 by position; the constructor's default, VodiF_VPW_PLATECANDS_BY_2_DNN, is
        /// 2.
        /// </summary>
        public enum VPW_PLATECANDS_METHODS
        {
            VodiF_VPW_PLATECANDS_BY_MORPH,
            VodiF_VPW_PLATECANDS_BY_DNN,
            VodiF_VPW_PLATECANDS_BY_2_DNN
        }

        /// <summary>
        /// Values 0 to 3 by position; the constructor's default, VodiK_VPW_TEMPLATE_ANALYSE, is the
        /// last member, 3.
        /// </summary>
        public enum VPW_ANALYSE_LEVEL
        {
            VodiK_VPW_PLATECANDS_ANALYSE,
            VodiK_VPW_SYMCANDS_ANALYSE,
            VodiK_VPW_TEXT_ANALYSE,
            VodiK_VPW_TEMPLATE_ANALYSE
        }

        /// <summary>
        /// Member 0 carries DEFAULT in its name, but the constructor selects VodiF_VPW_DNN2AN,
        /// value 6; an XML element naming anything outside this list makes deserialization throw.
        /// </summary>
        public enum VPW_PLATE_ANALYSE_METHODS
        {
            VodiK_VPW_PLATE_ANALYSE_METHODS_DEFAULT,
            VodiF_VPW_BLURAN,
            VodiF_VPW_NAN,
            VodiF_VPW_TMPLAN,
            VodiF_VPW_DNNAN,
            VodiF_VPW_OTSUAN,
            VodiF_VPW_DNN2AN
        }

        /// <summary>
        /// Sets every setting except VodiCTL_VPW_PLATE_RATIO_TYPE, which keeps the int default 0.
        /// Each line is an independent auto-property store, so their order has no effect, and
        /// assigning VodiK_CPU_DEV equals the enum's zero default.
        /// </summary>
        public CalvaraDetectorParams()
        {
            VodiCTL_VPW_IMAGE_THRESHOLD = 40;
            VodiCTL_VPW_IMAGE_BLUR = 13;
            VodiCTL_VPW_PLATE_EXTRA_ANGLE_ANALYSE = true;
            VodiCTL_VPW_PLATE_EXTRA_RANGES_ANALYSE = false;
            // This 0, like each false and 0 in this constructor, equals the type's default and
            // changes nothing at run time; it only records the value beside the others.
            VodiCTL_VPW_PLATE_STAR_MAX = 0;
            VodiCTL_VPW_PLATE_PROBABILITY_MIN = 15;
            VodiCTL_VPW_PLATE_FILTER_ROFACTOR = 95;
            VodiCTL_VPW_PLATE_FILTER_RODROPFACTOR = 0;
            VodiCTL_VPW_PLATE_FILTER_SYMCOUNT = false;
            VodiCTL_VPW_LOG_SETTINGS = false;
            VodiCTL_VPW_PLATE_PRECISE_ANALYSE = false;
            VodiCTL_VPW_DYNAMIC_ENABLE = true;
            VodiCTL_VPW_DYNAMIC_OUTPUT_FRAMECOUNT = 0;
            VodiCTL_VPW_DYNAMIC_WITH_DUPLICATE = false;
            VodiCTL_VPW_DYNAMIC_VELOCITY_MAX = 49;
            VodiCTL_VPW_DYNAMIC_COMPARABLE_SYMBOLS_MIN = 80;
            VodiCTL_VPW_DYNAMIC_OUTPUT_TIMEOUT = 0;
            VodiCTL_VPW_DYNAMIC_OUTPUT_PERIOD = 0;
            // The three largest UInt32 defaults are 500000, 100000 and 100000, far below the
            // type's limit of 4294967295.
            VodiCTL_VPW_DYNAMIC_DURATION_WITHOUT_ACCESS = 500000;
            VodiCTL_VPW_DYNAMIC_BEFORE_LOST_TRACK_TIME_MAX = 100000;
            VodiCTL_VPW_DYNAMIC_AFTER_LOST_TIME_MAX = 100000;
            VodiCTL_VPW_DNN_DEVICES = VPW_DNN_DEVICES.VodiK_CPU_DEV;
            VodiCTL_VPW_PLATECANDS_METHODS = VPW_PLATECANDS_METHODS.VodiF_VPW_PLATECANDS_BY_2_DNN;
            VodiCTL_VPW_ANALYSE_LEVEL = VPW_ANALYSE_LEVEL.VodiK_VPW_TEMPLATE_ANALYSE;
            VodiCTL_VPW_PLATE_DNN_FILTER_ENABLE = false;
            VodiCTL_VPW_TREAT_PLATECAND_AS_PLATE = false;
            VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_MAX = 80;
            // Double defaults; XmlSerializer writes them in culture-invariant form such as 1.3, so
            // files read the same whatever decimal separator the machine uses.
            VodiCTL_VPW_DYNAMIC_AFTER_LOST_FACTOR = 1.3;
            VodiCTL_VPW_DYNAMIC_PLATE_LOCATION_MISMATCH_FACTOR = 1.5;
            VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_FACTOR = 2.0;
            VodiCTL_VPW_DYNAMIC_PLATE_LOCATION_MISMATCH_FACTOR2 = 0.7;
            VodiCTL_VPW_DYNAMIC_TRAC_LIMIT = 3.0;
            VodiCTL_VPW_DYNAMIC_BEFORE_LOST_TRACK_FACTOR = 2.0;
            VodiCTL_VPW_PLATE_ANALYSE_METHODS = VPW_PLATE_ANALYSE_METHODS.VodiF_VPW_DNN2AN;
            VodiCTL_VPW_SEQUENTIAL_FLUSH_ENABLE = false;
            VodiCTL_VPW_TREAT_SYMBOLS_AS_TEXT = false;
        }

        /// <summary>
        /// The one setting the constructor leaves out, so a fresh instance and any XML lacking this
        /// element both give 0. Every property block here follows one pattern: an unnamed
        /// XmlElement makes the element name equal the property name, so renaming a property
        /// orphans stored values, and Browsable, Description and DisplayName show the raw name in a
        /// property grid.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_RATIO_TYPE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_RATIO_TYPE")]
        public int VodiCTL_VPW_PLATE_RATIO_TYPE { get; set; }

        /// <summary>
        /// Signed int like VodiCTL_VPW_PLATE_RATIO_TYPE, unlike most numeric settings here, which
        /// are UInt32; default 40, and a negative value passes unchecked.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_IMAGE_THRESHOLD")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_IMAGE_THRESHOLD")]
        public int VodiCTL_VPW_IMAGE_THRESHOLD { get; set; }

        /// <summary>
        /// Default 13; nothing in this class bounds it.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_IMAGE_BLUR")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_IMAGE_BLUR")]
        public int VodiCTL_VPW_IMAGE_BLUR { get; set; }

        /// <summary>
        /// Defaults to true; of the boolean settings, only this one and VodiCTL_VPW_DYNAMIC_ENABLE
        /// start true.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_EXTRA_ANGLE_ANALYSE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_EXTRA_ANGLE_ANALYSE")]
        public bool VodiCTL_VPW_PLATE_EXTRA_ANGLE_ANALYSE { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_EXTRA_RANGES_ANALYSE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_EXTRA_RANGES_ANALYSE")]
        public bool VodiCTL_VPW_PLATE_EXTRA_RANGES_ANALYSE { get; set; }

        /// <summary>
        /// UInt32 with default 0; XML text that is negative or above 4294967295 makes
        /// deserialization throw rather than clamp.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_STAR_MAX")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_STAR_MAX")]
        public UInt32 VodiCTL_VPW_PLATE_STAR_MAX { get; set; }

        /// <summary>
        /// Default 15.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_PROBABILITY_MIN")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_PROBABILITY_MIN")]
        public UInt32 VodiCTL_VPW_PLATE_PROBABILITY_MIN { get; set; }

        /// <summary>
        /// Default 95, while the next setting, VodiCTL_VPW_PLATE_FILTER_RODROPFACTOR, defaults to
        /// 0.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_FILTER_ROFACTOR")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_FILTER_ROFACTOR")]
        public UInt32 VodiCTL_VPW_PLATE_FILTER_ROFACTOR { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_FILTER_RODROPFACTOR")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_FILTER_RODROPFACTOR")]
        public UInt32 VodiCTL_VPW_PLATE_FILTER_RODROPFACTOR { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_FILTER_SYMCOUNT")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_FILTER_SYMCOUNT")]
        public bool VodiCTL_VPW_PLATE_FILTER_SYMCOUNT { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_LOG_SETTINGS")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_LOG_SETTINGS")]
        public bool VodiCTL_VPW_LOG_SETTINGS { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_PRECISE_ANALYSE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_PRECISE_ANALYSE")]
        public bool VodiCTL_VPW_PLATE_PRECISE_ANALYSE { get; set; }

        /// <summary>
        /// The second boolean setting that defaults to true.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_ENABLE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_ENABLE")]
        public bool VodiCTL_VPW_DYNAMIC_ENABLE { get; set; }

        /// <summary>
        /// Default 0, the same as VodiCTL_VPW_DYNAMIC_OUTPUT_TIMEOUT and
        /// VodiCTL_VPW_DYNAMIC_OUTPUT_PERIOD below.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_OUTPUT_FRAMECOUNT")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_OUTPUT_FRAMECOUNT")]
        public UInt32 VodiCTL_VPW_DYNAMIC_OUTPUT_FRAMECOUNT { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_WITH_DUPLICATE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_WITH_DUPLICATE")]
        public bool VodiCTL_VPW_DYNAMIC_WITH_DUPLICATE { get; set; }

        /// <summary>
        /// Default 49.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_VELOCITY_MAX")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_VELOCITY_MAX")]
        public UInt32 VodiCTL_VPW_DYNAMIC_VELOCITY_MAX { get; set; }

        /// <summary>
        /// Default 80, the same value VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_MAX gets.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_COMPARABLE_SYMBOLS_MIN")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_COMPARABLE_SYMBOLS_MIN")]
        public UInt32 VodiCTL_VPW_DYNAMIC_COMPARABLE_SYMBOLS_MIN { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_OUTPUT_TIMEOUT")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_OUTPUT_TIMEOUT")]
        public UInt32 VodiCTL_VPW_DYNAMIC_OUTPUT_TIMEOUT { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_OUTPUT_PERIOD")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_OUTPUT_PERIOD")]
        public UInt32 VodiCTL_VPW_DYNAMIC_OUTPUT_PERIOD { get; set; }

        /// <summary>
        /// Default 500000, five times each of the next two settings, which both default to 100000.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_DURATION_WITHOUT_ACCESS")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_DURATION_WITHOUT_ACCESS")]
        public UInt32 VodiCTL_VPW_DYNAMIC_DURATION_WITHOUT_ACCESS { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_BEFORE_LOST_TRACK_TIME_MAX")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_BEFORE_LOST_TRACK_TIME_MAX")]
        public UInt32 VodiCTL_VPW_DYNAMIC_BEFORE_LOST_TRACK_TIME_MAX { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_AFTER_LOST_TIME_MAX")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_AFTER_LOST_TIME_MAX")]
        public UInt32 VodiCTL_VPW_DYNAMIC_AFTER_LOST_TIME_MAX { get; set; }

        /// <summary>
        /// Stored in XML as the member name, for example VodiK_CPU_DEV; an unknown name makes
        /// deserialization throw.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DNN_DEVICES")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DNN_DEVICES")]
        public VPW_DNN_DEVICES VodiCTL_VPW_DNN_DEVICES { get; set; }

        /// <summary>
        /// Default VodiF_VPW_PLATECANDS_BY_2_DNN, stored by name like every enum setting.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATECANDS_METHODS")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATECANDS_METHODS")]
        public VPW_PLATECANDS_METHODS VodiCTL_VPW_PLATECANDS_METHODS { get; set; }

        /// <summary>
        /// Default VodiK_VPW_TEMPLATE_ANALYSE.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_ANALYSE_LEVEL")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_ANALYSE_LEVEL")]
        public VPW_ANALYSE_LEVEL VodiCTL_VPW_ANALYSE_LEVEL { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_DNN_FILTER_ENABLE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_DNN_FILTER_ENABLE")]
        public bool VodiCTL_VPW_PLATE_DNN_FILTER_ENABLE { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_TREAT_PLATECAND_AS_PLATE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_TREAT_PLATECAND_AS_PLATE")]
        public bool VodiCTL_VPW_TREAT_PLATECAND_AS_PLATE { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_MAX")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_MAX")]
        public UInt32 VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_MAX { get; set; }

        /// <summary>
        /// Double with default 1.3; the factor and limit settings that follow default to 1.5, 2.0,
        /// 0.7, 3.0 and 2.0 in order.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_AFTER_LOST_FACTOR")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_AFTER_LOST_FACTOR")]
        public Double VodiCTL_VPW_DYNAMIC_AFTER_LOST_FACTOR { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_PLATE_LOCATION_MISMATCH_FACTOR")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_PLATE_LOCATION_MISMATCH_FACTOR")]
        public Double VodiCTL_VPW_DYNAMIC_PLATE_LOCATION_MISMATCH_FACTOR { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_FACTOR")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_FACTOR")]
        public Double VodiCTL_VPW_DYNAMIC_COMPARABLE_TIME_FACTOR { get; set; }

        /// <summary>
        /// Default 0.7, the only Double default below 1.0.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_PLATE_LOCATION_MISMATCH_FACTOR2")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_PLATE_LOCATION_MISMATCH_FACTOR2")]
        public Double VodiCTL_VPW_DYNAMIC_PLATE_LOCATION_MISMATCH_FACTOR2 { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_TRAC_LIMIT")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_TRAC_LIMIT")]
        public Double VodiCTL_VPW_DYNAMIC_TRAC_LIMIT { get; set; }

        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_DYNAMIC_BEFORE_LOST_TRACK_FACTOR")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_DYNAMIC_BEFORE_LOST_TRACK_FACTOR")]
        public Double VodiCTL_VPW_DYNAMIC_BEFORE_LOST_TRACK_FACTOR { get; set; }

        /// <summary>
        /// Default VodiF_VPW_DNN2AN rather than member 0.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_PLATE_ANALYSE_METHODS")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_PLATE_ANALYSE_METHODS")]
        public VPW_PLATE_ANALYSE_METHODS VodiCTL_VPW_PLATE_ANALYSE_METHODS { get; set; }

        /// <summary>
        /// Default false.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_SEQUENTIAL_FLUSH_ENABLE")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_SEQUENTIAL_FLUSH_ENABLE")]
        public bool VodiCTL_VPW_SEQUENTIAL_FLUSH_ENABLE { get; set; }

        /// <summary>
        /// Default false; it is the last property, with no constructor counterpart needed beyond
        /// that assignment.
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        [Description("VodiCTL_VPW_TREAT_SYMBOLS_AS_TEXT")]
        [Localizable(true)]
        [DisplayName("VodiCTL_VPW_TREAT_SYMBOLS_AS_TEXT")]
        public bool VodiCTL_VPW_TREAT_SYMBOLS_AS_TEXT { get; set; }
    };
}
