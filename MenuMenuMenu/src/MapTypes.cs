/*
 * Lists the kinds of map file this code can name.
 */
namespace Menu_Menu_Menu
{
    public enum MapTypes { Single_Player_Map, Multi_Player_Map, MainMenu, Shared, Single_Player_Shared, }
}
