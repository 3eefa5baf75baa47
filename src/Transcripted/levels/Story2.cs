/*
 * Runs a short level round with two opponent kinds, big blobs and one-eye blobs. The constructor
 * sets puzzle tuning and spawn caps from the player's difficulty settings, then calls init().
 * initShoot creates and registers the two lists and places one square obstacle. Each
 * updateScripting call shows three story dialogs, each once, when its trigger is met, and tests
 * two hints. It spawns big blobs on even ticks and one-eye blobs once completion passes a
 * threshold that depends on shoot difficulty.
 */
using System.Collections.Generic;
using UnityEngine;
using Transcripted.config;
using Transcripted.gui;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.ships;

namespace Transcripted.levels
{
    public class Story2 : LevelRound
    {
        /// <summary>
        /// Both lists are registered in _opponentGroups, and their Count is checked against the
        /// caps below.
        /// </summary>
        private List<OpponentShip> bigBlobList;
        private List<OpponentShip> oneEyeBlobList;

        /// <summary>
        /// Set by the shoot difficulty switch; they stay 0, meaning no spawns of that kind, if no
        /// case matches.
        /// </summary>
        private int _maxOneEye;
        private int _maxBigBlob;

        public Story2()
        {
            _levelRadius = 700;
            _baseViewSize = new Vector2(1600, 900);
            _lvlName = "Story2";
            isPuzzleActive = true;
            isLevelTimed = false;
            _path = new Path_Story2();
            _spaceBetween = _path.spaceBetween;
            _trainAcceleration = .05f;

            //Configure la difficulté du niveau en fonction de la difficulté choisie par le joueur
            DifficultySetting puzzleConf = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
            // All three modes use 3 colors and 15 completion per unit; only train speed and
            // completion decrease rise with difficulty.
            switch(puzzleConf)
            {
                case DifficultySetting.EASY :
                    _maxColorValue = 3;
                    _trainMaxSpeed = 2;
                    _completionDecrease = 0;
                    _billeUnitCompletion = 15;
                    _billeBonusCompletion = 0;
                break;
                case DifficultySetting.MEDIUM :
                    _maxColorValue = 3;
                    _trainMaxSpeed = 3;
                    _completionDecrease = .035f;
                    _billeUnitCompletion = 15;
                    _billeBonusCompletion = 0;
                break;
                case DifficultySetting.HARD :
                    _maxColorValue = 3;
                    _trainMaxSpeed = 4;
                    _completionDecrease = .07f;
                    _billeUnitCompletion = 15;
                    _billeBonusCompletion = 0;
                break;
            }
            //Configure la difficulté shoot du jeu
            DifficultySetting shootConf = Main.ROOT.currentAvatarConfSet.shootDifficulty;
            switch(shootConf)
            {
                case DifficultySetting.EASY :
                    _maxOneEye = 1;
                    _maxBigBlob = 15;
                break;
                case DifficultySetting.MEDIUM :
                    _maxOneEye = 2;
                    _maxBigBlob = 25;
                break;
                case DifficultySetting.HARD :
                    _maxOneEye = 4;
                    _maxBigBlob = 40;
                break;
            }

            _powerUpNumKills = new int[] {5, 25, 50};
            _hostilesDropRate = .8f;
            _noComboDropRate = 0f;
            _noComboDropTable = LevelManager.TABLE_A;

            //Paramètres spécifiques à ce niveau
            avatarStartPos = new Vector2(700, 100);
            setLightMap("Lightmaps/Light_story3");

            init();
            end_score_rewards = new int[] {1000, 1000, 1000, 1000, 2000};
        }

        protected override void initShoot()
        {
            base.initShoot();
            Main.ROOT.bg.setPrefab("DecorStory2");

            bigBlobList = new List<OpponentShip>();
            oneEyeBlobList = new List<OpponentShip>();
            _opponentGroups.Add(bigBlobList);
            _opponentGroups.Add(oneEyeBlobList);
            // The one obstacle of this level, placed at (700, 500) each time initShoot runs.
            spawnObstacle(new ObstacleSquare1(), 700, 500);
        }

