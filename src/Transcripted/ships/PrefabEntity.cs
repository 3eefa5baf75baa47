/*
 * Base for entities built from a Unity prefab or an empty GameObject. It keeps game coordinates in
 * _x, _y and _z and writes them into main with y negated. It registers every collider found in the
 * prefab in the static collideHash, so a hit collider can be traced back to its entity, and runs
 * an optional action list on each update. Layer changes are applied to main and to every
 * collider's GameObject together.
 */
using Transcripted.scripting;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Transcripted;

namespace Transcripted.ships 
{
	public class PrefabEntity : BaseEntity
	{
		public static int count = 0;
		
		protected float _x;
		protected float _y;
		protected float _z;
		protected ActionsCollection<PrefabEntity> _actionsCollection;
		private GameObject _main;
		public UnityEngine.Collider[] colliders;
		public GameObject[] collidableChildren;
		private int _defaultLayer;
		private bool _ignoreRaycast;
		
		public static Hashtable collideHash = new Hashtable();// Associe un collider xyz de type PrefabEntity à l'instance en question.
		
		public PrefabEntity(string p_prefabPath = null)
		{
			count++;
			collideTypes = CollideType.OPPONENT;
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH | CollideType.DNA_PROJECTILE;
			collideWith = baseCollideWith;
			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;
			splashCollideWith = CollideType.AVATAR | CollideType.OPPONENT | CollideType.OBSTACLE | CollideType.SHIELD;
			
			// Set before updateColliders, which applies defaultLayer to all collidable children.
			defaultLayer = Main.prefabEntityLayer;
			
			if(p_prefabPath!=null)
			{
				main = GameObject.Instantiate(Resources.Load(p_prefabPath) as GameObject) as GameObject;
				
				updateColliders();
			}
			else
			{
				main = new GameObject();
				main.layer = defaultLayer;
			}
		}
		
		public override float x
		{
			get
			{
				return _x;
			}
			set
			{
				main.transform.localPosition = new Vector3(value,-_y,_z);
				_x = value;
			}
		}
		
		public override float y
		{
			get
			{
				return _y;
			}
			set
			{
				main.transform.localPosition = new Vector3(_x,-value,_z);
				_y = value;
			}
		}
		
		public override float z
		{
			get
			{
				return _z;
			}
			set
			{
				main.transform.localPosition = new Vector3(_x,-_y,value);
				_z = value;
			}
		}
		
		override public void update()
		{
			base.update();
			
			if(_actionsCollection!=null)
			{
				_actionsCollection.Do(this);
			}
		}
		
		public GameObject main
		{
			get
			{
				return _main;
			}
			set
			{
				_main = value;
			}
		}
		
		public int defaultLayer
		{
			get
			{
				return _defaultLayer;
			}
			set
			{
				_defaultLayer = value;
			}
		}
		
		/// <summary>
		/// Reads only main but writes main and each collidable child. collidableChildren is filled
		/// only by updateColliders, so this setter and ignoreRaycast expect it to have run.
		/// </summary>
		public int layer
		{
			get
			{
				return main.layer;
			}
			set
			{
				main.layer = value;
				
				foreach(GameObject child in collidableChildren)
				{
					child.layer = value;
				}
			}
		}
		
		public bool ignoreRaycast
		{
			get
			{
				return _ignoreRaycast;
			}
			set
			{
				// Switches between defaultLayer and the ignore-raycast layer; it does not restore
				// whatever layer was set before.
				int layer = defaultLayer;
				
				if (value) layer = Main.ignoreRaycastLayer;
				
				_ignoreRaycast = value;
				
				main.layer = layer;
				foreach(GameObject child in collidableChildren)
				{
					child.layer = layer;
				}
			}
		}
		
		public void updateColliders()
		{
			colliders = _main.GetComponentsInChildren<UnityEngine.Collider>();
			collidableChildren = new GameObject[colliders.Length];
			for (int i = 0; i < colliders.Length; ++i)
			{
				// Hashtable.Add throws on a key that is already present, so running this twice on
				// the same colliders fails.
				collideHash.Add(colliders[i], this);
				collidableChildren[i] = colliders[i].gameObject;
			}
			layer = defaultLayer;
		}
		
		/// <summary>
		/// Clears the array entries and destroys main, and Unity destroys main's child objects with
		/// it.
		/// </summary>
		override public void destroy()
		{
			for(int i = 0,l = colliders.Length;i<l;i++)
			{
				colliders[i] = null;
			}
			
			GameObject.Destroy(main);
		}
		
		/// <summary>
		/// The collection is built with NEVER and initialised here, and update then calls Do on it
		/// on every update.
		/// </summary>
		public void setActions(List<Action<PrefabEntity>> p_actionsList)
		{
			ActionsCollection<PrefabEntity> ac = new ActionsCollection<PrefabEntity>(p_actionsList, ActionCollectionDoneType.NEVER);
			_actionsCollection = ac;
			_actionsCollection.init();
		}
	}
}
