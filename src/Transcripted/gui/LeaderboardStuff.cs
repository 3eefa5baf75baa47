/*
 * Drives the leaderboard menu page through the Steam leaderboard wrapper. MenuPageLeaderboard
 * builds ten LeaderboardEntryRow objects, each a line of four text fields, and fills them from
 * whatever page of scores comes back in OnReceiveScores. The filter buttons cycle among
 * world-around-user, global and friends views and request a fresh first page from the same board.
 * The page buttons ask the stored board object for its previous or next page. update shows a
 * spinning loading icon while a download is in progress. clear destroys every text field and row
 * the page created.
 */
using System.Globalization;
using ZentaLix.DataS;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using UnityEngine;
using Transcripted.steam;
using ManagedSteam.SteamTypes;

namespace Transcripted.gui
{
    /// <summary>
    /// One display line of the table. The slot index fixes its screen position: each slot sits 36
    /// px lower, so slot 3 is at 150 - 108 = 42 px above the vertical center.
    /// </summary>
    class LeaderboardEntryRow
    {
        public int slot;
        public int rank;
        public string name;
        public int score;
        /// <summary>
        /// -1 means no value. Only the friends view sets it, and only values above -1 are shown.
        /// </summary>
        public int friendGlobalRank;
		
		private TextField _rankTF;
		private TextField _nameTF;
		private TextField _scoreTF;
		private TextField _friendGlobalRankTF;

        /// <summary>
        /// The fields are added to UIDisplayList immediately and stay there, empty or not, until
        /// clear destroys them.
        /// </summary>
        public LeaderboardEntryRow(int p_slot)
        {
            slot = p_slot;
			
			_rankTF = new TextField();
			_nameTF = new TextField();
			_scoreTF = new TextField();
			_friendGlobalRankTF = new TextField();
			
			_rankTF.setFont(AssetManager.instance.bebasFont_glow_28);
			_nameTF.setFont(AssetManager.instance.orathorFont_28);
			_scoreTF.setFont(AssetManager.instance.bebasFont_glow_28);
			_friendGlobalRankTF.setFont(AssetManager.instance.bebasFont_glow_21);
			
			_rankTF.align = Align.CENTER;
			_nameTF.align = Align.LEFT;
			_scoreTF.align = Align.RIGHT;
			_friendGlobalRankTF.align = Align.CENTER;
			
			_rankTF.init("rankTF_" + p_slot, 85, 40, Vector2.zero);
			_nameTF.init("nameTF_" + p_slot, 400, 40, Vector2.zero);
			_scoreTF.init("scoreTF_" + p_slot, 140, 40, Vector2.zero);
			_friendGlobalRankTF.init("friendGlobalRankTF_" + p_slot, 65, 40, Vector2.zero);
			
            UIDisplayList.addChild(_rankTF);
			_rankTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 - 378;
			_rankTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 150 + slot * 36;
			
			UIDisplayList.addChild(_nameTF);
			_nameTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 - 240;
			_nameTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 150 + slot * 36;
			
			UIDisplayList.addChild(_scoreTF);
			_scoreTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 165;
			_scoreTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 150 + slot * 36;
			
			UIDisplayList.addChild(_friendGlobalRankTF);
			_friendGlobalRankTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 310;
			_friendGlobalRankTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 150 + slot * 36;
        }

        public void init(int p_rank, string p_name, int p_score, int p_friendGlobalRank = -1)
        {
            rank = p_rank;
            name = p_name;
            score = p_score;
            
            friendGlobalRank = p_friendGlobalRank;
            
            _rankTF.text = "#" + rank;
            _nameTF.text = name;
            // The invariant "0,0" format always uses commas and prints at least two digits:
            // 1234567 becomes "1,234,567", and 5 becomes "05".
            _scoreTF.text = score.ToString("0,0", CultureInfo.InvariantCulture);
            _friendGlobalRankTF.text = friendGlobalRank > -1 ? "#" + friendGlobalRank : "";
        }

