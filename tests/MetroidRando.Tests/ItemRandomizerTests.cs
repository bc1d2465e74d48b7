using System;
using System.Linq;
using Xunit;

namespace MetroidRando.Tests
{
    public class ItemRandomizerTests
    {
        const int BombsType = 0, MorphType = 4;

        static int[] BeamTypes = { 2, 6, 7 };

        [Theory]
        [InlineData("Casual", false, false)]
        [InlineData("Casual", true, true)]
        [InlineData("Intermediate", true, false)]
        [InlineData("Advanced", false, true)]
        public void Randomize_PlacesTheGameItemSetAndRewritesThePasswordTable(string rulesName, bool randomizeMorph, bool swapElevators)
        {
            var rules = (ItemPlacementRules)Enum.Parse(typeof(ItemPlacementRules), rulesName);
            GameArea[] bombAreas = swapElevators
                ? new[] { GameArea.Norfair, GameArea.Ridley }
                : new[] { GameArea.Kraid, GameArea.Ridley };
            for (int seed = 0; seed < 25; seed++)
            {
                byte[] rom = SyntheticRom.Build();
                var randomizer = new ItemRandomizer { PlacementRules = rules, RandomizeMorph = randomizeMorph };
                if (swapElevators)
                {
                    randomizer.SpecifyBombRequiredAreas(GameArea.Norfair, GameArea.Ridley);
                }

                Assert.True(randomizer.Randomize(rom, new Random(seed), false));

                int[][] locations = SyntheticRom.Locations;
                Assert.Equal(locations.Select(l => l[3]).OrderBy(t => t), locations.Select(l => (int)rom[l[0] + 1]).OrderBy(t => t));

                int[] bombs = locations.Single(l => rom[l[0] + 1] == BombsType);
                Assert.DoesNotContain(AreaOf(bombs), bombAreas);
                if (!randomizeMorph)
                {
                    int[] morph = locations.Single(l => rom[l[0] + 1] == MorphType);
                    Assert.Equal(new[] { 0x02, 0x0E }, morph.Skip(1).Take(2));
                }

                var expected = locations.Where(l => !BeamTypes.Contains(rom[l[0] + 1]))
                    .Select(l => Tuple.Create((int)rom[l[0] + 1], l[1], l[2])).OrderBy(t => t);
                var powerUps = Enumerable.Range(0, SyntheticRom.PasswordEntries.Length)
                    .Where(i => SyntheticRom.PasswordEntries[i][0] < 0x0A)
                    .Select(i => ReadPasswordEntry(rom, i)).OrderBy(t => t);
                Assert.Equal(expected, powerUps);
                for (int i = 0; i < SyntheticRom.PasswordEntries.Length; i++)
                {
                    int[] entry = SyntheticRom.PasswordEntries[i];
                    if (entry[0] >= 0x0A)
                    {
                        Assert.Equal(Tuple.Create(entry[0], entry[1], entry[2]), ReadPasswordEntry(rom, i));
                    }
                }
            }
        }

        [Fact]
        public void Randomize_NormalGame_LeavesTheRomAlone()
        {
            byte[] rom = SyntheticRom.Build();
            var randomizer = new ItemRandomizer { PlacementRules = ItemPlacementRules.NormalGame, RandomizeMorph = true };

            Assert.True(randomizer.Randomize(rom, new Random(1), false));
            Assert.Equal(SyntheticRom.Build(), rom);
        }

        [Fact]
        public void Randomize_RandomizedMorph_OpensTheTunnelAndVariesTheMorphLocation()
        {
            var morphLocations = Enumerable.Range(0, 30).Select(seed =>
            {
                byte[] rom = SyntheticRom.Build();
                var randomizer = new ItemRandomizer { PlacementRules = ItemPlacementRules.Casual, RandomizeMorph = true };
                randomizer.Randomize(rom, new Random(seed), false);
                Assert.Equal(new byte[] { 0x44, 0x48 }, new[] { rom[0x6881], rom[0x6884] });
                return SyntheticRom.Locations.Single(l => rom[l[0] + 1] == MorphType)[0];
            });

            Assert.True(morphLocations.Distinct().Count() > 1);
        }

        private static GameArea AreaOf(int[] location)
        {
            return ItemLocationList.ItemLocations.Single(l => l.RomOffset == location[0]).Area;
        }

        private static Tuple<int, int, int> ReadPasswordEntry(byte[] rom, int index)
        {
            int word = rom[0x1039 + 2 * index] | (rom[0x1039 + 2 * index + 1] << 8);
            return Tuple.Create(word >> 10, (word >> 5) & 0x1F, word & 0x1F);
        }
    }
}
