namespace tv_module.CustomControls
{
    /// <summary>
    /// A list of the statistic filter dialog: its first column holds the "+"/"-" mark of each item.
    /// </summary>
    public class FilterListView : ListViewCustom
    {
    }
}
