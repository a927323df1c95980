/*
 * Holds a Loaded flag and a list of raw data chunks. Load is virtual and does nothing here.
 */
using System.Collections.Generic;
using System.IO;

namespace Dark
{
    public class RawDataHandler
    {
        public bool Loaded;

        public List<RawDataChunk> rawChunks = new List<RawDataChunk>();
        public RawDataHandler()
        {
        }

        public virtual void Load(BinaryReader br)
        {
        }
    }
}
