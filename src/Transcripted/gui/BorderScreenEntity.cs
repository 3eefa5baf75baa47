/*
 * Draws a pulsing pictogram at the screen edge that points toward an off-screen focus point. The
 * focus point is either a fixed position set by init or the position of an entity passed to
 * follow. The static updateScreenData caches the camera's centre, corners, corner angles and edge
 * midpoints in world space. Every instance's update reads those shared values, so they match the
 * camera only as of the last call. Each update hides the pictogram when the point is on screen,
 * picks the screen side the point lies toward, slides the pictogram along that side and turns its
 * child arrow outward.
 */
namespace Transcripted.gui
{
	using ZentaLix.Display;
	using System;
	using Transcripted.ships;
	using UnityEngine;

	public class BorderScreenEntity : BaseEntity
	{
		/// <summary>
		/// Inset in world units from the left and right edges. The top and bottom use it divided by
		/// the camera aspect, so with an aspect of 16/9 the vertical inset is 112.5.
		/// </summary>
		public const float DEFAULT_PADDING = 200f;
		protected float _x;

		protected float _y;

		protected float _z;

		protected MovieClip _clip;

		protected MovieClip _arrow;

		protected int _count;

		protected BaseEntity _followEntity;

		/// <summary>
		/// Target in camera world space, with y negated relative to entity coordinates; setPosition
		/// negates it back when placing the clip.
		/// </summary>
		protected Vector2 _focusPoint;

		protected Vector2 tempVector;
		/// <summary>
		/// Shared by all instances and written only by updateScreenData; until the first call they
		/// hold zero vectors and zero angles.
		/// </summary>
		private static Vector2 vpCenterToWorld;
		private static Vector2 TL;
		private static Vector2 TR;
		private static Vector2 BL;
		private static Vector2 BR;
		/// <summary>
		/// Angles in degrees, in (-180, 180], from the view centre to each corner; update uses them
		/// to split directions into the four sides.
		/// </summary>
		private static float TL_angle;
		private static float TR_angle;
		private static float BL_angle;
		private static float BR_angle;
		private static Vector2 left_center;
		private static Vector2 right_center;
		private static Vector2 bottom_center;
		private static Vector2 top_center;

		/// <summary>
		/// Set once the followed entity's HP is zero or below; the focus point then stays at its
		/// last position.
		/// </summary>
		public bool isOver;

		public override float x
		{
			get
			{
				return this._x;
			}
			set
			{
				this._x = value;
				this._clip.x = value;
			}
		}
		public override float y
		{
			get
			{
				return this._y;
			}
			set
			{
				this._y = value;
				this._clip.y = value;
			}
		}
		public override float z
		{
			get
			{
				return this._z;
			}
			set
			{
				this._z = value;
				this._clip.z = value;
			}
		}

		public void setPosition(float p_x, float p_y)
		{
			this._x = p_x;
			this._y = p_y;
			this._clip.setPosition(this._x, this._y);
		}

