using System.Collections.Generic;
using System.Drawing;

namespace MetroidRando
{
    /// <summary>
    /// One power-up location: its area, world-map position, the ROM offset of its item entry
    /// (the type byte follows it) and the items it requires.
    /// </summary>
    class ItemLocationEntry
    {
        public ItemLocationEntry(GameArea area, Point mapLocation, int romOffset, List<ItemRequisiteToken> requisite)
        {
            Area = area;
            MapLocation = mapLocation;
            RomOffset = romOffset;
            Requisite = requisite;
            NoMorph = requisite.Contains(ItemRequisiteToken.NOMORPH);
        }

        public GameArea Area { get; private set; }
        public Point MapLocation { get; private set; }
        public int RomOffset { get; private set; }
        public bool NoMorph { get; private set; }
        public List<ItemRequisiteToken> Requisite { get; private set; }
    }
}