        /// <summary>
        /// Blanks the text but keeps the fields on screen, so the row can be filled again by the
        /// next result. The -1 values mark it as empty.
        /// </summary>
        public void hide()
        {
            rank = -1;
            name = "";
            score = -1;
            friendGlobalRank = -1;
			
			_rankTF.text = "";
            _nameTF.text = "";
            _scoreTF.text = "";
            _friendGlobalRankTF.text = "";
        }

        /// <summary>
        /// Each field is destroyed and nulled, so a second call does nothing more. After this, init
        /// or hide would use null fields, so the row cannot be reused.
        /// </summary>
        public void clear()
        {
			if(_rankTF != null)
			{
				_rankTF.destroy();
				_rankTF = null;
			}
			
			if(_nameTF != null)
			{
				_nameTF.destroy();
				_nameTF = null;
			}
			
			if(_scoreTF != null)
			{
				_scoreTF.destroy();
				_scoreTF = null;
			}
			
			if(_friendGlobalRankTF != null)
			{
				_friendGlobalRankTF.destroy();
				_friendGlobalRankTF = null;
			}
			
            rank = -1;
            name = "";
            score = -1;
            friendGlobalRank = -1;
        }
    }

    class MenuPageLeaderboard : MenuPage
    {
        /// <summary>
        /// The array length, ten, is the page size. It sets both the number of entries each request
        /// asks for and the page arithmetic in OnReceiveScores.
        /// </summary>
        LeaderboardEntryRow[] rows;
        // Menu Item for filter types
        MenuItem _mi_filter_left;
        MenuItem _mi_filter_right;
        TextField _mi_filter_text;
        LeaderboardDataRequest _filter;
        UIComponent _loading;
        TextField _challengeTitleTF;
        TextField _pagingTF;
        
        public MenuPageLeaderboard()
        {
            rows = new LeaderboardEntryRow[10];
        }

        public override void init()
        {
            // base.init has to run first because the filter search below walks this.items.
            base.init();

            _challengeTitleTF = new TextField();
            _challengeTitleTF.align = Align.CENTER;
            _challengeTitleTF.init("_challengeTitleTF", 400, 50, Vector2.zero);
            _challengeTitleTF.setFont(AssetManager.instance.orathorFont_28);
            UIDisplayList.addChild(_challengeTitleTF);
            _challengeTitleTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 175;
            _challengeTitleTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 213;
            
            _pagingTF = new TextField();
			_pagingTF.init("_pagingTF",212,50,Vector2.zero);
			_pagingTF.setFont(AssetManager.instance.orathorFont_28);
			_pagingTF.align = Align.CENTER;
			UIDisplayList.addChild(_pagingTF);
			_pagingTF.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 135;
			_pagingTF.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 270;
			
            // Create rank rows
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new LeaderboardEntryRow(i);
            }

            // Seek filter left and right to create dynamic filter text
            foreach (MenuItem mi in this.items)
            {
                // The page's items must include interactive items named "LEADERBOARD_FILTER" with
                // order 0 and 1. Otherwise one of these fields stays null and the line after the
                // loop dereferences it.
                if (mi.isInteractive && mi.name == "LEADERBOARD_FILTER")
                {
                    if (mi.order == 0)
                    {
                        _mi_filter_left = mi;
                    }
                    else if (mi.order == 1)
                    {
                        _mi_filter_right = mi;
                    }
                }
            }
			
			_mi_filter_text = new TextField();
			// The label is as wide as the gap between the left and right filter items, so centered
			// text sits between the two arrows.
			_mi_filter_text.init("leaderboard_filter_tf", _mi_filter_right.uic.x - _mi_filter_left.uic.x, 40, Vector2.zero);
			_mi_filter_text.setFont(AssetManager.instance.orathorFont_28);
			this.holder_uic.addChild(_mi_filter_text);
			_mi_filter_text.setPosition(_mi_filter_left.uic.x, -_mi_filter_right.uic.y + 10);
			_mi_filter_text.align = Align.CENTER;
			
			_mi_filter_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_RANKING_WORLD"];
			// The starting filter matches the world label set just above. The switch statements in
			// nextFilter and prevFilter rely on the label and the filter changing together.
			_filter = LeaderboardDataRequest.GlobalAroundUser;
            
