/*
 * Chooses the concrete GridCustomColumnEx subclass for a ColumnGrid based on its enhanced grid
 * type.
 */
using System;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.DatabaseServices;

namespace Autodesk.Aec.ColumnGridEx
{
    class GridCustomColumnExCreateFactory
    {
        /// <summary>
        /// The constructor is private, so only the static CreateFrom is used.
        /// </summary>
        private GridCustomColumnExCreateFactory()
        {
        }
        internal static GridCustomColumnEx CreateFrom(ColumnGrid grid)
        {
            Autodesk.Aec.Structural.DatabaseServices.GridTypeEx gridType = grid.EnhancedData.GridType;
            GridCustomColumnEx gridEx = null;
            // Rectangular and Radial are the only supported types; any other value throws
            // NotSupportedException.
            if (gridType == Autodesk.Aec.Structural.DatabaseServices.GridTypeEx.Rectangular)
            {
                gridEx = new GridCustomColumnRectangleEx(grid);
            }
            else if (gridType == Autodesk.Aec.Structural.DatabaseServices.GridTypeEx.Radial)
            {
                gridEx = new GridCustomColumnRadialEx(grid);
            }
            else
            {
                throw new NotSupportedException();
            }
            return gridEx;
        }
    }
}
