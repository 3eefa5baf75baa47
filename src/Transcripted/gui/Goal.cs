/*
 * Animates one on-screen objective line from the time it is queued until it is removed. The line
 * is driven by GoalManager, which calls pop, update and depop. A goal starts DELAYED with no text
 * field. pop builds the text and a flare and places them through the manager. The flare decay
 * moves the goal to DISPLAYED, and depop starts a brighten-then-darken sequence that ends in
 * IS_OVER. While isMoving is set, update only slides the text toward targetY and skips any state
 * changes.
 */
using ZentaLix.Display.GUI;
using ZentaLix.Display;
using UnityEngine;

namespace Transcripted.gui {

	class Goal {

		//MCs
		public TextField tf;
		public goalCheckCallback checkCB;
		public MovieClip flare;

		private string textID;
		private int _num;

		//popping,delayed,mobile,displayed,depopping,
		public GoalState state;
		public int targetY;
		public bool isMoving;
		public bool forceCompletion;

		public Goal () {
			state = GoalState.DELAYED;
			forceCompletion=false;
		}

		public void init (string p_id, int p_num, goalCheckCallback p_checkCB) {
			textID = p_id;
			_num=p_num;
			checkCB = p_checkCB;
			isMoving=false;
		}

		public void pop () {
			state = GoalState.POPING;

			tf = new TextField ();
			tf.init ("goalTF_" + _num, 450, 30, Vector2.zero);
			tf.setFont (AssetManager.instance.orathorFont_20);
			tf.text = "- " + LocalizationManager.instance.goalTexts [textID];

			flare = new MovieClip ();
			tf.addChild (flare);
			flare.go.layer = UIDisplayList.GUI_LAYER;
			flare.init ("flares_blueFlash");
			flare.z = Main.guiDepthFront;
			// Centres the flare on the text and scales it to 2.27 times the text's size.
			flare.setPosition (tf.textWidth * 0.5f, tf.textHeight * 0.5f+5);
			flare.scaleX = 2.27f * tf.textWidth / (float)flare.width;
			flare.scaleY = 2.27f * tf.textHeight / (float)flare.height;

			GoalManager.instance.addGoalToContainer (this);
		}

		public void clear () {
			destroyFlare ();
			// A goal still waiting its turn has not made its text yet.
			if (tf != null) tf.destroy ();
		}

		public void updateFlare () {
			if (flare!=null) {
				// If the flare starts at alpha 1, it reaches 0.27 on the third update, which marks
				// the goal DISPLAYED, and it drops below 0.05 on the seventh, which destroys it.
				if (flare.alpha>0) {
					flare.alpha*=0.65f;
					flare.scaleX*=1.05f;
					flare.scaleY*=0.95f;
					if (flare.alpha<0.3f) state = GoalState.DISPLAYED;
					if (flare.alpha<0.05f) destroyFlare ();
				}
			}
		}

		public void update () {
			updateFlare ();

			//first, update y if moving :
			if (isMoving) {
				if (tf.y != targetY) {
					// Eases the text 35% of the remaining distance on each update. A gap of 30
					// becomes 19.5, then 12.7, and so on, until it is within 1 and snaps to the
					// target.
					tf.y += (targetY - tf.y) * 0.35f;
				
					if (Mathf.Abs (targetY - tf.y) <= 1) {
						tf.y = targetY;
						isMoving = false;
					}
				}

				return;
			}

			//then, update states :

			if (state == GoalState.DEPOP_PHASE_1) {
				// Phase 1 brightens grey by a factor of 1.2 per update until it reaches white.
				// Phase 2 then darkens by a factor of 0.75 until the value is 0.1 or less, which
				// signals removal.
				float v = tf.color.r * 1.2f;
				tf.color = new Color (v, v, v, 1f);

				if (v >= 1) {
					state = GoalState.DEPOP_PHASE_2;
				}
				return;
			}
			if (state == GoalState.DEPOP_PHASE_2) {
				float v = tf.color.r * 0.75f;
				tf.color = new Color (v, v, v, 1f);
				

				if (v <= 0.1f) {
					state = GoalState.IS_OVER;
				}
				return;
			}

		}

		void destroyFlare () {
			if (flare != null) {
				// Clears every child of the text field, not only the flare, and detaches the
				// flare's transform before destroying it.
				tf.children.Clear ();
				flare.parent = null;
				flare.go.transform.parent=null;
				flare.destroy ();
				flare=null;
			}
		}

		internal void depop () {
			Main.ROOT.soundManager.playObjective();
			state = GoalState.DEPOP_PHASE_1;
		}
	}
}