			// Setup Loading
			_loading = new UIComponent();
			_loading.init("MCE_Loading");
			_loading.setScale(0.7f);
			_loading.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 - 25;
			_loading.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2;
			// Kept hidden here. update shows it only while SteamLeaderboard reports a score
			// download in progress.
			_loading.isVisible = false;
			UIDisplayList.addChild(_loading);
			
            // The demo reads the fixed "Cyberel" board. Otherwise the board name is "Challenge_"
            // plus the selected number, e.g. "Challenge_3". Every request starts at entry 1 and
            // asks for one page of rows.
            if (Main.isAWDemo)
            {
				SteamLeaderboard.instance.GetScores("Cyberel", _filter, 1, rows.Length, OnReceiveScores);
				_challengeTitleTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_ALIEN"];
            }
            else
            {
				SteamLeaderboard.instance.GetScores("Challenge_" + Main.ROOT.menu.challengeSelectionPage.currentChallengeNum, _filter, 1, rows.Length, OnReceiveScores);
				_challengeTitleTF.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_ID"] + " " + Main.ROOT.menu.challengeSelectionPage.currentChallengeNum;
            }
			
        }//-- init
		
		/// <summary>
		/// The board the page reads: "Cyberel" in the demo, otherwise the selected challenge's.
		/// </summary>
		private string boardName
		{
			get { return Main.isAWDemo ? "Cyberel" : "Challenge_" + Main.ROOT.menu.challengeSelectionPage.currentChallengeNum; }
		}
		
		override public void update ()
		{
			base.update();
			
			// When the spinner first appears, rotation and alpha reset to 0. It then fades in at
			// 0.1 per frame, reaching full alpha in about ten frames, while rotating 4 units per
			// frame.
			if(_loading != null && SteamLeaderboard.instance.isDownloadScoreInProgress)
			{
				if(!_loading.isVisible)
				{
					_loading.rotation = 0;
					_loading.alpha = 0;
				}
				
				_loading.isVisible = true;
			}
			else if(_loading != null)
			{
				_loading.isVisible = false;
			}
			
			if(_loading != null && _loading.isVisible)
			{
				if(_loading.alpha < 1) _loading.alpha += 0.1f;
				_loading.rotation -= 4;
			}
		}
		
		
        /// <summary>
        /// Steps forward through GlobalAroundUser, Global, Friends and back to GlobalAroundUser,
        /// changing the label to match. The new request always starts at entry 1, so paging returns
        /// to the first page.
        /// </summary>
        public void nextFilter(GUIEvent e)
        {
            switch(this._filter)
            {
				case LeaderboardDataRequest.GlobalAroundUser:
					this._filter = LeaderboardDataRequest.Global;
					_mi_filter_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_SCORE"].ToUpper();
					break;
				case LeaderboardDataRequest.Global:
					this._filter = LeaderboardDataRequest.Friends;
					_mi_filter_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_RANKING_FRIENDS"];
					break;
				case LeaderboardDataRequest.Friends:
					this._filter = LeaderboardDataRequest.GlobalAroundUser;
					_mi_filter_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_RANKING_WORLD"];
					break;
            }
			
			SteamLeaderboard.instance.GetScores(boardName, _filter, 1, rows.Length, OnReceiveScores);
        }//-- nextFilter

        /// <summary>
        /// The reverse of nextFilter's cycle: GlobalAroundUser goes to Friends, Friends to Global,
        /// and Global to GlobalAroundUser.
        /// </summary>
        public void prevFilter(GUIEvent e)
        {
            switch (this._filter)
            {
				case LeaderboardDataRequest.GlobalAroundUser:
					this._filter = LeaderboardDataRequest.Friends;
					_mi_filter_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_RANKING_FRIENDS"];
					break;
				case LeaderboardDataRequest.Global:
					this._filter = LeaderboardDataRequest.GlobalAroundUser;
					_mi_filter_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_RANKING_WORLD"];
					break;
				case LeaderboardDataRequest.Friends:
					this._filter = LeaderboardDataRequest.Global;
					_mi_filter_text.text = LocalizationManager.instance.menuTexts["MENU_PAGE_CHALLENGE_SCORE"].ToUpper();
					break;
            }
			
			SteamLeaderboard.instance.GetScores(boardName, _filter, 1, rows.Length, OnReceiveScores);
        }//-- prevFilter
		
