using System.Drawing;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// The render window handed to the Direct3D device (Globals.SetUpDevice). The device draws
    /// into it; with no device it shows its black background.
    /// </summary>
    public class ThreeD : Control
    {
        public ThreeD()
        {
            BackColor = Color.Black;
            Dock = DockStyle.Fill;
        }
    }
}
