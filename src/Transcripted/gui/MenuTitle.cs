/*
 * Fades a menu title clip into a page that ignores the mouse. init takes a component from the
 * shared pool, attaches it to parentPage's holder at (x, y) with alpha 0, and resets both
 * counters. Each update first counts out alphaDelayDuration calls, then eases alpha toward its
 * target over alphaTweenDuration more. clear returns the component to the pool.
 */
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

using UnityEngine;

using Transcripted.puzzle;
using Transcripted.config;
using Transcripted.ships;

namespace Transcripted.gui
{
	public class MenuTitle
	{
		private static int alphaTweenDuration = 15;
		
		public int alphaDelayCount;
		public int alphaTweenCount;
		
		public MenuPage parentPage;
		
		public float x;
		public float y;
		public float alpha;
		public string name;
		
		public UIComponent mc;
		
		public string clip;
		public int alphaDelayDuration;
		
		public MenuTitle(string p_clip, float p_x, float p_y, float p_alpha, int p_startFrame, string p_name)
		{
			clip = p_clip;
			x = p_x;
			y = p_y;
			alpha = p_alpha;
			alphaDelayDuration = p_startFrame;
			name = p_name;
		}
		
		public virtual void init()
		{
			mc = Main.ROOT.uicPool.create();
			mc.init(clip);
			
			// parentPage must be assigned before init, since init attaches the clip to that page's
			// holder.
			parentPage.holder_uic.addChild(mc);
			
			mc.playMode = ZentaLix.Display.PlayMode.PLAY_2;
			mc.setPosition(x, y);
			mc.mouseEnabled = false;
			mc.alpha = 0f;
			
			alphaDelayCount = 0;
			alphaTweenCount = 0;
		}
		
		public void update()
		{
			if (alphaDelayCount < alphaDelayDuration)
			{
				alphaDelayCount ++;
			}
			else if (alphaTweenCount < alphaTweenDuration)
			{
				alphaTweenCount ++;
				// The ratio runs from 1/15 to 15/15, so after the fifteenth tween step mc.alpha
				// equals alpha. With a target of 1, step 8 gives SmoothStep of 8/15 ≈ 0.55.
				mc.alpha = Mathf.SmoothStep(0f, alpha, alphaTweenCount/15f);
			}
		}
		
		public virtual void clear()
		{
			Main.ROOT.uicPool.dispose(mc);
		}
	}
}