		public static void updateScreenData()
		{
			BorderScreenEntity.vpCenterToWorld = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
			BorderScreenEntity.TL = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(0f, 1f));
			BorderScreenEntity.TR = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(1f, 1f));
			BorderScreenEntity.BL = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(0f, 0f));
			BorderScreenEntity.BR = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(1f, 0f));
			// Example: for a view 1920 by 1080 world units centred on the origin, TR_angle is
			// about 29.4, TL_angle 150.6, BL_angle -150.6 and BR_angle -29.4.
			BorderScreenEntity.TL_angle = Mathf.Atan2(BorderScreenEntity.TL.y - BorderScreenEntity.vpCenterToWorld.y, BorderScreenEntity.TL.x - BorderScreenEntity.vpCenterToWorld.x) * 180f / 3.14159274f;
			BorderScreenEntity.TR_angle = Mathf.Atan2(BorderScreenEntity.TR.y - BorderScreenEntity.vpCenterToWorld.y, BorderScreenEntity.TR.x - BorderScreenEntity.vpCenterToWorld.x) * 180f / 3.14159274f;
			BorderScreenEntity.BL_angle = Mathf.Atan2(BorderScreenEntity.BL.y - BorderScreenEntity.vpCenterToWorld.y, BorderScreenEntity.BL.x - BorderScreenEntity.vpCenterToWorld.x) * 180f / 3.14159274f;
			BorderScreenEntity.BR_angle = Mathf.Atan2(BorderScreenEntity.BR.y - BorderScreenEntity.vpCenterToWorld.y, BorderScreenEntity.BR.x - BorderScreenEntity.vpCenterToWorld.x) * 180f / 3.14159274f;
			BorderScreenEntity.left_center = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(0f, 0.5f));
			BorderScreenEntity.right_center = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(1f, 0.5f));
			BorderScreenEntity.bottom_center = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(0.5f, 0f));
			BorderScreenEntity.top_center = Main.ROOT.camManager.mainCam.camera.ViewportToWorldPoint(new Vector2(0.5f, 1f));
		}

		public BorderScreenEntity(BorderPicto p_picto)
		{
			string p_clazz;
			Color color;
			// Chooses the clip class and tint; any unlisted value falls back to the ALERT look.
			switch (p_picto)
			{
			case BorderPicto.ALERT:
				p_clazz = "MCE_border_picto_alert";
				color = new Color(0.25f, 0.5f, 1.0f);
				break;
			case BorderPicto.ENERGY:
				p_clazz = "MCE_border_picto_energy";
				color = new Color(0.6f, 0.35f, 1.0f);
				break;
			case BorderPicto.WEAPON:
				p_clazz = "MCE_border_picto_powerup";
				color = new Color(1.0f, 0.7f, 0.35f);
				break;
			case BorderPicto.RESEARCH:
				p_clazz = "MCE_border_picto_research";
				color = new Color(0.25f, 0.5f, 1.0f);
				break;
			case BorderPicto.THREAT:
				p_clazz = "MCE_border_picto_threat";
				color = new Color(1.0f, 0.4f, 0.25f);
				break;
			default:
				p_clazz = "MCE_border_picto_alert";
				color = new Color(0.25f, 0.5f, 1.0f);
				break;
			}
			this._clip = new MovieClip();
			this._arrow = new MovieClip();
			this._arrow.init("MCE_border_arrow");
			this._clip.init(p_clazz);
			this._clip.z = Main.inGameGuiDepth;
			this._clip.color = color;
			this._clip.addChild(this._arrow);
			this._arrow.color = color;
			this._arrow.z = 0f;
			this._count = 0;
		}

		public void init(float p_focusX, float p_focusY)
		{
			// y is negated to move the point into camera world space.
			this._focusPoint = new Vector2(p_focusX, -p_focusY);
			this._followEntity = null;
		}

		public void follow(BaseEntity entity)
		{
			this._followEntity = entity;
		}

		public override void update()
		{
			base.update();
			// In follow mode the fixed point is overwritten every frame while the entity has HP.
			if (this._followEntity != null)
			{
				if (this._followEntity.HP > 0)
				{
					this._focusPoint = new Vector2(this._followEntity.x, -this._followEntity.y);
				}
				else
				{
					this.isOver = true;
				}
			}
			// Uses strict comparisons against the cached corners. Inside the visible rectangle the
			// pictogram is hidden, but its position is still recomputed below.
			if (this._focusPoint.x > BorderScreenEntity.BL.x && this._focusPoint.x < BorderScreenEntity.BR.x && this._focusPoint.y < BorderScreenEntity.TL.y && this._focusPoint.y > BorderScreenEntity.BL.y)
			{
				this._clip.isVisible = false;
			}
			else if (!this._clip.isVisible)
			{
				this._clip.isVisible = true;
			}
			this.tempVector = this._focusPoint - BorderScreenEntity.vpCenterToWorld;
			float num = Mathf.Atan2(this.tempVector.y, this.tempVector.x) * 180f / 3.14159274f;
			int num2 = 0;
			// The side is chosen by where the direction angle falls between the corner angles: 1
			// top, 2 right, 3 bottom, 4 left. Side 4 covers the wrap past ±180. An angle exactly
			// equal to a corner angle matches none, is logged, and leaves the pictogram placed at
			// (0, 0).
			if (num > BorderScreenEntity.TR_angle && num < BorderScreenEntity.TL_angle)
			{
				num2 = 1;
			}
			else if (num > BorderScreenEntity.BR_angle && num < BorderScreenEntity.TR_angle)
			{
				num2 = 2;
			}
			else if (num > BorderScreenEntity.BL_angle && num < BorderScreenEntity.BR_angle)
			{
				num2 = 3;
			}
			else if (num > BorderScreenEntity.TL_angle || num < BorderScreenEntity.BL_angle)
			{
				num2 = 4;
			}
			else
			{
				Debug.LogError("ERREUR DE CALCUL !! : " + num);
			}
			float num3 = 0f;
			Vector2 vector = Vector2.zero;
			Vector2 vector2 = Vector2.zero;
			if (num2 == 1)
			{
				// Top side: tan(num + 90) equals -cot(num), so subtracting it moves x by
				// h·cot(num), where h is the padded half-height. At num 45 the offset is +h.
				num3 = num + 90f;
				vector = BorderScreenEntity.top_center;
				vector.y -= BorderScreenEntity.DEFAULT_PADDING / Main.ROOT.camManager.mainCam.camera.aspect;
				vector2 = vector - BorderScreenEntity.vpCenterToWorld;
				float num4 = (float)System.Math.Sin((double)(num3 * 3.14159265358979 / 180.0)) * vector2.magnitude / (float)System.Math.Cos((double)(num3 * 3.14159265358979 / 180.0));
				vector.x -= num4;
			}
			else if (num2 == 2)
			{
				// Right side: y moves by tan(num) times the padded half-width. At num 20 with a
				// half-width of 760, that is about 277.
				num3 = num;
				vector = BorderScreenEntity.right_center;
				vector.x -= BorderScreenEntity.DEFAULT_PADDING;
				vector2 = vector - BorderScreenEntity.vpCenterToWorld;
				float num4 = (float)System.Math.Sin((double)(num3 * 3.14159265358979 / 180.0)) * vector2.magnitude / (float)System.Math.Cos((double)(num3 * 3.14159265358979 / 180.0));
				vector.y += num4;
			}
			else if (num2 == 3)
			{
				num3 = num - 90f;
				vector = BorderScreenEntity.bottom_center;
				vector.y += BorderScreenEntity.DEFAULT_PADDING / Main.ROOT.camManager.mainCam.camera.aspect;
				vector2 = vector - BorderScreenEntity.vpCenterToWorld;
				float num4 = (float)System.Math.Sin((double)(num3 * 3.14159265358979 / 180.0)) * vector2.magnitude / (float)System.Math.Cos((double)(num3 * 3.14159265358979 / 180.0));
				vector.x += num4;
			}
			else if (num2 == 4)
			{
				// Shifting by 180 keeps the tangent unchanged and brings num3 into (-30, 30] for
				// the left side, so the cosine stays well away from zero.
				num3 = ((num > 0f) ? (num - 180f) : (num + 180f));
				vector = BorderScreenEntity.left_center;
				vector.x += BorderScreenEntity.DEFAULT_PADDING;
				vector2 = vector - BorderScreenEntity.vpCenterToWorld;
				float num4 = (float)System.Math.Sin((double)(num3 * 3.14159265358979 / 180.0)) * vector2.magnitude / (float)System.Math.Cos((double)(num3 * 3.14159265358979 / 180.0));
				vector.y -= num4;
			}
			this.setPosition(vector.x, -vector.y);
			this.tempVector = vector - BorderScreenEntity.vpCenterToWorld;
			// The angle runs from the view centre to the placed position, with y negated to match
			// the clip's coordinates, so the arrow points outward.
			this._arrow.rotation = -(float)(System.Math.Atan2((double)(-(double)this.tempVector.y), this.tempVector.x) * 180.0 / 3.1415926535897931);
			this._count++;
			// The scale pulses between 0.9 and 1.1, one full cycle every 2π·5 ≈ 31 updates.
			this._clip.setScale(1f + 0.1f * (float)System.Math.Sin((double)(this._count / 5f)));
		}

		public override void destroy()
		{
			base.destroy();
			this._clip.trueDestroy();
			this._followEntity = null;
		}
	}

}
