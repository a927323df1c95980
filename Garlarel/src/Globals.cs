/*
 * Holds the settings file location and two parallel 34-entry tables that map 16-bit codes to
 * display text. Load fills the codes from fixed values, then fills the texts from the settings
 * file, one per line in index order, or from built-in defaults when the file is absent. Save
 * writes the texts back in the same order. Unicode looks up a code in uniDwords and uses the text
 * at the same index, and WriteString does the reverse, so Load must run before any string is read
 * or written.
 */
using System.Windows.Forms;
using System.IO;

namespace Garlarel
{
    public sealed class Globals
    {
        /// <summary>
        /// Root of the drive the program runs from, so a program started from C:\Tools looks for
        /// its settings under C:\Program Files.
        /// </summary>
        public static string drive = Path.GetPathRoot(Application.StartupPath);
        public static string folder = drive + @"Program Files\Torvalio\Garlarel\";
        public static string sav = folder + @"Settings.cfg";

        /// <summary>
        /// Entry i of uniDwords pairs with entry i of uniTranslations, so both arrays must keep the
        /// same length and order.
        /// </summary>
        public static short[] uniDwords = new short[34];
        public static string[] uniTranslations = new string[34];

        public static void Load()
        {
            uniDwords[0] = -0x776F;
            uniDwords[1] = -0x766F;
            uniDwords[2] = -0x756F;
            uniDwords[3] = -0x607C;
            uniDwords[4] = -0x617C; uniDwords[5] = -0x557C; uniDwords[6] = -0x627C; uniDwords[7] = -0x6A7C; uniDwords[8] = -0x5A7C;
            uniDwords[9] = -0x5B7C; uniDwords[10] = -0x6B7C; uniDwords[11] = -0x687C; uniDwords[12] = -0x6D7C; uniDwords[13] = -0x647C;
            uniDwords[14] = -0x657C; uniDwords[15] = -0x5F7C; uniDwords[16] = -0x5E7C; uniDwords[17] = -0x5D7C; uniDwords[18] = -0x5C7C;
            uniDwords[19] = -0x597C; uniDwords[20] = -0x577C; uniDwords[21] = -0x6C7C; uniDwords[22] = -0x637C; uniDwords[23] = -0x697C;
            uniDwords[24] = -0x5D70; uniDwords[25] = -0x736F; uniDwords[26] = -0x6F6F; uniDwords[27] = -0x686F;
            uniDwords[28] = -0x696F; uniDwords[29] = -0x616F; uniDwords[30] = -0x6E6F; uniDwords[31] = -0x726F; uniDwords[32] = -0x7E7C;
            uniDwords[33] = -0x797C;

            if(File.Exists(sav)) // Settings do exist, so get em'
            {
                // Reads one line per entry in index order; if the file has fewer lines, ReadLine
                // returns null and the remaining entries become null.
                StreamReader sr = File.OpenText(sav);
                for (int i = 0; i < uniTranslations.Length; i++)
                    uniTranslations[i] = sr.ReadLine();
                sr.Close();
            }
            else // Settings don't exist, so load the default settings
            {
                // Defaults, one for each code in uniDwords order.
                uniTranslations[0] = "(X)";
                uniTranslations[1] = "(Y)";
                uniTranslations[2] = "(B)";
                uniTranslations[3] = "[ES]";
                uniTranslations[4] = "[PR]";
                uniTranslations[5] = "[BPR]";
                uniTranslations[6] = "[PP]";
                uniTranslations[7] = "[CC]";
                uniTranslations[8] = "[D]";
                uniTranslations[9] = "[BeamR]";
                uniTranslations[10] = "[BS]";
                uniTranslations[11] = "[FRC]";
                uniTranslations[12] = "[BR]";
                uniTranslations[13] = "[N]";
                uniTranslations[14] = "[M]";
                uniTranslations[15] = "[RL]";
                uniTranslations[16] = "[S]";
                uniTranslations[17] = "[SMG]";
                uniTranslations[18] = "[SR]";
                uniTranslations[19] = "[SB]";
                uniTranslations[20] = "[SGL]";
                uniTranslations[21] = "[BOMB]";
                uniTranslations[22] = "[ODD]";
                uniTranslations[23] = "[FLAG]";
                uniTranslations[24] = "[Num]";
                uniTranslations[25] = "(LT)";
                uniTranslations[26] = "(LAS)";
                uniTranslations[27] = "(RAS Up Down)";
                uniTranslations[28] = "(LAS2)";
                uniTranslations[29] = "(LT2)";
                uniTranslations[30] = "(RAS Left Right)";
                uniTranslations[31] = "(RT)";
                uniTranslations[32] = "[BansheeBoost]";
                uniTranslations[33] = "(LT3)";
            }
        }

        public static void Save()
        {
            // CreateText needs the folder to exist, so the folder is created first; any existing
            // settings file is overwritten.
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            StreamWriter sw = File.CreateText(sav);
            for (int i = 0; i < uniTranslations.Length; i++)
                sw.WriteLine(uniTranslations[i]);
            sw.Close();
        }
    }
}
