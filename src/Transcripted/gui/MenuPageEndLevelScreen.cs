/*
 * End-of-level results page showing one medal per scoring category in two rows: the ratings
 * reached in this session and the best ratings saved earlier. init marks the level completed, adds
 * reward points to the score for each rank that beats the saved best, builds the medals and text
 * fields and saves new best scores. update then raises the session medals one rank at a time,
 * pulling the best row along, showing reward text for new ranks and playing a sound. clear
 * destroys every medal, label and text effect. Medal wraps a medal clip with a sweep overlay and a
 * name label.
 */
using UnityEngine;
using System.Collections.Generic;


using ZentaLix.Display.GUI;
using ZentaLix.Display;
using ZentaLix.DataS;

using Transcripted.ships;
using Transcripted.weapons;
using Transcripted.levels;
using Transcripted.config;
using Transcripted.fxs;

namespace Transcripted.gui
{
    public class MenuPageEndLevelScreen : MenuPage	
    {
        /// <summary>
        /// Number of update calls between two rank steps: a session score of 3 fills its medal
        /// after 105 updates.
        /// </summary>
        private const int _medalChangeDuration = 35;

        /// <summary>
        /// Reward text effects created by displayRP, kept so clear can destroy them.
        /// </summary>
        private List<FX_Text> _fxs;

        /// <summary>
        /// The two rows are filled in the same category order, so update can match them by index.
        /// </summary>
        private List<Medal> _medalsCurrent;
        private List<Medal> _medalsBest;

        private TextField _currentScoreTF;
        private TextField _bestScoreTF;

        /// <summary>
        /// Best rank of each category as it was before this session overwrote it; update compares
        /// against it to decide which ranks show reward text.
        /// </summary>
        private Dictionary<MedalsEnum, int> _bestScores;


        /// <summary>
        /// Counts update calls since the last rank step; init resets it to 0.
        /// </summary>
        private int _medalChangeCount = 0;

        /// <summary>
        /// Taken from the score before init adds its bonus points; update then adds each reward as
        /// the session medals climb past the old best.
        /// </summary>
        private int scoreDebug;

        public MenuPageEndLevelScreen():base()
        {
            _medalsCurrent = new List<Medal>();
            _medalsBest = new List<Medal>();
            _fxs = new List<FX_Text>();
        }

        public override void init()
        {
            _medalChangeCount = 0;
            _bestScores = new Dictionary<MedalsEnum, int>();

            //--------------------------------------------------------
            //-------------- RECUPERATION DES DONNEES ----- CREATION MDELAS
            LevelManager m_lvlManager = Main.ROOT.levelManager;
            LevelStoryState p_storyState = Main.ROOT.currentAvatarConfSet.levelStoryStates[m_lvlManager.lvlName];

            //if this is our first success
            bool m_firstTime = false;
            // Only the first success marks the level completed and increments the completed-levels
            // count.
            if (!p_storyState.completed)
            {
                p_storyState.completed = true;
                m_firstTime = true;
                Main.ROOT.currentAvatarConfSet.storyLevelCompleted++;
            }


            //--------------------------

            int i = m_lvlManager.scoreManager.score_threshold_list.Count;
            int j = 0;

            //DEBUG display score after bonuses
            scoreDebug = Main.ROOT.score;
            
            // Each category in the threshold list gets one medal in each row and one saved best
            // score.
            foreach (KeyValuePair<MedalsEnum, int[]> _pair in m_lvlManager.scoreManager.score_threshold_list)
            {
                //get the score for each medal (from current level session)
                int m_score = m_lvlManager.scoreManager.getScore(_pair.Key);

                //get the best score (from CONF file)
                int m_bestValue = p_storyState.bestScores.ContainsKey(_pair.Key) ? p_storyState.bestScores[_pair.Key] : 0;


                //ADD BONUS RP IF BEST SCORE

                for (int rank = 1; rank < 6; rank++)
                {
                    // Ranks 1 to 5 are walked up to the session score, paying the reward for each
                    // rank above the saved best: score 4 with best 2 pays the rewards for ranks 3
                    // and 4.
                    if (rank > m_score)
                        break;

                    if (rank > m_bestValue)
                        addRP(rank);
                }

                // Medals are spaced 200 apart and centred: with 3 categories the x offsets are
                // -200, 0 and +200 around the screen centre.
                int m_scale = 100;

                //create and place medals
                //current/s player session
                Medal m_medal = new Medal();
                // The session medal starts at rank 0 and climbs in update; it shows the category
                // name.
                m_medal.init(_pair.Key, 0, true);
                _medalsCurrent.Add(m_medal);
                m_medal.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 + j * (m_scale * 2) - (i - 1) * m_scale, Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 - 100);

                //best, acquired in earlier session
                m_medal = new Medal();
                // The best medal starts at the saved rank, sits 200 below the session row and
                // shows no name.
                m_medal.init(_pair.Key, m_bestValue,false); //bestValue
                _medalsBest.Add(m_medal);
                m_medal.setPosition(Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 + j * (m_scale * 2) - (i - 1) * m_scale, Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution / 2 + 100);
                m_medal.setTextColor(new Color(0.5f, 0.35f, 0f));



                // The old best is snapshotted before the saved value is raised, so update can
                // still tell which ranks are new.
                if (!m_firstTime)
                {
                    //recupere des donnes
                    _bestScores.Add(_pair.Key, p_storyState.bestScores[_pair.Key]);
                    //save data
                    if (p_storyState.bestScores[_pair.Key] < m_score)
                        p_storyState.bestScores[_pair.Key] = m_score;
                }
                else//premiere fois
                {
                    // On a first success the snapshot is 0 and the session score becomes the saved
                    // best.
                    _bestScores.Add(_pair.Key, 0);

                    //save data
                    p_storyState.bestScores.Add(_pair.Key, m_score);

                }

                j++;
            }


