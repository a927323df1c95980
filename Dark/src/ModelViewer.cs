// Plain stand-in for the model renderer: nothing in this project lays out the triangles or frames
// inside a model's meta or raw chunks, so none are decoded. PolygonCount stays 0 and Frames lists
// the raw chunks ModelData read (their location, offset and size); the device is set up on the
// render window and draws nothing.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// The model view hosted in the model panel (map.mode).
    /// </summary>
    public class ModelViewer : Control
    {
        public Map map;
        public ThreeD window = new ThreeD();
        public int PolygonCount;
        public FrameInfo[] Frames = new FrameInfo[0];

        public ModelViewer(Map map)
        {
            this.map = map;
            Dock = DockStyle.Fill;
            Controls.Add(window);
        }

        /// <summary>
        /// Sets up the device on the render window and fills the labels and Frames from the
        /// selected model's raw chunks (map.rawData.rdh).
        /// </summary>
        public void Initialize(Label chunkLabel, Label sizeLabel, Label deviceLabel)
        {
            Globals.DevWindow = window;
            bool ready = Globals.SetUpDevice(window);

            List<RawDataChunk> chunks = map.rawData.rdh.rawChunks;
            Frames = new FrameInfo[chunks.Count];
            int size = 0;
            for (int i = 0; i < chunks.Count; i++)
            {
                Frames[i] = new FrameInfo();
                Frames[i].Name = "Chunk " + i + ": " + chunks[i].rawLocation + " 0x" + chunks[i].Offset.ToString("X") + ", " + chunks[i].Size + " bytes";
                size += chunks[i].Size;
            }
            chunkLabel.Text = "Raw Chunks: " + chunks.Count;
            sizeLabel.Text = "Raw Size: " + size + " bytes";
            deviceLabel.Text = "Device: " + (ready ? "Ready" : "Unavailable");
            window.Invalidate();
        }
    }
}
