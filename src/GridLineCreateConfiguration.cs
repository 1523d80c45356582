/*
 * Declares the abstract contract for a grid line creation setup: subclasses supply the configured
 * lines in full, for generation, or for a preview area, plus validation and a creation type, while
 * the base class holds a dirty flag and custom settings.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Geometry;
using Aec = Autodesk.Aec.DatabaseServices;
using Acad = Autodesk.AutoCAD.DatabaseServices;
using CCDS = Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    public abstract class GridLineCreateConfiguration
    {
        #region Create config
        protected bool dirty;
        /// <summary>
        /// Anyone can read this flag, but only code in this assembly can set it through the
        /// property; subclasses can also write the protected field directly.
        /// </summary>
        public bool Dirty
        {
            get { return this.dirty; }
            internal set { this.dirty = value; }
        }

        /// <summary>
        /// Starts as a new instance, so it is non-null unless a caller assigns null through
        /// CustomSetting.
        /// </summary>
        protected CustomConfigure m_customConfig = new CustomConfigure();
        public CustomConfigure CustomSetting
        {
            get { return this.m_customConfig; }
            set { this.m_customConfig = value; }
        }

        public abstract List<Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line> GetAllLines();
        public abstract List<Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line> GetAllLinesToGenerate();
        public abstract List<Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line> GetAllLinesForPreview(System.Drawing.RectangleF viewRectangle, int offset);
        public abstract void ValidateAll();
        public abstract CreateType GetCreateType();
        #endregion
    }
}
