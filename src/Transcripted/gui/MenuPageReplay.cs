/*
 * Builds the replay menu page for one chapter and connects its items to Main.ROOT.replayManager,
 * which shows a preview for a level or a neighbouring chapter, or a default state. init sorts
 * items by the text in their names (PREV_CHAPTER, NEXT_CHAPTER, LEVELn). It gives each a click
 * action and roll-over/roll-out listeners, and locks levels and the next-chapter arrow against the
 * avatar's storyLevelCompleted. Mouse roll-overs and focus changes both end in the same
 * replayManager calls. init also places a subtitle under the first title, which update fades in a
 * step per call; clear removes the subtitle, hides the previews and removes the same listeners.
 */
using System;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using UnityEngine;

namespace Transcripted.gui
{
	public class MenuPageReplay : MenuPage
	{		
		/// <summary>
		/// Chapter shown by this page; init handles values 1 to 5 when choosing the neighbouring
		/// chapter menus and the unlock threshold. This class only reads it.
		/// </summary>
		protected int _chapterNum;
		/// <summary>
		/// Key looked up in LocalizationManager.instance.menuTexts for the subtitle text.
		/// </summary>
		protected string _chapterTitle;
		private TextField _subTitleTF;
			
		////////////////////////////////////////////////
		//////         ON CLICK ITEM EVENT       ///////
		////////////////////////////////////////////////
		
		private void popReplayLevel (GUIEvent e){
			// Passes the hovered item's GameObject name, such as "LEVEL7", the same kind of string
			// onMenuItemGetFocus passes.
			Main.ROOT.replayManager.pop(e.target.go.name);
		}

		/// <summary>
		/// Roll-out from any wired item, whatever its kind, brings the preview back to its default
		/// state.
		/// </summary>
		private void hideReplayLevel (GUIEvent e){
			Main.ROOT.replayManager.popDefault();
		}

		private void prevReplayChapterRollOver (GUIEvent e){
			Main.ROOT.replayManager.popPrevReplayChapter();
		}

		private void nextReplayChapterRollOver (GUIEvent e){
			Main.ROOT.replayManager.popNextReplayChapter();
		}

		internal override void onMenuItemGetFocus ()
		{
			base.onMenuItemGetFocus ();
			// Same routing as the roll-over handlers, driven by focus instead of the mouse; a name
			// matching none of the three texts falls through to popDefault.
			if(focusedMenuItem.name.IndexOf("LEVEL") >= 0)
			{
				Main.ROOT.replayManager.pop(focusedMenuItem.name);
				return;
			}
			
			if(focusedMenuItem.name.IndexOf("PREV_CHAPTER") >= 0)
			{
				Main.ROOT.replayManager.popPrevReplayChapter();
				return;
			}
			
			if(focusedMenuItem.name.IndexOf("NEXT_CHAPTER") >= 0)
			{
				Main.ROOT.replayManager.popNextReplayChapter();
				return;
			}
			Main.ROOT.replayManager.popDefault();
		}
		
		/// <summary>
		/// Subtitle fade progress. Starting at -1 means update spends about 34 calls below zero,
		/// with the text still invisible, before roughly 33 more calls raise it to 1.
		/// </summary>
		private float _alphaStart = -1;
		
		////////////////////////////////////////////////
		//////                 INIT              ///////
		////////////////////////////////////////////////
		