		/// <summary>
		/// Looks up the board by the same name the page passes to GetScores. The board object
		/// tracks the current page position; this page only supplies the callback.
		/// </summary>
		public void onLeaderboardPrevPage(GUIEvent e)
		{
			SteamLeaderboard.instance.leaderboards[boardName].prev(OnReceiveScores);
		}//-- onLeaderboardPrevPage
		
		public void onLeaderboardNextPage(GUIEvent e)
		{
			SteamLeaderboard.instance.leaderboards[boardName].next(OnReceiveScores);
		}//-- onLeaderboardNextPage
		
		/// <summary>
		/// Rows are filled in entry order. Any row past the last entry, or every row when entries
		/// are null, is blanked with hide, so a short page leaves no stale names.
		/// </summary>
		void OnReceiveScores(SteamLeaderboardDatas p_data)
		{
            if (p_data.leaderBoardEntries == null || p_data.leaderBoardEntries.Length == 0)
            {
                Debug.Log("No entries...");
            }

            for (int i = 0; i < rows.Length; i++)
            {
                if (p_data.leaderBoardEntries == null || i >= p_data.leaderBoardEntries.Length)
                {
                    rows[i].hide();
                    continue;
                }

                LeaderboardEntry entry = p_data.leaderBoardEntries[i];
                // In the friends view, the main rank column shows the rank among friends from
                // getFriendRank, and the entry's global rank goes to the small right-hand column.
                // The other views show only the global rank.
                if (_filter == LeaderboardDataRequest.Friends)
                {
                    // FRIENDS LEADERBOARD
                    rows[i].init(p_data.getFriendRank(entry), SteamManager.SteamInterface.Friends.GetFriendPersonaName(entry.User), entry.Score, entry.Rank);
                }
                else
                {
                    // GLOBAL LEADERBOARD
                    rows[i].init(entry.Rank, SteamManager.SteamInterface.Friends.GetFriendPersonaName(entry.User), entry.Score);
                }
            }
			// Both numbers are ceiling divisions by the page size. With currentEnd 25 and
			// entries_total 47, this shows "3 / 5".
			_pagingTF.text = p_data.currentEnd/rows.Length + (p_data.currentEnd % rows.Length > 0 ? 1 : 0) + " / " +  (p_data.entries_total/rows.Length + (p_data.entries_total % rows.Length > 0 ? 1 : 0));
		}//-- OnReceiveScores
		
        /**
		 * Clear for garbage collecting.
		 */
        public override void clear()
        {
            if (_mi_filter_left != null)
            {
                _mi_filter_left = null;
            }
			
            if (_mi_filter_right != null)
            {
                _mi_filter_right = null;
            }
			
			if(_mi_filter_text != null)
			{
				_mi_filter_text.destroy();
				_mi_filter_text = null;
			}
			
			base.clear();
			
			if(_mi_filter_text != null)
			{
				_mi_filter_text.destroy();
				_mi_filter_text = null;
			}
			
			if(_challengeTitleTF != null)
			{
				_challengeTitleTF.destroy();
				_challengeTitleTF = null;
			}
			
			if(_pagingTF != null)
			{
				_pagingTF.destroy();
				_pagingTF = null;
			}
			
			// destroy loading
			if(_loading != null)
			{
				_loading.destroy();
				_loading = null;
			}
			
            // Stops here only when the array itself is null. Individual null rows are skipped in
            // the loop, so a second clear is harmless.
            if (rows == null){return;}

            for (int i = rows.Length - 1; i > -1; i--)
            {
                if (rows[i] == null) continue;
                rows[i].clear();
                rows[i] = null;
            }
        }// clear
    }// EOC
}
