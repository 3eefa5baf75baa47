/*
 * Second level round with a 1000 radius and a 1600x900 base view. initShoot registers a BigBlob
 * pool and a OneEyeBlob pool as opponent groups and spawns one BigBlob at (500, 500), leaving the
 * OneEyeBlob pool empty. loot may drop a DNA pickup, and clear drops both pools after the base
 * class clears.
 */
using System;
using System.Collections.Generic;
using ZentaLix;
using ZentaLix.Display;
using Transcripted.config;
using Transcripted.scripting;
using Transcripted.ships;
using UnityEngine;
using Transcripted.gui;
using Transcripted.pickUps;

namespace Transcripted.levels
{
    class LevelRound2 : LevelRound
    {
        private List<OpponentShip> bigBlobPool;
        private List<OpponentShip> oneEyeBlobPool;


        public LevelRound2()
        {
            _levelRadius = 1000;
            _baseViewSize = new Vector2(1600, 900);

            init();
        }

        protected override void initShoot()
        {
            base.initShoot();

            bigBlobPool = new List<OpponentShip>();
            oneEyeBlobPool = new List<OpponentShip>();

            _opponentGroups.Add(bigBlobPool);
            _opponentGroups.Add(oneEyeBlobPool);

            for (int i = 0; i < 1; i++)
            {
                spawnOpponent(new BigBlob(), bigBlobPool, 500, 500);
            }
        }

        public override PickUp loot(OpponentShip p_opponentDestroyed)
        {
            if (UnityEngine.Random.value < hostilesDropRate)
            {
                pickUps.DNA dna = Main.ROOT.levelManager.dnaPool.create();
                // Random.value can be exactly 1, so the 0.9999 factor keeps the floored value
                // below _maxColorValue; adding 1 gives indices 1.._maxColorValue and never 0.
                // Example: with _maxColorValue 3 and value 1, 2.9997 floors to 2 and index 3 is
                // used.
                puzzle.DNA_Color color = (puzzle.DNA_Color)puzzle.DNA_Puzzle.DNA_Color_Array.GetValue(((int)((UnityEngine.Random.value) * 0.9999f * _maxColorValue)) + 1);
                dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color);
            }
            // The DNA is placed straight from the level manager's pool; nothing is returned in
            // either branch.
            return null;
        }

        protected override void updateScripting()
        {
            base.updateScripting();

            if (_timeTicksCount % 2 == 0)
            {
                int summedTotal = bigBlobPool.Count;
            }
            
        }

        public override void clear()
        {
            base.clear();

            bigBlobPool = null;
            oneEyeBlobPool = null;
        }
    }
}