		public override void init ()
		{
			base.init ();			
			
			int format;
			foreach (MenuItem item in items) 
			{				
				format = item.name.IndexOf("PREV_CHAPTER");
				if(format >= 0)
				{
					// Chapter N points back to startReplayChapter(N-1)Menu. Chapter 1 or any other
					// value assigns no click action, but the roll listeners are still added.
					if(_chapterNum == 2)
					{
						item.clickEvent = Main.ROOT.menu.startReplayChapter1Menu;
					}
					else if(_chapterNum == 3)
					{
						item.clickEvent = Main.ROOT.menu.startReplayChapter2Menu;
					}
					else if(_chapterNum == 4)
					{
						item.clickEvent = Main.ROOT.menu.startReplayChapter3Menu;
					}
					else if(_chapterNum == 5)
					{
						item.clickEvent = Main.ROOT.menu.startReplayChapter4Menu;
					}
					item.uic.addEventListener(GUIMouseEvent.ROLL_OVER, prevReplayChapterRollOver);
					item.uic.addEventListener(GUIMouseEvent.ROLL_OUT, hideReplayLevel);
				}
				
				format = item.name.IndexOf("NEXT_CHAPTER");
				if(format >= 0)
				{
					// The next chapter stays locked until storyLevelCompleted reaches 5N+1, e.g.
					// chapter 2 needs 11. Chapter 5 matches no clause, so it gets the arrow
					// animation but no click action.
					if((_chapterNum == 1 && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 6) ||
					   (_chapterNum == 2 && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 11) ||
					   (_chapterNum == 3 && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 16) ||
					   (_chapterNum == 4 && Main.ROOT.currentAvatarConfSet.storyLevelCompleted < 21))
					{
						if(Debug.isDebugBuild)
						{
							Debug.Log("_chapterNum : " + _chapterNum +
								" // Main.ROOT.currentAvatarConfSet.storyLevelCompleted: " + Main.ROOT.currentAvatarConfSet.storyLevelCompleted);
						}
						
						// Switches to the label at the current frame while keeping the clip's
						// playing or stopped state.
						if(item.mc.isPlaying){item.mc.gotoAndPlay("@locked", item.mc.currentFrame);}
						else{item.mc.gotoAndStop("@locked", item.mc.currentFrame);}
						item.animation = "@locked";
						item.clickEvent = this.levelLocked;
					}
					else
					{
						if(_chapterNum == 1)
						{
							item.clickEvent = Main.ROOT.menu.startReplayChapter2Menu;
						}
						else if(_chapterNum == 2)
						{
							item.clickEvent = Main.ROOT.menu.startReplayChapter3Menu;
						}
						else if(_chapterNum == 3)
						{
							item.clickEvent = Main.ROOT.menu.startReplayChapter4Menu;
						}
						else if(_chapterNum == 4)
						{
							item.clickEvent = Main.ROOT.menu.startReplayChapter5Menu;
						}
						if(item.mc.isPlaying){item.mc.gotoAndPlay("@arrowRight", item.mc.currentFrame);}
						else{item.mc.gotoAndStop("@arrowRight", item.mc.currentFrame);}
						item.animation = "@arrowRight";
					}
					item.uic.addEventListener(GUIMouseEvent.ROLL_OVER, nextReplayChapterRollOver);
					item.uic.addEventListener(GUIMouseEvent.ROLL_OUT, hideReplayLevel);
				}
				
				format = item.name.IndexOf("LEVEL");
				if(format >= 0)
				{					
					item.uic.addEventListener(GUIMouseEvent.ROLL_OVER, popReplayLevel);
					item.uic.addEventListener(GUIMouseEvent.ROLL_OUT, hideReplayLevel);

					// The text after the 5 letters of "LEVEL" is parsed as the level number:
					// "LEVEL12" gives 12, locked while fewer than 12 levels are completed.
					// Non-numeric text after LEVEL makes int.Parse throw.
					if(Main.ROOT.currentAvatarConfSet.storyLevelCompleted < int.Parse(item.name.Substring(format + 5)))
					{
						if(item.mc.isPlaying){item.mc.gotoAndPlay("@locked", item.mc.currentFrame);}
						else{item.mc.gotoAndStop("@locked", item.mc.currentFrame);}
						item.animation = "@locked";
						item.clickEvent = this.levelLocked;
					}
					else
					{
						// An item already showing "@light" keeps whatever click action it had. The
						// switch covers LEVEL2 to LEVEL30, so other names, LEVEL1 included, get no
						// click action here.
						if(item.animation != "@light")
						{
							if(item.mc.isPlaying){item.mc.gotoAndPlay("@light", item.mc.currentFrame);}
							else{item.mc.gotoAndStop("@light", item.mc.currentFrame);}
							item.animation = "@light";
							switch(item.name)
							{
							case "LEVEL2":item.clickEvent = Main.ROOT.menu.fadeStartLevel2;break;
							case "LEVEL3":item.clickEvent = Main.ROOT.menu.fadeStartLevel3;break;
							case "LEVEL4":item.clickEvent = Main.ROOT.menu.fadeStartLevel4;break;
							case "LEVEL5":item.clickEvent = Main.ROOT.menu.fadeStartLevel5;break;
							case "LEVEL6":item.clickEvent = Main.ROOT.menu.fadeStartLevel6;break;
							case "LEVEL7":item.clickEvent = Main.ROOT.menu.fadeStartLevel7;break;
							case "LEVEL8":item.clickEvent = Main.ROOT.menu.fadeStartLevel8;break;
							case "LEVEL9":item.clickEvent = Main.ROOT.menu.fadeStartLevel9;break;
							case "LEVEL10":item.clickEvent = Main.ROOT.menu.fadeStartLevel10;break;
							case "LEVEL11":item.clickEvent = Main.ROOT.menu.fadeStartLevel11;break;
							case "LEVEL12":item.clickEvent = Main.ROOT.menu.fadeStartLevel12;break;
							case "LEVEL13":item.clickEvent = Main.ROOT.menu.fadeStartLevel13;break;
							case "LEVEL14":item.clickEvent = Main.ROOT.menu.fadeStartLevel14;break;
							case "LEVEL15":item.clickEvent = Main.ROOT.menu.fadeStartLevel15;break;
							case "LEVEL16":item.clickEvent = Main.ROOT.menu.fadeStartLevel16;break;
							case "LEVEL17":item.clickEvent = Main.ROOT.menu.fadeStartLevel17;break;
							case "LEVEL18":item.clickEvent = Main.ROOT.menu.fadeStartLevel18;break;
							case "LEVEL19":item.clickEvent = Main.ROOT.menu.fadeStartLevel19;break;
							case "LEVEL20":item.clickEvent = Main.ROOT.menu.fadeStartLevel20;break;
							case "LEVEL21":item.clickEvent = Main.ROOT.menu.fadeStartLevel21;break;
							case "LEVEL22":item.clickEvent = Main.ROOT.menu.fadeStartLevel22;break;
							case "LEVEL23":item.clickEvent = Main.ROOT.menu.fadeStartLevel23;break;
							case "LEVEL24":item.clickEvent = Main.ROOT.menu.fadeStartLevel24;break;
							case "LEVEL25":item.clickEvent = Main.ROOT.menu.fadeStartLevel25;break;
							case "LEVEL26":item.clickEvent = Main.ROOT.menu.fadeStartLevel26;break;
							case "LEVEL27":item.clickEvent = Main.ROOT.menu.fadeStartLevel27;break;
							case "LEVEL28":item.clickEvent = Main.ROOT.menu.fadeStartLevel28;break;
							case "LEVEL29":item.clickEvent = Main.ROOT.menu.fadeStartLevel29;break;
							case "LEVEL30":item.clickEvent = Main.ROOT.menu.fadeStartLevel30;break;
							
							default:break;
							}
						}
					}
				}
			}			
			
			// A new subtitle field is created on every init.
			_subTitleTF = new TextField ();
			_subTitleTF.setFont(AssetManager.instance.orathorFont_28);
			_subTitleTF.init("_subTitleTF", 500, 50, Vector2.zero);
			_subTitleTF.align = Align.CENTER;
			_subTitleTF.text = LocalizationManager.instance.menuTexts[_chapterTitle];
			_subTitleTF.mouseEnabled = false;
			//Ajouter sur la page titre
			if(titles.Count == 0) 
			{ 
				// Returning here skips attaching the subtitle and setting the first preview.
				if(Debug.isDebugBuild){ Debug.LogError("LE MENU N A PAS DE TITRE !");}
				return; 
			}

			Debug.Log (titles[0].mc.go.name);
			
			titles[0].mc.addChild(_subTitleTF);
			
			_subTitleTF.go.layer = UIDisplayList.GUI_LAYER;
			// Offset by half its 500 width, so the field spans -250 to 250 around the title's
			// origin and its centred text sits on it.
			_subTitleTF.x = -250;
			_subTitleTF.y = 50;
			_subTitleTF.z = 0;
			// Starts invisible; update raises it only once _alphaStart turns positive.
			_subTitleTF.alpha = 0;
			_alphaStart = -1;
			
			// With a pad, the focused level's preview shows at once; otherwise the default shows
			// until something is hovered or focused.
			if(Controller.CURRENT_CONTROLLER == ControllerType.PAD && focusedMenuItem.name.IndexOf("LEVEL") >= 0)
			{
				Main.ROOT.replayManager.pop(focusedMenuItem.name);
				return;
			}
			Main.ROOT.replayManager.popDefault();
		}
		
