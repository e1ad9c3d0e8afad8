/*
 * Keeps the list of pigeon houses; the first entry counts as lowest, or null when the list is
 * empty.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class PigeonHouseModel
    {
        public List<PigeonHouseData> pigeonHouses = new List<PigeonHouseData>();

        public PigeonHouseData LowestPigeonHouse => this.pigeonHouses.Count > 0 ? this.pigeonHouses[0] : null;
    }
}
