namespace Transcripted.imageEffects {
	using UnityEngine;

	/// <summary>
	/// The film-grain image effect the main camera carries as its "NoiseEffect" component, as
	/// CameraManager drives it: switched with enabled, grain drawn between the two intensities.
	/// </summary>
	public class NoiseEffectWrapper : MonoBehaviour {
		public float grainIntensityMin = 0.1f;
		public float grainIntensityMax = 0.2f;
	}
}
