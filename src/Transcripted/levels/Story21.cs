/*
 * Configures and scripts a level that combines a bead puzzle with shooting. The constructor picks
 * train, puzzle and spawn-cap values from the avatar's two difficulty settings, and initShoot
 * creates one opponent list per enemy kind and registers each with the base level's
 * _opponentGroups. updateScripting then spawns enemies on tick intervals and completion
 * thresholds, and each spawn helper refuses to add once its list holds its cap. loot decides what
 * a destroyed opponent drops, zumaSpawnEffect picks an effect for each new bead, and clear drops
 * the lists after the base teardown.
 */
using System;
using System.Collections.Generic;
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.DataS;
using UnityEngine;
using Transcripted;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.gui;
using Transcripted.levels;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.ships;

namespace Transcripted.levels {
   public class Story21 : LevelRound {
      /// <summary>
      /// Each list holds the opponents of one kind spawned through it; its Count is what the
      /// matching spawn helper compares with its cap.
      /// </summary>
      private List<OpponentShip> bigBlobList;
      private List<OpponentShip> chasingBlobList;
      private List<OpponentShip> oneEyeBlobList;
      private List<OpponentShip> cowardBlobList;
      private List<OpponentShip> sackBlobList;
      private List<OpponentShip> mitosisList;
      private List<OpponentShip> toxicBlobList;
      private List<OpponentShip> toxicShooterList;
      private List<OpponentShip> enzymeList;
      private List<OpponentShip> turretList;
      private List<OpponentShip> stickyBlobList;
      private List<OpponentShip> dartList;
      private List<OpponentShip> crystalList;
      private List<OpponentShip> superShooterlList;

      /// <summary>
      /// Spawn caps, set per shoot difficulty in the constructor.
      /// </summary>
      private int _maxBigBlob;
      private int _maxChasing;
      private int _maxOneEye;
      private int _maxCoward;
      private int _maxSackBlob;
      private int _maxMitosis;
      private int _maxToxicShooter;
      private int _maxToxicBlob;
      private int _maxSticky;
      private int _maxDart;
      private int _maxCrystal;
      private int _maxSuperShooter;

      /// <summary>
      /// The enzyme respawn delay in updateScripting calls, its countdown, and whether an enzyme
      /// was spawned and has not yet been seen gone.
      /// </summary>
      private int _enzymeDelayDuration;
      private int _enzymeDelayCounter;
      private bool _isEnzymeAlive;

      public LootTable testLootTable = new LootTable(LootTableType.A);
      public bool isDartCollision = false;

      public Story21() {

         _levelRadius = 900;

         _baseViewSize = new Vector2(1600, 900);
         _lvlName = "Story21";

         isPuzzleActive = true;
         isLevelTimed = false;
         _path = new Path_Story21();
         _spaceBetween = _path.spaceBetween;

         _trainAcceleration = 1;
         // Harder puzzle settings raise the train's top speed and colour count, add a completion
         // decrease, and lower the completion per bead and the bonus. They also lengthen the
         // enzyme respawn delay.
         switch (Main.ROOT.currentAvatarConfSet.puzzleDifficulty) {
            case DifficultySetting.EASY:
               _trainMaxSpeed = 2;
               _maxColorValue = 4;
               _completionDecrease = 0;
               _billeUnitCompletion = 10;
               _billeBonusCompletion = 125;
               _enzymeDelayDuration = 5;
               break;
            case DifficultySetting.MEDIUM:
               _trainMaxSpeed = 3;
               _maxColorValue = 5;
               _completionDecrease = 0.01f;
               _billeUnitCompletion = 8;
               _billeBonusCompletion = 110;
               _enzymeDelayDuration = 7;
               break;
            case DifficultySetting.HARD:
               _trainMaxSpeed = 4;
               _maxColorValue = 5;
               _completionDecrease = 0.02f;
               _billeUnitCompletion = 6;
               _billeBonusCompletion = 100;
               _enzymeDelayDuration = 10;
               break;
         }

         // Caps grow with shoot difficulty, except big blobs, which stay at 20 on every setting.
         switch (Main.ROOT.currentAvatarConfSet.shootDifficulty) {
            case DifficultySetting.EASY:
               _maxToxicShooter = 2;
               _maxSticky = 0;
               _maxOneEye = 2;
               _maxCoward = 2;
               _maxToxicShooter = 2;
               _maxChasing = 3;
               _maxMitosis = 1;
               _maxBigBlob = 20;
               _maxToxicBlob = 4;
               _maxSackBlob = 2;
               _maxDart = 8;
               _maxCrystal = 3;
               _maxSuperShooter = 3;
               break;
            case DifficultySetting.MEDIUM:
               _maxToxicShooter = 3;
               _maxSticky = 1;
               _maxOneEye = 3;
               _maxCoward = 3;
               _maxToxicShooter = 3;
               _maxChasing = 5;
               _maxMitosis = 2;
               _maxBigBlob = 20;
               _maxToxicBlob = 6;
               _maxSackBlob = 3;
               _maxDart = 12;
               _maxCrystal = 5;
               _maxSuperShooter = 5;
               break;
            case DifficultySetting.HARD:
               _maxToxicShooter = 5;
               _maxSticky = 2;
               _maxOneEye = 4;
               _maxCoward = 4;
               _maxToxicShooter = 4;
               _maxChasing = 7;
               _maxMitosis = 5;
               _maxBigBlob = 20;
               _maxToxicBlob = 8;
               _maxSackBlob = 5;
               _maxDart = 16;
               _maxCrystal = 8;
               _maxSuperShooter = 8;
               break;
         }

         _powerUpNumKills = new int[] { 5, 25, 50, 75 };
         _hostilesDropRate = 0.8f;
         _noComboDropRate = 0;
         _noComboDropTable = LevelManager.TABLE_A;

         avatarStartPos = new Vector2(600, 600);

         setLightMap("Lightmaps/Light_story3");
         _levelPlayList = SoundManager.chapter5PlayList;

         _enzymeDelayCounter = 0;
         _isEnzymeAlive = false;

         // init runs after every field above is set; end_score_rewards is assigned only after it
         // returns.
         init();
         end_score_rewards = new int[] { 7500, 7500, 7500, 7500, 10000 };
      }

