namespace MetroidRando
{
    /// <summary>
    /// One word of the password item table, low byte first: [XXXYYYYY][IIIIIIXX], with I the
    /// 6-bit type, X the map X and Y the map Y (5 bits each).
    /// </summary>
    struct PasswordEntry
    {
        public PasswordEntry(int offset, ItemType type) : this()
        {
            this.Offset = offset;
            this.Type = type;
        }

        public int Offset { get; private set; }
        public ItemType Type { get; private set; }

        public static ItemType GetItemType(byte[] rom, int offset)
        {
            return (ItemType)(rom[offset + 1] >> 2);
        }

        public static void SetInfo(byte[] rom, int offset, ItemTypes type, byte x, byte y)
        {
            int word = ((int)type << 10) | ((x & 0x1F) << 5) | (y & 0x1F);
            rom[offset] = (byte)word;
            rom[offset + 1] = (byte)(word >> 8);
        }
    }
}
