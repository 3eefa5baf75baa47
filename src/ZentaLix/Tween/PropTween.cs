/*
 * Records one tweened float: its name, start, target and change, with a type tag choosing whether
 * it is reached through a FieldInfo, a PropertyInfo or as "GameObject". The prev, next and
 * parentList links let it sit in a TList.
 */
using System.Reflection;
using ZentaLix.DataS;

namespace ZentaLix.Tween
{
	public class PropTween : INodeListable<PropTween>
	{
		public string name;
		
		public PropTween prev { get; set; }
		public PropTween next { get; set; }
		public TList<PropTween> parentList { get; set; }
		
		protected float _startValue;
		protected float _targetValue;
		/// <summary>
		/// Target minus start: 10 to 25 gives 15.
		/// </summary>
		protected float _change;
		/// <summary>
		/// One of "GameObject", "field" or "propriety", set by the constructor that was used.
		/// </summary>
		protected string _type;
		protected FieldInfo _fInfo;
		protected PropertyInfo _pInfo;

		public float startValue {
			get { return _startValue; }
		}
		
		public float targetValue {
			get { return _targetValue; }
		}
		
		public float change {
			get { return _change; }
		}
		
		public string type {
			get { return _type; }
		}
		
		public FieldInfo fInfo {
			get { return _fInfo; }
		}
		
		public PropertyInfo pInfo {
			get { return _pInfo; }
		}
	
		public PropTween(string p_name, float p_startValue, float p_targetValue)
		{
			name = p_name;
			_startValue = p_startValue;
			_targetValue = p_targetValue;
			_change = _targetValue - _startValue;
			_type = "GameObject";
		}
		
		public PropTween(string p_name, float p_startValue, float p_targetValue, FieldInfo p_fInfo)
		{
			name = p_name;
			_startValue = p_startValue;
			_targetValue = p_targetValue;
			_change = _targetValue - _startValue;
			_type = "field";
			_fInfo = p_fInfo;
		}
		
		public PropTween(string p_name, float p_startValue, float p_targetValue, PropertyInfo p_pInfo)
		{
			name = p_name;
			_startValue = p_startValue;
			_targetValue = p_targetValue;
			_change = _targetValue - _startValue;
			_type = "propriety";
			_pInfo = p_pInfo;
		}
		
		/// <summary>
		/// Replaces the start with the target's current value and recomputes change; the
		/// "GameObject" type keeps its constructor start. The (float) cast unboxes, so a member
		/// holding any other type throws InvalidCastException.
		/// </summary>
		public void initValues(object p_target) {
			if (_type == "field") {
				_startValue = (float)_fInfo.GetValue(p_target);
				_change = _targetValue - _startValue;
			} else if (_type == "propriety") {
				_startValue = (float)_pInfo.GetValue(p_target, null);
				_change = _targetValue - _startValue;
			}
		}
		
		public void clear() {
		}
		
		public void destroy() {
		}
	}
}
