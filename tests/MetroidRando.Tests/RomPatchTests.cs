/*
 * Checks QndIps.ApplyPatch and the patch resources against the synthetic ROM. AssertChanged
 * compares with a fresh Build, so any stray write fails a test. Each resource must change exactly
 * the listed bytes, and the tunnel patches only their two bytes. Malformed patches must return
 * false, and an RLE record must fill its run. Ips turns spaced hex text into patch bytes after the
 * header.
 */
using System.Linq;
using MetroidRando.Properties;
using Xunit;

namespace MetroidRando.Tests
{
    public class RomPatchTests
    {
        [Fact]
        public void IpsResources_ChangeExactlyTheNamedBytes()
        {
            // The last two offsets, 0x1C93F and 0x1C940, fall inside the six-byte run Build writes
            // at 0x1C93B.
            AssertIpsChanges(Resources.FasterScrollingPatch,
                new[] { 0x1CA45, 0x1CA46, 0x1CA47, 0x1CA48, 0x1CA49, 0x1CA4A, 0x1CA4B, 0x1CA4C, 0x1CA4D, 0x1CA4E, 0x1C93F, 0x1C940 },
                new byte[] { 0x20, 0xF1, 0xE1, 0x20, 0xF1, 0xE1, 0x20, 0xF1, 0xE1, 0x60, 0x35, 0xCA });
            // All three offsets lie in the 26 bytes Build copies to 0x1C010.
            AssertIpsChanges(Resources.NewRng, new[] { 0x1C013, 0x1C018, 0x1C01F }, new byte[] { 0x03, 0x07, 0x2B });
            // The elevator patch must apply yet change no byte of the synthetic image.
            AssertIpsChanges(Resources.ElevatorSwapPatch, new int[0], new byte[0]);
        }

        [Fact]
        public void MorphMovePatches_OpenTheStartTunnel()
        {
            byte[] rom = SyntheticRom.Build();

            Patch.MorphMoveLayoutChange1.Apply(rom);
            Patch.MorphMoveLayoutChange2.Apply(rom);

            AssertChanged(rom, new[] { 0x6881, 0x6884 }, new byte[] { 0x44, 0x48 });
        }

        /// <summary>
        /// In the first case, offset 0x2000F plus length 2 reaches 0x20011, past Size 0x20010. The
        /// second claims 5 bytes but gives 2, and the third ends without the end marker.
        /// </summary>
        [Theory]
        [InlineData("02000F 0002 5555 454F46")]    // record past the ROM's end
        [InlineData("000010 0005 5555")]           // truncated record
        [InlineData("000010 0001 55")]             // no EOF
        public void ApplyPatch_BadPatch_ReturnsFalse(string records)
        {
            Assert.False(QndIps.ApplyPatch(SyntheticRom.Build(), Ips(records)));
        }

        [Fact]
        public void ApplyPatch_RleRecord_FillsTheRun()
        {
            byte[] rom = SyntheticRom.Build();

            // A zero size marks RLE: run length 0x0003, then fill byte 0x7F, from offset 0x20.
            Assert.True(QndIps.ApplyPatch(rom, Ips("000020 0000 0003 7F 454F46")));
            AssertChanged(rom, new[] { 0x20, 0x21, 0x22 }, new byte[] { 0x7F, 0x7F, 0x7F });
        }

        /// <summary>
        /// "PATCH" followed by the given hex bytes.
        /// </summary>
        private static byte[] Ips(string records)
        {
            string hex = "5041544348" + records.Replace(" ", "");
            // Each pair of hex digits becomes one byte.
            return Enumerable.Range(0, hex.Length / 2).Select(i => System.Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }

        private static void AssertIpsChanges(byte[] patch, int[] offsets, byte[] values)
        {
            byte[] rom = SyntheticRom.Build();
            Assert.True(QndIps.ApplyPatch(rom, patch));
            AssertChanged(rom, offsets, values);
        }

        private static void AssertChanged(byte[] rom, int[] offsets, byte[] values)
        {
            byte[] original = SyntheticRom.Build();
            Assert.Equal(values, offsets.Select(o => rom[o]));
            // Every index that differs from a fresh Build must be listed, and the indices come out
            // ascending, hence the OrderBy.
            Assert.Equal(offsets.OrderBy(o => o), Enumerable.Range(0, rom.Length).Where(i => rom[i] != original[i]));
        }
    }
}