        public LootTable testLootTable = new LootTable(LootTableType.A);

        /// <summary>
        /// Same drop logic as the other story rounds: base.loot first, then a chance of
        /// hostilesDropRate, of which 5% are pickups and the rest DNA. The method always returns
        /// null.
        /// </summary>
        public override PickUp loot(OpponentShip p_opponentDestroyed)
        {
            base.loot(p_opponentDestroyed);
            if(_isPowerUpLoot)
            {
                return null;
            }

            if(UnityEngine.Random.value < hostilesDropRate)
            {
                if(UnityEngine.Random.value < .05f)
                {
                    PickUp pickUp = pickUpPool.create();
                    pickUp.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
                } else {
                    //Loot de base
                    DNA dna = dnaPool.create();
                    // With 3 colors the index runs from 1 to 3; for example, a roll of 0.5 gives
                    // (int)1.49985 + 1 = 2.
                    DNA_Color randomDNA = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * .9999f * _maxColorValue) + 1);
                    dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, randomDNA, 0, 0);
                }
            }

            return null;
        }

        /// <summary>
        /// Each flag makes its dialog show on one call only.
        /// </summary>
        private bool dialog_1_ok = false;
        private bool dialog_2_ok = false;
        private bool dialog_3_ok = false;
        protected override void updateScripting()
        {
            base.updateScripting();

            //COMMUNICATIONS LEVEL
            if(!dialog_1_ok)
            {
                Main.ROOT.communicationManager.pop("Story2_1", 1);
                dialog_1_ok = true;
            }
            // The second dialog waits until completion first rises above zero.
            if(!dialog_2_ok && completion>0)
            {
                Main.ROOT.communicationManager.pop("Story2_2", 1);
                dialog_2_ok = true;
            }

            // The third dialog shows once the tick count passes 150.
            if(!dialog_3_ok && _timeTicksCount>150)
            {
                Main.ROOT.communicationManager.pop("Story2_3", 1);
                dialog_3_ok = true;
            }

            if(_timeTicksCount==5)
            {
                Main.ROOT.hintManager.testHint(HintNameEnum.GAMEPLAY_BASICS);
            }
            // This hint is tested on every call while completion stays above 10.
            if(completion>10)
            {
                Main.ROOT.hintManager.testHint(HintNameEnum.PROGRESS_BAR);
            }
            // On every even tick at most one big blob is added, at a random integer angle from 0
            // to 359.
            if(_timeTicksCount%2==0 && bigBlobList.Count<_maxBigBlob)
            {
                spawnOpponent(new BigBlob(null), bigBlobList, UnityEngine.Random.Range(0, 360));
            }
            // One-eye blobs are tried every fifth tick once the completion ratio exceeds 0.5 on
            // EASY, 0.25 on MEDIUM, or any positive value on HARD.
            if(_timeTicksCount%5==0 &&
                    ((Main.ROOT.currentAvatarConfSet.shootDifficulty==DifficultySetting.EASY && (completion/LevelManager.completionTarget)>.5f) ||
                            (Main.ROOT.currentAvatarConfSet.shootDifficulty==DifficultySetting.MEDIUM && (completion/LevelManager.completionTarget)>.25f) ||
                            (Main.ROOT.currentAvatarConfSet.shootDifficulty==DifficultySetting.HARD && (completion/LevelManager.completionTarget)>0f)))
            {
                if(oneEyeBlobList.Count<_maxOneEye)
                    spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, UnityEngine.Random.Range(0, 360));
            }
        }

        /// <summary>
        /// Lists are set to null after base.clear, so updateScripting must not run afterwards.
        /// </summary>
        public override void clear()
        {
            base.clear();
            bigBlobList=null;
            oneEyeBlobList=null;
        }
    }
}
