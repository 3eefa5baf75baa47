/*
 * Drives two full-screen colour overlays, one over the game view and one over the menu GUI, and
 * draws optional text captions. init must run first, because it allocates every per-target array,
 * builds each overlay quad with the fade shader and binds each quad to a camera. StartFade sets a
 * target colour and a per-second delta. update, called repeatedly, steps each fading overlay
 * toward its target, snaps it when close, fires the stored callback one call later, and then
 * refits the active quads through updateGeom. Text set with SetTxt is drawn separately by display.
 */
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted
{
	public class FadeManager
	{
		private static int _fadeNum;
		/// <summary>
		/// Indices into every per-target array below; init sizes the arrays for exactly these two
		/// values.
		/// </summary>
		public static int TARGET_GAME = 0;
		public static int TARGET_MENU = 1;
		private static Camera[] _fadeCam;
		private static Object2D[] _fade;
		/// <summary>
		/// Set on the update that snaps an overlay to its target; endFade runs only on the
		/// following update, so the final colour is applied for one call before the callback fires.
		/// </summary>
		private static bool[] _isFinalFrame;
		private static bool[] _isFading;
		static Color[] m_CurrentScreenOverlayColor;
		static Color[] m_TargetScreenOverlayColor;
		/// <summary>
		/// Colour change per second of fade; update adds 0.03 of it on each call.
		/// </summary>
		static Color[] m_DeltaColor;
		static SimpleDelegate[] m_Callback;
		private static string m_FadeTxt;
		private static string m_FadeTxtLeft;
		private static string m_FadeTxtRight;
		private static string m_FadeTxtCenter;

		public static bool isMenuFading
		{
			get { return _isFading[TARGET_MENU]; }
		}

		public static bool isGameFading
		{
			get { return _isFading[TARGET_GAME]; }
		}

		public static void init()
		{
			_fadeNum = 2;
			_isFading = new bool[_fadeNum];
			_isFading[TARGET_GAME] = false;
			_isFading[TARGET_MENU] = false;
			_isFinalFrame = new bool[_fadeNum];
			_isFinalFrame[TARGET_GAME] = false;
			_isFinalFrame[TARGET_MENU] = false;
			_fade = new Object2D[_fadeNum];
			_fadeCam = new Camera[_fadeNum];
			m_CurrentScreenOverlayColor = new Color[_fadeNum];
			m_TargetScreenOverlayColor = new Color[_fadeNum];
			m_DeltaColor = new Color[_fadeNum];
			m_Callback = new SimpleDelegate[_fadeNum];

			for (int i = 0; i < _fadeNum; i++)
			{
				m_CurrentScreenOverlayColor[i] = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				m_TargetScreenOverlayColor[i] = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				m_DeltaColor[i] = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			}
			
			
			// The game overlay follows the main camera. The menu overlay below is put on the GUI
			// layer and parented under the GUI root, so the GUI camera draws it, with its own z.
			_fadeCam[TARGET_GAME] = Main.ROOT.camManager.mainCam.camera;
			_fade[TARGET_GAME] = new ZentaLix.Display.Object2D();
			_fade[TARGET_GAME].init("FadeGame", 1.0f, 1.0f, Vector2.zero);
			_fade[TARGET_GAME].z = -3.5f;
			_fade[TARGET_GAME].go.renderer.material = new Material(Resources.Load("Shaders/fade") as Shader);
			// Starts fully transparent but active; the quad is only deactivated when a fade snaps
			// it to alpha zero.
			SetScreenOverlayColor(new Color(0.0f, 0.0f, 0.0f, 0.0f), TARGET_GAME);


			_fadeCam[TARGET_MENU] = UIDisplayList.guiCam;
			_fade[TARGET_MENU] = new ZentaLix.Display.Object2D();
			_fade[TARGET_MENU].init("FadeMenu", 1.0f, 1.0f, Vector2.zero);
			_fade[TARGET_MENU].z = -12.0f;
			_fade[TARGET_MENU].go.renderer.material = new Material(Resources.Load("Shaders/fade") as Shader);
			_fade[TARGET_MENU].go.layer = ZentaLix.Display.GUI.UIDisplayList.GUI_LAYER;
			_fade[TARGET_MENU].go.transform.parent = UIDisplayList.root.go.transform;
			SetScreenOverlayColor(new Color(0.0f, 0.0f, 0.0f, 0.0f), TARGET_MENU);
		}

		public static void updateGeom()
		{
			Vector2 l_botLeft = Vector2.zero;
			Vector2 l_topRight = Vector2.zero;
			for(int i = 0; i < _fadeNum; i++)
			{
				// Hidden overlays are skipped, so a quad is refitted only while it is active.
				if(_fade[i].go.active)
				{
					if(i == TARGET_GAME)
					{
						Camera l_camera = _fadeCam[i].camera;
						// Viewport corners (0,1) and (1,0) span the whole view. Absolute
						// differences give a positive width and height whichever way the world
						// axes run, and the quad is placed at the (0,1) corner.
						l_botLeft = l_camera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 0.0f));
						l_topRight = l_camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.0f));
						_fade[i].scaleX = Mathf.Abs(l_topRight.x - l_botLeft.x);
						_fade[i].scaleY = Mathf.Abs(l_topRight.y - l_botLeft.y);
						_fade[i].setPosition(l_botLeft.x, l_botLeft.y);
					}
					else if(i == TARGET_MENU)
					{
                        // In low resolution a fixed 1280 by 720 quad sits at the origin; otherwise
                        // the quad copies the menu overlay's size and position.
                        if (Main.ROOT.lowResolution)
                        {
                            _fade[i].setPosition(.0f, .0f);
                            _fade[i].scaleX = 1280;
                            _fade[i].scaleY = 720;
                        }
						else
                        {
							_fade[i].scaleX = Main.ROOT.menuOverlay.scaleX;
							_fade[i].scaleY = Main.ROOT.menuOverlay.scaleY;
							_fade[i].setPosition(Main.ROOT.menuOverlay.x, Main.ROOT.menuOverlay.y);
                        }
					}
				}
			}
		}

		public static void update()
		{
			for(int i = 0 ; i < _fadeNum ; i++)
			{
				if(_isFading[i])
				{
					// A fade is done once the remaining alpha gap is within one step. Example:
					// from alpha 0 to 1 over 2 seconds, delta.a is 0.5 and each call adds 0.015,
					// so it snaps after about 67 calls. Only alpha is tested; the colour channels
					// are snapped along with it.
					if(Mathf.Abs(m_CurrentScreenOverlayColor[i].a - m_TargetScreenOverlayColor[i].a) <= Mathf.Abs(m_DeltaColor[i].a) * 0.03f)
					{
						m_DeltaColor[i] = new Color(0.0f, 0.0f, 0.0f, 0.0f);
						m_CurrentScreenOverlayColor[i] = m_TargetScreenOverlayColor[i];
						SetScreenOverlayColor(m_CurrentScreenOverlayColor[i], i);
						if(m_CurrentScreenOverlayColor[i].a == 0.0f)
						{
							// StartFade reactivates the quad only when its new target alpha is
							// above zero.
							_fade[i].go.active = false;
						}
						if(!_isFinalFrame[i])
						{
							_isFinalFrame[i] = true;
						}
						else
						{
							endFade(i);
						}
					}
					else
					{
						// SetScreenOverlayColor also stores the sum as the current colour, so the
						// steps accumulate from call to call.
						SetScreenOverlayColor(m_CurrentScreenOverlayColor[i] + m_DeltaColor[i] * 0.03f, i);
					}
				}
			}
			// Runs on every call, fading or not, to keep active quads fitted to their cameras.
			updateGeom();
		}

		/// <summary>
		/// Uses GUI.Label, so it must be called from an OnGUI pass. Each caption is drawn only when
		/// non-empty. The single caption and the left/right pair sit around the screen centre, and
		/// the centre caption sits in a strip 75 pixels above the bottom.
		/// </summary>
		public static void display()
		{
			if(m_FadeTxt != null && m_FadeTxt.Length > 0)
			{
				GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 200, 600, 400), m_FadeTxt, Main.ROOT.guiBaseTxtStyle);
			}
			if(m_FadeTxtLeft != null && m_FadeTxtLeft.Length > 0)
			{
				GUI.Label(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 200, 400, 400), m_FadeTxtLeft, Main.ROOT.guiTxtLeftStyle);
			}
			if(m_FadeTxtRight != null && m_FadeTxtRight.Length > 0)
			{
				GUI.Label(new Rect(Screen.width / 2, Screen.height / 2 - 200, 400, 400), m_FadeTxtRight, Main.ROOT.guiTxtRightStyle);
			}
			if(m_FadeTxtCenter != null && m_FadeTxtCenter.Length > 0)
			{
				GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height - 75, 400, 50), m_FadeTxtCenter, Main.ROOT.guiBaseTxtStyle);
			}
		}

		/// <summary>
		/// Each overload blanks the other layout's strings, so display shows either the single
		/// caption or the left/right/centre set.
		/// </summary>
		public static void SetTxt(string txt)
		{
			m_FadeTxt = txt;
			m_FadeTxtLeft = "";
			m_FadeTxtRight = "";
			m_FadeTxtCenter = "";
		}

		public static void SetTxt(string txtLeft, string txtRight, string txtCenter)
		{
			m_FadeTxt = "";
			m_FadeTxtLeft = txtLeft;
			m_FadeTxtRight = txtRight;
			m_FadeTxtCenter = txtCenter;
		}

		static void SetScreenOverlayColor(Color newScreenOverlayColor, int p_target)
		{
			m_CurrentScreenOverlayColor[p_target] = newScreenOverlayColor;
			// The fade shader's material receives the overlay colour through its _Color property.
			_fade[p_target].go.renderer.material.SetColor("_Color", m_CurrentScreenOverlayColor[p_target]);
		}

		static void endFade(int p_target)
		{
			_isFading[p_target] = false;
			if(m_Callback[p_target] != null)
			{
				// The callback is taken and cleared before it is invoked, so a callback that
				// starts another fade on this target keeps the callback it passes in.
				SimpleDelegate del = m_Callback[p_target];
				m_Callback[p_target] = null;
				del();
			}
		}

		/// <summary>
		/// p_target is TARGET_GAME or TARGET_MENU. Any earlier callback for the target is replaced
		/// without being called.
		/// </summary>
		public static void StartFade(Color newScreenOverlayColor, float fadeDuration, int p_target = 0, SimpleDelegate callback = null)
		{
			_isFinalFrame[p_target] = false;
			_isFading [p_target] = true;
			m_Callback [p_target] = callback;

			// Fading to the current colour ends the fade and calls back at once.
			if ( newScreenOverlayColor == m_CurrentScreenOverlayColor[p_target] && m_Callback [p_target] != null)
			{
				endFade(p_target);
				return;
			}


			if (!_fade [p_target].go.active && newScreenOverlayColor.a > 0.0f)
			{
				_fade [p_target].go.active = true;
			}

			// With zero or negative duration the colour is applied at once and the delta is left
			// unchanged. The next update then finds no gap, and the fade finishes over two calls.
			if (fadeDuration <= 0.0f)
			{
				m_TargetScreenOverlayColor[p_target] = newScreenOverlayColor;
				SetScreenOverlayColor(newScreenOverlayColor, p_target);
			}
			else
			{
				m_TargetScreenOverlayColor[p_target] = newScreenOverlayColor;
				// Example: current alpha 1, target 0, duration 0.5 gives delta.a of -2, or -0.06
				// per update.
				m_DeltaColor[p_target] = ((m_TargetScreenOverlayColor[p_target] - m_CurrentScreenOverlayColor[p_target]) / fadeDuration);	
			}
		}
	}
}
