/*
 * Runs one level round. The player's puzzle and shoot difficulty settings fix the puzzle tuning
 * and a spawn cap for each opponent kind. The constructor sets every field before calling init().
 * initShoot creates one list per opponent kind, registers each in _opponentGroups and seeds
 * fifteen big blobs. On each updateScripting call, opponents spawn on schedules based on
 * _timeTicksCount and on how far completion has reached LevelManager.completionTarget. A single
 * enzyme comes back after a cooldown once the previous one is gone. The first time the avatar is
 * poisoned, it raises a cure goal. clear drops all lists, so no spawn may run after it.
 */
using System.Collections.Generic;
using UnityEngine;
using ZentaLix.DataS;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.gui;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.ships;

namespace Transcripted.levels
{
    public class Story16 : LevelRound
    {
        /// <summary>
        /// Each list holds the live opponents of one kind; spawn helpers compare its Count with the
        /// matching _max cap.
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


        /// <summary>
        /// Caps come from the shoot difficulty switch. If no case matches they stay 0, and every
        /// "Count &lt; cap" check then fails, so that kind never spawns.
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

        /// <summary>
        /// After the enzyme list empties, the counter is set to _enzymeDelayDuration and drops by
        /// one per updateScripting call. _isEnzymeAlive makes sure the empty list is noticed only
        /// once per enzyme.
        /// </summary>
        private int _enzymeDelayDuration;
        private int _enzymeDelayCounter;
        private bool _isEnzymeAlive;

        public Story16()
        {
            _levelRadius = 900;
            _baseViewSize = new Vector2(1600, 900);
            _lvlName = "Story16";
            isPuzzleActive = true;
            isLevelTimed = false;
            _path = new Path_Story16();
            _spaceBetween = _path.spaceBetween;
            _trainAcceleration = 1;


            //Configure la difficulté du puzzle en fonction de la difficulté sélectionnée par le joueur
            DifficultySetting puzzleConf = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;

            // Higher difficulty raises train speed and completion decrease, lowers completion per
            // unit, and lengthens the enzyme cooldown. HARD also allows a fifth color.
            switch(puzzleConf)
            {
                case DifficultySetting.EASY :
                    _trainMaxSpeed = 2;
                    _maxColorValue = 4;
                    _completionDecrease = 0;
                    _billeUnitCompletion = 9;
                    _billeBonusCompletion = 100;
                    _enzymeDelayDuration = 5;
                    break;
                case DifficultySetting.MEDIUM :
                    _trainMaxSpeed = 3;
                    _maxColorValue = 4;
                    _completionDecrease = .015f;
                    _billeUnitCompletion = 7;
                    _billeBonusCompletion = 100;
                    _enzymeDelayDuration = 7;
                    break;
                case DifficultySetting.HARD :
                    _trainMaxSpeed = 4;
                    _maxColorValue = 5;
                    _completionDecrease = .03f;
                    _billeUnitCompletion = 6;
                    _billeBonusCompletion = 100;
                    _enzymeDelayDuration = 10;
                    break;
            }
            //Configure la difficulté shoot du jeu
            DifficultySetting shootConf = Main.ROOT.currentAvatarConfSet.shootDifficulty;
            // Big blobs are capped at 20 in every mode; the other kinds scale with difficulty, and
            // EASY allows no sticky blobs.
            switch(shootConf)
            {
                case DifficultySetting.EASY :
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
                break;
                case DifficultySetting.MEDIUM :
                    _maxToxicShooter = 3;
                    _maxSticky = 1;
                    _maxOneEye = 3;
                    _maxCoward = 3;
                    _maxToxicShooter = 3;
                    _maxChasing = 5;
                    _maxMitosis = 2;
                    _maxBigBlob = 20;
                    _maxToxicBlob = 8;
                    _maxSackBlob = 3;
                break;
                case DifficultySetting.HARD :
                    _maxToxicShooter = 5;
                    _maxSticky = 2;
                    _maxOneEye = 4;
                    _maxCoward = 4;
                    _maxToxicShooter = 4;
                    _maxChasing = 7;
                    _maxMitosis = 5;
                    _maxBigBlob = 20;
                    _maxToxicBlob = 12;
                    _maxSackBlob = 5;
                break;
            }

            _powerUpNumKills = new int[] {5, 25, 50, 75};

            _hostilesDropRate = .8f;
            _noComboDropRate = 0f;
            _noComboDropTable = LevelManager.TABLE_A;

            //Paramètres spécifiques à ce niveau
            avatarStartPos = new Vector2(600, 600);
            setLightMap("Lightmaps/Light_story3");
            _levelPlayList = SoundManager.chapter4PlayList;
            _enzymeDelayCounter = 0;
            _isEnzymeAlive = false;
			// init() runs only after all tuning fields are set; the end score rewards are assigned
			// afterwards.
			init();

            end_score_rewards = new int[] {5000, 5000, 5000, 5000, 7500};
        }

