/*
 * Converts between map coordinates and tile row and column numbers for a grid whose tiles are
 * tileCols by tileRows pixels at the given resolution.
 */
using System;

namespace TeltaFen
{
    /// <summary>
    /// 瓦片行列号计算：原点在左上角，行号向下、列号向右增长
    /// </summary>
    public static class TileGrid
    {
        /// <summary>
        /// 计算覆盖范围的瓦片行列号区间
        /// </summary>
        public static void CalculateTileIDRange(double originX, double originY, double resolution, int tileCols, int tileRows,
            double xmin, double xmax, double ymin, double ymax, out int rowFrom, out int rowTo, out int colFrom, out int colTo)
        {
            double tileWidth = tileCols * resolution;
            double tileHeight = tileRows * resolution;
            // Example: origin (0, 100), resolution 1, 10 by 10 tiles and extent x 5 to 25, y 60 to
            // 95 give columns 0 to 2 and rows 0 to 3. An xmax exactly on a tile edge leaves out
            // the next tile, and Max keeps a zero-width extent to one tile.
            colFrom = (int)Math.Floor((xmin - originX) / tileWidth);
            colTo = Math.Max(colFrom, (int)Math.Ceiling((xmax - originX) / tileWidth) - 1);
            rowFrom = (int)Math.Floor((originY - ymax) / tileHeight);
            rowTo = Math.Max(rowFrom, (int)Math.Ceiling((originY - ymin) / tileHeight) - 1);
        }

        /// <summary>
        /// 计算一个瓦片的范围
        /// </summary>
        public static void CalculateXYRange(double originX, double originY, double resolution, int tileCols, int tileRows,
            int row, int col, ref double xmin, ref double xmax, ref double ymin, ref double ymax)
        {
            xmin = originX + col * tileCols * resolution;
            xmax = xmin + tileCols * resolution;
            ymax = originY - row * tileRows * resolution;
            ymin = ymax - tileRows * resolution;
        }
    }
}
