/*
 * Moves trains of DNA beads along a path indexed by integer progression; a bead at index i of a
 * train sits at the train's progression plus i times ecartBille. Each update() call advances the
 * study animation, pops matching runs, and spawns beads at progression 0 into trains_array[0]. It
 * then fills the last train's tail, pushes trains_array[0] forward while the other trains slow and
 * slide back, merges trains that touch, and updates every train. addBilleToTrain inserts a shot
 * bead. checkForExplosion removes a run of three or more, and splits the train when the run was
 * not at its end.
 */
using System;
using System.Collections.Generic;
using ZentaLix.Display;
using UnityEngine;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.levels;
using Transcripted.bullets;
using Transcripted.gui;

namespace Transcripted.puzzle
{
    public class Rail
    {

        public List<ZumaTrailer> trailRenders;

        public LevelManager parentGame;


        private Path path_array;
        public int path_length;

        public List<Train> trains_array;

        /// <summary>
        /// Spacing, in progression steps, between neighbouring beads of a train; every offset and
        /// gap test below uses it or half of it.
        /// </summary>
        public int ecartBille;

        private float trainMaxSpeed;
        private float trainAcceleration;
        /// <summary>
        /// Multiplier applied to trains_array[0]'s speed on each update while the rail is paused or
        /// rewinding; the constructor sets it to 0.98.
        /// </summary>
        private float trainDecelerationCoef;

        private bool isSpawning;

        /// <summary>
        /// Subtracted from the speed of every train after trains_array[0] on each update, so those
        /// trains slow down and then move backwards toward the train ahead.
        /// </summary>
        public float closeSpeedFactor = 1f;

        private MovieClip leftBracket;
        private MovieClip rightBracket;
        private MovieClip flareClip;
        /// <summary>
        /// Study animation phase; while it is STOP, updateStudyAnimation returns at once.
        /// </summary>
        private StudyAnimState studyAnimState = StudyAnimState.STOP;

        /// <summary>
        /// Progression the study brackets are at during REWIND.
        /// </summary>
        private int currentAnimProgression;

        private enum StudyAnimState { STOP, REWIND, FLARE_IN, FLARE_OUT };

        public void setMaxSpeed(float value)
        {
            trainMaxSpeed = value;
        }

        /// <summary>
        /// Trains start empty; because isSpawning starts true, the first update() creates a
        /// one-bead train at progression 0.
        /// </summary>
        public Rail(LevelManager p_parentGame, Path p_path, int p_ecartBille, int p_trainMaxSpeed = 2, float p_trainAcceleration = 0.2f)
        {

            this.parentGame = p_parentGame;
            this.path_array = p_path;
            path_length = path_array.Count;

            this.ecartBille = p_ecartBille;
            trains_array = new List<Train>();

            trainMaxSpeed = p_trainMaxSpeed;
            trainAcceleration = p_trainAcceleration;
            trainDecelerationCoef = 0.98f;

            closeSpeedFactor = 1f;
            isSpawning = true;
        }

        /// <summary>
        /// Clamps the progression into the path, adds the path's decal to x and y and negates z, so
        /// the returned z matches getRotation. Example: on a 500-point path, progression 600 reads
        /// point 499 and -3 reads point 0.
        /// </summary>
        public Vector3 getPosAndRot(int p_progression)
        {
            Vector3 pos = Vector3.zero;
            if (p_progression > path_length - 1) p_progression = path_array.Count - 1;
            if (p_progression < 0) p_progression = 0;

            Vector3 d = path_array.decal;
            pos = path_array[p_progression] + new Vector3(path_array.decal.x, path_array.decal.y, 0);
            pos.z = -pos.z;
            return pos;
        }

        /// <summary>
        /// Unlike getPosAndRot, a negative progression is not clamped but returns -50; values past
        /// the end read the last point.
        /// </summary>
        public float getPosX(int p_progression)
        {
            if (p_progression > path_length - 1) p_progression = path_array.Count - 1;
            if (p_progression < 0) return -50;

            float x = path_array[p_progression].x;
            Vector3 d = path_array.decal;
            return x + path_array.decal.x;
        }

