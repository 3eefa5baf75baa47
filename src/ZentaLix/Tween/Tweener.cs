using System;
using System.Collections.Generic;
using ZentaLix.DataS;
using ZentaLix.Tween.CustomEasing;

namespace ZentaLix.Tween
{
	/// <summary>
	/// Moves a target's float fields or properties from their current values to the targets of its
	/// PropTweens over a duration, through an easing curve such as Cubic.easeOut. A tweener runs
	/// from its creation, each time updateAll is called, until its duration is over.
	/// </summary>
	public class Tweener
	{
		private static List<Tweener> _running = new List<Tweener>();

		private object _target;
		private float _duration;
		private float _time;
		private Func<EaseArg, float> _ease;
		private TList<PropTween> _props = new TList<PropTween>();

		public Tweener( object p_target, float p_duration, Func<EaseArg, float> p_ease, params PropTween[] p_props )
		{
			_target = p_target;
			_duration = p_duration;
			_ease = p_ease;
			foreach ( PropTween prop in p_props )
			{
				prop.initValues( _target );
				_props.append( prop );
			}
			_running.Add( this );
		}

		public static void updateAll( float p_deltaTime )
		{
			foreach ( Tweener tweener in _running.ToArray() ) tweener.update( p_deltaTime );
		}

		private void update( float p_deltaTime )
		{
			_time = Math.Min( _time + p_deltaTime, _duration );
			for ( PropTween prop = _props.head; prop != null; prop = prop.next )
			{
				float value = _time >= _duration ? prop.targetValue : _ease( new EaseArg( _time, prop.startValue, prop.change, _duration ) );
				if ( prop.fInfo != null ) prop.fInfo.SetValue( _target, value );
				else if ( prop.pInfo != null ) prop.pInfo.SetValue( _target, value, null );
			}
			if ( _time >= _duration ) _running.Remove( this );
		}
	}
}
