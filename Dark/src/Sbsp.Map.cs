using System.IO;

namespace Dark {
    /// <summary>
    /// The part of Sbsp that reads through a loaded Map; the reading itself is in Sbsp.cs.
    /// </summary>
    public partial class Sbsp {
        public Map map;

        public Sbsp(Map map, BinaryReader br) : this(br, map.tags.tagsList, map.index.scnrID, map.index.secondaryMagic) {
            this.map = map;
        }
    }
}