        public float getPosY(int p_progression)
        {
            if (p_progression > path_length - 1) p_progression = path_array.Count - 1;
            if (p_progression < 0) return -50;
            float y = path_array[p_progression].y;
            Vector3 d = path_array.decal;
            return y + path_array.decal.y;
        }

        /// <summary>
        /// The rotation is the negated z of the path point; a negative progression gives 0.
        /// </summary>
        public float getRotation(int p_progression)
        {
            if (p_progression > path_length - 1) p_progression = path_array.Count - 1;
            if (p_progression < 0) return 0;
            return -path_array[p_progression].z;
        }

        /// <summary>
        /// Bead creation is delegated to the level manager. update() passes the colour shared by
        /// the two beads the new one will touch as p_forbiddenColor, or NONE when they differ.
        /// </summary>
        private DNA_Puzzle createBille(DNA_Color p_forbiddenColor = DNA_Color.NONE, bool p_spawnedAtOrigin = false)
        {
            DNA_Puzzle projectile = parentGame.zumaSpawn(p_forbiddenColor, p_spawnedAtOrigin);
            return projectile;
        }

        /// <summary>
        /// The list is re-sorted with TrainComparator after every add, so the new train's index is
        /// not fixed. update() treats index 0 as the spawning end and the last index as the far
        /// end.
        /// </summary>
        public Train addNewTrain(List<DNA_Puzzle> p_billes_array, int p_progression)
        {
            Train new_train = new Train(this, p_billes_array, p_progression);
            trains_array.Add(new_train);
            trains_array.Sort(new TrainComparator());
            return new_train;
        }


        /// <summary>
        /// Inserts a shot bead into a train and, through offsetBille, gives each shifted bead an
        /// offset between where it is drawn now and its new target. The bead is marked hot so that
        /// the next checkForExplosion tests it for a run.
        /// </summary>
        public void addBilleToTrain(int p_trainIndex, int p_billeIndex, bool p_isAfter, DNA_Puzzle p_projectile)
        {
            p_projectile.hot = true;
            Train m_train = trains_array[p_trainIndex];
            int l = m_train.length;

            int prog;
            // Inserting before the first bead: the train's progression moves back one spacing so
            // the new bead takes the front slot.
            if (p_billeIndex == 0 && p_isAfter == false)
            {
                m_train.billes_array.Insert(0, p_projectile);
                m_train.progression = m_train.progression - ecartBille;
                prog = m_train.progression;
                offsetBille(p_projectile, prog);
            }
            else if (p_billeIndex == l - 1 && p_isAfter == true)
            {
                // Inserting after the last bead: the new bead's target is one spacing past the old
                // tail.
                m_train.billes_array.Add(p_projectile);
                prog = m_train.progression + (p_billeIndex + 1) * ecartBille;
                offsetBille(p_projectile, prog);
            }
            else
            {
                // A middle insert moves the progression back half a spacing and pushes the beads
                // on each side apart, so the train grows by one spacing. Example with ecartBille
                // 20, progression 100, p_billeIndex 2, p_isAfter true: progression becomes 90,
                // bead 3 targets 170, beads 2, 1 and 0 target 120, 100 and 80, and the new bead
                // targets 150. The halves use integer division, so with a spacing of 21 they are
                // 10.
                m_train.progression = m_train.progression - ecartBille / 2;


                int loopProg;

                if (p_isAfter == true)
                {
                    //sur +1
                    for (int i = p_billeIndex + 1; i < l; i++)
                    {
                        loopProg = m_train.progression + i * ecartBille;
                        prog = loopProg + ecartBille;
                        offsetBille(m_train.billes_array[i], prog);
                    }

                    //sur 0
                    for (int i = p_billeIndex; i >= 0; i--)
                    {
                        loopProg = m_train.progression + i * ecartBille;
                        prog = loopProg - ecartBille / 2;
                        // When a target is at or below 0, offsetBille is not called and the bead
                        // keeps its current offset.
                        if (prog > 0) offsetBille(m_train.billes_array[i], prog);
                    }

                    m_train.billes_array.Insert(p_billeIndex + 1, p_projectile);
                    prog = m_train.progression + (p_billeIndex + 1) * ecartBille;
                }
                else
                {
                    for (int i = p_billeIndex; i < l; i++)
                    {
                        loopProg = m_train.progression + i * ecartBille;
                        prog = loopProg + ecartBille;
                        offsetBille(m_train.billes_array[i], prog);
                    }

                    //sur 0
                    for (int i = p_billeIndex - 1; i >= 0; i--)
                    {
                        loopProg = m_train.progression + i * ecartBille;
                        prog = loopProg - ecartBille / 2;
                        if (prog > 0) offsetBille(m_train.billes_array[i], prog);
                    }

                    m_train.billes_array.Insert(p_billeIndex, p_projectile);
                    prog = m_train.progression + (p_billeIndex) * ecartBille;
                }
                // checkForExplosion measures the macro-shot distance to this impact point; within
                // this method only middle inserts set it.
                p_projectile.x_impact = getPosX(prog);
                p_projectile.y_impact = getPosY(prog);
                offsetBille(p_projectile, prog);
            }
        }

