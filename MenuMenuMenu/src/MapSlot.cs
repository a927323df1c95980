/*
 * Holds one parsed menu slot record: its file position, header fields, fixed-size texts, the
 * filter-1 extras, and the linked bitmap's info, file location, raw bytes and decoded image.
 */
namespace Menu_Menu_Menu
{
    public struct MapSlot
    {
        /// <summary>
        /// Start of the record, before any filter-0 skip.
        /// </summary>
        public long metaOffset;
        public int Start;
        public byte[] bitmTag;
        public int TagID;
        public string[] Names;
        public string mapName;
        public string[] Descriptions;
        public string mapDescription;
        public string Scenario;
        public int End;
        public int Locked;
        public int TeamOptions;
        public BitmapInfo bi;
        public int ImgOffset;
        public long ImgSizePointer;
        public int ImgSize;
        public byte[] ImgBuffer;
        public System.Drawing.Bitmap Img;
    }
}
