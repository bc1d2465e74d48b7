using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using MetroidRando.Properties;

namespace MetroidRando
{
    /// <summary>
    /// The game's power-up locations: ROM offsets and map positions from the DefaultConfig
    /// resource, areas and requisites from the RequisiteList resource, joined by map position.
    /// </summary>
    static class ItemLocationList
    {
        /// <summary>
        /// Each read builds fresh entries with their own requisite lists, since a randomization
        /// attempt edits them in place.
        /// </summary>
        public static List<ItemLocationEntry> ItemLocations
        {
            get
            {
                // RequisiteList lines: "X,Y Area token token ...", hex map position; "//" starts a comment.
                var requisites = new Dictionary<Point, string[]>();
                foreach (string line in Regex.Split(Resources.RequisiteList, "\r\n|\r|\n"))
                {
                    string[] parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 2 || parts[0].StartsWith("//"))
                    {
                        continue;
                    }
                    string[] xy = parts[0].Split(',');
                    requisites.Add(new Point(ParseHex(xy[0]), ParseHex(xy[1])), parts.Skip(1).ToArray());
                }

                var config = new RomConfig(Resources.DefaultConfig);
                var locations = new List<ItemLocationEntry>();
                for (int group = 0; group < 3; group++)
                {
                    foreach (PowerupLocation location in config.GetGroup(group))
                    {
                        var mapLocation = new Point(location.MapX, location.MapY);
                        string[] requisite = requisites[mapLocation];
                        locations.Add(new ItemLocationEntry(
                            (GameArea)Enum.Parse(typeof(GameArea), requisite[0]),
                            mapLocation,
                            location.Offset,
                            requisite.Skip(1).Select(ParseToken).ToList()));
                    }
                }
                return locations;
            }
        }

        private static int ParseHex(string text)
        {
            return int.Parse(text, NumberStyles.HexNumber);
        }

        private static ItemRequisiteToken ParseToken(string text)
        {
            switch (text)
            {
                case "(":
                    return ItemRequisiteToken.Open_paren;
                case ")":
                    return ItemRequisiteToken.Close_paren;
                default:
                    return (ItemRequisiteToken)Enum.Parse(typeof(ItemRequisiteToken), text);
            }
        }
    }
}