        /// <summary>
        /// Stores, through setOffset, the bead's current x and y minus the path point at
        /// newProgression. A negative progression is measured against -50, as getPosX and getPosY
        /// return.
        /// </summary>
        private void offsetBille(DNA_Puzzle aBille, int newProgression)
        {
            float dx = aBille.x - getPosX(newProgression);
            float dy = aBille.y - getPosY(newProgression);
            aBille.setOffset(dx, dy);
        }


        /// <summary>
        /// Pops at most one run per call. Beads are scanned from the tail. The first hot,
        /// non-offset, non-white bead has its hot flag cleared and its same-coloured neighbours
        /// counted. A hot bead that forms no run only loses its flag. p_comboLvl is passed to
        /// zumaPop and raised by one for the train left behind.
        /// </summary>
        public void checkForExplosion(Train p_aTrain, int p_comboLvl = 0, bool p_detect_MacroShot = false)
        {
            int i = p_comboLvl;
            int l = p_aTrain.length;
            int rightIndex, leftIndex = 0;

            for (int j = l - 1; j >= 0; j--)
            {
                DNA_Puzzle aBille = p_aTrain.billes_array[j];


                if (aBille.hot == true && aBille.isOffseted == false && aBille.couleur != DNA_Color.WHITE)
                {
                    aBille.hot = false;


                    for (leftIndex = j; leftIndex > 0; leftIndex--)
                    {
                        if (p_aTrain.billes_array[leftIndex - 1].couleur != aBille.couleur)
                        {
                            break;
                        }
                    }
                    for (rightIndex = j; rightIndex < l - 1; rightIndex++)
                    {
                        if (p_aTrain.billes_array[rightIndex + 1].couleur != aBille.couleur)
                        {
                            break;
                        }
                    }

                    if (leftIndex != rightIndex)
                    {

                        // rightIndex - leftIndex counts the gaps between beads, so a value of 2
                        // means three beads.
                        if (rightIndex - leftIndex >= 2)
                        {

                            List<DNA_Puzzle> m_billeToSpit = p_aTrain.billes_array.GetRange(leftIndex, (rightIndex - leftIndex) + 1);
                            List<DNA_Effect> effectArray_billeToSpit = new List<DNA_Effect>();
                            for (int m = 0; m < m_billeToSpit.Count; m++)
                            {
                                effectArray_billeToSpit.Add(m_billeToSpit[m].effect);
                            }

                            // The level manager receives the run length, each popped bead's
                            // effect, the combo level and the position of the bead that triggered
                            // the pop.
                            parentGame.zumaPop(rightIndex - leftIndex + 1, effectArray_billeToSpit, i, aBille.x, aBille.y);
                            // A macro shot is only considered when the caller asks for it and the
                            // triggering bead still has a non-zero x_origin.
                            if (p_detect_MacroShot == true && aBille.x_origin != 0)
                            {
                                float macroShotDistance = (float)Math.Sqrt((aBille.x_origin - aBille.x_impact) * (aBille.x_origin - aBille.x_impact) + (aBille.y_origin - aBille.y_impact) * (aBille.y_origin - aBille.y_impact));
                                // More than 450 units between launch point and impact point counts
                                // as a macro shot. It adds to the counter, shows a text effect at
                                // the camera centre, tests the hint and adds 250 to the score.
                                if (macroShotDistance > 450)
                                {
                                    Main.ROOT.levelManager.macroShotTotal = Main.ROOT.levelManager.macroShotTotal + 1;

                                    FX_Text fxt = new FX_Text();
                                    Main.ROOT.levelManager.fxtextList.Add(fxt);
                                    fxt.x = Main.ROOT.camManager.camCenterX;
                                    fxt.y = Main.ROOT.camManager.camCenterY;
                                    fxt.init("fxtxt_MacroShot", 1);

                                    Main.ROOT.hintManager.testHint(HintNameEnum.MACROSHOT);

                                    Main.ROOT.score = Main.ROOT.score + 250;
                                }
                                else
                                {
                                    // Zeroing x_origin makes the macro-shot test skip this bead
                                    // from now on.
                                    aBille.x_origin = 0;
                                }
                            }

                            // When the run ends before the tail, the beads after it are cut into a
                            // new train. That train keeps this train's speed and gets a combo
                            // level one higher, which update() passes to the pop check when the
                            // train merges back.
                            if (rightIndex < l - 1)
                            {
                                //on detache la queue en cas de pop au milieu d'un train avec currentAvatarDNA

                                List<DNA_Puzzle> m_billeToTransfert = p_aTrain.billes_array.GetRange(rightIndex + 1, p_aTrain.billes_array.Count - (rightIndex + 1));
                                p_aTrain.billes_array.RemoveRange(rightIndex + 1, p_aTrain.billes_array.Count - (rightIndex + 1));

                                // length is read after the tail was removed, and the new train
                                // starts that many spacings past this train's progression.
                                int m_trainProg = p_aTrain.progression + p_aTrain.length * ecartBille;
                                Train m_train = addNewTrain(m_billeToTransfert, m_trainProg);
                                m_train.speed = p_aTrain.speed;
                                m_train.comboLvl = i + 1;
                            }
                            else
                            {//c'tait le dernier train = le plus proche de l'avatar
                                // When the run was at the tail, the train that follows this one in
                                // trains_array, if there is one, gets the raised combo level
                                // instead.
                                int indexOfTrain = 0, lengthOfParty = trains_array.Count;
                                for (int k = 0; k < lengthOfParty; k++)
                                {
                                    if (trains_array[k] == p_aTrain)
                                    {
                                        indexOfTrain = k;
                                        break;
                                    }
                                }
                                if (indexOfTrain < lengthOfParty - 1)
                                {
                                    trains_array[indexOfTrain + 1].comboLvl = i + 1;

                                }

                            }

                            //on la retire
                            List<DNA_Puzzle> m_billeToBecutted = p_aTrain.billes_array.GetRange(leftIndex, p_aTrain.billes_array.Count - leftIndex);
                            int m_lengthToBeCutted = m_billeToBecutted.Count;


                            // Any tail has already been moved away, so everything from leftIndex
                            // onward is exactly the popped run.
                            p_aTrain.billes_array.RemoveRange(leftIndex, p_aTrain.billes_array.Count - leftIndex);

                            DNA_Puzzle aDestroyedBille;

                            // Only one pop or impact sound plays per run; the EMP sound of an
                            // unstable bead plays for each such bead.
                            bool m_audioPlayed = false;

                            for (int i2 = 0; i2 < m_lengthToBeCutted; i2++)
                            {
                                aDestroyedBille = m_billeToBecutted[i2];

                                //pop...
                                FX my_fx = Main.ROOT.levelManager.fxPool.create();

                                // Ordinary beads get a dying effect: red with orange flares in
                                // LevelRoundDefense, grey with dark blue flares elsewhere.
                                // Unstable beads explode and spawn a SplashEMP collider at their
                                // position, using the cube splash settings.
                                if (aDestroyedBille.effect != DNA_Effect.UNSTABLE)
                                {

                                    if (Main.ROOT.levelManager is LevelRoundDefense)
                                    {
                                        my_fx.init("dna_die", aDestroyedBille.x, aDestroyedBille.y, 0, 0, 0, 1);
                                        my_fx.z = Main.fxAdditiveDepth;
                                        my_fx.rotation = aDestroyedBille.clip.rotation;
                                        my_fx.color = new Color(1f, 0f, 0.25f, 1f);
                                        FX_OneFrame my_grFx = Main.ROOT.levelManager.fxOneFramePool.create();
                                        my_grFx.init("flares_orange", aDestroyedBille.x, aDestroyedBille.y, 2, 1, 30, 0f, 0f, 0f, 0f, 0.5f, 3, 0.1f, 0f, 0f, 1f, 0f);

                                        if (m_audioPlayed == false)
                                        {
                                            Main.ROOT.soundManager.playVirusImpact();
                                            m_audioPlayed = true;
                                        }
                                    }
                                    else
                                    {
                                        my_fx.init("dna_die", aDestroyedBille.x, aDestroyedBille.y, 0, 0, 0, 1);
                                        my_fx.z = Main.fxAdditiveDepth;
                                        my_fx.rotation = aDestroyedBille.clip.rotation;
                                        my_fx.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                                        FX_OneFrame my_grFx = Main.ROOT.levelManager.fxOneFramePool.create();
                                        my_grFx.init("flares_darkBlue", aDestroyedBille.x, aDestroyedBille.y, 2, 1, 30, 0f, 0f, 0f, 0f, 0.5f, 2, 0.1f, 0f, 0f, 1f, 0f);


                                        if (m_audioPlayed == false)
                                        {
                                            Main.ROOT.soundManager.playZumaPop();
                                            m_audioPlayed = true;
                                        }
                                    }

                                }
                                else
                                {//Unstable => explosion...
                                    my_fx.init("dna_explode", aDestroyedBille.x, aDestroyedBille.y, 0, 0, 0, 1);
                                    my_fx.z = Main.fxAdditiveDepth;
                                    my_fx.rotation = aDestroyedBille.clip.rotation;
                                    my_fx.color = new Color(0.5f, 0.5f, 0.5f, 1f);

                                    SplashEMP aCollider = Main.ROOT.levelManager.SplashEMPPool.create();
                                    aCollider.init(WeaponConfig.SPLASH_EMP_CUBE.tint, WeaponConfig.SPLASH_EMP_CUBE.collideType, aDestroyedBille.x, aDestroyedBille.y, WeaponConfig.SPLASH_EMP_CUBE.damages, WeaponConfig.SPLASH_EMP_CUBE.collideRadius, WeaponConfig.SPLASH_EMP_CUBE.duration, WeaponConfig.SPLASH_EMP_CUBE.collideRadiusGrowth, "cube");
                                    Main.ROOT.soundManager.playHostileEMP();

                                }
                                // Every popped bead is returned to the level's bead pool.
                                parentGame.billePool.dispose(aDestroyedBille);
                            }
                            // Stops the scan, since indices from leftIndex on no longer match the
                            // shortened list.
                            break;
                        }
                    }
                }
            }





            // A train left with no beads is taken off the rail.
            if (p_aTrain.length == 0)
            {
                for (int t = trains_array.Count - 1; t >= 0; t--)
                {
                    if (trains_array[t] == p_aTrain) trains_array.RemoveAt(t);
                }


            }


        }