        protected override void initShoot()
        {
            base.initShoot();
            Main.ROOT.bg.setPrefab("DecorStory16");

            //On stocke les listes des opposants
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

            // With the cap of 20, all fifteen start blobs fit, and the scheduled spawns can add
            // five more.
            for (int i = 0; i<15; i++)
            {
                spawnBigBlob();
            }

            this.toxinRedPool = new Pool<SplashToxinRed>(10, 10);
        }

        public LootTable testLootTable = new LootTable(LootTableType.A);

        /// <summary>
        /// base.loot runs first and may set _isPowerUpLoot, which suppresses the normal drop.
        /// Otherwise a kill drops something with chance hostilesDropRate: 5% of drops are a pickup
        /// from TABLE_A, the rest a DNA item. The dropped items come from pools, and the method
        /// always returns null.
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
                    // The index runs from 1 to _maxColorValue, and the 0.9999 factor keeps a roll
                    // of 1.0 from reaching _maxColorValue + 1. With 4 colors, a roll of 0.99 gives
                    // (int)3.9596 + 1 = 4 and a roll of 0 gives 1. Index 0 is never drawn.
                    DNA_Color randomDNA = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * .9999f * _maxColorValue) + 1);
                    dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, randomDNA, 0, 0);
                }
            }

            return null;
        }
		/// <summary>
		/// Returns the pending effect and resets it to NONE, so each queued effect applies to one
		/// spawn only.
		/// </summary>
		public override DNA_Effect zumaSpawnEffect()
		{
			DNA_Effect effect = this.next_DNA_Effect;
		    this.next_DNA_Effect = Transcripted.puzzle.DNA_Effect.NONE;
		    return (effect);
		}

		/// <summary>
		/// isFirstPoisonedAvatar stops the goal from being raised twice; isFirstCure is set by the
		/// goal's callback.
		/// </summary>
		private bool isFirstPoisonedAvatar = false;
		private bool isFirstCure = false;
		/// <summary>
		/// Passed to popGoal as its check. It returns true once the avatar is no longer poisoned
		/// and records that the first cure happened.
		/// </summary>
		private bool checkAvatarFirstCure()
		{
			bool isCured = !(this._avatar.isPoisoned);
			if(isCured)
			{
				isFirstCure = true;
			}
			return (isCured);
		}
		public override void update()
		{
			base.update();
			// The goal appears only if the avatar is poisoned, has never been cured and the goal
			// has not been raised before.
			if (((this._avatar.isPoisoned) && (!(this.isFirstCure)) && (!(this.isFirstPoisonedAvatar))))
			{
				this.isFirstPoisonedAvatar = true;
				GoalManager.instance.popGoal("GOAL_CURE_TOXINS", this.checkAvatarFirstCure);
			}
		}
        protected override void updateScripting()
        {
            base.updateScripting();

            // Exact equality, so this hint is tested on a single scripting tick.
            if(_timeTicksCount==60)
            {
                Main.ROOT.hintManager.testHint(HintNameEnum.TOXINS_ADVANCED);
            }

            // On every even tick, one toxic blob and one big blob are tried, each under its own
            // cap.
            if(_timeTicksCount%2==0)
            {
                spawnToxicBlob();
                spawnBigBlob();
            }
            // Chasing blobs start once completion passes a quarter of the target, and are then
            // tried every fifth tick.
            if((completion/LevelManager.completionTarget)>.25f && _timeTicksCount%5==0)
            {
                spawnChasingBlob();
            }

            // Every tenth tick this spawns one-eye blobs before half completion and coward blobs
            // after it.
            if(_timeTicksCount%10==0)
            {
                if((completion/LevelManager.completionTarget)<.5f)
                {
                    spawnOneEyeBlob();
                } else {
                    spawnCowardBlob();
                }
            }
            // Sticky blobs appear only past three quarters of completion, and on EASY never,
            // because their cap is 0.
            if((completion/LevelManager.completionTarget)>.75f && _timeTicksCount%30==0)
            {
                spawnStickyBlob();
            }

            // The decrement comes before the empty check, so a cooldown set on a given call starts
            // counting on the next one. With a duration of 5, an enzyme lost on call T comes back
            // on call T+5.
            if(_enzymeDelayCounter>0)
            {
                _enzymeDelayCounter--;
            }

            if(_isEnzymeAlive && enzymeList.Count == 0)
            {
                _isEnzymeAlive = false;
                _enzymeDelayCounter = _enzymeDelayDuration;
            }

            // The first enzyme appears on the first call where the tick count is above 5. After
            // that, one comes back whenever the list is empty and the cooldown has run out.
            if(_timeTicksCount>5 && enzymeList.Count==0 && _enzymeDelayCounter==0 )
            {
                spawnOpponent(new Enzyme(1, 5999, 8, false), enzymeList, 900, 900);
                _isEnzymeAlive = true;
            }

            // Every sixtieth tick this calls spawnSatMob with a random integer angle from 0 to
            // 359.
            if(_timeTicksCount%60==0)
            {
                spawnSatMob(UnityEngine.Random.Range(0, 360));
            }

        }

        /// <summary>
        /// All lists are set to null after base.clear. updateScripting and the spawn helpers read
        /// their Count, so they must not run after this.
        /// </summary>
        public override void clear()
        {
            base.clear();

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
        }

        /// <summary>
        /// Each helper below checks its cap and then spawns at a random integer angle from 0 to
        /// 360.
        /// </summary>
        private void spawnBigBlob()
        {
            if(bigBlobList.Count<_maxBigBlob)
            {
                spawnOpponent(new BigBlob(null), bigBlobList, (int)(UnityEngine.Random.value*360f));
            }
        }

        private void spawnChasingBlob()
        {
            if(chasingBlobList.Count<_maxChasing)
            {
                spawnOpponent(new ChasingBlob(null), chasingBlobList, (int)(UnityEngine.Random.value*360f));
            }
        }

        private void spawnOneEyeBlob()
        {
            if(oneEyeBlobList.Count<_maxOneEye)
            {
                spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, (int)(UnityEngine.Random.value*360f));
            }
        }

        private void spawnCowardBlob()
        {
            if(cowardBlobList.Count<_maxCoward)
            {
                spawnOpponent(new CowardBlob(), cowardBlobList, (int)(UnityEngine.Random.value*360f));
            }
        }


        private void spawnSackBlob()
        {
            if(sackBlobList.Count<_maxSackBlob)
            {
                spawnOpponent(new SackBlob(null), sackBlobList, (int)(UnityEngine.Random.value*360f));
            }
        }


        /// <summary>
        /// Unlike the other helpers, this one takes an explicit position instead of an angle.
        /// </summary>
        private void spawnMitosis(float p_x, float p_y)
        {
            if(mitosisList.Count<_maxMitosis)
            {
                spawnOpponent(new MitosisBlob(null, 666, 666), mitosisList, p_x, p_y);
            }
        }

        private void spawnToxicShooter()
        {
            if(toxicShooterList.Count<_maxToxicShooter)
            {
                spawnOpponent(new ToxicShooter(null), toxicShooterList, (int)(UnityEngine.Random.value*360f));
            }
        }

        private void spawnToxicBlob()
        {
            if(toxicBlobList.Count<_maxToxicBlob)
            {
                spawnOpponent(new ToxicBlob(null), toxicBlobList, (int)(UnityEngine.Random.value*360f));
            }
        }

        private void spawnStickyBlob()
        {
            if(stickyBlobList.Count<_maxSticky)
            {
                spawnOpponent(new StickyBlob(null), stickyBlobList, (int)(UnityEngine.Random.value*360f));
            }
        }
    }
}
