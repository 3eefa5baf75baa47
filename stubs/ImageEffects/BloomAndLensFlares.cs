// Stand-in for the engine's standard bloom and lens-flare image effect that the main camera carries; the camera code
// looks it up by name and only switches it on and off. Nothing is drawn.
public class BloomAndLensFlares : UnityEngine.MonoBehaviour
{
}
