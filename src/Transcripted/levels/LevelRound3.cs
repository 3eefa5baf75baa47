/*
 * Sets up a level round with a fixed radius, view size and avatar start. It spawns one laser
 * turret when shooting starts, may drop a random DNA color from each destroyed opponent, and pops
 * two communications at one scripted tick. Its two opponent lists join the shared opponent groups
 * in initShoot and are dropped again in clear.
 */
using System;
using System.Collections.Generic;
using Transcripted.config;
using Transcripted.scripting;
using Transcripted.ships;
using Transcripted.pickUps;
using Transcripted.puzzle;


namespace Transcripted.levels
{
    public class LevelRound3 : LevelRound
    {
        /// <summary>
        /// Opponent lists created by initShoot and set to null by clear.
        /// </summary>
        private List<OpponentShip> bigBlobPool;
        private List<OpponentShip> oneEyeBlobPool;

        public LevelRound3() 
        {
            _levelRadius = 1100;
            _baseViewSize = new UnityEngine.Vector2(1600, 900);
            avatarStartPos = new UnityEngine.Vector2(500, 500);
            // Radius, view size and avatar start are assigned before init() runs.
            init();
        }
        
        /// <summary>
        /// spawn opponents
        /// </summary>
        protected override void initShoot()
        {            
            base.initShoot();

            bigBlobPool = new List<OpponentShip>();
            oneEyeBlobPool = new List<OpponentShip>();

            // Both lists join _opponentGroups, but only bigBlobPool gets an opponent below, so
            // oneEyeBlobPool stays empty here.
            _opponentGroups.Add(bigBlobPool);
            _opponentGroups.Add(oneEyeBlobPool);

            // The single opponent of this round, a TurretLaser placed at (950, 600).
            spawnOpponent(new TurretLaser(100, 150, 0, true, (float)Math.PI, 0.004f, true), bigBlobPool, 950, 600);

                      
        }//end initShoot

        /// <summary>
        /// loot a DNA color (or anything else)
        /// </summary>
        /// <param name="p_opponentDestroyed"></param>
        /// <returns></returns>
        public override PickUp loot(OpponentShip p_opponentDestroyed)
        {
            if (UnityEngine.Random.value < hostilesDropRate)
            {
                DNA dna = dnaPool.create();

                // UnityEngine.Random.value can return 1, so the 0.9999 factor keeps the truncated
                // product below _maxColorValue, and adding 1 skips index 0. With _maxColorValue 4,
                // value 0 gives index 1 and value 1 gives (int)3.9996 + 1 = 4, so indexes 1 to 4
                // can be chosen.
                DNA_Color clr = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
                dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, clr, 0, 0);
            }
            // The DNA is created through the pool at the destroyed opponent's position; the method
            // itself returns null on every path.
            return null;
        }

        /// <summary>
        /// update scripting for opponents
        /// </summary>
        protected override void updateScripting()
        {
            base.updateScripting();
            // Fires only on the tick where the counter equals 5, and pops both communications in
            // that order.
            if(_timeTicksCount == 5)
            {
                if(UnityEngine.Debug.isDebugBuild)
                {
                    UnityEngine.Debug.Log("POP COMM");
                }
                Main.ROOT.communicationManager.pop("TEST", 1);
                Main.ROOT.communicationManager.pop("TEST2", 1);
            }
        }//end updateScripting

        public override void clear()
        {
            base.clear();
            // Runs after base.clear(); initShoot creates fresh lists when it runs again.
            bigBlobPool = null;
            oneEyeBlobPool = null;
        }

    }//end LevelRound3
}
