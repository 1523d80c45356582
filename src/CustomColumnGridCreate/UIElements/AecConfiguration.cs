/*
 * Three small UI helpers: a distance and number combo box that always validates and shows its raw
 * text, a holder of preset distance strings for imperial and metric units plus angle strings, and
 * a text measuring helper.
 */
using System;
using System.Drawing;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.PreViewClasses;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.UIElements;

public class AecDistanceNumberEditComboBox : AecEditComboBox
{
    public AecDistanceNumberEditComboBox() : base("", "")
    {
    }

    /// <summary>
    /// Accepts any input whatever the message flag says.
    /// </summary>
    public override bool IsValid(bool message)
    {
        return true;
    }

    public override string DisplayString()
    {
        return Text;
    }
}

internal class PreSetValueInformationForXML
{
    public string Version = "1.0";
    public Distance Distances = new();
    public string[] Angles = [];

    #region Distance

    public class Distance
    {
        public string[] Unit_Imperial = [];
        public string[] Unit_Metric = [];
    }

    #endregion
}

public static class UIUtilities
{
    /// <summary>
    /// Measures from the surface's rendering origin with DisplayFormatControl set, and truncates
    /// both width and height to whole pixels.
    /// </summary>
    public static Size MeasureDisplayStringWidth(Graphics graphics, string measureString, Font stringFont)
    {
        using var format = new StringFormat();
        format.FormatFlags = StringFormatFlags.DisplayFormatControl;
        var size = new SizeF();
        size = graphics.MeasureString(measureString, stringFont,
            graphics.RenderingOrigin, format);
        return new Size((int)size.Width, (int)size.Height);
    }
}
