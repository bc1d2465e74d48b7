namespace MetroidRando
{
    /// <summary>
    /// The 6-bit object type of a password table entry. Types below ItemTrackingBitsCount are
    /// power-ups; from it on (0x0A, the missile door) come doors and Tourian objects.
    /// </summary>
    enum ItemType
    {
        Bombs = 0x00,
        HighJump = 0x01,
        LongBeam = 0x02,
        ScrewAttack = 0x03,
        MaruMari = 0x04,
        Varia = 0x05,
        WaveBeam = 0x06,
        IceBeam = 0x07,
        EnergyTank = 0x08,
        Missiles = 0x09,
        ItemTrackingBitsCount = 0x0A
    }
}