      protected override void initShoot() {
         base.initShoot();

         Main.ROOT.bg.setPrefab("DecorStory21");

         // The lists have to exist before the spawn loop below, since each spawn helper reads its
         // list's Count.
         bigBlobList = new List<OpponentShip>();
         chasingBlobList = new List<OpponentShip>();
         enzymeList = new List<OpponentShip>();
         oneEyeBlobList = new List<OpponentShip>();
         toxicShooterList = new List<OpponentShip>();
         turretList = new List<OpponentShip>();
         toxicBlobList = new List<OpponentShip>();
         cowardBlobList = new List<OpponentShip>();
         sackBlobList = new List<OpponentShip>();
         mitosisList = new List<OpponentShip>();
         stickyBlobList = new List<OpponentShip>();
         dartList = new List<OpponentShip>();
         crystalList = new List<OpponentShip>();
         superShooterlList = new List<OpponentShip>();

         _opponentGroups.Add(bigBlobList);
         _opponentGroups.Add(chasingBlobList);
         _opponentGroups.Add(oneEyeBlobList);
         _opponentGroups.Add(cowardBlobList);
         _opponentGroups.Add(sackBlobList);
         _opponentGroups.Add(mitosisList);
         _opponentGroups.Add(enzymeList);
         _opponentGroups.Add(toxicShooterList);
         _opponentGroups.Add(turretList);
         _opponentGroups.Add(toxicBlobList);
         _opponentGroups.Add(stickyBlobList);
         _opponentGroups.Add(dartList);
         _opponentGroups.Add(crystalList);
         _opponentGroups.Add(superShooterlList);

         // Seeds 15 big blobs up front, which leaves room for 5 more tick spawns before the cap of
         // 20 stops them, unless some are removed.
         for (int i = 0; i < 15; i++) {
            spawnBigBlob();
         }

         toxinRedPool = new Pool<SplashToxinRed>(10, 10);

         spawnOpponent(new TurretPlasma(null), turretList, 900, 1200);
      }

      /// <summary>
      /// Drops nothing when the base flags a power-up loot. Otherwise, with probability
      /// hostilesDropRate, 5% of drops are a pickup drawn from TABLE_A and the rest are a DNA bead.
      /// Every path returns null; drops are created through the pools instead.
      /// </summary>
      public override PickUp loot(OpponentShip p_opponentDestroyed) {
         base.loot(p_opponentDestroyed);
         if (_isPowerUpLoot) {
            return null;
         }

         if (UnityEngine.Random.value < hostilesDropRate) {
            if (UnityEngine.Random.value < 0.05f) {
               // drop de pon
               PickUp e = pickUpPool.create();
               e.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y);
            } else {
               // drop de billes
               DNA bille = dnaPool.create();
               // The index runs from 1 to _maxColorValue, skipping entry 0 of the colour array,
               // and the 0.9999 factor keeps Random.value == 1 in range. With 4 colours, a value
               // of 1 gives (int)3.9996 + 1 = 4, and a value of 0 gives 1.
               DNA_Color n = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
               bille.init(p_opponentDestroyed.x, p_opponentDestroyed.y, n);
            }
         }
         return null;
      }

      public override DNA_Effect zumaSpawnEffect() {
         // A queued next_DNA_Effect is used once and cleared. Otherwise, every bead whose
         // spawnedBilleNum is a multiple of 40 (0 included) is toxic, and others have a 1% chance
         // of being unstable.
         DNA_Effect _effect = next_DNA_Effect;
         next_DNA_Effect = DNA_Effect.NONE;

         if (_effect == DNA_Effect.NONE) {
            if (spawnedBilleNum % 40 == 0) {
               _effect = DNA_Effect.TOXIC;
            } else if (UnityEngine.Random.value < 0.01f) {
               _effect = DNA_Effect.UNSTABLE;
            }
         }

         return _effect;
      }

      public override void update() {
         base.update();
      }

