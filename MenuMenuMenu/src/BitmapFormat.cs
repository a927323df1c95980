/*
 * Bitmap pixel formats and texture types share one enum, so explicit values repeat: _2D equals A8,
 * and _3D equals Y8.
 */
namespace Menu_Menu_Menu
{
    public enum BitmapFormat
    {
        A8 = 0x0, Y8,AY8, A8Y8, R5G6B5 = 0x06,
        A1R5G5B5 = 0x08, A4R4G4B4, X8R8G8B8, A8R8G8B8,
        DXT1 = 0x0E, DXT2_3, DXT4_5, P8, _2D = 0x00, _3D, Cubemap, Lightmap = 0x12, Unknown = 0x16,
    }
}
