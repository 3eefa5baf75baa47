// Stand-in for the engine's standard film-grain image effect that the main camera carries. The camera code looks it up
// by name and drives it as the game's NoiseEffectWrapper; nothing is drawn. Compiled with the game's scripts, as the
// engine's standard assets are.
public class NoiseEffect : Transcripted.imageEffects.NoiseEffectWrapper
{
}