            //--------------------- text fields for medals levels
            _currentScoreTF = new TextField();
            _currentScoreTF.init("currentScoreTF", 150, 30);
            _currentScoreTF.setFont(AssetManager.instance.orathorFont_20);
            _currentScoreTF.align = Align.CENTER;
            UIDisplayList.addChild(_currentScoreTF);
            // Subtracting 75, half the 150 field width, centres the label horizontally.
            _currentScoreTF.x =  Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2 - 75;
            // The session label sits above the top medal row and the best label mirrors it below
            // the bottom row.
            _currentScoreTF.y = Main.ROOT.appHeightClampedForLowResolution / 2 - 220;
            _currentScoreTF.z = Main.guiDepthBack;
            _currentScoreTF.color = new Color(0.5f, 0.35f, 0f);
            _currentScoreTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_END_LEVEL_CURRENT_RATING"];


            _bestScoreTF = new TextField();
            _bestScoreTF.init("bestScoreTF", 150, 30);
            _bestScoreTF.setFont(AssetManager.instance.orathorFont_20);
            _bestScoreTF.align = Align.CENTER;
            UIDisplayList.addChild(_bestScoreTF);
            _bestScoreTF.x =  Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2-75 ;
            _bestScoreTF.y = Main.ROOT.appHeightClampedForLowResolution / 2 + 220;
            _bestScoreTF.z = Main.guiDepthBack;
            _bestScoreTF.color = new Color(0.5f, 0.35f, 0f);
            _bestScoreTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_END_LEVEL_BEST_RATING"];


            // The base page is initialised only after all medals and labels exist.
            base.init();
        }


        public override void update()
        {
            base.update();

            LevelManager m_lvlManager = Main.ROOT.levelManager;
            LevelStoryState p_storyState = Main.ROOT.currentAvatarConfSet.levelStoryStates[m_lvlManager.lvlName];

            //--------------- ON REGARDE LE CHANGMENT DE LEVEL 
            _medalChangeCount++;
            // Every 35 calls each session medal below its score rises one rank, so all categories
            // climb together.
            if (_medalChangeCount >= _medalChangeDuration)
            {
                _medalChangeCount = 0;
                //on regarde si il y a une evolution
                int i = 0;
                bool changeOccurs = false;
                foreach (Medal med in _medalsCurrent)
                {
                    //changement
                    if (m_lvlManager.scoreManager.getScore(med.type) > med.level)
                    {
                        med.goToLevel(med.level + 1);
                        changeOccurs = true;
                        //on met a jours le best score
                        if (_medalsBest[i].level < med.level)
                        {
                            _medalsBest[i].goToLevel(med.level);
                        }

                        //bonus points
                        if (med.level > _bestScores[med.type])
                        {
                            scoreDebug += testAddRP(med.level);

                            //display
                            displayRP(med);
                        }
                    }

                    i++;
                }

                //on joue un son
                if(changeOccurs)
                    Main.ROOT.soundManager.playNewMedal();
            }
        }

