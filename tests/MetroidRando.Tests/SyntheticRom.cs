/*
 * Builds a fresh zero-filled image on each call, so tests can change one and compare it with
 * another. Build writes a seven-byte header, then each location's marker and vanilla type byte. It
 * then writes the 59 password words from 0x1039 and fixed bytes at the tunnel, scrolling and
 * random-number offsets. Both tables come from hex text through Parse. Tests use Build both as the
 * input to change and as the unchanged reference.
 */
using System;
using System.Linq;

namespace MetroidRando.Tests
{
    /// <summary>
    /// A zero-filled ROM image holding only the bytes the program reads and patches.
    /// </summary>
    static class SyntheticRom
    {
        /// <summary>
        /// This is 131,088 bytes, so index 0x2000F is the last. An IPS record at 0x2000F with
        /// length 2 runs past the end.
        /// </summary>
        public const int Size = 0x20010;

        /// <summary>
        /// The 38 power-up locations: file offset, map X, map Y, vanilla type byte.
        /// </summary>
        public static readonly int[][] Locations = Parse(
            "063F0 0F 02 5|063F9 18 03 9|063FF 1B 03 8|06408 07 05 2|0640E 19 05 0|0641B 19 07 8|" +
            "06424 13 09 7|06431 12 0B 9|0643F 02 0E 4|06445 09 0E 8|0A2EE 1B 0A 9|0A2F4 1C 0A 9|" +
            "0A302 1A 0B 9|0A308 1B 0B 9|0A30E 1C 0B 9|0A317 1A 0C 7|0A328 12 0E 9|0A331 11 0F 9|" +
            "0A338 13 0F 9|0A33E 14 0F 9|0A350 0F 10 3|0A36F 1B 11 1|0A382 1A 13 8|0A395 1C 14 9|" +
            "0A39E 12 15 6|0A3AC 13 16 9|0A3B2 14 16 9|12292 04 15 9|12298 09 15 9|122A1 0A 16 8|" +
            "122AA 0A 19 9|122B3 05 1B 9|122C3 08 1D 8|16222 12 18 9|16230 11 19 8|16239 18 1B 9|" +
            "16242 0F 1D 8|1624B 14 1E 9");

        /// <summary>
        /// The 59 password table entries from 0x1039: type, map X, map Y.
        /// </summary>
        public static readonly int[][] PasswordEntries = Parse(
            "4 02 0E|9 12 0B|A 07 05|A 04 02|8 19 07|A 19 05|0 19 05|A 13 09|9 18 03|8 1B 03|" +
            "A 0F 02|5 0F 02|8 09 0E|9 12 0E|9 11 0F|A 1A 0C|9 1B 0A|9 1C 0A|9 1C 0B|9 1B 0B|" +
            "9 1A 0B|9 14 0F|9 13 0F|A 1B 11|1 1B 11|A 0F 10|3 0F 10|9 13 16|9 14 16|A 12 15|" +
            "8 1A 13|9 1C 14|A 07 15|9 09 15|9 04 15|A 07 16|8 0A 16|A 07 18|A 03 1B|9 05 1B|" +
            "9 0A 19|A 08 1D|8 08 1D|9 12 18|A 11 19|8 11 19|9 14 1E|A 10 1D|8 0F 1D|9 18 1B|" +
            "A 03 07|A 09 07|A 09 0B|F 0 0|10 0 0|11 0 0|12 0 0|13 0 0|E 0 0");

        public static byte[] Build()
        {
            // Every byte not written below stays 0.
            var rom = new byte[Size];
            new byte[] { 0x4E, 0x45, 0x53, 0x1A, 0x08, 0x00, 0x11 }.CopyTo(rom, 0);
            foreach (int[] location in Locations)
            {
                // The type byte follows this marker at offset + 1, where the randomizer and the
                // tests read it.
                rom[location[0]] = 0x02;
                rom[location[0] + 1] = (byte)location[3];
            }
            for (int i = 0; i < PasswordEntries.Length; i++)
            {
                int[] e = PasswordEntries[i];
                // This is PasswordEntry.SetInfo's layout without masking: row "4 02 0E" gives
                // 0x104E, stored as 0x4E then 0x10. The 59 words fill 0x1039 up to 0x10AF.
                int word = (e[0] << 10) | (e[1] << 5) | e[2];
                rom[0x1039 + 2 * i] = (byte)word;
                rom[0x1039 + 2 * i + 1] = (byte)(word >> 8);
            }
            // Start-area tunnel objects, door scrolling JSRs, random-number routine.
            rom[0x6881] = 0x84;
            // The morph tunnel patches replace these two with 0x44 and 0x48.
            rom[0x6884] = 0x88;
            // This fills 0x1C93B to 0x1C940; the scrolling patch rewrites its last two bytes.
            new byte[] { 0x20, 0xF1, 0xE1, 0x20, 0xF1, 0xE1 }.CopyTo(rom, 0x1C93B);
            // This fills 0x1C010 to 0x1C029; the random-number patch changes 0x1C013, 0x1C018 and
            // 0x1C01F.
            new byte[] { 0x8A, 0x48, 0xA2, 0x05, 0xA5, 0x2E, 0x18, 0x69, 0x05, 0x85, 0x2E, 0xA5, 0x2F,
                0x18, 0x69, 0x13, 0x85, 0x2F, 0xCA, 0xD0, 0xEF, 0x68, 0xAA, 0xA5, 0x2E, 0x60 }.CopyTo(rom, 0x1C010);
            return rom;
        }

        private static int[][] Parse(string table)
        {
            // Every field is hex, so "10" in PasswordEntries is 0x10. Fields must be separated by
            // exactly one space.
            return table.Split('|')
                .Select(row => row.Split(' ').Select(n => Convert.ToInt32(n, 16)).ToArray())
                .ToArray();
        }
    }
}
