/*
 * Parses line-based configuration text into three groups of ROM item locations, each entry holding
 * a ROM offset and map X/Y. Lines are trimmed, and blank lines and lines starting with // are
 * skipped. A line "#n" makes group n current, a line starting with $ adds an entry to the current
 * group, and any other line is ignored. The class also holds the layout of the password tracking
 * table that ItemRandomizer reads.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MetroidRando
{
    class RomConfig
    {
        enum GroupType
        {
            FixedGroup,
            BombInclusionGroup,
            BombExclusionGroup
        }

        /// <summary>
        /// 52 entries of 2 bytes each span 104 bytes from this offset.
        /// </summary>
        public const int PasswordEntriesLocation = 0x1039;
        public const int PasswordEntrySize = 2;
        public const int PasswordEntryCount = 52;

        /// <summary>
        /// Always three groups, indexes 0 to 2, created before any line is parsed.
        /// </summary>
        private List<List<PowerupLocation>> config = new List<List<PowerupLocation>>();
        /// <summary>
        /// Null until the first # line, so any entry line before one throws.
        /// </summary>
        private List<PowerupLocation> currentGroup;

        public RomConfig(string configText)
        {
            config.Add(new List<PowerupLocation>());
            config.Add(new List<PowerupLocation>());
            config.Add(new List<PowerupLocation>());

            // read lines
            string[] lines = Regex.Split(configText, "\r\n|\r|\n");
            // The split accepts CRLF, CR and LF endings; any empty lines it yields are skipped by
            // ProcessLine.
            for (int i = 0; i < lines.Length; i++)
            {
                ProcessLine(lines[i]);
            }
        }

        /// <summary>
        /// Returns a read-only view; an index outside 0 to 2 throws from the list indexer.
        /// </summary>
        public IList<PowerupLocation> GetGroup(int index)
        {
            return config[index].AsReadOnly();
        }

        private void ProcessLine(string line)
        {
            line = line.Trim();
            if (line.StartsWith("//") || string.IsNullOrEmpty(line))
            {
                // comment
                return;
            }
            if (line.StartsWith("#"))
            {
                line = line.Substring(1);
                ParseGroupLine(line);
            }
            if (line.StartsWith("$"))
            {
                line = line.Substring(1);
                ParseEntryLine(line);
            }
        }
        
        /// <summary>
        /// The entry format is "offset @ mapX , mapY", all in hex, for example "1A2B @
        /// 05, 3". Whitespace is allowed between the parts.
        /// </summary>
        private void ParseEntryLine(string line)
        {
            if (currentGroup == null)
            {
                throw new RomConfigParseException("Entries must appear within group.");
            }
            // For "1A2B @ 05, 3" the offset is 0x1A2B = 6699, X is 5 and Y is 3; any text left
            // after Y throws.
            int byteOffset = ParseHexNumber(ref line);

            RequireSymbol(ref line, '@');
            
            int mapX = ParseHexNumber(ref line);

            RequireSymbol(ref line, ',');

            int mapY = ParseHexNumber(ref line);
            
            if (line.Trim().Length > 0)
            {
                throw new RomConfigParseException("Unexpected text.");
            }
            currentGroup.Add(new PowerupLocation(byteOffset, mapX, mapY));
        }

        private void RequireSymbol(ref string line, char c)
        {
            line = line.TrimStart();
            if (line.Length == 0 || line[0] != c)
            {
                throw new RomConfigParseException("Expected: " + c);
            }
            line = line.Substring(1);
        }

        /// <summary>
        /// Removes leading whitespace, then requires the hex run to start at position 0. With no
        /// hex digits the match is empty at index 0, so the empty string fails TryParse and throws.
        /// At most six digits are allowed, so the largest value is 0xFFFFFF, which fits in an int.
        /// </summary>
        private int ParseHexNumber(ref string line)
        {
            line = line.TrimStart();
            var match = Regex.Match(line, "[0-9a-fA-F]+");
            if (match.Index > 0)
            {
                throw new RomConfigParseException("Expected: hex number");
            }
            string hex = line.Substring(0, match.Length);
            line = line.Substring(match.Length);
            if (hex.Length > 6)
            {
                throw new RomConfigParseException("Hex number too large.");
            }
            int result;
            if (!int.TryParse(hex, 
                System.Globalization.NumberStyles.HexNumber,
                null, out result))
            {
                throw new RomConfigParseException("Expected: hex number");
            }
            return result;
        }

        /// <summary>
        /// Accepts only 0, 1 or 2; selecting a group again appends further entries to it.
        /// </summary>
        private void ParseGroupLine(string line)
        {
            int index;
            if (!int.TryParse(line, out index) || index < 0 || index > 2)
            {
                throw new RomConfigParseException("Invalid group number");
            }
            currentGroup = config[index];
        }
    }

    /// <summary>
    /// Set only through the constructor, so each entry is immutable once parsed.
    /// </summary>
    struct PowerupLocation
    {
        public PowerupLocation(int offset, int x, int y) : this()
        {
            this.Offset = offset;
            this.MapX = x;
            this.MapY = y;
        }

        public int Offset { get; private set; }
        public int MapX { get; private set; }
        public int MapY { get; private set; }
    }
}
