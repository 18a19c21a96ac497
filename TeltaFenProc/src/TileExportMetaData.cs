/*
 * Describes a tile export as XML: name, unit, a bounding box string, tile width and height, a
 * high-resolution flag and a list of per-level entries (id, top-left corner string, resolution).
 * Save writes the current instance to a file, and Load reads one back, falling back to the
 * embedded `conf` resource text when no usable file path is given.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using TeltaFen.Properties;

namespace TeltaFen
{
    [XmlRootAttribute("LocalTileServer")]
    public class TileExportMetaData
    {
        [XmlElement("name")]
        public String Name = "动态裁剪瓦片";

        [XmlElement("unit")]
        public String Unit= "meter";
        [XmlElement("boundbox")]
        public string BoundBox ="";

        [XmlElement("tilewidth")]
        public Int32 TileWidth = 512;
        [XmlElement("tileheight")]
        public Int32 TileHeight = 512;
        [XmlElement("highresolution")]
        public bool HighResolution = false;

        /// <summary>
        /// Serialized as a `lodsinfo` element with one `lodinfo` child per list entry.
        /// </summary>
        [XmlArray("lodsinfo")]
        [XmlArrayItem("lodinfo")]
        public List<TileExportLodInfo> LodsInfo= new List<TileExportLodInfo>();


        public void Save(string xmlPath)
        {
            // `FileMode.Create` overwrites an existing file, so a shorter document leaves no
            // trailing bytes from the old content.
            using (FileStream fs = new FileStream(xmlPath, FileMode.Create))
            {

                XmlSerializer x = new XmlSerializer(typeof(TileExportMetaData));
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    x.Serialize(writer, this);
                }
            }
        }
        public static TileExportMetaData Load(string xmlPath)
        {
            // An empty path or a file that does not exist is not an error. The defaults come from
            // the embedded resource text instead, so callers always get an instance or a
            // deserialization exception.
            if (string.IsNullOrEmpty(xmlPath) || !System.IO.File.Exists(xmlPath))
            {
                XmlSerializer s = new XmlSerializer(typeof(TileExportMetaData));
                return (TileExportMetaData)s.Deserialize(
                    new StringReader(global::TeltaFen.Properties.Resources.conf)
                    );
            }
            using (System.IO.FileStream fs = new System.IO.FileStream(xmlPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                XmlSerializer x = new XmlSerializer(typeof(TileExportMetaData));
                return (TileExportMetaData)x.Deserialize(fs);
            }
        }

    }

    public class TileExportLodInfo
    {

        [XmlElement("id")]
        public Int32 Id=0;

        [XmlElement("topleftcorner")]
        public String  TopLeftCorner="";

        [XmlElement("resolution")]
        public Double Resolution= 0;

    }
}
