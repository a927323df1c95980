using System.IO;

namespace Bunker
{
    /// <summary>
    /// The script-reference strings: an index of offsets into a block of zero-ended strings.
    /// </summary>
    public class Strings
    {
        public string[] stringsList;

        public Strings(BinaryReader br, int count, int indexOffset, int stringsOffset)
        {
            stringsList = new string[count];
            for (int i = 0; i < count; i++)
            {
                br.BaseStream.Position = indexOffset + (i * 4);
                br.BaseStream.Position = stringsOffset + br.ReadInt32();
                stringsList[i] = "";
                char b;
                while ((b = br.ReadChar()) != '\0')
                    stringsList[i] += b;
            }
        }
    }
}
