/*
 * Keeps a single queue of objectives and lets at most one of them animate through a given phase on
 * each update call. Each update removes finished goals, then waits on any goal that is sliding,
 * then on any goal that is fading out, then updates all goals. After that it waits while one goal
 * is popping, pops the next DELAYED goal, or finally asks the displayed goals, from last to first,
 * whether they are complete. _currentTextHeight is the stacking cursor: it is raised as each goal
 * is placed and lowered when one is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using ZentaLix.Display.GUI;

namespace Transcripted.gui {

	class GoalManager {

		static readonly GoalManager _instance = new GoalManager ();
		static public GoalManager instance { get { return _instance; } }

		private List<Goal> _goalQueue;
		private List<TextField> _tfList;
		private UIComponent _container;
		private TextField _titleTF;
		private int _currentTextHeight;

		private GoalManager () {
			_container = new UIComponent ();
			UIDisplayList.addChild (_container);
			_container.setPosition (15, 160);
			_container.z = Main.guiDepthBack;

			_goalQueue = new List<Goal> ();
			_tfList = new List<TextField> ();
			_currentTextHeight = 0;

			_titleTF = new TextField ();
			_titleTF.init ("goalTitleTF", 300, 30, Vector2.zero);
			_titleTF.setFont (AssetManager.instance.orathorFont_20);
			_container.addChild (_titleTF);
			_titleTF.text = LocalizationManager.instance.goalTexts ["GOAL_GLOBAL_TITLE"];
			_titleTF.x = -5;
			_titleTF.y = -35;
			_titleTF.z = 0;
		}

		public void displayGoalContainer (bool p_visible) {
			// update sets visibility from the queue count on every call, so a hide here lasts only
			// until the next update.
			_container.isVisible = p_visible && _goalQueue.Count > 0;
		}

		public void popGoal (string p_id, goalCheckCallback p_checkCB) {
			// A goal whose check already passes is never queued.
			if (p_checkCB ()) return;
			
			Goal newGoal = new Goal ();
			newGoal.init (p_id, _goalQueue.Count, p_checkCB) ;
			_goalQueue.Add (newGoal);
		}
		
		public void addGoalToContainer (Goal p_goal) {
			_container.addChild (p_goal.tf);
			p_goal.tf.x = 0;
			p_goal.tf.y = _currentTextHeight;
			p_goal.tf.z = 0;
			p_goal.targetY = _currentTextHeight;
			// The next goal goes below this one, with a 4-pixel gap.
			_currentTextHeight += p_goal.tf.textHeight+4;
		}

		public void update () {
			_container.isVisible = _goalQueue.Count > 0;

			//remove goals that are over
			for (int i=_goalQueue.Count-1; i>-1; i--) {
				Goal g=_goalQueue [i];
				if (g.state==GoalState.IS_OVER) {
					removeGoal (g);
				}
			}

			//if something is moving, exit now
			bool somethingMoving=false;
			foreach (Goal g in _goalQueue) {
				if (g.isMoving) {
					g.update ();
					somethingMoving=true;
				}
			}
			if (somethingMoving) return;

			//if something is depopping, exit now
			foreach (Goal g in _goalQueue) {
				if (g.state==GoalState.DEPOP_PHASE_1 || g.state==GoalState.DEPOP_PHASE_2) {
					g.update ();
					return;
				}
			}

			//else, update all
			foreach (Goal g in _goalQueue) g.update ();

			//if something is poping, exit now
			foreach (Goal g in _goalQueue) {
				if (g.state==GoalState.POPING) {
					return;
				}
			}

			//else, pop next if there is
			foreach (Goal g in _goalQueue) {
				if (g.state==GoalState.DELAYED) {
					g.pop ();
					return;
				}
			}

			//else, check if we should
			for (int i=_goalQueue.Count-1; i>-1; i--) {
				Goal g=_goalQueue [i];
				if (g.state==GoalState.DISPLAYED) {
					// Only one goal starts depopping per update. Later-added goals are checked
					// first.
					if (g.forceCompletion || g.checkCB ()) {
						g.depop ();
						return;
					}
				}
			}

		}

		void removeGoal (Goal p_goal) {
			// Only IS_OVER goals arrive here, and those have been popped, so tf exists. The index
			// is read before removal, so afterwards it points at the goal that followed.
			int height = p_goal.tf.textHeight;
			int index = _goalQueue.IndexOf (p_goal);
			_container.removeChild (p_goal.tf);
			_goalQueue.Remove (p_goal);
			p_goal.clear ();
			updateGoalOrder (index, height + 4);
		}

		void updateGoalOrder (int p_lastSupprIndex, int p_height) {
			int l=_goalQueue.Count;
			for (int i=p_lastSupprIndex; i<l; i++) {
				Goal g = _goalQueue [i];
				// DELAYED goals have not been placed yet, so only placed goals slide up by the
				// freed height.
				if (g.state != GoalState.DELAYED) {
					g.targetY -= p_height;
					g.isMoving = true;
				}
			}
			_currentTextHeight -= p_height;
		}

		internal void completeAllCurrentGoals () {
			foreach (Goal g in _goalQueue) g.forceCompletion=true;
		}

		/// <summary>
		/// Empties the queue and resets stacking. The title field stays in the container for reuse.
		/// </summary>
		internal void clear () {
			foreach (Goal g in _goalQueue) {
				g.clear();
			}
			_currentTextHeight = 0;
			_goalQueue.Clear();
			_container.isVisible=false;
		}
	}

}
