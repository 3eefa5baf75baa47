/*
 * Picks a random pickup type by weight. A table is built either from a given list or from a preset
 * chosen by LootTableType. buildTable then turns the weights into running totals, and draw scales
 * a random value by the total and returns the first entry whose running total exceeds it.
 */
using System.Collections.Generic;
using Transcripted.pickUps;
using UnityEngine;

namespace Transcripted.levels
{
    public class LootTable
    {
		
        protected List<Loot> _possibleLoots;
        protected int _tableLength;
        protected float _totalWeight;

        public LootTable(List<Loot> p_possibleLoots)
        {
            this._possibleLoots = p_possibleLoots;
            buildTable();
            this._tableLength = _possibleLoots.Count;
        }

        public LootTable(LootTableType type)
        {
            this._possibleLoots = new List<Loot>();

            float BASE_WEIGHT = 0.25f;
            switch (type)
            {
                case LootTableType.B:
                        _possibleLoots.Add(new Loot(PickUpType.XP1, BASE_WEIGHT));
                        break;
                case LootTableType.A:
                    _possibleLoots.Add(new Loot(PickUpType.ENERGY, BASE_WEIGHT));
                    _possibleLoots.Add(new Loot(PickUpType.XP1, BASE_WEIGHT));
                    _possibleLoots.Add(new Loot(PickUpType.XP2, BASE_WEIGHT * 0.5f));
                    _possibleLoots.Add(new Loot(PickUpType.XP3, BASE_WEIGHT * 0.25f));
                    _possibleLoots.Add(new Loot(PickUpType.WEAPON, BASE_WEIGHT * 0.1f));
                    break;
            }

            buildTable();
            this._tableLength = _possibleLoots.Count;
        }

        /// <summary>
        /// Stores in each entry the sum of its own weight and all weights before it, and keeps the
        /// grand total in _totalWeight. For preset A the thresholds are 0.25, 0.5, 0.625, 0.6875
        /// and 0.7125.
        /// </summary>
        private void buildTable()
        {

            this._totalWeight = 0;
            foreach (Loot loot in this._possibleLoots)
            {
                this._totalWeight += loot.weight;
                loot.threshold = _totalWeight;
            }

        }

        public PickUpType draw()
        {

            // Gives a value in [0, total]. With preset A, 0.6 is not below 0.25 or 0.5 but is
            // below 0.625, so XP2 is returned.
            float drawValue = UnityEngine.Random.value * _totalWeight;

            for (int i = 0; i < this._tableLength; i++)
            {

                if (drawValue < _possibleLoots[i].threshold)
                {

                    return (_possibleLoots[i].type);
                }
            }

            // Random.value can return exactly 1, which makes drawValue equal the last threshold so
            // no strict comparison succeeds; the last entry takes that case.
            return (_possibleLoots[_possibleLoots.Count - 1].type);
        }

        public class Loot
        {
            public PickUpType type;
            public float weight;
            public float threshold;

            public Loot(PickUpType p_type, float p_weight)
            {
                this.type = p_type;
                this.weight = p_weight;
            }
        }
    }
}
