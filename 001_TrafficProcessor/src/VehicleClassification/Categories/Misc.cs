/*
 * Holds the classification names and file names, and loads the default Classification lazily. On
 * first access it reads the XML file from the current localization path and checks it against the
 * XSD from the modules path. Load errors appear in a message box. If deserialization returns null,
 * an empty Classification is cached, so the load is not retried. An empty Classification has no
 * categories, so FindCategory returns Category.Empty for every length.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAREREX.AppSetting;
using DRAREREX.Misc;
using DRAREREX.Serialization;

namespace VehicleClassification.Categories
{
    internal static class Misc
    {
        /// <summary>
        /// Extension Parameters for xml.
        /// </summary>
        public const string PARAMETER_XML = "classification";

        /// <summary>
        /// Category of otherwise unknow vehicle class.
        /// </summary>
        public const string UNKNOWN_CLASS = "Unknown";

        /// <summary>
        /// File with classification data.
        /// </summary>
        public const string CLASSIFICATION_XML = "VehicleClassification.xml";

        /// <summary>
        /// File with classification XSD.
        /// </summary>
        public const string CLASSIFICATION_XSD = "VehicleClassification.xsd";

        /// <summary>
        /// Once set, it is never reloaded.
        /// </summary>
        private static Categories.Classification _defaultClassification = null;

        /// <summary>
        /// Read classification from disk once.
        /// </summary>
        public static Categories.Classification DefaultClassification
        {
            get
            {
                if (_defaultClassification == null)
                {
                    IntellectSetting setting = new IntellectSetting();
                    // The data and the schema come from different directories.
                    string classificationFileName = Path.Combine(setting.CurrentLocalizationPath, CLASSIFICATION_XML);
                    string schemaFileName = Path.Combine(setting.ModulesPath, CLASSIFICATION_XSD);
                    XmlFileSerializer<Categories.Classification> serializer = new XmlFileSerializer<Categories.Classification>(classificationFileName, schemaFileName);
                    // Errors raised while deserializing go to onError, which shows a modal message
                    // box.
                    serializer.OnError += onError;
                    _defaultClassification = serializer.Deserialize();
                    // Caching this fallback also stops later reads from trying again.
                    if (_defaultClassification == null)
                        _defaultClassification = new Categories.Classification();
                }
                return _defaultClassification;
            }
        }

        private static void onError(object sender, ContainingEventArgs<System.Exception> e)
        {
            MessageBox.Show(e.Data.Message);
        }
    }
}
