namespace MetroidRando
{
    /// <summary>
    /// Bytes to write at one ROM offset.
    /// </summary>
    class Patch
    {
        /// <summary>
        /// These two redraw the lower blocks of the start-area tunnel (Brinstar room 19) over the
        /// upper ones, so the tunnel can be crossed without the morph ball.
        /// </summary>
        public static readonly Patch MorphMoveLayoutChange1 = new Patch(0x6881, 0x44);
        public static readonly Patch MorphMoveLayoutChange2 = new Patch(0x6884, 0x48);

        private readonly int offset;
        private readonly byte[] data;

        public Patch(int offset, params byte[] data)
        {
            this.offset = offset;
            this.data = data;
        }

        public void Apply(byte[] rom)
        {
            data.CopyTo(rom, offset);
        }
    }
}
