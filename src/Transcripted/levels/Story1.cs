/*
 * Runs a scripted tutorial level on a tall vertical map, advancing one integer phase at a time as
 * the player moves, shoots ropes, fights blobs, studies a DNA cube and triggers two switches to
 * open the exit. The constructor sets the level's size and start values and calls init();
 * initShoot then places ropes, obstacles, the fake DNA, the switches and the hidden arrow. Each
 * scripting tick, updateScripting tests the current phase, spawns enemies, shows messages and
 * replaces the visible goals, passing the private check methods as goal conditions. update()
 * records which ways the avatar has moved and animates the arrow, and loot() counts BigBlob kills
 * that phase 6 waits on. The end sequence marks the story level completed, saves, and leaves for
 * the brief menu or game over.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ZentaLix.Display;
using ZentaLix.DataS;
using Transcripted;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.puzzle;
using Transcripted.pickUps;
using Transcripted.fxs;
using Transcripted.decor;
using Transcripted.save;
using Transcripted.config;
using Transcripted.gui;

namespace Transcripted.levels
{
    class Story1 : LevelManager
    {
        //Attributes
        private List<OpponentShip> bigBlobList;
        /// <summary>
        /// The three opponent lists are also added to _opponentGroups in initShoot; phases decide
        /// when to spawn by checking their Count, for example respawning blobs once bigBlobList is
        /// empty.
        /// </summary>
        private List<OpponentShip> oneEyeBlobList;
        private List<OpponentShip> otherEntityList;

        /// <summary>
        /// Direction flags latch to true the first time the avatar moves that way during phases -1
        /// and 0; nothing in this class sets them back to false after initShoot.
        /// </summary>
        private bool _checkDirUp = false;
        private bool _checkDirDown = false;
        private bool _checkDirLeft = false;
        private bool _checkDirRight = false;

        /// <summary>
        /// Avatar position from the previous update call, compared with the current one to set the
        /// direction flags.
        /// </summary>
        private float oldAvatarX;
        private float oldAvatarY;

        //LevelPhases
        /* -1 : togglingCommu
         * 0 : hovering
         * 1 : sammy1
         * 2 : ropesShooting
         * 3 : sammyDown
         * 4 : oneyeAppear
         * 5 : sammyDown
         * 6 : beaveAppear
         * 7 : avatarDown
         * 8 : avatarFocusDNA
         * 9 : endDNA
         * 10 : beavesAppear
         * 11 : avatarControlDNA
         * 12 : sammyDown
         * 13 : switchActivate
         * 14 : expulion
         */
        private int _levelPhase;
        /// <summary>
        /// Per-phase tick counter: timed phases increment it once per scripting tick and
        /// transitions reset it to 0, so "_count == 1" marks a phase's first tick.
        /// </summary>
        private int _count;

        /// <summary>
        /// Decorative DNA placed in initShoot and destroyed in phase 9; it is set to null after
        /// destruction, which clear() checks for.
        /// </summary>
        private MovieClip _fakeDNA = null;
        private FocusZone _focusZoneDNA = null;
        private MovieClip _arrowDown;
        /// <summary>
        /// Remaining update calls during which the arrow stays visible and bobs; showArrowDown sets
        /// it to 120 and update() decrements it.
        /// </summary>
        private int _arrowDownDuration = 0;

        /// <summary>
        /// The exit cocoon and the obstacle share position (800, 8350); phase 13 opens the portal
        /// and empties the obstacle's colliders together.
        /// </summary>
        private Cocoon portal;
        private Switch switch_left;
        private Switch switch_right;
        private Obstacle endObstacle;
        private bool _isSwitchesFocused = false;

        /// <summary>
        /// Every rope added in initShoot; phase 2 counts those with isDepop set to decide when the
        /// rope goal is met.
        /// </summary>
        private List<Rope> ropes;

        /// <summary>
        /// Set by checkHintOpened only while in phase -1, letting the opening phase end after tick
        /// 22 rather than waiting until tick 33.
        /// </summary>
        private bool _firstHintViewed = false;
        /// <summary>
        /// Track whether each switch goal is currently shown, so phase 13 can show a goal again if
        /// its switch turns back off.
        /// </summary>
        private bool _isGoalSwitchLeftDisplayed = false;
        private bool _isGoalSwitchRightDisplayed = false;

        /// <summary>
        /// The four direction checks are passed to popGoal in phase 0, each one reporting its
        /// latched movement flag.
        /// </summary>
        private bool checkDirUp()
        {
            return _checkDirUp;
        }

        private bool checkDirDown()
        {
            return _checkDirDown;
        }

        private bool checkDirLeft()
        {
            return _checkDirLeft;
        }

        private bool checkDirRight()
        {
            return _checkDirRight;
        }

        /// <summary>
        /// Used as the goal condition for phase 1 and polled by it; the level starts the avatar at
        /// y 300, so it has to move down 300 units.
        /// </summary>
        private bool checkAvatarNearRopes()
        {
            return _avatar.y > 600;
        }

        /// <summary>
        /// Becomes true when no hints are unread or once the level is past phase 0; the side effect
        /// records that the hint was read during the opening phase.
        /// </summary>
        private bool checkHintOpened()
        {
            if (_levelPhase == -1 && Main.ROOT.hintManager.unreadHints == 0)
            {
                _firstHintViewed = true;
            }
            return (Main.ROOT.hintManager.unreadHints == 0 || _levelPhase > 0);
        }

        /// <summary>
        /// Each checkLevelPhaseN returns _levelPhase &gt; N - 1, so it turns true once phase N is
        /// reached; for example, checkLevelPhase3 is true from phase 3 on and ends the
        /// rope-shooting goal.
        /// </summary>
        private bool checkLevelPhase3()
        {
            return _levelPhase > 2;
        }

        private bool checkLevelPhase4()
        {
            return _levelPhase > 3;
        }

        private bool checkLevelPhase5()
        {
            return _levelPhase > 4;
        }

        private bool checkLevelPhase6()
        {
            return _levelPhase > 5;
        }

        private bool checkLevelPhase7()
        {
            return _levelPhase > 6;
        }

        private bool checkLevelPhase8()
        {
            return _levelPhase > 7;
        }

        private bool checkLevelPhase9()
        {
            return _levelPhase > 8;
        }

        private bool checkLevelPhase10()
        {
            return _levelPhase > 9;
        }

        private bool checkLevelPhase11()
        {
            return _levelPhase > 10;
        }

        private bool checkLevelPhase12()
        {
            return _levelPhase > 11;
        }

        private bool checkLevelPhase13()
        {
            return _levelPhase > 12;
        }

        private bool checkLevelPhase14()
        {
            return _levelPhase > 13;
        }

        /// <summary>
        /// Goal conditions for phase 13, reading each switch's trigger state directly.
        /// </summary>
        private bool checkSwitchLeft()
        {
            return switch_left.isTriggerOn;
        }

        private bool checkSwitchRight()
        {
            return switch_right.isTriggerOn;
        }

        /* CONSTRUCTOR */
        public Story1()
            : base()
        {
            // Sets the level's fixed parameters before init(): no puzzle, no path train, no timer
            // and no drops at first; phase 5 later raises _hostilesDropRate to 1.
            _lvlName = "Story1";
            isPuzzleActive = false;

            // Spawn
            _maxColorValue = 3;

            // Path
            _trainMaxSpeed = 0;
            _trainAcceleration = 0.0f;
            _billeUnitCompletion = 0;
            _path = null;

            // Repop
            _spaceBetween = 0;   // 1 track = 1 entity

            // View
            _baseViewSize = new Vector2(1600, 900);
            // Level space is 1600 by 8300, and scripted thresholds such as y > 2000, 3700, 5450
            // and 7570 are positions in it.
            _levelSize = new Vector2(1600, 8300);
            _levelPadding = new Vector2(300, 50);

            // Timer
            isLevelTimed = false;
            timeLeft = -1;

            // Drops
            _noComboDropTable = TABLE_A;
            _hostilesDropRate = 0.0f;
            _noComboDropRate = 0.0f;

            // Avatar
            avatarStartPos = new Vector2(800, 300);

            // Decors
            Main.ROOT.bg.setPrefab("DecorStory1");

            // Init variables
            _levelPhase = -1;
            // Starts in phase -1 with the counters zeroed; init() comes last so it sees these
            // values.
            _count = 0;
            _arrowDownDuration = 0;
            // Called last, after every field above is assigned.
            init();
        }


        //OVERRIDED
        protected override void initAvatar()
        {
            // Shield and DNA collector start locked; phase 4's fade callback unlocks the shield
            // and the study zone unlocks the collector, and clear() unlocks both again on leaving.
            Main.ROOT.avatar.isShieldUnlocked = false;
            Main.ROOT.avatar.isDNACollectorUnlocked = false;
            base.initAvatar();
        }

        /// <summary>
        /// Runs base setup first, then builds this level's layout; the opponent lists must exist
        /// before any spawnOpponent call here or in scripting.
        /// </summary>
        protected override void initShoot()
        {
            // Decors
            base.initShoot();
            blackFrame = new RectBlackFrame(this, 200, 300, 75, _levelPadding, 50, 10, 3);

            bigBlobList = new List<OpponentShip>();
            oneEyeBlobList = new List<OpponentShip>();
            otherEntityList = new List<OpponentShip>();

            // Registering the lists in _opponentGroups is what spawnOpponent fills and what the
            // Count checks in updateScripting read.
            _opponentGroups.Add(bigBlobList);
            _opponentGroups.Add(oneEyeBlobList);
            _opponentGroups.Add(otherEntityList);

            portal = addPrefab<Cocoon>();
            portal.x = 800;
            portal.y = 8350;
            // endObstacle sits on the portal and blocks it until phase 13 empties its colliders.
            endObstacle = spawnObstacle(new ObstacleStory1(), 800, 8350);

            ropes = new List<Rope>();

            // Thirteen ropes in four clusters, each initialised with one x at 0 and the other at
            // levelSize.x; phase 2 needs any four of them depopped.
            Rope temp;
            temp = addPrefab<Rope>();
            temp.init(0, 970, (int)levelSize.x, 1150, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init((int)levelSize.x, 1000, 0, 1095, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init(0, 1110, (int)levelSize.x, 1240, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init(0, 1300, (int)levelSize.x, 1250, false);
            ropes.Add(temp);

            spawnObstacle(new ObstacleSquare1(), 600, 1500);

            spawnObstacle(new ObstacleSquare1(), 850, 2600);
            temp = addPrefab<Rope>();
            temp.init((int)levelSize.x, 2900, 0, 3150, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init(0, 2700, (int)levelSize.x, 2950, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init((int)levelSize.x, 3020, 0, 2780, false);
            ropes.Add(temp);

            spawnObstacle(new ObstacleSquare1(), 1000, 4100);
            temp = addPrefab<Rope>();
            temp.init((int)levelSize.x, 4800, 0, 4650, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init(0, 4900, (int)levelSize.x, 4500, false);
            ropes.Add(temp);

            spawnObstacle(new ObstacleSquare1(), 700, 5200);

            temp = addPrefab<Rope>();
            temp.init(0, 6100, (int)levelSize.x, 6300, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init((int)levelSize.x, 6150, 0, 6450, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init(0, 6250, (int)levelSize.x, 6600, false);
            ropes.Add(temp);

            temp = addPrefab<Rope>();
            temp.init((int)levelSize.x, 7000, 0, 6900, false);
            ropes.Add(temp);

            spawnObstacle(new ObstacleSquare1(), 800, 7250);


            // Green DNA at (950, 5600); phase 7 centres focus zones on it and phase 9 bursts FX
            // from its position before destroying it.
            _fakeDNA = new MovieClip();
            _fakeDNA.init("dna_base");
            DNA_Puzzle.DNA_COLORIZE(_fakeDNA, DNA_Color.GREEN);
            _fakeDNA.x = 950;
            _fakeDNA.y = 5600;

            // Studying this zone calls onCubeStudied, which sets the flag that phase 9 waits for.
            HackZone tempHz = spawnHackZone(new StudyZone(150, 1.0f), _fakeDNA.x, _fakeDNA.y);
            tempHz.onAvatarControl = onCubeStudied;

            // The two switches are stored in otherEntityList and rotated to face each other across
            // the bottom of the level, at x 390 and 1210, y 7970.
            switch_left = spawnOpponent(new Switch(500), otherEntityList, 390, 7970) as Switch;
            switch_left.rotation = 90;
            switch_right = spawnOpponent(new Switch(500), otherEntityList, 1210, 7970) as Switch;
            switch_right.rotation = -90;

            // The arrow starts hidden on the in-game GUI layer; showArrowDown makes it visible and
            // update() moves it relative to the camera.
            _arrowDown = new MovieClip();
            _arrowDown.init("MCE_Arrow_Down");
            _arrowDown.x = 800;
            _arrowDown.y = Main.ROOT.camManager.camCenterY + 200;
            _arrowDown.z = Main.inGameGuiDepth;
            _arrowDown.isVisible = false;

            _checkDirUp = false;
            _checkDirDown = false;
            _checkDirLeft = false;
            _checkDirRight = false;
            // Seeding the previous position with the spawn point keeps the first update() from
            // seeing movement that did not happen.
            oldAvatarX = _avatar.x;
            oldAvatarY = _avatar.y;
        }

        /// <summary>
        /// Fade callback queued at phase 4 tick 10: it runs with the screen black, unlocks the
        /// shield, fades back to clear and resumes from the pause() made before the fade.
        /// </summary>
        protected void fadeOut_ShieldActivate()
        {
            Main.ROOT.avatar.isShieldUnlocked = true;

            FadeManager.StartFade(new Color(0, 0, 0, 0), 0.5f, FadeManager.TARGET_MENU, null);
            play();
            isPlaying = true;

            // The shield starts full, since it was locked until now.
            _avatar.currentShield = _avatar.maxShield;

            Main.ROOT.communicationManager.pop("Story1_5C", 2);
            Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.SHIELD_BASICS);
        }

        /// <summary>
        /// Assigned to the study zone's onAvatarControl in initShoot; phase 9 polls the flag it
        /// sets.
        /// </summary>
        private void onCubeStudied()
        {
            Main.ROOT.avatar.isDNACollectorUnlocked = true;
        }

        /// <summary>
        /// Gives scripted drops for the first three BigBlob kills, then random DNA, and always
        /// returns null, so any pickups or DNA come from the pools used here.
        /// </summary>
        public override PickUp loot(OpponentShip p_opponentDestroyed)
        {
            // numKills only counts BigBlob kills, and phase 6 waits for it to reach 3.
            if (p_opponentDestroyed is BigBlob)
            {
                numKills++;
            }

            // The kill branches test the count after the increment, so the first BigBlob kill
            // drops XP, the second a weapon and the third energy, each with its matching hint.
            if (numKills == 1)
            {
                PickUp temp;
                temp = pickUpPool.create();
                temp.init(PickUpType.XP1, p_opponentDestroyed.x, p_opponentDestroyed.y, 0.0f, 0.0f, true);
                Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.BONUS_XP);
                Main.ROOT.communicationManager.pop("Story1_6B", 2);
            }
            else if (numKills == 2)
            {
                PickUp temp;
                temp = pickUpPool.create();
                temp.init(PickUpType.WEAPON, p_opponentDestroyed.x, p_opponentDestroyed.y, 0.0f, 0.0f, true);
                Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.BONUS_WEAPON);
                Main.ROOT.communicationManager.pop("Story1_6C", 2);
            }
            else if (numKills == 3)
            {
                PickUp temp;
                temp = pickUpPool.create();
                temp.init(PickUpType.ENERGY, p_opponentDestroyed.x, p_opponentDestroyed.y, 0.0f, 0.0f, true);
                Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.BONUS_ENERGY);
            }
            else if (UnityEngine.Random.value < hostilesDropRate)
            {
                DNA temp; DNA_Color color;

                // Random DNA is only possible after the first three branches; until phase 5 sets
                // _hostilesDropRate to 1, the drop rate is 0.
                temp = dnaPool.create();
                // Worked example with _maxColorValue 3: Random.value 0.5 gives 0.5 × 0.9999 × 3 ≈
                // 1.4998, truncated to 1, plus 1 gives index 2; the 0.9999 factor keeps a value of
                // 1.0 from reaching index 4.
                color = (DNA_Color)(DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1)); // 1 to (1-_maxColorValue)
                temp.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color, 0, 0);
            }

            // Drops are created from the pools here rather than returned.
            return null;
        }

        /// <summary>
        /// Runs every frame after the base update; it tracks movement during the opening phases and
        /// animates the arrow.
        /// </summary>
        public override void update()
        {
            base.update();

            // Only phases -1 and 0 sample movement, so the flags show what the player did before
            // or during the movement goals.
            if (_levelPhase <=0)
            {
                if(_avatar.x > oldAvatarX)
                    _checkDirRight = true;
                if(_avatar.x < oldAvatarX)
                    _checkDirLeft = true;
                if(_avatar.y > oldAvatarY)
                    _checkDirDown = true;
                if(_avatar.y < oldAvatarY)
                    _checkDirUp = true;

                // Comparing against the last frame means any single-frame move in a direction sets
                // that direction's flag.
                oldAvatarX = _avatar.x;
                oldAvatarY = _avatar.y;
            }

            // Decrements on every call even when the arrow is hidden; only a positive value keeps
            // it shown.
            _arrowDownDuration--;

            if (_arrowDownDuration > 0)
            {
                // The arrow bobs 25 units around camCenterY + 320 with a period of about 31 calls
                // (2π × 5); for example, duration 120 gives cos(24) × 25 ≈ 10.6.
                _arrowDown.y = Main.ROOT.camManager.camCenterY + 320 + (float)Math.Cos((_arrowDownDuration / 5.0f)) * 25;
            }
            else
            {
                _arrowDown.isVisible = false;
            }
        }

        /// <summary>
        /// The phase blocks are separate if statements, not else-if, so a block that advances the
        /// phase lets the next block run in the same tick; for example, phase -1 reaching phase 1
        /// runs phase 1's first-tick setup at once.
        /// </summary>
        protected override void updateScripting()
        {
            base.updateScripting();
            // Opening phase, timed by _timeTicksCount: the camera locks and a controller-specific
            // message appears on tick 1, and the move hint and goal appear on tick 13.
            if (_levelPhase == -1)
            {
                if (_timeTicksCount == 1)
                {
                    Main.ROOT.camManager.isLocked = true;

                    if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                        Main.ROOT.communicationManager.pop("Story1_1_Pad", 1);
                    else
                        Main.ROOT.communicationManager.pop("Story1_1_Mouse", 1);
                }
                // The hint effect and goal text depend on the current controller type, and
                // checkHintOpened is the goal condition.
                if (_timeTicksCount == 13)
                {
                    if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                    {
                        Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.CONTROLS_MOVE_PAD); // Pad
                        Transcripted.gui.GoalManager.instance.popGoal("GOAL_HINT_PAD", checkHintOpened);

                        FX_OneFrame temp = Main.ROOT.fxOneFramePool.create();
                        temp.init("FX_Hint_Y", 800, Main.ROOT.camManager.camCenterY, 30, 90, 30, 0.0f, 0.0f, 0.0f, 0.0f, 0.7f, 1.5f, 1, 0, 0, 0.8f, 0);
                    }
                    else
                    {
                        Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.CONTROLS_MOVE_MOUSE); // Mouse
                        Transcripted.gui.GoalManager.instance.popGoal("GOAL_HINT_MOUSE", checkHintOpened);

                        FX_OneFrame temp = Main.ROOT.fxOneFramePool.create();
                        temp.init("FX_Hint_Tab", 800, Main.ROOT.camManager.camCenterY, 30, 90, 30, 0.0f, 0.0f, 0.0f, 0.0f, 0.7f, 1.5f, 1, 0, 0, 0.8f, 0);
                    }
                }
                // Ends after tick 22 if the hint was read, and after tick 32 regardless; if all
                // four directions were already used, the movement tutorial in phase 0 is skipped.
                if ((_timeTicksCount > 22 && _firstHintViewed) || _timeTicksCount > 32)
                {
                    _count = 0;
                    if (_checkDirDown && _checkDirLeft && _checkDirRight && _checkDirUp)
                        _levelPhase = 1;
                    else
                        _levelPhase = 0;
                }
            }
            if(_levelPhase == 0)
            {
                // Because _count was reset, the first tick of phase 0 shows the movement goals,
                // one for each direction.
                _count++;
                if (_count == 1)
                {
                    Main.ROOT.communicationManager.pop("Story1_2", 1);
                    Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_MOVE_UP", checkDirUp);
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_MOVE_DOWN", checkDirDown);
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_MOVE_LEFT", checkDirLeft);
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_MOVE_RIGHT", checkDirRight);
                }

                // Ends when all four directions were used or after 22 ticks; the message for a
                // timed-out player is popped only in the timeout case.
                if (_checkDirDown && _checkDirLeft && _checkDirRight && _checkDirUp || _count > 22)
                {
                    if (_count > 22)
                        Main.ROOT.communicationManager.pop("Story1_2C", 1);
                    _count = 0;
                    _levelPhase = 1;
                }
                else if (_count == 15)
                {
                    Main.ROOT.communicationManager.pop("Story1_2B", 1);
                }
            }
            // The camera unlocks here so the avatar can travel down toward the ropes; the phase
            // ends when checkAvatarNearRopes passes.
            if (_levelPhase == 1)
            {
                _count++;
                if (_count == 1)
                {
                    Main.ROOT.communicationManager.pop("Story1_3", 2);
                    Main.ROOT.camManager.isLocked = false;
                    Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_FOLLOW_ARROW_DOWNWARD", checkAvatarNearRopes);
                    showArrowDown();
                }
                if (checkAvatarNearRopes())
                {
                    _levelPhase = 2;
                    _count = 0;
                }
            }
            // Rope phase: the aim hint is chosen by controller type on the first tick, then
            // depopped ropes are counted on every tick.
            if (_levelPhase == 2)
            {
                _count++;
                if (_count == 1)
                {
                    if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                        Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.AIM_AND_SHOOT_PAD);
                    else
                        Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.AIM_AND_SHOOT_MOUSE);
                    Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_SHOOT_ROPES", checkLevelPhase3);
                    Main.ROOT.communicationManager.pop("Story1_4", 2);
                }

                // The count is rebuilt each tick because the rope list is never changed; only the
                // isDepop flags change.
                int t = 0;
                foreach (Rope rope in ropes)
                {
                    if (rope.isDepop)
                    {
                        t++;
                    }
                }

                // Phase 2 does not reset _count here; phase 3's transition at y > 2000 resets it
                // before phase 4 counts from 1.
                if (t >= 4)
                {
                    _levelPhase = 3;
                    Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_FOLLOW_ARROW_DOWNWARD", checkLevelPhase4);
                    showArrowDown();
                }
            }
            if (_levelPhase == 3 && _avatar.y > 2000)
            {
                _levelPhase = 4;
                _count = 0;
                Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                Transcripted.gui.GoalManager.instance.popGoal("GOAL_DEFEND_YOURSELF", checkLevelPhase5);
            }
            // OneEyeBlob fight: two spawn at x 200 and 1400 on the first tick, with the camera
            // locked.
            if (_levelPhase == 4)
            {
                _count++;
                if (_count == 1)
                {
                    Main.ROOT.camManager.isLocked = true;
                    spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, 200, Main.ROOT.avatar.y);
                    spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, 1400, Main.ROOT.avatar.y);
                    Main.ROOT.communicationManager.pop("Story1_5", 1);
                    _arrowDown.isVisible = false;
                }

                // For ticks 1 to 7, the list is topped back up to two whenever one is missing,
                // alternating sides at random and spawning 50 units below the avatar.
                if (_count < 8 && oneEyeBlobList.Count < 2)
                {
                    spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, UnityEngine.Random.value < 0.5f ? 200 : 1400, Main.ROOT.avatar.y + 50);
                }

                if (_count == 4)
                {
                    Main.ROOT.communicationManager.pop("Story1_5B", 2);
                }

                // At tick 10 the game pauses and fades to black, and fadeOut_ShieldActivate runs
                // at the end of the fade.
                if (_count == 10)
                {
                    pause();
                    FadeManager.StartFade(Color.black, 0.5f, FadeManager.TARGET_MENU, fadeOut_ShieldActivate);
                }

                // Advances only after tick 10, which is after the shield unlock has been queued,
                // and once every OneEyeBlob is gone.
                if (_count > 10 && oneEyeBlobList.Count == 0)
                {
                    _count = 0;
                    _levelPhase = 5;
                    Main.ROOT.camManager.isLocked = false;
                    showArrowDown();
                    Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_FOLLOW_ARROW_DOWNWARD", checkLevelPhase6);
                }
            }
            // Crossing y 3700 starts the BigBlob fight; the one-time block changes the phase at
            // once, so it runs only once.
            if (_levelPhase == 5 && _avatar.y > 3700)
            {
                Main.ROOT.communicationManager.pop("Story1_6", 1);
                // From here, kills after the first three can drop DNA on every kill, since
                // Random.value < 1 holds unless it returns exactly 1.
                _hostilesDropRate = 1;
                Main.ROOT.camManager.isLocked = true;
                _levelPhase = 6;

                // Spawn height is avatar.y + 300 - rand × 600, anywhere from 300 above to 300
                // below the avatar; for example, rand 0.25 gives avatar.y + 150.
                spawnOpponent(new BigBlob(null), bigBlobList, 200, Main.ROOT.avatar.y + 300 - UnityEngine.Random.value * 600);
                spawnOpponent(new BigBlob(null), bigBlobList, 200, Main.ROOT.avatar.y + 300 - UnityEngine.Random.value * 600);
                spawnOpponent(new BigBlob(null), bigBlobList, 1400, Main.ROOT.avatar.y + 300 - UnityEngine.Random.value * 600);
                _arrowDown.isVisible = false;
                Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                Transcripted.gui.GoalManager.instance.popGoal("GOAL_DEFEND_YOURSELF", checkLevelPhase7);
            }
            // Whenever the list empties, another BigBlob is spawned until loot() has counted three
            // BigBlob kills, so all three scripted drops happen before the phase moves on.
            if (_levelPhase == 6 && bigBlobList.Count == 0)
            {
                if (numKills < 3)
                {
                    spawnOpponent(new BigBlob(null), bigBlobList, 200, Main.ROOT.avatar.y + 300 - UnityEngine.Random.value * 600);
                }
                else
                {
                    _levelPhase = 7;
                    Main.ROOT.camManager.isLocked = false;
                    showArrowDown();
                    Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_FOLLOW_ARROW_DOWNWARD", checkLevelPhase8);
                }
            }
            // Crossing y 5450 locks the camera and puts a focus zone on the fake DNA; its
            // reference is kept so phase 8 can poll isOver.
            if (_levelPhase == 7 && _avatar.y > 5450)
            {
                _levelPhase = 8;
                Main.ROOT.camManager.isLocked = true;
                _focusZoneDNA = spawnFocusZone(new FocusZone(), _fakeDNA.x, _fakeDNA.y, 100, 60, true);
                Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.HACK_BASICS);
                Main.ROOT.communicationManager.pop("Story1_7", 1);
                _arrowDown.isVisible = false;
                Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                Transcripted.gui.GoalManager.instance.popGoal("GOAL_STAY_IN_THE_CIRCLE", checkLevelPhase9);
            }
            // When the first zone finishes, a wider one (400) replaces it and the reference is
            // dropped; the phase then waits on the study zone callback, not on this zone.
            if (_levelPhase == 8 && _focusZoneDNA != null && _focusZoneDNA.isOver)
            {
                _focusZoneDNA = null;

                spawnFocusZone(new FocusZone(), _fakeDNA.x, _fakeDNA.y, 400, 60, true);
                _levelPhase = 9;

                Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
            }
            // Runs once onCubeStudied has unlocked the collector: it bursts the fake DNA, destroys
            // it and starts a three-BigBlob wave.
            if (_levelPhase == 9 && Main.ROOT.avatar.isDNACollectorUnlocked)
            {
                FX_ExplosionWave temp = Main.ROOT.levelManager.fxExplosionPool.create();
                temp.init(_fakeDNA, 3);

                float tempValue = 7;

                // Thirty sparks, each within ±20 units of the DNA and moving in a random direction
                // with both components in [-1, 1].
                for (int i = 0; i < 30; i++)
                {
                    FX temp2; float _x, _y;
                    temp2 = Main.ROOT.levelManager.fxPool.create();
                    _x = 1 - UnityEngine.Random.value * 2;
                    _y = 1 - UnityEngine.Random.value * 2;
                    temp2.init("FX_RedSpark", _fakeDNA.x + 20 - UnityEngine.Random.value * 40, _fakeDNA.y + 20 - UnityEngine.Random.value * 40, _x, _y, tempValue, 1);
                    temp2.z = Main.fxAdditiveDepth; temp2.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                }
                // Nulling after trueDestroy keeps clear() from destroying it a second time.
                _fakeDNA.trueDestroy();
                _fakeDNA = null;

                _levelPhase = 10;
                Main.ROOT.communicationManager.pop("Story1_8", 1);
                spawnOpponent(new BigBlob(null), bigBlobList, 200, Main.ROOT.avatar.y + 300 - UnityEngine.Random.value * 600);
                spawnOpponent(new BigBlob(null), bigBlobList, 1400, Main.ROOT.avatar.y + 300 - UnityEngine.Random.value * 600);
                spawnOpponent(new BigBlob(null), bigBlobList, 1400, Main.ROOT.avatar.y + 300 - UnityEngine.Random.value * 600);
                Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                Transcripted.gui.GoalManager.instance.popGoal("GOAL_GRAB_A_CUBE", checkLevelPhase11);
            }
            // Waits until the avatar holds a cube; the respawn check below also runs on the tick
            // the phase changes to 11.
            if (_levelPhase == 10)
            {
                if (_avatar.hasDNA)
                {
                    Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.CUBE_BASICS);
                    Main.ROOT.communicationManager.pop("Story1_8B", 1);
                    _levelPhase = 11;
                    Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_DEFEND_YOURSELF", checkLevelPhase12);
                }

                // Keeps at least one BigBlob alive so that cubes can keep dropping while the
                // player has none.
                if (bigBlobList.Count == 0)
                {
                    spawnOpponent(new BigBlob(null), bigBlobList, UnityEngine.Random.value < 0.5f ? 200 : 1400, Main.ROOT.avatar.y + 200 - UnityEngine.Random.value * 400);
                }
            }
            // The fight ends when every BigBlob is dead, which unlocks the camera and sends the
            // player down with the arrow.
            if (_levelPhase == 11 && bigBlobList.Count == 0)
            {
                _levelPhase = 12;
                Main.ROOT.camManager.isLocked = false;
                showArrowDown();
                Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                Transcripted.gui.GoalManager.instance.popGoal("GOAL_FOLLOW_ARROW_DOWNWARD", checkLevelPhase13);
            }
            // Crossing y 7570 shows both switch goals at once, with their display flags set to
            // match.
            if (_levelPhase == 12 && _avatar.y > 7570)
            {
                Main.ROOT.communicationManager.pop("Story1_9", 2);
                _count = 0;
                _levelPhase = 13;
                _arrowDown.isVisible = false;
                Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                Transcripted.gui.GoalManager.instance.popGoal("GOAL_ACTIVATE_LEFT_SWITCH", checkSwitchLeft);
                Transcripted.gui.GoalManager.instance.popGoal("GOAL_ACTIVATE_RIGHT_SWITCH", checkSwitchRight);
                _isGoalSwitchLeftDisplayed = true;
                _isGoalSwitchRightDisplayed = true;
            }
            // Switch phase: focus zones on both switches at tick 8, a controller-specific
            // cube-shooting hint at tick 12 and a reminder with shorter zones at tick 30.
            if (_levelPhase == 13)
            {
                _count++;
                if (_count == 8)
                {
                    Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.SWITCH);
                    spawnFocusZone(new FocusZone(), switch_left.x, switch_left.y, 100, 60, true);
                    spawnFocusZone(new FocusZone(), switch_right.x, switch_right.y, 100, 60, true);
                }
                if (_count == 12)
                {
                    if (Controller.CURRENT_CONTROLLER == ControllerType.PAD)
                        Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.SHOOT_CUBE_PAD);
                    else
                        Main.ROOT.hintManager.testHint(Transcripted.gui.HintNameEnum.SHOOT_CUBE_MOUSE);
                }

                // Three more BigBlobs spawn only when no pickups exist, no BigBlob is alive and
                // the avatar holds no cube, so the player can always get another cube.
                if (pickUpPool.length == 0 && bigBlobList.Count == 0 && !_avatar.hasDNA)
                {
                    spawnOpponent(new BigBlob(null), bigBlobList, 200, Main.ROOT.avatar.y + 200 - UnityEngine.Random.value * 400);
                    spawnOpponent(new BigBlob(null), bigBlobList, 200, Main.ROOT.avatar.y + 200 - UnityEngine.Random.value * 400);
                    spawnOpponent(new BigBlob(null), bigBlobList, 1400, Main.ROOT.avatar.y + 200 - UnityEngine.Random.value * 400);
                }

                //Goals
                if (!_isGoalSwitchLeftDisplayed && !switch_left.isTriggerOn)
                {
                    // Shows the goal again if its switch is off and the goal was marked hidden;
                    // the flag clears while the switch is on.
                    _isGoalSwitchLeftDisplayed = true;
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_ACTIVATE_LEFT_SWITCH", checkSwitchLeft);
                }
                else if (switch_left.isTriggerOn)
                {
                    _isGoalSwitchLeftDisplayed = false;
                }
                if (!_isGoalSwitchRightDisplayed && !switch_right.isTriggerOn)
                {
                    _isGoalSwitchRightDisplayed = true;
                    Transcripted.gui.GoalManager.instance.popGoal("GOAL_ACTIVATE_RIGHT_SWITCH", checkSwitchRight);
                }
                else if (switch_right.isTriggerOn)
                {
                    _isGoalSwitchRightDisplayed = false;
                }

                // With both switches on, the portal opens and the blocking obstacle loses its
                // colliders; resetting _count also keeps the tick-30 reminder below from firing.
                if (switch_left.isTriggerOn && switch_right.isTriggerOn)
                {
                    portal.open();
                    // An empty array rather than null, so code iterating the colliders finds
                    // nothing to hit.
                    endObstacle.roundColliders = new RoundCollider[0];
                    _count = 0;
                    _levelPhase = 14;
                    Transcripted.gui.GoalManager.instance.completeAllCurrentGoals();
                }

                if (_count == 30)
                {
                    Main.ROOT.communicationManager.pop("Story1_9B", 3);
                    spawnFocusZone(new FocusZone(), switch_left.x, switch_left.y, 100, 30, true);
                    spawnFocusZone(new FocusZone(), switch_right.x, switch_right.y, 100, 30, true);
                }
            }
            // Exit phase: a closing message on the first tick, then win() on tick 15.
            if (_levelPhase == 14)
            {
                _count++;
                if (_count == 1)
                {
                    Main.ROOT.communicationManager.pop("Story1_10", 1);
                }
                if (_count == 15)
                {
                    win();
                }
            }
        }

        /// <summary>
        /// Returns the shared avatar and camera state that this level changed: both abilities
        /// unlocked and the camera free, so later levels do not inherit the tutorial locks.
        /// </summary>
        public override void clear()
        {
            base.clear();
            Main.ROOT.avatar.isShieldUnlocked = true;
            Main.ROOT.avatar.isDNACollectorUnlocked = true;
            Main.ROOT.camManager.isLocked = false;
            Main.ROOT.avatar.tutorialAvatarWinClear();

            bigBlobList = null; oneEyeBlobList = null; otherEntityList = null;

            ropes = null;

            // The arrow exists from initShoot onward, but the fake DNA may already be gone after
            // phase 9.
            _arrowDown.trueDestroy();
            if (_fakeDNA != null)
                _fakeDNA.trueDestroy();

            _focusZoneDNA = null;
            portal = null;
        }

        /* Win / Loose */
        protected override void endGame()
        {
            // Records completion and saves; the counter goes up only the first time this level's
            // state is marked completed, so replays do not count twice.
            _isEnding = true;
            Main.ROOT.menuOverlay.go.active = true;

            LevelManager level = Main.ROOT.levelManager;
            LevelStoryState state = Main.ROOT.currentAvatarConfSet.levelStoryStates[level.lvlName];

            if (!state.completed)
            {
                Main.ROOT.currentAvatarConfSet.storyLevelCompleted++;
                state.completed = true;
            }

            SaveManager.instance.saveCampain();
        }

        /// <summary>
        /// Counts its own ticks: the result popup and sound play on tick 1, and the follow-up
        /// begins at tick 4.
        /// </summary>
        protected override void updateEndScripting()
        {
            _timeTicksCount++;

            // Zero or less HP is treated as a loss and leads to GameOver; any other ending counts
            // as a win.
            if (_avatar.HP <= 0)
            {
                if (_timeTicksCount == 1)
                {
                    Transcripted.gui.PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_FAILED", 60, null);
                    Main.ROOT.soundManager.playPopUpLoss();
                }
                if (_timeTicksCount >= 4)
                {
                    isPlaying = false;
                    _lvlTimer.stop();

                    Main.ROOT.GameOver();
                }
            }
            else
            {
                if (_timeTicksCount == 1)
                {
                    Transcripted.gui.PopUpManager.instance.popMessage("POPUP_MESSAGE_SAMPLE_COMPLETE", 60, null);
                    Main.ROOT.soundManager.playPopUpWin();
                }
                if (_timeTicksCount >= 4)
                {
                    Main.ROOT.menuOverlay.go.active = true;
                    // A 70% black fade over 1 unit of time, with continueAfterStory1 queued as the
                    // callback to leave the level.
                    FadeManager.StartFade(new Color(0, 0, 0, 0.7f), 1, FadeManager.TARGET_MENU, continueAfterStory1);
                    _lvlTimer.stop();
                }
            }
        }

        /// <summary>
        /// Fade callback after a win: it resets the avatar's tutorial state, kills the remaining
        /// survivors and opens the brief menu.
        /// </summary>
        private void continueAfterStory1()
        {
            _avatar.tutorialAvatarWinClear();
            // Iterates backward because each pass removes the current item, which leaves the lower
            // indices still to visit unchanged.
            for (int i = armageddonSurvivors.Count - 1; i > -1; i--)
            {
                BaseEntity temp = armageddonSurvivors[i];
                temp.HP = 0;
                temp.destroy();
                armageddonSurvivors.Remove(temp);
            }

            Main.ROOT.startBriefMenu();
        }

        /// <summary>
        /// Shows the arrow for the next 120 update calls; calling it again restarts the countdown.
        /// </summary>
        private void showArrowDown()
        {
            _arrowDown.isVisible = true;
            _arrowDownDuration = 120;
        }
    }
}
