/*
 * Sets up a boss level in which a puzzle path of billes and a shooting phase against a Boss4 run
 * together, and the boss heart's HP drives the completion gauge and the win test. The constructor
 * builds a circular path and reads the puzzle and shoot difficulty into speeds, colour counts and
 * caps per enemy type. initShoot spawns the boss and registers one list per enemy type in
 * _opponentGroups. updateScripting then spawns enemies, claw patterns and toxic mines on tick
 * intervals, and each spawn helper stops once its list reaches its cap. clear drops the lists, so
 * the spawn helpers must not run after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ZentaLix.Display;
using ZentaLix.DataS;

using Transcripted.bullets;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.gui;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.scripting;
using Transcripted.ships;
using Transcripted.weapons;

namespace Transcripted.levels
{
  /// <summary>
  /// Each enemy list is shared with the base class through _opponentGroups, and its Count is
  /// compared with the matching _max cap.
  /// </summary>
  public class Story20 : LevelRound
  {
		//	Bosses
    private Boss4 boss;
		
		//	Lists of enemies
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
		
		//	Maximum number of enemies of each type
    private int _maxBigBlob;
    private int _maxChasing;
    private int _maxOneEye;
    private int _maxCoward;
    private int _maxSackBlob;
    private int _maxMitosis;
    private int _maxToxicShooter;
    private int _maxToxicBlob;
    private int _maxSticky;
    
    public LootTable testLootTable = new LootTable(LootTableType.A);
    
    public Story20():base()
    {
      // Both the level radius and the base view width are 900 and 1800.
      _levelRadius = 900;

			_baseViewSize = new Vector2(1800, 1012);
      _lvlName = "Story20";
			
      isPuzzleActive = true;
      isLevelTimed = false;
      
      float mult = 0.5f;
      
      // SCRIPTING
			_path = new Path();

			// With mult 0.5 this gives (int)(170 / 0.5) = 340.
			_path.spaceBetween = (int)(170 / mult);
			_spaceBetween = _path.spaceBetween;
			
			float r = 160f;
			// Angles are in tenths of a degree (3600 to a turn). The loop runs from 1000.5 to 4300
			// in steps of 0.5 and adds 6600 points on a circle of radius 160, which covers 3300 of
			// the 3600 units.
			float angle = 1000;
			
			while (angle < 4300)
			{
				angle += mult;
				// Adding 1800 turns the circle half a turn. For example, angle 1000.5 gives
				// (2800.5 % 3600) * PI / 1800, which is about 280 degrees.
				float a = (float)(((float)(angle + 1800f) % 3600f) * Math.PI / (float)(1800f));

				float i = r * (float)(Math.Cos(a));
				float j = r * (float)(Math.Sin(a));

				// z rises with the angle, from about 190 to 520 along the path.
				_path.Add(new Vector3(i, j, (90 + angle / 10f)));
			}
			
			_trainAcceleration =.1f;
			

			DifficultySetting puzzleDifficulty = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			
			// All three settings turn off the completion changes and differ only in train speed
			// and colour count. Any other value keeps the base class defaults.
			if (puzzleDifficulty == DifficultySetting.EASY)
	    {
	      _trainMaxSpeed = 2;
	      _maxColorValue = 3;
	      _completionDecrease = 0f;
	      _billeUnitCompletion = 0;
	      _billeBonusCompletion = 0;
	    }
	    else if (puzzleDifficulty == DifficultySetting.MEDIUM)
	    {
	      _trainMaxSpeed = 3;
	      _maxColorValue = 4;
	      _completionDecrease = 0f;
	      _billeUnitCompletion = 0;
	      _billeBonusCompletion = 0;
	    }
	    else if (puzzleDifficulty == DifficultySetting.HARD)
	    {
	      _trainMaxSpeed = 4;
	      _maxColorValue = 5;
	      _completionDecrease = 0f;
	      _billeUnitCompletion = 0;
	      _billeBonusCompletion = 0;
	    }
			      
      // SHOOT OPPONENTS
      DifficultySetting shootDifficulty = Main.ROOT.currentAvatarConfSet.shootDifficulty;
      // EASY sets no sticky blobs (cap 0), so spawnStickyBlob never adds one on that setting.
      if (shootDifficulty == DifficultySetting.EASY)
      {
        _maxToxicShooter = 2;
				
        _maxSticky = 0;
        
        _maxOneEye = 2;
        _maxCoward = 2;
        _maxToxicShooter = 2;
        _maxChasing = 3;
        _maxMitosis = 0;
        _maxBigBlob = 20;
				
				_maxToxicBlob = 4;
				_maxSackBlob = 1;
      }
      else if (shootDifficulty == DifficultySetting.MEDIUM)
      {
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
      }
      else if (shootDifficulty == DifficultySetting.HARD)
      {
        _maxSticky = 2;
        
        _maxOneEye = 0;
        _maxCoward = 0;
        _maxToxicShooter = 3;
        _maxChasing = 6;
        _maxMitosis = 0;
        _maxBigBlob = 20;
				
				_maxToxicBlob = 8;
				_maxSackBlob = 5;
      }
      
      _powerUpNumKills = new int[] { 5, 25, 50, 75 };

      _hostilesDropRate = 0.8f;
      _noComboDropRate = 0f;
      
      _noComboDropTable = LevelManager.TABLE_A;

      avatarStartPos = new Vector2(600, 600);
      
      setLightMap("Lightmaps/Light_story3");
      
      _levelPlayList = SoundManager.boss4PlayList;
      
      // Runs after every field above is set, and the close speed of the first rail is set after
      // it.
      init();
      
      _rails_array[0].closeSpeedFactor = 0.05f;

      // Gives the same end reward for each of the five entries.
      end_score_rewards = new int[]{10000, 10000, 10000, 10000, 10000};
    }

		public override void zumaPop(int p_numBilles, List<DNA_Effect> p_dna_effects, int p_comboLevel, float p_x, float p_y)
		{

		}
		
		protected override void initShoot()
		{
			base.initShoot();
			
			Main.ROOT.bg.setPrefab("DecorStory19");
			
      // The boss is placed at the level centre, and the path uses the same centre as its decal, so
      // the circle built around the origin rings the boss.
      boss = this.spawnBoss(new Boss4(), _levelCenter.x, _levelCenter.y) as Boss4;
			
			_path.decal = new Vector2(_levelCenter.x, _levelCenter.y);
			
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
			
			// Registering the lists lets the base class follow every enemy type. The order matches
			// the field declarations except for enzymeList.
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
			
			// Starts the fight with 15 BigBlobs out of the 20 allowed at every difficulty.
			for (int i = 0; i < 15; i++)
			{
				spawnBigBlob();
			}
			
			toxinRedPool = new Pool<SplashToxinRed>(10, 10);
      // The gauge measures the damage done to the heart, so its maximum is the heart's full HP.
      GUIManager.instance.completionRectGauge.maxValue = boss.heart.maxHP;
		}

    public override PickUp loot(OpponentShip p_opponentDestroyed)
    {
      base.loot(p_opponentDestroyed);

      // A power-up drop already chosen by the base class ends the method with no further drop.
      if (_isPowerUpLoot)
      {
        return null;
      }

      PickUp pickUp;

      if (UnityEngine.Random.value < hostilesDropRate)
      {
        // Of the drops, 5% are a pickup from TABLE_A and the rest are DNA. Both come straight from
        // their pools, and the method returns null on every path.
        if (UnityEngine.Random.value < 0.05f)
        {
          pickUp = pickUpPool.create();

          pickUp.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0f, 0f, true);
        }
        else
        {
          DNA dna = dnaPool.create();

          // Index 0 is never used. The factor .9999 keeps the product under _maxColorValue even
          // when Random.value is 1. With 4 colours, 1.0 gives 3.9996, which truncates to 3 and
          // then becomes index 4.
          DNA_Color color = (DNA_Color)(DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * .9999f * _maxColorValue) + 1));

          dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color, 0f, 0f);
        }
      }
      
      return null;
    }

    public override DNA_Effect zumaSpawnEffect()
    {
			// A queued effect is used once and then reset. With no queued effect, each spawned
			// bille whose count is a multiple of 30 (count 0 included) becomes toxic.
			DNA_Effect effect = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;

			if (effect == DNA_Effect.NONE)
			{
				if (spawnedBilleNum % 30 == 0)
				{
					effect = DNA_Effect.TOXIC;
				}
			}

      return effect;
    }
    
    public override void update()
    {
      base.update();
      
      // For example, a heart with 3000 max HP and 2000 HP left shows 1000 on the gauge.
      GUIManager.instance.completionRectGauge.currentValue = boss.heart.maxHP - boss.heart.HP;
    }
    
    public override bool checkWin()
    {
      // The player must still be alive when the heart reaches 0.
      return boss.heart.HP <= 0 && Main.ROOT.avatar.HP > 0;
    }
    
    protected override void updateScripting()
    {
      base.updateScripting();

      Main.ROOT.soundManager.playHeartBeat();
      
			// Every interval here tests _timeTicksCount with modulo, so tick 0 matches them all.
			// Every spawn helper checks its own cap, so a matching tick can still spawn nothing.
			if (_timeTicksCount % 2 == 0)
			{
				spawnBigBlob();
			}

			if (_timeTicksCount % 6 == 0)
			{
				spawnChasingBlob();
				spawnOneEyeBlob();
			}
			
			if (_timeTicksCount % 10 == 0)
			{
				DifficultySetting shootDifficulty = Main.ROOT.currentAvatarConfSet.shootDifficulty;
				
				if (shootDifficulty == DifficultySetting.EASY)
				{
					spawnOneEyeBlob();
				}
				else if (shootDifficulty == DifficultySetting.MEDIUM)
				{
					spawnCowardBlob();
				}
				else if (shootDifficulty == DifficultySetting.HARD)
				{
					spawnToxicShooter();
				}
			}
			
			// Sticky blobs appear only once the boss has reached one of the HP_75, HP_50 or HP_25
			// states.
			if (boss._state == Boss4.BossToxicState.HP_25 || boss._state == Boss4.BossToxicState.HP_50 || boss._state == Boss4.BossToxicState.HP_75)
			{
				if (_timeTicksCount % 20 == 0)
				{
					spawnStickyBlob();
				}
			}
			
      DifficultySetting shootDifficulty2 = Main.ROOT.currentAvatarConfSet.shootDifficulty;
      if (shootDifficulty2 == DifficultySetting.EASY)
			{
				if (_timeTicksCount % 15 == 0 && _timeTicksCount > 30)
				{
					// Random.Range with int bounds excludes the upper bound, so the pattern number
					// is 1 to 4. The tick > 30 check delays the first claws until tick 45.
					boss.launchClawPattern(UnityEngine.Random.Range(1, 5));
				}

				if (_timeTicksCount % 8 == 0)
				{
					// Each lower HP state of the boss sends more mines per wave. HARD also sends
					// waves more often and adds one more mine in each state.
					if (boss._state == Boss4.BossToxicState.HP_75)
					{
						launchToxicMine(1);
					}
					else if (boss._state == Boss4.BossToxicState.HP_50)
					{
						launchToxicMine(2);
					}
					else if (boss._state == Boss4.BossToxicState.HP_25)
					{
						launchToxicMine(3);
					}
				}
			}
      else if (shootDifficulty2 == DifficultySetting.MEDIUM)
			{
				if (_timeTicksCount % 10 == 0 && _timeTicksCount > 20)
				{
					boss.launchClawPattern(UnityEngine.Random.Range(1, 5));
				}

				if (_timeTicksCount % 5 == 0)
				{
					if (boss._state == Boss4.BossToxicState.HP_75)
					{
						launchToxicMine(1);
					}
					else if (boss._state == Boss4.BossToxicState.HP_50)
					{
						launchToxicMine(2);
					}
					else if (boss._state == Boss4.BossToxicState.HP_25)
					{
						launchToxicMine(3);
					}
				}
			}
      else if (shootDifficulty2 == DifficultySetting.HARD)
			{
				if (_timeTicksCount % 7 == 0 && _timeTicksCount > 10)
				{
					boss.launchClawPattern(UnityEngine.Random.Range(1, 5));
				}

				if (_timeTicksCount % 2 == 0)
				{
					if (boss._state == Boss4.BossToxicState.HP_75)
					{
						launchToxicMine(2);
					}
					else if (boss._state == Boss4.BossToxicState.HP_50)
					{
						launchToxicMine(3);
					}
					else if (boss._state == Boss4.BossToxicState.HP_25)
					{
						launchToxicMine(4);
					}
				}
			}
			
			if (_timeTicksCount % 60 == 0)
			{
				// The int range gives a spawn angle from 0 to 359.
				spawnSatMob(UnityEngine.Random.Range(0, 360));
			}
			
    }
    
    public override void clear()
    {
      base.clear();

      // Once the lists are null, any spawn helper would throw, so scripting must have stopped
      // before this point.
      bigBlobList				= null;
      chasingBlobList			= null;
      enzymeList				= null;
      oneEyeBlobList			= null;
      toxicShooterList			= null;
      turretList				= null;
      toxicBlobList				= null;
      cowardBlobList			= null;
      sackBlobList				= null;
      mitosisList				= null;
      stickyBlobList			= null;
    }

    #region SPAWN METHODS
    private void spawnBigBlob()
    {
      if (bigBlobList.Count >= _maxBigBlob) return;
      
      // (int)(Random.value * 360) gives an angle from 0 to 360, with 360 only when the value is
      // exactly 1.
      spawnOpponent(new BigBlob(null), bigBlobList, (int)(UnityEngine.Random.value * 360));
    }
    
    private void spawnChasingBlob()
    {
      if (chasingBlobList.Count >= _maxChasing) return;
      
      spawnOpponent(new ChasingBlob(null), chasingBlobList, (int)(UnityEngine.Random.value * 360));
    }
		
    private void spawnOneEyeBlob()
    {
      if (oneEyeBlobList.Count >= _maxOneEye) return;
      
      spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, (int)(UnityEngine.Random.value * 360));
    }
    
    private void spawnCowardBlob()
    {
      if (cowardBlobList.Count >= _maxCoward) return;
      
      spawnOpponent(new CowardBlob(), cowardBlobList, (int)(UnityEngine.Random.value * 360));
    }
    
    private void spawnSackBlob()
    {
      if (sackBlobList.Count >= _maxSackBlob) return;
      
      spawnOpponent(new SackBlob(null), sackBlobList, (int)(UnityEngine.Random.value * 360));
    }
    
    private void spawnMitosis(float p_x, float p_y)
    {
      if (mitosisList.Count >= _maxMitosis) return;
      
      spawnOpponent(new MitosisBlob(null, 666, 666), mitosisList, p_x, p_y);
    }
    
    private void spawnToxicShooter()
    {
      if (toxicShooterList.Count >= _maxToxicShooter) return;
      
      spawnOpponent(new ToxicShooter(null), toxicShooterList, (int)(UnityEngine.Random.value * 360));
    }
    
    private void spawnToxicBlob()
    {
      if (toxicBlobList.Count >= _maxToxicBlob) return;
      
      spawnOpponent(new ToxicBlob(null), toxicBlobList, (int)(UnityEngine.Random.value * 360));
    }
    
    private void spawnStickyBlob()
    {
      if (stickyBlobList.Count >= _maxSticky) return;
      
      OpponentShip stickyBlob = spawnOpponent(new StickyBlob(null), stickyBlobList, (int)(UnityEngine.Random.value * 360));
      // Gives the sticky blob a random curved path across the level in place of its default
      // actions.
      List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
      actions.Add(new CrossLevelCurveRandom(.002f, 1));
      stickyBlob.setActions(actions);
    }
    #endregion
    
    protected override  void onSackDestroyed(OpponentShip p_opponentDestroyed)
    {
      // Splits a destroyed sack into three MitosisBlobs: two to the sides and slightly below, and
      // one above. These calls use spawnOpponent directly, so the _maxMitosis cap does not apply.
      spawnOpponent(new MitosisBlob(null, 9, 9), mitosisList, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
      spawnOpponent(new MitosisBlob(null, -9, 9), mitosisList, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
      spawnOpponent(new MitosisBlob(null, 0, -12), mitosisList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
    }
    
    protected override void updateEnd()
    {
      base.updateEnd();
      
      // Once the level is won, the boss bleeds from three points on every end update.
      if (_isWon)
      {
        boss.bleed1();
        boss.bleed2();
        boss.bleed3();
      }
    }
    
    public override void win()
    {
      base.win();
      
      Main.ROOT.soundManager.playBoss1Dead();
      
      // Starts the screen shake at the same moment as the death sound.
      Main.ROOT.startScreenShake(6f, 1, 1, 120);
    }
		
		public override void feedNydus(DNA_Effect p_dna_effect)
		{
			// Only toxic billes reach the boss heart. Each one adds 100 HP, which lowers the gauge
			// by 100.
			if (p_dna_effect == DNA_Effect.TOXIC)
			{
				boss.heart.HP += 100;
				Main.ROOT.soundManager.playVirusImpact();
			}
		}
		
		protected void launchToxicMine(int p_num)
		{
			for (int i = 0; i < p_num; i++)
			{
				// Each mine lands at a random point between 150 and 900 units from (900, 900).
				float _r		= 150 + UnityEngine.Random.value * 750;
				float _a		= UnityEngine.Random.value * Mathf.PI * 2f;
				
				float _x		= 900 + _r * (float)(Math.Cos(_a));
				float _y		= 900 + _r * (float)(Math.Sin(_a));
				
				Main.ROOT.levelManager.spawnOpponent(new ToxicMine(_x, _y), turretList, 900, 900);
			}
			
			for (int i = 0; i < 30; i ++)
			{
				FX_OneFrame fx = Main.ROOT.levelManager.fxOneFramePool.create();
				// A grey shade from 0.25 to 1, used for all three colour channels so the puff
				// stays grey.
				float _c = UnityEngine.Random.value * 0.75f + 0.25f;
				// Thirty poison puffs start within 60 units below (930, 930), that is, between 870
				// and 930 on each axis.
				fx.init("FX_Poison", (930 - UnityEngine.Random.value * 60), (930 - UnityEngine.Random.value * 60), 5, 3, 30, 1f - UnityEngine.Random.value * 2, 1 - UnityEngine.Random.value * 2, UnityEngine.Random.value * 3 + 2, 0f, _c, _c, _c, 0f, 0f, 1f, 0f);
				fx.z = Main.fxAdditiveDepth;
			}
			
			for (int i = 0; i < 5; i++)
			{
				FX fx = Main.ROOT.levelManager.fxPool.create();
				
				float _speed	= UnityEngine.Random.value * 5 + 1;
				float _r		= 10 - UnityEngine.Random.value * 20;
				float _rSpeed	= 10 - UnityEngine.Random.value * 20;
				// Five white splashes start between 890 and 910 on each axis.
				float _x		= 910 - UnityEngine.Random.value * 20;
				float _y		= 910 - UnityEngine.Random.value * 20;
				
				fx.init("FX_splashblob", _x, _y, _r, _rSpeed, _speed, 1);
				fx.color = new Color(1f, 1f, 1f);
				fx.z = Main.fxAdditiveDepth;
			}
		}
  }
}