        /// <summary>
        /// Pops run before spawning and movement, and merges run before the per-train updates, so
        /// each train's own update sees this call's final bead list.
        /// </summary>
        public void update()
        {
            updateStudyAnimation();


            int l = trains_array.Count;
            if (l > 0)
            {
                for (int i = l - 1; i >= 0; i--)
                {
                    Train aTrain = trains_array[i];
                    checkForExplosion(aTrain, 0, true);
                }
            }

            l = trains_array.Count;

            // With no trains and spawning on, a one-bead train is created at progression 0; this
            // also keeps trains_array non-empty for the indexing below.
            if (l == 0)
            {
                if (isSpawning == true)
                {
                    DNA_Puzzle projectile = createBille();
                    List<DNA_Puzzle> newTrainArray = new List<DNA_Puzzle>();
                    newTrainArray.Add(projectile);
                    addNewTrain(newTrainArray, 0);
                    l++;
                }
            }
            if (isSpawning == true)
            {
                Train m_tmpTrain = trains_array[0];
                // A bead is spawned at the origin once the front train is more than half a spacing
                // in. Example with ecartBille 20: at progression 11 to 20 the bead is pushed onto
                // the front and progression drops by 20; at 21 or more it starts a separate
                // one-bead train at 0.
                if (m_tmpTrain.progression > ecartBille / 2)
                {
                    DNA_Color m_colorRestriction = DNA_Color.NONE;
                    // If the two front beads share a colour, that colour is passed as the
                    // restriction for the new bead.
                    if (m_tmpTrain.billes_array.Count > 1)
                    {
                        if (m_tmpTrain.billes_array[0].couleur == m_tmpTrain.billes_array[1].couleur)
                        {
                            m_colorRestriction = m_tmpTrain.billes_array[0].couleur;
                        }
                    }

                    DNA_Puzzle projectile = createBille(m_colorRestriction, true);
                    if (m_tmpTrain.progression > ecartBille)
                    {
                        List<DNA_Puzzle> newTrainArray = new List<DNA_Puzzle>();
                        newTrainArray.Add(projectile);
                        addNewTrain(newTrainArray, 0);
                        l++;

                    }
                    else
                    {
                        m_tmpTrain.billes_array.Insert(0, projectile);
                        // The new bead's clip starts three frames ahead of its neighbour's, wraps
                        // at totalFrames and is never frame 0. Example: a neighbour on frame 9 of
                        // 12 gives (9 + 3) % 12 = 0, which becomes 1.
                        int bilIndex = (m_tmpTrain.billes_array[1].clip.currentFrame + 3) % projectile.clip.totalFrames;
                        if (bilIndex == 0) bilIndex = 1;
                        projectile.clip.gotoAndPlay(bilIndex);
                        if (projectile.effect == DNA_Effect.COMPLETION)
                        {
                            projectile.clip_bracket1.gotoAndPlay(bilIndex);
                            projectile.clip_bracket2.gotoAndPlay(bilIndex);
                        }
                        m_tmpTrain.progression = m_tmpTrain.progression - ecartBille;
                    }
                }
            }


            //maj de la dernière train = la première sortit => connecté sur le last DNA of the array
            Train m_firstTrain = trains_array[trains_array.Count - 1];
            // The last train in the list is extended at its tail, one bead per pass, until its
            // progression plus ecartBille times its length reaches the path's point count.
            while (m_firstTrain.progression + ecartBille * m_firstTrain.length < path_array.Count)
            {

                DNA_Color m_colorRestriction = DNA_Color.NONE;

                // At this end the colour restriction needs at least three beads, not the two
                // needed at the front.
                if (m_firstTrain.billes_array.Count > 2)
                {
                    if (m_firstTrain.billes_array[m_firstTrain.billes_array.Count - 1].couleur == m_firstTrain.billes_array[m_firstTrain.billes_array.Count - 2].couleur)
                        m_colorRestriction = m_firstTrain.billes_array[m_firstTrain.billes_array.Count - 1].couleur;
                }

                DNA_Puzzle projectile = createBille(m_colorRestriction);
                m_firstTrain.billes_array.Add(projectile);

                int bilIndex = (m_firstTrain.billes_array[m_firstTrain.billes_array.Count - 2].clip.currentFrame + 3) % projectile.clip.totalFrames;
                if (bilIndex == 0) bilIndex = 1;
                projectile.clip.gotoAndPlay(bilIndex);
                if (projectile.effect == DNA_Effect.COMPLETION)
                {
                    projectile.clip_bracket1.gotoAndPlay(bilIndex);
                    projectile.clip_bracket2.gotoAndPlay(bilIndex);
                }
            }





            Train my_train;

            my_train = trains_array[0];


            // Only trains_array[0] is driven. It gains trainAcceleration each call, or decays by
            // trainDecelerationCoef while paused or rewinding. Its speed is capped at
            // trainMaxSpeed and forced to 0 when the rail is inert.
            if (parentGame.zumaRailPaused == false && parentGame.isRewinding == false) my_train.speed = my_train.speed + trainAcceleration;
            else
            {
                my_train.speed = my_train.speed * trainDecelerationCoef;
            }
            my_train.speed = my_train.speed > trainMaxSpeed ? trainMaxSpeed : my_train.speed;
            if (parentGame.zumaRailInert == true) my_train.speed = 0;
            // The int cast drops the fraction, so a speed below 1 leaves the train where it is and
            // a speed of 2.9 advances it 2 steps.
            my_train.progression = my_train.progression + (int)my_train.speed;
            // While rewinding, the last train is also pulled back 5 steps per call.
            if (parentGame.isRewinding == true)
            {
                trains_array[trains_array.Count - 1].progression = trains_array[trains_array.Count - 1].progression - 5;
            }





            Train thisTrain, previousTrain;

            //a partir du deuxième train
            l = trains_array.Count;
            if (l > 1)
            {
                // Every following train loses closeSpeedFactor of speed per call, so its speed
                // turns negative and it drifts back toward the train before it. A colour mismatch
                // at the joint also resets its combo level.
                for (int i = 1; i < l; i++)
                {
                    thisTrain = trains_array[i];
                    previousTrain = trains_array[i - 1];

                    if (thisTrain.billes_array[0].couleur == previousTrain.billes_array[previousTrain.billes_array.Count - 1].couleur)
                    {
                        thisTrain.speed = thisTrain.speed - 1 * closeSpeedFactor;
                    }
                    else
                    {
                        thisTrain.speed = thisTrain.speed - 1 * closeSpeedFactor;
                        thisTrain.comboLvl = 0;
                    }

                    if (parentGame.zumaRailInert == true) thisTrain.speed = 0;
                    thisTrain.progression = thisTrain.progression + (int)thisTrain.speed;
                }
            }


            if (l > 1)
            {
                for (int i = l - 1; i > 0; i--)
                {

                    thisTrain = trains_array[i];
                    previousTrain = trains_array[i - 1];




                    // Merge test, walking from the end: the gap between this train's front and the
                    // previous train's last slot. Example with ecartBille 20: a previous train at
                    // 100 with 3 beads ends at 140, so this train merges at 155 (gap 15) but not
                    // at 160.
                    if (thisTrain.progression - (previousTrain.progression + (previousTrain.length - 1) * ecartBille) < ecartBille)
                    {

                        //le son
                        Main.ROOT.soundManager.playZumaCollide();

                        // Matching colours at the joint mark the front bead hot, so the merged
                        // train is checked for a run there.
                        if (previousTrain.billes_array[previousTrain.billes_array.Count - 1].couleur == thisTrain.billes_array[0].couleur)
                        {
                            thisTrain.billes_array[0].hot = true;
                        }

                        previousTrain.speed = 0;

                        previousTrain.billes_array.InsertRange(previousTrain.billes_array.Count, thisTrain.billes_array);

                        // This train's combo level is handed to the pop check, so a run closed by
                        // the merge carries the raised level.
                        int cLvl = thisTrain.comboLvl;
                        trains_array.RemoveAt(i);
                        l--;

                        checkForExplosion(previousTrain, cLvl);

                        // If the merge pop emptied the previous train, checkForExplosion has also
                        // removed it, and i is stepped back once more but not below 1.
                        if (previousTrain.billes_array.Count == 0)
                        {//bug de boucle while...
                            if (i > 1) i--;
                        }
                    }
                }
            }




            l = trains_array.Count;
            if (l > 0)
            {
                for (int i = l - 1; i >= 0; i--)
                {
                    my_train = trains_array[i];

                    my_train.update();
                }
            }
        }


