/*
 * A process-wide singleton. When Instance is created it loads plate categories once from an XML
 * file in the current localization folder and indexes them by Type. At looks up a single code, and
 * GetCodesByCategory scans every entry for a matching Category. A missing or unreadable file
 * yields an empty index.
 */
namespace VehicleTracerCommon.GUI
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using DRAREREX.AppSetting;
    using DRAREREX.Serialization;
    using VehicleTracerCommon.Interfaces;

    public sealed class PlateCategories
    {
        public static PlateCategories Instance = new PlateCategories();

        private readonly Dictionary<string, PlateCategory> _plateCategories;
        private const string CARMEN_CATEGORY_FILE = "carmen_category.xml";

        private PlateCategories()
        {
            var categories = loadPlateCategories();
             
            // ToDictionary throws on two entries with the same Type, and nothing here catches
            // that, so the types in the file must be unique.
            _plateCategories = categories.ToDictionary(o => o.Type, o => o);
        }

        public PlateCategory At(string code)
        {
            PlateCategory category;
            // On a miss TryGetValue leaves category null, so an unknown code returns null.
            _plateCategories.TryGetValue(code, out category);

            return category;
        }

        public List<string> GetCodesByCategory(string category)
        {
            var category_codes = new List<string>();

            foreach (var code_category in _plateCategories)
            {
                    // string.Equals is an ordinal, case-sensitive comparison.
                    if (code_category.Value.Category.Equals(category))
                        category_codes.Add(code_category.Key);
            }

            return category_codes;
        }

        private PlateCategory[] loadPlateCategories()
        {
            try
            {
                var serializer = new XmlFileSerializer<PlateCategoryList>(Path.Combine(IntellectSetting.Get().CurrentLocalizationPath, CARMEN_CATEGORY_FILE));
                var lst = serializer.Deserialize();
                // A null deserialization result is also mapped to an empty array.
                return lst != null ? lst.Items : new PlateCategory[0];
            }
            catch (Exception)
            {
                return new PlateCategory[0];
            }
        }
    }
}
