/*
 * Groups the parameters for one tile paint as public fields with no logic or validation, so
 * nothing here checks that XMin is below XMax or that sizes are positive.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace TeltaFen
{
    public class TilePaintParam
    {
        public string Name;
        public double XMin;
        public double YMin;
        public double XMax;
        public double YMax;
        public int PixelWidth;
        public int PixelHeight;
        public int DPI;
        public bool Huanyuan;
        public bool FixedAnnotationSize;
        public bool HighQuality;
        public TilePaintType Type;
        public byte[] TilePaintBuffer;
        public System.Drawing.Bitmap Bitmap;
        public string FileName;

    }
} 
