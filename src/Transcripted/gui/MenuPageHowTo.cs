/*
 * Builds a help page of eight localized labels naming the game's controls, each placed at a fixed
 * offset from the centre of the clamped app area. init creates the labels and adds them to
 * UIDisplayList after the base page is set up; clear tears the base page down first, then destroys
 * each label and drops its reference.
 */
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using UnityEngine;

namespace Transcripted.gui
{
	public class MenuPageHowTo: MenuPage
	{
		TextField prev_weap_tf, next_weap_tf, move1_tf, move2_tf, secondary_weap_tf, shoot_tf, cycle_weap_tf, aim_tf;
		public override void init()
		{
			// Base setup runs first, before the labels are added to UIDisplayList.
			base.init();
			
			prev_weap_tf = null;
			next_weap_tf = null;
			move1_tf = null;
			move2_tf = null;
			secondary_weap_tf = null;
			shoot_tf = null;
			cycle_weap_tf = null;
			aim_tf = null;
			
			// Each label is created, sized with init, given a font and alignment, and added to
			// UIDisplayList before its position and text are set.
			prev_weap_tf = new TextField();
			prev_weap_tf.init("prev_weap_tf",230,70,Vector2.zero);
			prev_weap_tf.setFont(AssetManager.instance.orathorFont_28);
			prev_weap_tf.align = Align.LEFT;
			UIDisplayList.addChild(prev_weap_tf);
			// The app margin plus half the clamped width and height gives the centre of the app
			// area; for example, a margin of 0 and a width of 1280 put this label at 640 - 612 =
			// 28.
			prev_weap_tf.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 - 612;
			prev_weap_tf.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 230;
			prev_weap_tf.text = LocalizationManager.instance.menuTexts["MENU_PAGE_HOW_PREV_WEAPON"];
			
			move1_tf = new TextField();
			move1_tf.init("move1_tf",130,70,Vector2.zero);
			move1_tf.setFont(AssetManager.instance.orathorFont_28);
			move1_tf.align = Align.LEFT;
			UIDisplayList.addChild(move1_tf);
			move1_tf.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 - 512;
			move1_tf.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 7;
			// Both move labels read the same text key, so they always show the same words.
			move1_tf.text = LocalizationManager.instance.menuTexts["MENU_PAGE_HOW_MOVE"];
			
			move2_tf = new TextField();
			move2_tf.init("move2_tf",185,70,Vector2.zero);
			move2_tf.setFont(AssetManager.instance.orathorFont_28);
			// Labels from move2 on are right aligned, while prev_weap_tf and move1_tf are left
			// aligned.
			move2_tf.align = Align.RIGHT;
			UIDisplayList.addChild(move2_tf);
			move2_tf.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 - 100;
			move2_tf.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 260;
			move2_tf.text = LocalizationManager.instance.menuTexts["MENU_PAGE_HOW_MOVE"];
			
			secondary_weap_tf = new TextField();
			secondary_weap_tf.init("secondary_weap_tf",250,70,Vector2.zero);
			secondary_weap_tf.setFont(AssetManager.instance.orathorFont_28);
			secondary_weap_tf.align = Align.RIGHT;
			UIDisplayList.addChild(secondary_weap_tf);
			secondary_weap_tf.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 - 5;
			secondary_weap_tf.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 310;
			secondary_weap_tf.text = LocalizationManager.instance.menuTexts["MENU_PAGE_HOW_SECONDARY"];
			
			shoot_tf = new TextField();
			shoot_tf.init("shoot_tf",220,70,Vector2.zero);
			shoot_tf.setFont(AssetManager.instance.orathorFont_28);
			shoot_tf.align = Align.RIGHT;
			UIDisplayList.addChild(shoot_tf);
			shoot_tf.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 10;
			shoot_tf.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 222;
			shoot_tf.text = LocalizationManager.instance.menuTexts["MENU_PAGE_HOW_SHOOT"];
			
			next_weap_tf = new TextField();
			next_weap_tf.init("next_weap_tf",220,70,Vector2.zero);
			next_weap_tf.setFont(AssetManager.instance.orathorFont_28);
			next_weap_tf.align = Align.RIGHT;
			UIDisplayList.addChild(next_weap_tf);
			next_weap_tf.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 10;
			next_weap_tf.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 157;
			next_weap_tf.text = LocalizationManager.instance.menuTexts["MENU_PAGE_HOW_NEXT_WEAPON"];
			
			cycle_weap_tf = new TextField();
			cycle_weap_tf.init("cycle_weap_tf",220,70,Vector2.zero);
			cycle_weap_tf.setFont(AssetManager.instance.orathorFont_28);
			cycle_weap_tf.align = Align.RIGHT;
			UIDisplayList.addChild(cycle_weap_tf);
			cycle_weap_tf.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 10;
			cycle_weap_tf.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 - 88;
			cycle_weap_tf.text = LocalizationManager.instance.menuTexts["MENU_PAGE_HOW_CYCLE"];
			
			aim_tf = new TextField();
			aim_tf.init("aim_tf",220,70,Vector2.zero);
			aim_tf.setFont(AssetManager.instance.orathorFont_28);
			aim_tf.align = Align.RIGHT;
			UIDisplayList.addChild(aim_tf);
			aim_tf.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution/2 + 10;
			aim_tf.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution/2 + 25;
			aim_tf.text = LocalizationManager.instance.menuTexts["MENU_PAGE_HOW_AIM"];
			
		}
		
		/// <summary>
		/// Base clear runs first, then the labels are torn down.
		/// </summary>
		public override void clear()
		{
			base.clear();
			
			// The null checks let clear run before init, or a second time, without calling destroy
			// on a label that is not there.
			if(prev_weap_tf != null) prev_weap_tf.destroy();
			if(next_weap_tf != null) next_weap_tf.destroy();
			if(move1_tf != null) move1_tf.destroy();
			if(move2_tf != null) move2_tf.destroy();
			if(secondary_weap_tf != null) secondary_weap_tf.destroy();
			if(shoot_tf != null) shoot_tf.destroy();
			if(cycle_weap_tf != null) cycle_weap_tf.destroy();
			if(aim_tf != null) aim_tf.destroy();
			
			// Dropping the references lets the next init start from empty fields.
			prev_weap_tf = null;
			next_weap_tf = null;
			move1_tf = null;
			move2_tf = null;
			secondary_weap_tf = null;
			shoot_tf = null;
			cycle_weap_tf = null;
			aim_tf = null;
			
		}
	}
}