      protected override void updateScripting() {
         base.updateScripting();

         // Blob simple, normal, toxique, chasseur
         if (_timeTicksCount % 3 == 0) {
            spawnBigBlob();
         }
         if (completion / LevelManager.completionTarget > 0.5f && _timeTicksCount % 6 == 0) {
            spawnToxicBlob();
         }
         if (completion / LevelManager.completionTarget > 0.75f && _timeTicksCount % 6 == 0) {
            spawnChasingBlob();
         }

         // Dart
         if (_timeTicksCount % 5 == 0) {
            spawnDart();
         }

         // Enzyme
         if (_enzymeDelayCounter > 0) {
            _enzymeDelayCounter--;
         }
         if (_isEnzymeAlive && enzymeList.Count == 0) {
            _isEnzymeAlive = false;
            _enzymeDelayCounter = _enzymeDelayDuration;
         }
         // The first enzyme waits until the tick count exceeds 5; after that, at most one exists
         // at a time.
         if (_timeTicksCount > 5 && enzymeList.Count == 0 && _enzymeDelayCounter == 0) {
            spawnOpponent(new Enzyme(1, 11999, 8, false), enzymeList, 900, 900);
            _isEnzymeAlive = true;
         }

         // Satelite
         if (_timeTicksCount % 60 == 0) {
            spawnSatMob(getValidAngle());
         }
      }

      public override void clear() {
         base.clear();

         // The lists are nulled after base.clear, so the spawn helpers cannot run again until
         // initShoot rebuilds them.
         bigBlobList = null;
         chasingBlobList = null;
         enzymeList = null;
         oneEyeBlobList = null;
         toxicShooterList = null;
         turretList = null;
         toxicBlobList = null;
         cowardBlobList = null;
         sackBlobList = null;
         mitosisList = null;
         stickyBlobList = null;
         superShooterlList = null;
         dartList = null;
         crystalList = null;
      }

      // ------------------------------------------------------------
      // Spawns

      private int getValidAngle() {
         // Returns whole degrees from 0 to 360; 360 comes up only when Random.value returns
         // exactly 1.
         return (int)(UnityEngine.Random.value * 360);
      }

      private void spawnBigBlob() {
         // Every spawn helper follows this pattern: it does nothing once its list holds its cap,
         // and otherwise adds a new opponent at a random angle.
         if (bigBlobList.Count >= _maxBigBlob) {
            return;
         }

         spawnOpponent(new BigBlob(null), bigBlobList, getValidAngle());
      }

      private void spawnChasingBlob() {
         if (chasingBlobList.Count >= _maxChasing) {
            return;
         }

         spawnOpponent(new ChasingBlob(null), chasingBlobList, getValidAngle());
      }

      private void spawnOneEyeBlob() {
         if (oneEyeBlobList.Count >= _maxOneEye) {
            return;
         }

         spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, getValidAngle());
      }

      private void spawnCowardBlob() {
         if (cowardBlobList.Count >= _maxCoward) {
            return;
         }

         spawnOpponent(new CowardBlob(), cowardBlobList, getValidAngle());
      }

      private void spawnSackBlob() {
         if (sackBlobList.Count >= _maxSackBlob) {
            return;
         }

         spawnOpponent(new SackBlob(null), sackBlobList, getValidAngle());
      }

      private void spawnMitosis(float p_x, float p_y) {
         // Caps mitosis blobs spawned here at _maxMitosis; the sack-destroyed path below does not
         // go through this check.
         if (mitosisList.Count >= _maxMitosis) {
            return;
         }

         spawnOpponent(new MitosisBlob(null, 666, 666), mitosisList, p_x, p_y);
      }

      private void spawnToxicShooter() {
         if (toxicShooterList.Count >= _maxToxicShooter) {
            return;
         }

         spawnOpponent(new ToxicShooter(null), toxicShooterList, getValidAngle());
      }

      private void spawnToxicBlob() {
         if (toxicBlobList.Count >= _maxToxicBlob) {
            return;
         }

         spawnOpponent(new ToxicBlob(null), toxicBlobList, getValidAngle());
      }

      private void spawnDart() {
         if (dartList.Count >= _maxDart) {
            return;
         }

         spawnOpponent(new Dart(null), dartList, getValidAngle());
      }

      private void spawnSuperShooter() {
         if (superShooterlList.Count >= _maxSuperShooter) {
            return;
         }

         spawnOpponent(new SuperShooter(null), superShooterlList, getValidAngle());
      }

      private void spawnStickyBlob() {
         if (stickyBlobList.Count >= _maxSticky) {
            return;
         }

         spawnOpponent(new StickyBlob(null), stickyBlobList, getValidAngle());
      }

      protected override void onSackDestroyed(OpponentShip p_opponentDestroyed) {
         // Splits a destroyed sack into three mitosis blobs at offsets (+20, +10), (-20, +10) and
         // (0, -20), with no cap check. Each blob's constructor arguments share the signs of its
         // offset.
         spawnOpponent(new MitosisBlob(null, 9, 9), mitosisList, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
         spawnOpponent(new MitosisBlob(null, -9, 9), mitosisList, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
         spawnOpponent(new MitosisBlob(null, 0, -12), mitosisList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
      }
   }
}