        /// <summary>
        /// Text fields are nulled after destruction so a second clear skips them; the lists are
        /// emptied so a later init starts fresh.
        /// </summary>
        public override void clear()
        {
            if (_currentScoreTF != null)
            {
                _currentScoreTF.destroy();
                _currentScoreTF = null;
            }

            if (_bestScoreTF != null)
            {
                _bestScoreTF.destroy();
                _bestScoreTF = null;
            }

            foreach (Medal med in _medalsCurrent)
            {
                med.destroy();
            }
            _medalsCurrent.Clear();

            foreach (Medal med in _medalsBest)
            {
                med.destroy();
            }
            _medalsBest.Clear();

            foreach (FX_Text fxs in _fxs)
            {
                fxs.destroy();
            }
            _fxs.Clear();

            base.clear();
        }


        /// <summary>
        /// Rewards are indexed by rank minus one, so rank 1 uses the first entry; the reward is
        /// added to the score at once.
        /// </summary>
        private void addRP(int p_level)
        {
            int m_rp = Main.ROOT.levelManager.end_score_rewards[p_level - 1];
            Main.ROOT.score += m_rp;
        }

        /// <summary>
        /// Same lookup as addRP, but it only returns the reward and leaves the score unchanged.
        /// </summary>
        private int testAddRP(int p_level)
        {
            int m_rp = Main.ROOT.levelManager.end_score_rewards[p_level - 1];

            return m_rp;
        }

