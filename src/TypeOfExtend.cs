/*
 * Names extension kinds as an enumeration with explicit integer codes from 0 to 8.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;

using Autodesk.Aec.Structural;
using Autodesk.Aec.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx
{
    public enum TypeOfExtend
    {
        Upper=0,
        Down=1,
        Left=2,
        Right=3,
        /// <summary>
        /// Combined directions get their own codes, not bitwise unions of the single-direction
        /// values.
        /// </summary>
        UpperDown=4,
        LeftRight=5,
        Inner=6,
        Axes=7,
        Arc=8
    }

}
