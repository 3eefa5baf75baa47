/*
 * Shows a tooltip while the pointer is over the main menu's continue item. initTooltip finds the
 * interactive item named "CONTINUE", hooks its roll-over and roll-out events to popTooltip and
 * hideTooltip, and adds a hidden text field to the UI display list. popTooltip opens the shared
 * menu tooltip in the middle of the screen and fills the field with the current campaign save's
 * story level and localized shooter and puzzle difficulty labels. initTooltip must run before the
 * first roll-over, because popTooltip writes to the field it creates. clear removes the listeners
 * and destroys the field.
 */
using System;

using ZentaLix.Display.GUI;
using ZentaLix.Display;
using Transcripted;
using Transcripted.save;
using system_object = System.Object;

namespace Transcripted.gui
{
	public class MenuPageMainContinue : MenuPage
	{
		MenuItem buttonContinue;
		ZentaLix.Display.GUI.TextField sampleThumbTF;
		
		public override void init()
		{
			base.init();
		}
		public override void clear()
		{
			base.clear();
			// Closes the shared tooltip panel before teardown so it does not stay open;
			// hideTooltip checks for nulls itself, so the null event is fine.
			hideTooltip(null);
			// A non-null field marks that initTooltip ran, so listeners are removed only when they
			// were added.
			if (sampleThumbTF != null) {
				buttonContinue.uic.removeEventListener(ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OVER, popTooltip );
				buttonContinue.uic.removeEventListener(ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OUT, hideTooltip );
				sampleThumbTF.destroy();
			}
			sampleThumbTF =null;
		}
		
		public void initTooltip()
		{
			// If more than one interactive item is named "CONTINUE", the last one found is kept.
			foreach (MenuItem curItem in items) {
				if ( curItem.isInteractive){
					switch ( curItem.name){
						default:
							break;
						case "CONTINUE":
							buttonContinue = curItem;
							break;
					}
				}
			}
			buttonContinue.uic.addEventListener(ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OVER, popTooltip );
			buttonContinue.uic.addEventListener(ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OUT, hideTooltip );
			
			// A 180x130 field that stays hidden until popTooltip shows it.
			sampleThumbTF  = new ZentaLix.Display.GUI.TextField();
			sampleThumbTF.init( "sampleThumbTF", 180f, 130f, UnityEngine.Vector2.zero);
			sampleThumbTF.setFont(AssetManager.instance.orathorFont_20 );
			sampleThumbTF.align  =ZentaLix.Display.GUI.Align.MIDDLE;
			sampleThumbTF.isVisible = false;
			UIDisplayList.addChild( sampleThumbTF);
		}
		public void popTooltip(ZentaLix.Display.GUI.GUIEvent e)
		{
			// The panel is 200x150 and is centred on the clamped app area by subtracting half its
			// width and height (100, 75). For example, with margin 0 and width 1024, its left edge
			// is at 412.
			Main.ROOT.menu.tooltip.pop(Main.ROOT.appMarginH+Main.ROOT.appWidthClampedForLowResolution/2-100, Main.ROOT.appHeightClampedForLowResolution/2-75, 200, 150);
			// The text sits 10 px inside the panel's left edge and 45 px below its top: -90
			// against -100, and -30 against -75.
			sampleThumbTF.x = Main.ROOT.appMarginH+Main.ROOT.appWidthClampedForLowResolution/2-90;
			sampleThumbTF.y = Main.ROOT.appHeightClampedForLowResolution/2-30;
			sampleThumbTF.z  = -7;
			sampleThumbTF.isVisible = true;
			// The three entries are joined with "~" and no trailing separator.
			String levelName = "Sample\t: " + SaveManager.instance.currentCampainSave.currentStoryLevel + "~";
			string puzzleLabel = "";
			// EASY and MEDIUM map to the _0 and _1 keys; any other value falls through to _2.
			if( SaveManager.instance.currentCampainSave.puzzleDifficulty == config.DifficultySetting.EASY){
				puzzleLabel = "MENU_LABEL_PUZZLE_0";
			}else if (SaveManager.instance.currentCampainSave.puzzleDifficulty == config.DifficultySetting.MEDIUM){
				puzzleLabel = "MENU_LABEL_PUZZLE_1";
			}else{
				puzzleLabel = "MENU_LABEL_PUZZLE_2";
			}
			
			string shootLabel = "";
			if ( SaveManager.instance.currentCampainSave.shootDifficulty == config.DifficultySetting.EASY){
				shootLabel = "MENU_LABEL_SHOOTER_0";
			}else if  (SaveManager.instance.currentCampainSave.shootDifficulty == config.DifficultySetting.MEDIUM){
				shootLabel = "MENU_LABEL_SHOOTER_1";
			}else{
				shootLabel = "MENU_LABEL_SHOOTER_2";
			}
			
			levelName += "Shooter\t: " + LocalizationManager.instance.menuTexts[shootLabel] +"~";
			levelName +=  "Puzzle\t: " +  LocalizationManager.instance.menuTexts[puzzleLabel];
			sampleThumbTF.text = levelName;
		}
		
		public void hideTooltip(ZentaLix.Display.GUI.GUIEvent e)
		{
			// Guards against the menu or tooltip being gone, since clear also calls this.
			if ( Main.ROOT.menu != null && Main.ROOT.menu.tooltip != null ){
				Main.ROOT.menu.tooltip.hide();
			}
			if (sampleThumbTF != null ) {
				sampleThumbTF.isVisible = false;
			}
		}
		public MenuPageMainContinue()  : base(){}
		
		
	}
}
