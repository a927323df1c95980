using System;
using System.IO;
using System.Windows.Forms;

namespace Bunker
{
    /// <summary>
    /// All settings are static, so they are shared by the whole program.
    /// </summary>
    public sealed class Pref
    {
        public static bool activateTagsTabOnSelection = true;
        public static bool renderLightmap = true;
        public static bool renderSkybox = true;

        //External Maps Store Locations
        public static string
            mainmenuLoc,
            MPSharedLoc,
            SPSharedLoc;

        //Boolean for checking if game is currently paused or not
        public static bool paused;


        /// <summary>
        /// Saves Bunkers current preferences
        /// in the Preferences.cfg file.
        /// </summary>
        public static void SavePreferences()
        {
            //Get root of the drive the program runs from
            string Root = Path.GetPathRoot(Application.StartupPath);

            //Where the Bunker Directory is located
            string BunkerDir = Root + @"Program Files\TorvaLio\HaloView\",
                   BunkerPref = BunkerDir + "Preferences.cfg";

            //If the Directory dont exist, create it
            if (!Directory.Exists(BunkerDir))
                Directory.CreateDirectory(BunkerDir);

            //Obtain a StreamWriter to write in data
            StreamWriter sw = File.CreateText(BunkerPref);

            //Write all Data to file
            sw.WriteLine(mainmenuLoc);
            sw.WriteLine(MPSharedLoc);
            sw.WriteLine(SPSharedLoc);
            sw.WriteLine(activateTagsTabOnSelection);
            sw.WriteLine(renderLightmap);
            sw.WriteLine(renderSkybox);
            sw.Close();
        }

        /// <summary>
        /// Loads all of Bunkers preferences from
        /// the Preferences.cfg file.
        /// </summary>
        public static void LoadPreferences()
        {
            //Get root of the drive the program runs from
            string Root = Path.GetPathRoot(Application.StartupPath);

            //Where the Bunker Directory is located
            string BunkerDir = Root + @"Program Files\TorvaLio\HaloView\",
                   BunkerPref = BunkerDir + "Preferences.cfg";

            if (File.Exists(BunkerPref))
            {
                //Obtain a stream reader to process pref file data lines
                using StreamReader sr = File.OpenText(BunkerPref);

                //Read all Pre data to LoadMap on Start-up
                mainmenuLoc = sr.ReadLine();
                MPSharedLoc = sr.ReadLine();
                SPSharedLoc = sr.ReadLine();
                // Convert.ToBoolean accepts only "True" or "False", ignoring case. A shorter or
                // hand-edited file gives a null line, which reads as false; any other text throws
                // a FormatException.
                activateTagsTabOnSelection = Convert.ToBoolean(sr.ReadLine());
                renderLightmap = Convert.ToBoolean(sr.ReadLine());
                renderSkybox = Convert.ToBoolean(sr.ReadLine());

                // Both loaders depend on one fixed line order: three map paths, then the three
                // display flags. Adding, removing or reordering a setting must change the save and
                // the load together, or every later value is read into the wrong field.
            }
        }

        public static string NeededExternalMapPath(RawLocations type)
        {
            //External Map Name
            string MapName = "";

            //External Map Type
            RawLocations Type = RawLocations.Internal;

            switch (type)
            {
                case RawLocations.MainMenu:
                    MapName = "mainmenu.map";
                    Type = RawLocations.MainMenu;
                    break;
                case RawLocations.Shared:
                    MapName = "shared.map";
                    Type = RawLocations.Shared;
                    break;
                case RawLocations.Single_Player_Shared:
                    MapName = "single_player_shared.map";
                    Type = RawLocations.Single_Player_Shared;
                    break;
            }

            //Create Dialog
            SelectExternalMap dlg = new SelectExternalMap(MapName, Type);
            // The dialog is expected to store the chosen path in the matching static field,
            // because the method reads that field back afterwards. If the user cancels, the old or
            // empty value comes back.
            dlg.ShowDialog();

            // The returned value comes from the field, not from anything the dialog returns, so
            // the caller may still get a missing or empty path.
            switch (type)
            {
                case RawLocations.MainMenu:
                    return mainmenuLoc;
                case RawLocations.Shared:
                    return MPSharedLoc;
                case RawLocations.Single_Player_Shared:
                    return SPSharedLoc;
                default:
                    return null;
            }
        }

        public static string GetMapFromType(RawLocations type)
        {
            switch (type)
            {
                case RawLocations.MainMenu:
                    // A null path, as when no settings file was loaded, fails the empty check but
                    // is then caught by File.Exists, which returns false for null. Either way the
                    // user is asked to locate the map.
                    if (mainmenuLoc == string.Empty || !File.Exists(mainmenuLoc))
                        return NeededExternalMapPath(RawLocations.MainMenu);
                    return mainmenuLoc;

                case RawLocations.Shared:
                    if (MPSharedLoc == string.Empty || !File.Exists(MPSharedLoc))
                        return NeededExternalMapPath(RawLocations.Shared);
                    return MPSharedLoc;

                case RawLocations.Single_Player_Shared:
                    if (SPSharedLoc == string.Empty || !File.Exists(SPSharedLoc))
                        return NeededExternalMapPath(RawLocations.Single_Player_Shared);
                    return SPSharedLoc;
            }
            // Any other map type, such as Internal, needs no external file and gives null.
            return null;
        }
    }
}