		public override void update ()
		{
			base.update ();			
			
			if(_alphaStart < 1)
			{
				// Clamps to exactly 1 instead of overshooting by a partial step.
				if(_alphaStart + .03f > 1){ _alphaStart = 1; }
				else{ _alphaStart += .03f; }
			}
			// Negative values are never written, so the alpha stays at 0 during the delay.
			if(_alphaStart > 0){ _subTitleTF.alpha = _alphaStart; }				
			// The replay manager is updated only through this page's update.
			Main.ROOT.replayManager.update();
		}
		
		public override void clear ()
		{
			if(_subTitleTF != null)
			{
				_subTitleTF.parent = null;
				// Clears every child of the first title's clip, not only the subtitle.
				titles[0].mc.children.Clear();
				_subTitleTF.destroy();
				_subTitleTF = null;
			}
			// Hides any preview shown by roll-over or focus before the listeners are removed.
			Main.ROOT.replayManager.hide();
			int format;
			foreach (MenuItem item in items) 
			{
				format = item.name.IndexOf("PREV_CHAPTER");
				if(format >= 0)
				{
					item.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, prevReplayChapterRollOver);
					item.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, hideReplayLevel);
				}
				
				format = item.name.IndexOf("NEXT_CHAPTER");
				if(format >= 0)
				{
					item.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, nextReplayChapterRollOver);
					item.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, hideReplayLevel);
				}
				
				format = item.name.IndexOf("LEVEL");
				if(format >= 0)
				{					
					item.uic.removeEventListener(GUIMouseEvent.ROLL_OVER, popReplayLevel);
					item.uic.removeEventListener(GUIMouseEvent.ROLL_OUT, hideReplayLevel);
				}
			}
			// Called last, after this page's own listeners and subtitle are removed.
			base.clear ();
		}
		
		/// <summary>
		/// Click action for locked levels and a locked next-chapter arrow; its empty body makes
		/// such clicks do nothing.
		/// </summary>
		public void levelLocked (GUIEvent e)
		{
			
		}
	}
}
