namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements
{
    /// <summary>
    /// Items of the row context menu of NumberDistanceConfigureUC. The values are indexes into
    /// cmsRCMenu.Items, so they follow the order in which InitializeComponent adds the items;
    /// index 3 is the separator between Paste and Insert.
    /// </summary>
    internal enum ConfigureUCRowContectMenuItems
    {
        Cat = 0,
        Copy = 1,
        Paste = 2,
        Insert = 4,
        Delete = 5
    }
}
