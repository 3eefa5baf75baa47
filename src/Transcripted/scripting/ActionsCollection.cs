/*
 * Runs a list of actions one after another on the same actor, moving on when the current one
 * reports done. After the last action it re-initialises all of them and starts over. The done type
 * decides whether the collection itself reports done after each finished action, after each full
 * pass, or never.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Transcripted.scripting	{
	
	public class ActionsCollection<T> : Action<T> where T : class {
		
		private List<Action<T>>	_actions;
		private int				 _currentCount;
		private ActionCollectionDoneType _doneType;
		
		public ActionsCollection(List<Action<T>> p_actions, 
			ActionCollectionDoneType p_doneType = ActionCollectionDoneType.NEVER) : base("ACTIONSCOLLECTION") {
			
			_actions			 = p_actions;
			this._doneType		 = p_doneType;
			init();
		}
		
		public override void init(){
			if(_actions == null) return;
			base.init();
			foreach(Action<T> a in _actions)
				a.init();
			
			// With EACH_ACTION the position survives init, so the sequence resumes where it left
			// off; only loop resets it.
			if(_doneType != ActionCollectionDoneType.EACH_ACTION ){
				
				_currentCount = 0;
			}
		}
		
		public void loop(){
			
			init();
			_currentCount = 0;
		}
		
		public override void Do(T p_actor){
			
			if( _actions[_currentCount].isDone){
				_currentCount++;
				if(_doneType == ActionCollectionDoneType.EACH_ACTION ){
					done = true;
				}
			}
			
			if(_currentCount > _actions.Count -1 ){
				
				loop();
				if(_doneType != ActionCollectionDoneType.NEVER){
					done = true;
				}
				return;
			
			}
			if(!isDone) _actions[_currentCount].Do(p_actor);
		}
	}
}
