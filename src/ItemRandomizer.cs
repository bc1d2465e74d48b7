/*
 * Randomizes item placement in a ROM image so every item stays reachable. Randomize builds a
 * shuffled copy of the location list and an ordered item list. It places each item at a location
 * whose prerequisite tokens are met by the items already placed, and retries the whole pass up to
 * MaxAttemptCount times. Only a complete pass writes item bytes and password-tracking entries into
 * the ROM. Placement state lives in instance lists that each attempt clears, and Randomize must
 * set Rand before any shuffle or placement helper runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MetroidRando
{
    class ItemRandomizer
    {
        /// <summary>
        /// Number of full placement passes tried before Randomize gives up and returns false.
        /// </summary>
        const int MaxAttemptCount = 100;
        /// <summary>
        /// With the single icebeam and the energy tanks, group 2 starts with 1 + 19 + 8 = 28 items
        /// before any are moved to group 1.
        /// </summary>
        const int ItemGroup2MissileCount = 19;
        const int ItemGroup2ETankCount = 8;

        /// <summary>
        /// Groups are placed in order 0, 1, 2, so earlier groups are placed while fewer items count
        /// as owned, which limits them to locations with looser prerequisites.
        /// </summary>
        static readonly ItemTypes[] ItemGroup0 = { ItemTypes.morph };
        /// <summary>
        /// Nine items; with icebeam also in group 2, a full list has 38 items, of which 34 are not
        /// beams and so need a password tracking slot.
        /// </summary>
        static readonly ItemTypes[] ItemGroup1 = { ItemTypes.bomb, ItemTypes.longbeam,
            ItemTypes.wavebeam, ItemTypes.icebeam, ItemTypes.screw, ItemTypes.varia, ItemTypes.hijump,
            ItemTypes.missile, ItemTypes.missile };
        static readonly ItemTypes[] ItemGroup2 = { ItemTypes.icebeam };
        // Group2 has the missile and energy lists appended

        private List<ItemLocationEntry> Locations = new List<ItemLocationEntry>();
        /// <summary>
        /// Items in the order PlaceItemList consumes them, as built by CreateItemList.
        /// </summary>
        private List<ItemTypes> ItemsToPlace = new List<ItemTypes>();
        /// <summary>
        /// Distinct item kinds owned so far, used by the prerequisite checks; a second missile is
        /// recorded as tenmissile.
        /// </summary>
        private List<ItemTypes> PlacedItemTypes = new List<ItemTypes>();
        /// <summary>
        /// Parallel to AllPlacedItemsLocations: index i of both lists describes the same placement,
        /// in placement order.
        /// </summary>
        private List<ItemTypes> AllPlacedItems = new List<ItemTypes>();
        private List<ItemLocationEntry> AllPlacedItemsLocations = new List<ItemLocationEntry>();
        /// <summary>
        /// Set in Randomize; ShuffleList, MoveItemsFromGroup2ToGroup1 and PlaceItemList all draw
        /// from it.
        /// </summary>
        private Random Rand;
        private byte[] rom;

        /// <summary>
        /// Kraid and Ridley default to needing bombs; Norfair and Tourian default to false.
        /// </summary>
        public ItemRandomizer()
        {
            NeedBombsForKraid = true;
            NeedBombsForRidley = true;
        }

        /// <summary>
        /// Overwrites all four flags, so only the named areas need bombs afterwards; passing the
        /// same area twice leaves just one area requiring them.
        /// </summary>
        public void SpecifyBombRequiredAreas(GameArea area1, GameArea area2)
        {
            NeedBombsForKraid = (area1 == GameArea.Kraid || area2 == GameArea.Kraid);
            NeedBombsForNorfair = (area1 == GameArea.Norfair || area2 == GameArea.Norfair);
            NeedBombsForRidley = (area1 == GameArea.Ridley || area2 == GameArea.Ridley);
            NeedBombsForTourian = (area1 == GameArea.Tourian || area2 == GameArea.Tourian);
        }

        public bool RandomizeMorph
        {
            get;
            set;
        }

        public ItemPlacementRules PlacementRules
        {
            get;
            set;
        }

        public bool NeedBombsForKraid { get; set; }
        public bool NeedBombsForNorfair { get; set; }
        public bool NeedBombsForRidley { get; set; }
        public bool NeedBombsForTourian { get; set; }

        public bool Success { get; private set; }
        public bool Logged { get; private set; }

        /// <summary>
        /// Prefixes the token to each location's list in the area: an empty list becomes [B], and
        /// [M, Or, H] becomes [B, And, (, M, Or, H, )], keeping the old expression as one operand
        /// of the new And.
        /// </summary>
        private void AddAreaRequirement(GameArea area, ItemRequisiteToken requirement)
        {
            Log("Adding bomb requirement to all items in " + area.ToString());
            for (int i = 0; i < Locations.Count; i++)
            {
                if (Locations[i].Area != area)
                {
                    continue;
                }
                List<ItemRequisiteToken> reqs = Locations[i].Requisite;
                reqs.Insert(0, requirement);
                if (reqs.Count != 1)
                {
                    reqs.Insert(1, ItemRequisiteToken.And);
                    reqs.Insert(2, ItemRequisiteToken.Open_paren);
                    reqs.Add(ItemRequisiteToken.Close_paren);
                }
            }
        }

        /// <summary>
        /// Returns true at once for NormalGame without touching the ROM; otherwise stores the ROM
        /// and generator for the helpers and loops until a pass succeeds or the attempt limit is
        /// reached.
        /// </summary>
        public bool Randomize(byte[] ROM, Random rnd, bool logged)
        {
            Logged = logged;
            Log("Item randomization rule: " + PlacementRules.ToString() +
                (RandomizeMorph ? ", randomize morph" : ""));
            // Each return path below undoes this indent.
            if (logged)
            {
                RandoLog.IncreaseIndent();
            }
            if (PlacementRules == ItemPlacementRules.NormalGame)
            {
                // normal game
                if (logged)
                {
                    RandoLog.DecreaseIndent();
                }
                return true;
            }

            rom = ROM;
            Rand = rnd;

            // Applied once before the retry loop, so failed attempts do not repeat the patches.
            if (RandomizeMorph)
            {
                Log("Modifying screen layouts for morph randomization");
                Patch.MorphMoveLayoutChange1.Apply(ROM);
                Patch.MorphMoveLayoutChange2.Apply(ROM);
            }

            int attemptCount = 0;

            do
            {
                // PlaceItemList clears this when some item has no valid location.
                Success = true;
                ItemsToPlace.Clear();
                PlacedItemTypes.Clear();
                AllPlacedItems.Clear();
                AllPlacedItemsLocations.Clear();

                // A fresh copy is shuffled on each attempt; PlaceItemList removes each location it
                // fills from this list.
                Locations.Clear();
                Locations.AddRange(ItemLocationList.ItemLocations);
                ShuffleList(Locations);

                if (NeedBombsForKraid)
                {
                    AddAreaRequirement(GameArea.Kraid, ItemRequisiteToken.B);
                }
                if (NeedBombsForNorfair)
                {
                    AddAreaRequirement(GameArea.Norfair, ItemRequisiteToken.B);
                }
                if (NeedBombsForRidley)
                {
                    AddAreaRequirement(GameArea.Ridley, ItemRequisiteToken.B);
                }
                if (NeedBombsForTourian)
                {
                    AddAreaRequirement(GameArea.Tourian, ItemRequisiteToken.B);
                }

                CreateItemList();

                PlaceItemList(ItemsToPlace);

                // The ROM is written only after a full pass, so a failed attempt leaves item bytes
                // as they were.
                if (Success)
                {
                    Log("Updating item data");
                    ApplyPlacementToItemData();

                    // replace bits in password entries
                    Log("Updating item password-tracking data");
                    ApplyPlacementToTrackingData();
                }
                else if (logged)
                {
                    // The failure is logged one indent level out, then the indent is restored for
                    // the next attempt.
                    RandoLog.DecreaseIndent();
                    Log("! Item randomization failed: no location where item would be accessible. Trying again!");
                    RandoLog.IncreaseIndent();
                }

                attemptCount++;
            }
            while (!Success && attemptCount < MaxAttemptCount);

            Log(Success ? "Item randomization succeeded!" : "Item randomization failed!");

            if (logged)
            {
                RandoLog.DecreaseIndent();
            }

            return Success;
        }

        /// <summary>
        /// Builds ItemsToPlace as group 0, then shuffled group 1, then shuffled group 2.
        /// </summary>
        private void CreateItemList()
        {
            ItemsToPlace.Clear();

            var group0 = new List<ItemTypes>(ItemGroup0);
            var group1 = new List<ItemTypes>(ItemGroup1);
            var group2 = new List<ItemTypes>(ItemGroup2);
            // add missiles and energies to group2
            for (int i = 0; i < ItemGroup2MissileCount; i++)
            {
                group2.Add(ItemTypes.missile);
            }
            for (int i = 0; i < ItemGroup2ETankCount; i++)
            {
                group2.Add(ItemTypes.energy);
            }

            // Group 0 is left empty, so morph is shuffled with group 1 instead of being placed
            // first.
            if (RandomizeMorph)
            {
                // move morph to group 1
                group0.Remove(ItemTypes.morph);
                group1.Add(ItemTypes.morph);
            }

            // Intermediate moves 2 random group-2 items into group 1, Advanced moves 4, and any
            // other rule moves none; this happens before shuffling.
            if (PlacementRules == ItemPlacementRules.Intermediate)
            {
                MoveItemsFromGroup2ToGroup1(2, group2, group1);
            }
            else if (PlacementRules == ItemPlacementRules.Advanced)
            {
                MoveItemsFromGroup2ToGroup1(4, group2, group1);
            }

            ShuffleList(group1);
            ShuffleList(group2);

            ItemsToPlace.AddRange(group0);
            ItemsToPlace.AddRange(group1);
            ItemsToPlace.AddRange(group2);
        }

        /// <summary>
        /// Each pick is uniform over the items left in group 2, so the same type can move more than
        /// once. For example, moving 2 of 28 leaves 26 in group 2 and 11 in group 1.
        /// </summary>
        private void MoveItemsFromGroup2ToGroup1(int numberOfItemsToMove, List<ItemTypes> group2, List<ItemTypes> group1)
        {
            for (int i = 0; i < numberOfItemsToMove; i++)
            {
                int index = Rand.Next(0, group2.Count);
                group1.Add(group2[index]);
                group2.RemoveAt(index);
            }
        }

        /// <summary>
        /// Scans 52 two-byte entries from PasswordEntriesLocation and keeps, in ROM order, those
        /// whose type is below ItemTrackingBitsCount as slots. Each tracked placed item then takes
        /// the next slot in placement order and has its type and map X/Y written. Slots past the
        /// tracked count are not written. It throws RandomizationException when tracked items
        /// outnumber slots.
        /// </summary>
        private void ApplyPlacementToTrackingData()
        {
            // get current password tracking structures
            var bits = new List<PasswordEntry>();
            int offset = RomConfig.PasswordEntriesLocation;
            for (int i = 0; i < RomConfig.PasswordEntryCount; i++)
            {
                ItemType type = PasswordEntry.GetItemType(rom, offset);
                if (type < ItemType.ItemTrackingBitsCount)
                {
                    // a recognized tracking entry
                    bits.Add(new PasswordEntry(offset, type));
                }
                offset += RomConfig.PasswordEntrySize;
            }

            // Assign new tracking structures using data from actual item placement
            int iTrackingReplacement = 0;
            for (int i = 0; i < AllPlacedItems.Count; i++)
            {
                ItemTypes type = AllPlacedItems[i];
                ItemLocationEntry location = AllPlacedItemsLocations[i];

                if (!IsTrackedItem(type))
                {
                    continue;
                }

                if (iTrackingReplacement >= bits.Count)
                {
                    throw new RandomizationException("Ran out of password bits to encode placed items.");
                }

                PasswordEntry entry = bits[iTrackingReplacement];

                iTrackingReplacement++;

                // Map coordinates are cast to byte, so only their low 8 bits are stored.
                PasswordEntry.SetInfo(rom, entry.Offset, type, (byte)location.MapLocation.X, (byte)location.MapLocation.Y);
            }
        }

        /// <summary>
        /// The long, ice and wave beams get no password entry and use no slot; every other type
        /// does.
        /// </summary>
        private bool IsTrackedItem(ItemTypes type)
        {
            switch (type)
            {
                case ItemTypes.longbeam:
                case ItemTypes.icebeam:
                case ItemTypes.wavebeam:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Writes the item type into the byte just after each used location's RomOffset; locations
        /// left unfilled keep their original byte.
        /// </summary>
        private void ApplyPlacementToItemData()
        {
            for (int i = 0; i < AllPlacedItems.Count; i++)
            {
                int offset = AllPlacedItemsLocations[i].RomOffset;
                
                rom[offset + 1] = (byte)AllPlacedItems[i];
            }
        }

        /// <summary>
        /// For each item, starts at a random location index and walks forward, wrapping with
        /// modulo, until a valid location is found or the walk returns to its start. With 5
        /// locations and start 3 it checks 3, 4, 0, 1, 2. Filled locations are removed, so each
        /// gets at most one item. A miss sets Success false and stops at once, leaving later items
        /// unplaced.
        /// </summary>
        private void PlaceItemList(List<ItemTypes> group)
        {
            int attempt = 0;
            for (int i = 0; i < group.Count; i++)
            {
                attempt = 0;
                ItemTypes type = group[i];
                int start = Rand.Next(Locations.Count);
                int loc = start;
                bool placed = false;
                do
                {
                    attempt++;
                    placed = IsValidPlacement(type, Locations[loc]);
                    if (placed)
                    {
                        Log("Placed " + type.ToString() 
                            + " in " + Locations[loc].Area.ToString() 
                            + " at " + Locations[loc].MapLocation.ToString() 
                            + " after " + attempt.ToString() + " attempt(s)");
                        PlaceItem(type, Locations[loc]);
                        Locations.RemoveAt(loc);
                    }
                    else
                    {
                        loc = (loc + 1) % Locations.Count;
                    }
                }
                while (!placed && loc != start);

                if (!placed)
                {
                    Log("Failed to place " + type.ToString() + " after " + attempt.ToString() + " attempts");
                    Success = false;
                    return;
                }
            }
        }

        /// <summary>
        /// The first missile is recorded as missile and each later one as tenmissile, so token TM
        /// holds only after two missiles are placed. Every placement is appended to the parallel
        /// lists, duplicates included.
        /// </summary>
        private void PlaceItem(ItemTypes item, ItemLocationEntry itemLocationEntry)
        {
            ItemTypes trackItem = item;
            if (item == ItemTypes.missile && PlacedItemTypes.Contains(ItemTypes.missile))
            {
                trackItem = ItemTypes.tenmissile;
            }
            if (!PlacedItemTypes.Contains(trackItem))
            {
                PlacedItemTypes.Add(trackItem);
            }
            AllPlacedItems.Add(item);
            AllPlacedItemsLocations.Add(itemLocationEntry);
        }

        /// <summary>
        /// When morph isn't randomized it is placed first, and until then only locations flagged
        /// NoMorph qualify. With RandomizeMorph this check is skipped, and the need for morph comes
        /// only from tokens such as B or XMORPH.
        /// </summary>
        private bool IsValidPlacement(ItemTypes item, ItemLocationEntry location)
        {
            // Check that morph ball requirement is met
            if (!RandomizeMorph && !location.NoMorph && !IsItemPlaced(ItemTypes.morph))
            {
                return false;
            }
            // Check that prerequisites are met
            return EvaluatePrerequisites(location.Requisite);
        }

        /// <summary>
        /// Grammar: AND := OR (And OR)*, OR := value (Or value)*, value := ( AND ) | symbol. Or
        /// therefore binds tighter than And: [M, And, H, Or, I] means M &amp;&amp; (H || I). An
        /// empty list means no requirement.
        /// </summary>
        private bool EvaluatePrerequisites(List<ItemRequisiteToken> exp)
        {
            if (exp.Count == 0)
            {
                // special case for empty prereq expression
                return true;
            }
            int iExp = 0;
            bool result = Eval_AND(exp, ref iExp);
            // expression should end with special symbol
            GetNextToken(exp, ref iExp);
            return result;
        }

        private bool Eval_AND(List<ItemRequisiteToken> exp, ref int iInstruction)
        {
            bool result = Eval_OR(exp, ref iInstruction);

            while (CheckNextToken(exp, ref iInstruction, ItemRequisiteToken.And))
            {
                // Uses &= rather than && so the right operand is always parsed and the index moves
                // past it, even when the result is already false.
                result &= Eval_OR(exp, ref iInstruction);
            }

            return result;
        }

        private bool Eval_OR(List<ItemRequisiteToken> exp, ref int iInstruction)
        {
            bool result = Eval_Value(exp, ref iInstruction);

            while (CheckNextToken(exp, ref iInstruction, ItemRequisiteToken.Or))
            {
                // Uses |= for the same reason: the operand must be consumed even when the result
                // is already true.
                result |= Eval_Value(exp, ref iInstruction);
            }

            return result;
        }

        private bool Eval_Value(List<ItemRequisiteToken> exp, ref int iInstruction)
        {
            // Past the end the token is nothing, which Eval_Symbol counts as satisfied.
            ItemRequisiteToken token = GetNextToken(exp, ref iInstruction);
            if (token == ItemRequisiteToken.Open_paren)
            {
                return Eval_Parens(exp, ref iInstruction);
            }
            return Eval_Symbol(token);
        }

        private bool Eval_Symbol(ItemRequisiteToken symbol)
        {
            switch (symbol)
            {
                case ItemRequisiteToken.B:
                    return IsItemPlaced(ItemTypes.bomb) && IsItemPlaced(ItemTypes.morph);
                case ItemRequisiteToken.M:
                    return IsItemPlaced(ItemTypes.missile);
                case ItemRequisiteToken.TM:
                    return IsItemPlaced(ItemTypes.tenmissile);
                case ItemRequisiteToken.H:
                    return IsItemPlaced(ItemTypes.hijump);
                case ItemRequisiteToken.I:
                    return IsItemPlaced(ItemTypes.icebeam);
                case ItemRequisiteToken.XMORPH:
                    return IsItemPlaced(ItemTypes.morph);
                case ItemRequisiteToken.NOMORPH:
                    return true;
                // These need bombs and morph, and are allowed only under Intermediate or Advanced.
                case ItemRequisiteToken.UMJ:
                case ItemRequisiteToken.UBJ:
                case ItemRequisiteToken.CW:
                    return IsItemPlaced(ItemTypes.bomb) && IsItemPlaced(ItemTypes.morph)
                        && (PlacementRules == ItemPlacementRules.Intermediate 
                            || PlacementRules == ItemPlacementRules.Advanced);
                // These depend on no item, only on the Advanced rule.
                case ItemRequisiteToken.KRAID:
                case ItemRequisiteToken.DB:
                case ItemRequisiteToken.RIDLEY:
                    return PlacementRules == ItemPlacementRules.Advanced;
                case ItemRequisiteToken.HBJ:
                    return IsItemPlaced(ItemTypes.bomb) && IsItemPlaced(ItemTypes.morph)
                         && PlacementRules == ItemPlacementRules.Advanced;
                // NOMORPH and any unlisted token, including nothing, And and Or, count as
                // satisfied.
                default:
                    return true;
            }
        }

        /// <summary>
        /// The closing parenthesis is consumed when present, and its absence is not treated as an
        /// error.
        /// </summary>
        private bool Eval_Parens(List<ItemRequisiteToken> exp, ref int iInstruction)
        {
            bool result = Eval_AND(exp, ref iInstruction);

            CheckNextToken(exp, ref iInstruction, ItemRequisiteToken.Close_paren);

            return result;
        }

        /// <summary>
        /// Returns the token and advances the index, or returns nothing without advancing once the
        /// end is reached.
        /// </summary>
        private ItemRequisiteToken GetNextToken(List<ItemRequisiteToken> exp, ref int iInstruction)
        {
            if (iInstruction >= exp.Count)
            {
                return ItemRequisiteToken.nothing;
            }
            return exp[iInstruction++];
        }

        /// <summary>
        /// Advances only on a match, so the operator loops stop without consuming the next operand;
        /// at the end of the list it returns false.
        /// </summary>
        private bool CheckNextToken(List<ItemRequisiteToken> exp, ref int iInstruction, ItemRequisiteToken expected)
        {
            if (iInstruction >= exp.Count)
            {
                return false;
            }
            bool matches = expected == exp[iInstruction];
            if (matches)
            {
                // match: increment
                iInstruction++;
            }
            return matches;
        }

        private bool IsItemPlaced(ItemTypes itemType)
        {
            return PlacedItemTypes.Contains(itemType);
        }

        /// <summary>
        /// Fisher–Yates: position i swaps with a random index in [i, Count). The loop stops before
        /// the last element, which could only swap with itself, and empty or one-element lists are
        /// left unchanged.
        /// </summary>
        private void ShuffleList<T>(List<T> list)
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                int j = Rand.Next(i, list.Count);
                var temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        /// <summary>
        /// Writes nothing unless Randomize was called with logged true.
        /// </summary>
        private void Log(string text)
        {
            if (Logged)
            {
                RandoLog.Log(text);
            }
        }
    }
}
