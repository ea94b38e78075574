/*
 * Lists plate categories from spGetCategoryLst, with a "not specified" entry. Each row's
 * number_type is looked up in PlateCategories. The item's value is a list of equality conditions
 * covering every code of that category plus the raw value itself, so choosing one category matches
 * all of its codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VehiclePlateSearch.Misc.DbConvertor;
using VehiclePlateSearch.UI;

using VehicleTracerCommon.GUI;
using VehicleTracerCommon.Interfaces;

namespace VehiclePlateSearch.Misc.DbConvertor
{
    class CategoryBaseObjectLst : BaseObjectLst
    {
        private const string CATEGORY_NAME_SP = "spGetCategoryLst";

        public CategoryBaseObjectLst()
            : base(CATEGORY_NAME_SP, true)
        {
        }

        protected override ContainerItem<object> GetContainerItem(DataRow row)
        {
            string sCategory = row["number_type"].ToString();
            if (sCategory == null || sCategory == "")
            {
                return null;
            }

            try
            {
                // For a raw value X in a category whose codes are A and B, the list becomes ='A',
                // ='B', ='X', with quotes doubled in each.
                var lstObjects = new List<object>();

                var category = PlateCategories.Instance.At(sCategory);

                if (category != null)
                {
                    var lstCodes = PlateCategories.Instance.GetCodesByCategory(category.Category);
                    if (lstCodes != null)
                    {
                        foreach (var code in lstCodes)
                        {
                            lstObjects.Add(string.Format("='{0}'", code.Replace("'", "''")));
                        }
                    }
                }

                lstObjects.Add(string.Format("='{0}'", sCategory.Replace("'", "''")));
                
                // The item is labelled with the category name rather than the raw number_type
                // value.
                return new ContainerItem<object>(category.Category, lstObjects);
            }
            catch (SystemException)
            {
                return new ContainerItem<object>(sCategory, string.Format("='{0}'", sCategory.Replace("'", "''")));
            }
        }
    }
}