        /// <summary>
        /// Destroys and removes every train, then destroys the study clips.
        /// </summary>
        public void reset()
        {

            while (trains_array.Count > 0)
            {
                trains_array[0].destroy();
                trains_array.RemoveAt(0);
            }

            clearStudyAnimation();
        }

        /// <summary>
        /// The two brackets and the flare are created on the first call and reused afterwards. Each
        /// call shows the brackets at p_progression and switches the state to REWIND.
        /// </summary>
        public void startStudyAnimation(int p_progression)
        {
            if (leftBracket == null)
            {
                leftBracket = new MovieClip();
                leftBracket.init("guiCube_bracket");
                rightBracket = new MovieClip();
                rightBracket.init("guiCube_bracket");
                flareClip = new MovieClip();
                flareClip.init("flares_portalLight");
                flareClip.isVisible = false;
                flareClip.alpha = 0;
                leftBracket.z = Main.dnaDepth;
                rightBracket.z = Main.dnaDepth;
                leftBracket.z = Main.dnaDepth;
                flareClip.z = Main.dnaDepth;
                flareClip.scaleX = 2;
                flareClip.scaleY = 4;

            }
            studyAnimState = StudyAnimState.REWIND;
            currentAnimProgression = p_progression;
            leftBracket.isVisible = true;
            rightBracket.isVisible = true;
            Vector3 pos = getPosAndRot(currentAnimProgression);
            leftBracket.setPosition(pos.x, pos.y);
            rightBracket.setPosition(pos.x, pos.y);
        }
        public void updateStudyAnimation()
        {
            if (studyAnimState == StudyAnimState.STOP) return;
            // pos is read before the progression is lowered, so the brackets are drawn one step
            // behind the stored value.
            Vector3 pos = getPosAndRot(currentAnimProgression);
            if (studyAnimState == StudyAnimState.REWIND)
            {
                // REWIND walks the brackets back 50 steps per call and clamps at 0; from 230 they
                // reach 0 on the fifth call (180, 130, 80, 30, 0).
                currentAnimProgression = currentAnimProgression - 50 < 0 ? 0 : currentAnimProgression - 50;
                leftBracket.setPosition(pos.x, pos.y);
                rightBracket.setPosition(pos.x, pos.y);
                leftBracket.rotation = getRotation(currentAnimProgression);
                rightBracket.rotation = getRotation(currentAnimProgression) + 180;
                if (currentAnimProgression == 0)
                {
                    // Reaching the start sets the level manager's next bead effect to COMPLETION.
                    // It then swaps the brackets for the flare, turned 90 degrees from the path
                    // direction 10 steps in, with the side set by invertStudyFlare.
                    Main.ROOT.levelManager.next_DNA_Effect = DNA_Effect.COMPLETION;
                    studyAnimState = StudyAnimState.FLARE_IN;
                    leftBracket.isVisible = false;
                    rightBracket.isVisible = false;
                    flareClip.isVisible = true;
                    flareClip.setPosition(pos.x, pos.y);
                    if (path_array.invertStudyFlare)
                        flareClip.rotation = getRotation(currentAnimProgression + 10) - 90;
                    else
                        flareClip.rotation = getRotation(currentAnimProgression + 10) + 90;

                }
            }
            else if (studyAnimState == StudyAnimState.FLARE_IN)
            {
                // Fades in by 0.2 per call, about five calls. FLARE_OUT then fades out by 0.025
                // per call, about forty calls, before returning to STOP.
                flareClip.alpha += 0.2f;
                if (flareClip.alpha >= 1)
                {
                    studyAnimState = StudyAnimState.FLARE_OUT;
                }
            }
            else if (studyAnimState == StudyAnimState.FLARE_OUT)
            {
                flareClip.alpha -= 0.025f;
                if (flareClip.alpha <= 0)
                {
                    studyAnimState = StudyAnimState.STOP;
                    flareClip.isVisible = false;
                }
            }
        }

        /// <summary>
        /// The clips are only destroyed if startStudyAnimation has created them.
        /// </summary>
        public void clearStudyAnimation()
        {
            if (leftBracket != null)
            {
                leftBracket.trueDestroy();
                rightBracket.trueDestroy();
                flareClip.trueDestroy();
            }
        }
    }
}
