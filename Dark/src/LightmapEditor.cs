using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// The lightmap palette editor (map.ltmp): holds the palettes of the selected lightmap, shows
    /// one picture per palette and edits them by hue/saturation/lightness or colour balance.
    /// </summary>
    public class LightmapEditor
    {
        public Map map;
        public int bspIndx = -1;
        /// <summary>
        /// The selected palette picture, or null when all palettes are edited.
        /// </summary>
        public PictureBox spb;
        /// <summary>
        /// Every palette of the lightmap, 1024 bytes each: r, g, b, a for each of its 256 colours,
        /// as in the file. Edits are computed from the backup, which holds the last saved state.
        /// </summary>
        public byte[] LightMap_Array = new byte[0];
        public byte[] LightMap_Array_Backup = new byte[0];

        /// <summary>
        /// Each colour is drawn as a square this many pixels wide, 16 colours a row.
        /// </summary>
        const int CellSize = 4;
        const int Margin = 6;

        public LightmapEditor(Map map)
        {
            this.map = map;
        }

        List<PaletteColor[]> Palettes
        {
            get { return map.sbsp.sbspInfoList[bspIndx].lightmap.Palettes; }
        }

        /// <summary>
        /// Copies the palettes of the bsp that uses the selected lightmap tag into LightMap_Array
        /// and its backup.
        /// </summary>
        public void LoadLightmapsIntoAnArray()
        {
            bspIndx = (map.rawData.rdh as LightMapData).bspIndx;
            List<PaletteColor[]> pals = Palettes;
            LightMap_Array = new byte[pals.Count * 1024];
            for (int p = 0; p < pals.Count; p++)
                for (int j = 0; j < 256; j++)
                {
                    int o = p * 1024 + j * 4;
                    LightMap_Array[o] = (byte)pals[p][j].r;
                    LightMap_Array[o + 1] = (byte)pals[p][j].g;
                    LightMap_Array[o + 2] = (byte)pals[p][j].b;
                    LightMap_Array[o + 3] = (byte)pals[p][j].a;
                }
            LightMap_Array_Backup = (byte[])LightMap_Array.Clone();
            spb = null;
        }

        /// <summary>
        /// Fills the panel with one picture per palette, in palette order, each with its index in
        /// Tag and the click handler given.
        /// </summary>
        public void PositionLightmapImgs(Panel panel, EventHandler click)
        {
            panel.Controls.Clear();
            for (int p = 0; p < LightMap_Array.Length / 1024; p++)
            {
                PictureBox pb = new PictureBox();
                pb.Size = new Size(16 * CellSize + 2, 16 * CellSize + 2);
                pb.SizeMode = PictureBoxSizeMode.CenterImage;
                pb.Tag = p;
                pb.Image = RenderLightmap(p);
                pb.Click += click;
                panel.Controls.Add(pb);
            }
            RepositionLightmapImgs(panel);
        }

        /// <summary>
        /// Lays the pictures out in rows as wide as the panel.
        /// </summary>
        public void RepositionLightmapImgs(Panel panel)
        {
            int w = 16 * CellSize + 2 + Margin;
            int perRow = Math.Max(1, (panel.ClientSize.Width - Margin) / w);
            for (int i = 0; i < panel.Controls.Count; i++)
                panel.Controls[i].Location = new Point(Margin + (i % perRow) * w + panel.AutoScrollPosition.X, Margin + (i / perRow) * w + panel.AutoScrollPosition.Y);
        }

        /// <summary>
        /// Recomputes the chosen palette (or all) from the backup: in hslMode v1-v3 are hue
        /// (degrees), saturation and lightness (percent), and colorize sets every colour to hue v1
        /// at 50% saturation moved by v2; otherwise they shift cyan-red, magenta-green and
        /// yellow-blue, and preserveOrColorize keeps each colour's lightness.
        /// </summary>
        public void EditLightmaps(ref Panel panel, int v1, int v2, int v3, bool preserveOrColorize, int paletteIndex, bool hslMode, bool allPalettes)
        {
            int count = LightMap_Array.Length / 1024;
            for (int p = allPalettes ? 0 : paletteIndex; p < (allPalettes ? count : paletteIndex + 1); p++)
            {
                for (int j = 0; j < 256; j++)
                {
                    int o = p * 1024 + j * 4;
                    int r = LightMap_Array_Backup[o], g = LightMap_Array_Backup[o + 1], b = LightMap_Array_Backup[o + 2];
                    if (hslMode)
                        HueSaturationLightness(ref r, ref g, ref b, v1, v2, v3, preserveOrColorize);
                    else
                        ColorBalance(ref r, ref g, ref b, v1, v2, v3, preserveOrColorize);
                    LightMap_Array[o] = (byte)r;
                    LightMap_Array[o + 1] = (byte)g;
                    LightMap_Array[o + 2] = (byte)b;
                }
                ((PictureBox)panel.Controls[p]).Image = RenderLightmap(p);
            }
        }

        /// <summary>
        /// Stores palette p of LightMap_Array in the lightmap's Palettes (what saving writes) and
        /// returns its picture: 16 x 16 squares, one per colour.
        /// </summary>
        public Image RenderLightmap(int p)
        {
            PaletteColor[] pal = Palettes[p];
            Bitmap bmp = new Bitmap(16 * CellSize, 16 * CellSize);
            using (Graphics gr = Graphics.FromImage(bmp))
                for (int j = 0; j < 256; j++)
                {
                    int o = p * 1024 + j * 4;
                    pal[j].r = LightMap_Array[o];
                    pal[j].g = LightMap_Array[o + 1];
                    pal[j].b = LightMap_Array[o + 2];
                    pal[j].a = LightMap_Array[o + 3];
                    using (SolidBrush br = new SolidBrush(Color.FromArgb(LightMap_Array[o], LightMap_Array[o + 1], LightMap_Array[o + 2])))
                        gr.FillRectangle(br, (j % 16) * CellSize, (j / 16) * CellSize, CellSize, CellSize);
                }
            return bmp;
        }

        static void HueSaturationLightness(ref int r, ref int g, ref int b, int hue, int saturation, int lightness, bool colorize)
        {
            double h, s, l;
            ToHsl(r, g, b, out h, out s, out l);
            if (colorize)
            {
                h = hue;
                s = 0.5 + saturation / 200.0;
            }
            else
            {
                h += hue;
                s = saturation > 0 ? s + (1 - s) * saturation / 100.0 : s * (1 + saturation / 100.0);
            }
            l = lightness > 0 ? l + (1 - l) * lightness / 100.0 : l * (1 + lightness / 100.0);
            FromHsl(h, Clamp01(s), Clamp01(l), out r, out g, out b);
        }

        static void ColorBalance(ref int r, ref int g, ref int b, int cyanRed, int magentaGreen, int yellowBlue, bool preserveLightness)
        {
            int l = Math.Max(r, Math.Max(g, b)) + Math.Min(r, Math.Min(g, b));
            r = Clamp255(r + cyanRed);
            g = Clamp255(g + magentaGreen);
            b = Clamp255(b + yellowBlue);
            if (preserveLightness)
            {
                int d = (l - Math.Max(r, Math.Max(g, b)) - Math.Min(r, Math.Min(g, b))) / 2;
                r = Clamp255(r + d);
                g = Clamp255(g + d);
                b = Clamp255(b + d);
            }
        }

        static void ToHsl(int r, int g, int b, out double h, out double s, out double l)
        {
            double rd = r / 255.0, gd = g / 255.0, bd = b / 255.0;
            double max = Math.Max(rd, Math.Max(gd, bd)), min = Math.Min(rd, Math.Min(gd, bd)), d = max - min;
            l = (max + min) / 2;
            h = 0; s = 0;
            if (d == 0) return;
            s = l > 0.5 ? d / (2 - max - min) : d / (max + min);
            if (max == rd) h = 60 * (((gd - bd) / d) % 6);
            else if (max == gd) h = 60 * ((bd - rd) / d + 2);
            else h = 60 * ((rd - gd) / d + 4);
        }

        static void FromHsl(double h, double s, double l, out int r, out int g, out int b)
        {
            h = ((h % 360) + 360) % 360;
            double c = (1 - Math.Abs(2 * l - 1)) * s, x = c * (1 - Math.Abs((h / 60) % 2 - 1)), m = l - c / 2;
            double rd = 0, gd = 0, bd = 0;
            if (h < 60) { rd = c; gd = x; }
            else if (h < 120) { rd = x; gd = c; }
            else if (h < 180) { gd = c; bd = x; }
            else if (h < 240) { gd = x; bd = c; }
            else if (h < 300) { rd = x; bd = c; }
            else { rd = c; bd = x; }
            r = Clamp255((int)Math.Round((rd + m) * 255));
            g = Clamp255((int)Math.Round((gd + m) * 255));
            b = Clamp255((int)Math.Round((bd + m) * 255));
        }

        static double Clamp01(double v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
        static int Clamp255(int v) { return v < 0 ? 0 : v > 255 ? 255 : v; }
    }
}
