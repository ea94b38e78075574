using System.Collections.Generic;
using Microsoft.Deployment.WindowsInstaller;

namespace IntellectCA
{
    /// <summary>
    /// Custom-action helpers shared by the installers.
    /// </summary>
    public static class CustomActions
    {
        /// <summary>
        /// Lists the items in the installer's combo box or list box (table) of the property, for
        /// this installation only.
        /// </summary>
        public static void FillControlBox(Session session, List<string> items, string property, string table)
        {
            using (var view = session.Database.OpenView("INSERT INTO `" + table + "` (`Property`, `Order`, `Value`, `Text`) VALUES (?, ?, ?, ?) TEMPORARY"))
            {
                for (int i = 0; i < items.Count; i++)
                    view.Execute(new Record(property, i + 1, items[i], items[i]));
            }
        }
    }
}