        /// <summary>
        /// Rank 0 has no reward, so no text is created; otherwise the text animation is chosen by
        /// reward amount and placed 50 above the medal.
        /// </summary>
        private void displayRP(Medal p_medal)
        {
            if (p_medal.level == 0)
                return;

            FX_Text m_fx = new FX_Text();
            m_fx.attachToUIComponent(p_medal.clip);
            
            int m_rp = Main.ROOT.levelManager.end_score_rewards[p_medal.level- 1];
            switch (m_rp)
            {
                case 1000:
                    m_fx.init("fxtxt_xp4", 1f);
                    break;
                case 2000:
                    m_fx.init("fxtxt_xp5", 1f);
                    break;
                case 2500:
                    m_fx.init("fxtxt_xp6", 1f);
                    break;
                case 4000:
                    m_fx.init("fxtxt_xp7", 1f);
                    break;
                case 5000:
                    m_fx.init("fxtxt_xp8", 1f);
                    break;
                case 7500:
                    m_fx.init("fxtxt_xp9", 1f);
                    break;
                case 10000:
                    m_fx.init("fxtxt_xp10", 1f);
                    break;

                // Any other reward amount selects no text animation.
                default:
                    break;
            }

            m_fx.setPosition(0, -50);

            _fxs.Add(m_fx);


        }
    }


    /// <summary>
    /// A medal visual: main clip on the UI root, sweep overlay and name label as its children, with
    /// frame chosen from a type prefix plus the rank.
    /// </summary>
    class Medal
    {
        private float _x;
        private float _y;
        private int _level;
        private string _animBase;
        private MedalsEnum _type;


        private MovieClip _clip;
        private MovieClip _sweep;

        private TextField _medalName;

        /// <summary>
        /// Setting x or y updates both the cached value and the clip's position.
        /// </summary>
        public float x
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
                _clip.x = value;
            }
        }

        public float y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
                _clip.y = value;
            }
        }
        public void setPosition(float p_x, float p_y)
        {
            _clip.setPosition(p_x, p_y);
            _x = p_x;
            _y = p_y;
        }

        public void setScale(float p_scale)
        {
            _clip.setScale(p_scale);
        }

        public int level
        {
            get
            {
                return _level;
            }
        }

        public MedalsEnum type
        {
            get
            {
                return _type;
            }
        }


        public MovieClip clip
        {
            get
            {
                return _clip;
            }
        }

        private bool _showText;

        public void setTextColor(Color p_color)
        {
            _medalName.color = p_color;
        }


        /// <summary>
        /// The sweep is hidden until the first non-zero rank; it and the label sit 0.001 in front
        /// of the medal on the GUI layer.
        /// </summary>
        public Medal()
        {
            _clip = new MovieClip();
            _clip.init("medals_rating");
            UIDisplayList.root.addChild(_clip);
            _clip.go.layer = UIDisplayList.GUI_LAYER;



            _sweep = new MovieClip();
            _clip.addChild(_sweep);
            _sweep.init("medals_sweep");
            _sweep.go.layer = UIDisplayList.GUI_LAYER;
            _sweep.z = -0.001f;
            _sweep.isVisible = false;


            _medalName = new TextField();
            _medalName.init("MedalNameTF", 150, 30);
            _medalName.setFont(AssetManager.instance.orathorFont_20);
            _medalName.align = Align.CENTER;
            _clip.addChild(_medalName);
            _medalName.x = -70;
            _medalName.y = 90;
            _medalName.z = -0.001f;
            _medalName.go.layer = UIDisplayList.GUI_LAYER;
        }

        /// <summary>
        /// Each type sets its frame-name prefix and, when text is shown, its localised name; an
        /// unknown type only logs an error and leaves the prefix unchanged.
        /// </summary>
        public void init(MedalsEnum p_type, int p_level = 0, bool p_showText = true)
        {
            _showText = p_showText;
            _type = p_type;
            switch (p_type)
            {
                case MedalsEnum.COMBO:
                    _animBase = "@combo";
                    if (_showText)
                        _medalName.text = LocalizationManager.instance.menuTexts["MENU_PAGE_MEDALS_COMBO"];
                    break;
                case MedalsEnum.DAMAGES_TAKEN:
                    _animBase = "@life";
                    if (_showText)
                        _medalName.text = LocalizationManager.instance.menuTexts["MENU_PAGE_MEDALS_LIFE"];
                    break;
                case MedalsEnum.DEFENSE:
                    _animBase = "@def";
                    if (_showText)
                        _medalName.text = LocalizationManager.instance.menuTexts["MENU_PAGE_MEDALS_PROTECTION"];
                    break;
                case MedalsEnum.THREAT:
                    _animBase = "@threat";
                    if (_showText)
                        _medalName.text = LocalizationManager.instance.menuTexts["MENU_PAGE_MEDALS_THREAT"];
                    break;
                case MedalsEnum.TIME:
                    _animBase = "@time";
                    if (_showText)
                        _medalName.text = LocalizationManager.instance.menuTexts["MENU_PAGE_MEDALS_TIME"];
                    break;
                case MedalsEnum.UPGRADES:
                    _animBase = "@upgrade";
                    if (_showText)
                        _medalName.text = LocalizationManager.instance.menuTexts["MENU_PAGE_MEDALS_UPGRADE"];
                    break;
                default:
                    Debug.LogError("PAS D'ANIMATION POUR : " + p_type);
                    break;
            }
            //show text of medals

            if (!p_showText)
            {
                _medalName.isVisible = false;
            }


            goToLevel(p_level);
        }

        /// <summary>
        /// Ranks above 5 log an error but are still applied; each call also spawns a pooled flash
        /// scaled to 2.5 times the clip's scale, so init flashes too.
        /// </summary>
        public void goToLevel(int p_level)
        {
            if(p_level > 5)
                Debug.LogError("NO LEVEL : " + p_level + " FOR MEDALS!!");

            _level = p_level;

            if (p_level > 0)
            {
                _sweep.isVisible = true;
            }
            else
            {
                _sweep.isVisible = false;

            }

            FX_OneFrame m_fx = Main.ROOT.fxOneFramePool.create();
            _clip.addChild(m_fx);
            //gros flash
            m_fx.init("flares_blueFlash", 0, 0, 0, 1, 10, 0, 0, 0, 0, 2.5f * _clip.scaleX, 2.5f * _clip.scaleX, 1, 0, 0, 1, 0);
            m_fx.go.layer = UIDisplayList.GUI_LAYER;
            m_fx.z = Main.guiDepthFront;

            // The frame label is the prefix plus the rank, for example "@combo3".
            _clip.gotoAndStop(_animBase + p_level);
           
        }


        internal void destroy()
        {
            int m_num = clip.children.Count;
            //cette boucle pour un pb dans le cas destroy dans un foreach
            for (int i = m_num - 1; i > -1; --i)
            {
                Object2D m_obj = (clip.children[i] as Object2D);

                // Pooled flashes are returned to their pool rather than destroyed, before the
                // children list is emptied.
                if (m_obj is FX_OneFrame)
                    Main.ROOT.fxOneFramePool.dispose(m_obj as FX_OneFrame);
            }

            _medalName.destroy();
            _medalName = null;

            _sweep.destroy();
            _sweep = null;

            // The children list is emptied before the clip itself is destroyed.
            clip.children.Clear();

            _clip.destroy();
            _clip = null;
        }
    }
}
