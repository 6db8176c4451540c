/*
 * Maps a channel index to a fixed default display color, so each channel starts out with a
 * distinct color. Indices 0 to 15 each get their own named color, and any other value, including
 * negatives, gets black. BaseChannelViewModel calls this once, in its constructor, to seed
 * PreferredColor.
 */
using System.Windows.Media;

namespace HTControlEditor.Common
{
    public static class Util
    {
        /// <summary>
        /// The sixteen cases match the limit of 16 in ConstantDefinitions.MaxPWMChannels and
        /// MaxDataChannels, so every valid channel gets its own color.
        /// </summary>
        public static Color ColorByDefault(int index)
        {
            switch (index)
            {
                case 0:
                    return Colors.Green;
                case 1:
                    return Colors.Brown;
                case 2:
                    return Colors.Gray;
                case 3:
                    return Colors.Blue;
                case 4:
                    return Colors.Red;
                case 5:
                    return Colors.Orange;
                case 6:
                    return Colors.Olive;
                case 7:
                    return Colors.BurlyWood;
                case 8:
                    return Colors.DarkViolet;
                case 9:
                    return Colors.Fuchsia;
                case 10:
                    return Colors.MediumPurple;
                case 11:
                    return Colors.SaddleBrown;
                case 12:
                    return Colors.SteelBlue;
                case 13:
                    return Colors.MediumOrchid;
                case 14:
                    return Colors.MediumSeaGreen;
                case 15:
                    return Colors.LightCoral;
                // Any index outside 0 to 15, such as 16 or -1, falls through to here and gets
                // black.
                default:
                    return Colors.Black;
            }
        }
    }
}
