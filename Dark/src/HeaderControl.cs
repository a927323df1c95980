/*
 * Shows the map's header in a property grid: each property reads or writes one field of map.header
 * at the time of access, so nothing is cached here. Category and Description attributes only group
 * the properties and supply help text in the grid. A few setters add rules: string lengths are
 * capped, IndexOffset and IndexSize recompute metaStart, and MapTypeInt and ParsedMapType update
 * each other's backing field. Every other setter stores the given number as is, with no range
 * check and no effect on related fields.
 */
using System;
using System.ComponentModel;

namespace Dark
{
    /// <summary>
    /// Property-grid view of map.header. Every property reads and writes the shared header object
    /// directly; nothing here touches the file.
    /// </summary>
    public class HeaderControl : Component
    {
        Map map;
        /// <summary>
        /// The constructor only stores the map; a null map is not checked and makes the first
        /// property access throw.
        /// </summary>
        public HeaderControl(Map map) {
            this.map = map;
        }
        /// <summary>
        /// Four characters are not required: any length up to 4, including an empty string, is
        /// accepted.
        /// </summary>
        [Category("Misc"),
        Description("1st four letters of the header (deah)")]
        public string Header {
            get { return map.header.head; }
            set {
                // Values longer than 4 characters are not stored, and the header keeps its
                // previous text.
                if (value.Length <= 4) map.header.head = value;
                else value = map.header.head;
            }
        }
        [Category("Misc"),
        Description("The map version, Halo2 maps are v8")]
        public int Version {
            // Any int is stored, including zero or negative values.
            get { return map.header.version; }
            set { map.header.version = value; }
        }
        [Category("Misc"),
        Description("The total size in bytes of the map")]
        public int Filesize {
            // Setting Filesize changes only this number; NonRawSize and Checksum are not
            // recalculated.
            get { return map.header.filesize; }
            set { map.header.filesize = value; }
        }
        [Category("Index"),
        Description("The offset at which the index begins")]
        public int IndexOffset {
            get { return map.header.indexOffset; }
            // The sum uses the new offset with the current indexSize, so editing offset and size
            // in either order ends with the same result, for example 2048 and 8192 giving 10240.
            set { map.header.indexOffset = value;
                // MetaStart has no setter and is kept equal to IndexOffset + IndexSize. For
                // example, offset 2048 and size 4096 give 6144.
                map.header.metaStart = map.header.indexOffset + map.header.indexSize;
            }
        }
        [Category("Index"),
        Description("The total size in bytes of the index")]
        public int IndexSize {
            get { return map.header.indexSize; }
            set { map.header.indexSize = value;
                // Same rule as IndexOffset: changing either part recomputes metaStart.
                map.header.metaStart = map.header.indexOffset + map.header.indexSize;
            }
        }
        [Category("Meta"),
        Description("The offset at which the meta begins")]
        public int MetaStart {
            // Read-only because it is derived from IndexOffset and IndexSize.
            get { return map.header.metaStart; }
        }
        /// <summary>
        /// MetaSize is independent of MetaStart; changing it moves nothing.
        /// </summary>
        [Category("Meta"),
        Description("The total size in bytes of the meta")]
        public int MetaSize {
            get { return map.header.metaSize; }
            set { map.header.metaSize = value; }
        }
        /// <summary>
        /// Although the description calls this a sum, the setter stores whatever is given, and
        /// changing MetaSize or IndexSize does not update it.
        /// </summary>
        [Category("Misc"),
        Description("This is the sum of the MetaSize + Index Size + BSP Size")]
        public int NonRawSize {
            get { return map.header.nonRawSize; }
            set { map.header.nonRawSize = value; }
        }
        [Category("Misc"),
        Description("The map origin")]
        public string Origin {
            get { return map.header.origin; }
            // The limit is inclusive: 256 characters are stored, 257 are not.
            set {
                // The limit is 256 characters. Longer input is dropped and the stored origin
                // stays.
                if (value.Length <= 256) map.header.origin = value;
                else value = map.header.origin;
            }
        }
        [Category("Misc"),
        Description("Date of the map's final build")]
        public string BuildDate {
            get { return map.header.buildDate; }
            // As with Origin, exactly 32 characters is still accepted.
            set {
                // The limit is 32 characters. Longer input is dropped.
                if (value.Length <= 32) map.header.buildDate = value;
                else value = map.header.buildDate;
            }
        }
        [Category("Map Type"),
        Description("An integer representing the type of map: 0=sp 1=mp 2=mm 3=shared 4=spshared")]
        public int MapTypeInt {
            // An out-of-range value leaves both mapTypeInt and mapType unchanged. For example, if
            // MapTypes has five names, 4 is stored and 5 is ignored.
            get { return map.header.mapTypeInt; }
            // Only values from 0 to the number of MapTypes names minus one are stored. mapType is
            // set alongside so both fields agree after this setter.
            set { if (value >= 0 && value < Enum.GetNames(typeof(MapTypes)).Length) {
                    map.header.mapTypeInt = value;
                    map.header.mapType = (MapTypes)value;
                } } 
        }
        [Category("Map Type"),
        Description("The type of map")]
        public MapTypes ParsedMapType {
            // Unlike MapTypeInt, no range check is made; whatever enum value arrives is written to
            // both fields.
            get { return map.header.mapType; }
            // Keeps mapTypeInt in step with the enum, mirroring MapTypeInt.
            set { map.header.mapType = value; map.header.mapTypeInt = (int)value; }
        }
        /// <summary>
        /// The Strange File Strings and Strings groups are plain stored values; none of them
        /// recomputes another, so size, count and offsets must be kept consistent by hand.
        /// </summary>
        [Category("Strange File Strings"),
        Description("The total size in bytes of the strange file strings")]
        public int StrangeFileStringsSize {
            get { return map.header.strangeFileStringsSize; }
            set { map.header.strangeFileStringsSize = value; }
        }
        [Category("Strange File Strings"),
        Description("The offset at which the strange file strings begins")]
        public int StrangeFileStringsOffset {
            get { return map.header.strangeFileStringsOffset; }
            set { map.header.strangeFileStringsOffset = value; }
        }
        [Category("Strings"),
        Description("The offset at which the strings within their 128 byte blocks begins")]
        public int StringsOffset128 {
            get { return map.header.stringsOffset128; }
            set { map.header.stringsOffset128 = value; }
        }
        [Category("Strings"),
        Description("The total amount of strings")]
        public int StringCount {
            // StringCount is not tied to StringsSize or StringsIndex; raising it here does not
            // grow any table.
            get { return map.header.stringCount; }
            set { map.header.stringCount = value; }
        }
        [Category("Strings"),
        Description("The total size in bytes of all the strings")]
        public int StringsSize {
            get { return map.header.stringsSize; }
            set { map.header.stringsSize = value; }
        }
        [Category("Strings"),
        Description("The offset at which the string's index begins")]
        public int StringsIndex {
            get { return map.header.stringsIndex; }
            set { map.header.stringsIndex = value; }
        }
        [Category("Strings"),
        Description("The offset at which the strings begin")]
        public int StringsOffset {
            get { return map.header.stringsOffset; }
            set { map.header.stringsOffset = value; }
        }
        [Category("Name"),
        Description("The internal name of the map")]
        public string InternalName {
            // InternalName and ScenarioName are separate fields with different limits, 32 and 256
            // characters.
            get { return map.header.internalName; }
            set {
                // The limit is 32 characters. Longer input is dropped.
                if (value.Length <= 32) map.header.internalName = value;
                else value = map.header.internalName;
            }
        }
        [Category("Name"),
        Description("The scenario name of the map")]
        public string ScenarioName {
            get { return map.header.scenarioName; }
            set {
                // The limit is 256 characters. Longer input is dropped.
                if (value.Length <= 256) map.header.scenarioName = value;
                else value = map.header.scenarioName;
            }
        }
        /// <summary>
        /// This property is backed by fileTableCount, so the grid name and the field name differ.
        /// </summary>
        [Category("File Table"),
        Description("The total amount of strings in the file table")]
        public int FileTableStringsCount {
            get { return map.header.fileTableCount; }
            set { map.header.fileTableCount = value; }
        }
        [Category("File Table"),
        Description("The offset at which the file table begins")]
        public int FileTableOffset {
            // The file table offset, size and index offset are independent fields; unlike the
            // index pair, no derived value is recomputed from them.
            get { return map.header.fileTableOffset; }
            set { map.header.fileTableOffset = value; }
        }
        [Category("File Table"),
        Description("The total size in bytes of the file table")]
        public int FileTableSize {
            get { return map.header.fileTableSize; }
            set { map.header.fileTableSize = value; }
        }
        [Category("File Table"),
        Description("The offset at which the file table's index begins")]
        public int FileTableIndexOffset {
            get { return map.header.fileTableIndexOffset; }
            set { map.header.fileTableIndexOffset = value; }
        }
        /// <summary>
        /// Checksum is stored as entered and is not recalculated when any other property changes.
        /// </summary>
        [Category("Misc"),
        Description("This is the result of every byte after the header xored")]
        public int Checksum {
            get { return map.header.checksum; }
            set { map.header.checksum = value; }
        }
        /// <summary>
        /// Footer follows the same rule as Header: up to four characters, including empty, are
        /// stored.
        /// </summary>
        [Category("Misc"),
        Description("Last four letters of the header (toof)")]
        public string Footer {
            get { return map.header.foot; }
            set {
                // Values longer than 4 characters are not stored.
                if (value.Length <= 4) map.header.foot = value;
                else value = map.header.foot;
            }
        }
    }
}
