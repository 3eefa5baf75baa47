/*
 * Sets up the first shooting round: a level of radius 2000 with a 3200 by 1800 base view, fifteen
 * chasing blobs spawned at one point, and nine square obstacles on a 3 by 3 grid. The two opponent
 * lists are registered in the base class's opponent groups, and clear drops them after the base
 * teardown. A destroyed opponent may leave a DNA piece of a random colour.
 */
using System;
using System.Collections.Generic;
using Transcripted.puzzle;
using Transcripted.ships;
using Transcripted.pickUps;
using UnityEngine;

namespace Transcripted.levels
{
    public class LevelRound1 : LevelRound
    {
        private List<OpponentShip> bigBlobPool;
        private List<OpponentShip> oneEyeBlobPool;

        public LevelRound1()
        {
            // Assigned before init() is called, so anything init reads already has this round's
            // values.
            _levelRadius = 2000f;
            _baseViewSize = new Vector2(3200f, 1800f);
            init();
        }

        protected override void initShoot()
        {
            base.initShoot();
            this.bigBlobPool = new List<OpponentShip>();
            this.oneEyeBlobPool = new List<OpponentShip>();
            this._opponentGroups.Add(this.bigBlobPool);
            this._opponentGroups.Add(this.oneEyeBlobPool);

            for (int i = 0; i < 15; i++)
            {
                this.spawnOpponent(new ChasingBlob(null), this.bigBlobPool, 750, 750);
            }

            // The grid uses columns x = 500, 1000 and 1500 and rows y = 400, 1000 and 1500.
            this.spawnObstacle(new ObstacleSquare1(), 500, 400);
            this.spawnObstacle(new ObstacleSquare1(), 500, 1000);
            this.spawnObstacle(new ObstacleSquare1(), 1000, 400);
            this.spawnObstacle(new ObstacleSquare1(), 1000, 1000);
            this.spawnObstacle(new ObstacleSquare1(), 1500, 400);
            this.spawnObstacle(new ObstacleSquare1(), 1500, 1000);

            this.spawnObstacle(new ObstacleSquare1(), 500, 1500);
            this.spawnObstacle(new ObstacleSquare1(), 1000, 1500);
            this.spawnObstacle(new ObstacleSquare1(), 1500, 1500);


        }

        public override PickUp loot(OpponentShip p_opponentDestroyed)
        {
            
            if (UnityEngine.Random.value < this.hostilesDropRate)
            {
                DNA dna = this.dnaPool.create();
                // The index runs from 1 to _maxColorValue and is never 0. For example, with
                // _maxColorValue 4 and a roll of 0.5, 0.5*0.9999*4+1 = 2.9998, which truncates to
                // 2. The 0.9999 keeps a roll near 1 from reaching _maxColorValue+1.
                DNA_Color dNA_Color = (DNA_Color) DNA_Puzzle.DNA_Color_Array.GetValue(((int) (((UnityEngine.Random.value * 0.9999f) * this._maxColorValue) + 1)));
                dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, dNA_Color, 0f, 0f);
            }
            
            // The drop is created directly from the DNA pool, so the caller always gets null.
            return null;
        }

        protected override void updateScripting()
        {
            base.updateScripting();
            if (this._timeTicksCount % 2 == 0)
            {
                int count = this.bigBlobPool.Count;
            }
        }

        public override void clear()
        {
            base.clear();
            this.bigBlobPool = null;
            this.oneEyeBlobPool = null;
        }
    }
}
