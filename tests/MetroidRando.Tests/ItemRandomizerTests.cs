/*
 * Checks ItemRandomizer against the synthetic ROM over many seeds. Each run must keep the same
 * multiset of type bytes, keep bombs out of bomb-required areas and keep morph in place when it is
 * not randomized. Every location must be collectable by a repeated sweep, power-up password
 * entries must match the new placement, and every other password entry must stay unchanged.
 * NormalGame must leave the image byte-identical. CanReach is a simplified reachability model
 * built on ItemLocationList entries, and ReadPasswordEntry decodes one table word.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace MetroidRando.Tests
{
    public class ItemRandomizerTests
    {
        /// <summary>
        /// These match the bomb, morph, icebeam and missile values of ItemTypes.
        /// </summary>
        const int BombsType = 0, MorphType = 4, IceType = 7, MissileType = 9;

        /// <summary>
        /// The synthetic password table has no entry of these types, so locations holding a beam
        /// are left out of the comparison at 640.
        /// </summary>
        static int[] BeamTypes = { 2, 6, 7 };

        [Theory]
        [InlineData("Casual", false, false)]
        [InlineData("Casual", true, true)]
        [InlineData("Intermediate", true, false)]
        [InlineData("Advanced", false, true)]
        public void Randomize_PlacesTheGameItemSetAndRewritesThePasswordTable(string rulesName, bool randomizeMorph, bool swapElevators)
        {
            var rules = (ItemPlacementRules)Enum.Parse(typeof(ItemPlacementRules), rulesName);
            // The test expects bombs to be needed in Kraid and Ridley by default, and in Norfair
            // and Ridley after the SpecifyBombRequiredAreas call below.
            GameArea[] bombAreas = swapElevators
                ? new[] { GameArea.Norfair, GameArea.Ridley }
                : new[] { GameArea.Kraid, GameArea.Ridley };
            for (int seed = 0; seed < 25; seed++)
            {
                // A fresh image is built for each seed because Randomize edits the array in place.
                byte[] rom = SyntheticRom.Build();
                var randomizer = new ItemRandomizer { PlacementRules = rules, RandomizeMorph = randomizeMorph };
                if (swapElevators)
                {
                    randomizer.SpecifyBombRequiredAreas(GameArea.Norfair, GameArea.Ridley);
                }

                Assert.True(randomizer.Randomize(rom, new Random(seed), false));
                // Randomized morph means both tunnel patches were applied; otherwise Build's 0x84
                // and 0x88 must remain.
                Assert.Equal(randomizeMorph ? new byte[] { 0x44, 0x48 } : new byte[] { 0x84, 0x88 }, new[] { rom[0x6881], rom[0x6884] });

                int[][] locations = SyntheticRom.Locations;
                // l[0] + 1 is the type byte after each location's marker. Comparing the sorted
                // lists requires a permutation of the original types.
                Assert.Equal(locations.Select(l => l[3]).OrderBy(t => t), locations.Select(l => (int)rom[l[0] + 1]).OrderBy(t => t));

                // Single also asserts that exactly one location holds bombs.
                int[] bombs = locations.Single(l => rom[l[0] + 1] == BombsType);
                Assert.DoesNotContain(AreaOf(bombs), bombAreas);
                if (!randomizeMorph)
                {
                    int[] morph = locations.Single(l => rom[l[0] + 1] == MorphType);
                    // (0x02, 0x0E) is morph's location in the Locations table, row 0643F.
                    Assert.Equal(new[] { 0x02, 0x0E }, morph.Skip(1).Take(2));
                }

                // Every item can be collected, each once its location's needs are met.
                var collected = new List<int>();
                List<ItemLocationEntry> left = ItemLocationList.ItemLocations;
                // Each pass collects every location reachable with the items held at its start.
                // ToList snapshots the pass, so removing from left inside the foreach is allowed,
                // and items found in a pass count from the next one. The loop ends after a pass
                // that collects nothing.
                for (bool progress = true; progress; )
                {
                    progress = false;
                    foreach (ItemLocationEntry location in left.Where(l => CanReach(l, collected, randomizeMorph, bombAreas)).ToList())
                    {
                        collected.Add(rom[location.RomOffset + 1]);
                        left.Remove(location);
                        progress = true;
                    }
                }
                Assert.Empty(left);

                // Each remaining location yields (type, X, Y). These must equal, as a sorted list,
                // the decoded password entries whose synthetic type is below 0x0A.
                var expected = locations.Where(l => !BeamTypes.Contains(rom[l[0] + 1]))
                    .Select(l => Tuple.Create((int)rom[l[0] + 1], l[1], l[2])).OrderBy(t => t);
                var powerUps = Enumerable.Range(0, SyntheticRom.PasswordEntries.Length)
                    .Where(i => SyntheticRom.PasswordEntries[i][0] < 0x0A)
                    .Select(i => ReadPasswordEntry(rom, i)).OrderBy(t => t);
                Assert.Equal(expected, powerUps);
                // Entries of type 0x0A and above must be unchanged.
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
            // Even with RandomizeMorph set, the tunnel bytes must stay as Build wrote them.
            Assert.Equal(SyntheticRom.Build(), rom);
        }

        private static bool CanReach(ItemLocationEntry location, List<int> items, bool randomizeMorph, GameArea[] bombAreas)
        {
            bool morph = items.Contains(MorphType);
            return (randomizeMorph || location.NoMorph || morph)
                && (!bombAreas.Contains(location.Area) || (morph && items.Contains(BombsType)))
                && location.Requisite.All(token =>
                    token == ItemRequisiteToken.M ? items.Contains(MissileType)
                    : token == ItemRequisiteToken.TM ? items.Count(i => i == MissileType) >= 2
                    : token != ItemRequisiteToken.I || items.Contains(IceType));
        }

        private static GameArea AreaOf(int[] location)
        {
            // Single requires exactly one ItemLocationList entry at that offset.
            return ItemLocationList.ItemLocations.Single(l => l.RomOffset == location[0]).Area;
        }

        private static Tuple<int, int, int> ReadPasswordEntry(byte[] rom, int index)
        {
            // Entry i is the little-endian word at 0x1039 + 2i. Morph at (0x02, 0x0E) is 4<<10 |
            // 2<<5 | 0x0E = 0x104E, which decodes back to (4, 2, 14).
            int word = rom[0x1039 + 2 * index] | (rom[0x1039 + 2 * index + 1] << 8);
            return Tuple.Create(word >> 10, (word >> 5) & 0x1F, word & 0x1F);
        }
    }
}
