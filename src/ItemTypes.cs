namespace MetroidRando
{
    /// <summary>
    /// The power-up kinds, each valued as the game's power-up type byte. tenmissile is only
    /// tracked while placing (the second missile placed) and is never written to the ROM.
    /// </summary>
    enum ItemTypes
    {
        bomb = 0x00,
        hijump = 0x01,
        longbeam = 0x02,
        screw = 0x03,
        morph = 0x04,
        varia = 0x05,
        wavebeam = 0x06,
        icebeam = 0x07,
        energy = 0x08,
        missile = 0x09,
        tenmissile = 0x0A
    }
}
