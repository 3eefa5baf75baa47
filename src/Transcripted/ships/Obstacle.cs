/*
 * An opponent with no action script that replaces its collision flags rather than adding to them,
 * and survives armageddon.
 */
namespace Transcripted.ships
{
	public class Obstacle : OpponentShip
	{
		public Obstacle() : base(null)
		{
			collideTypes = CollideType.OPPONENT | CollideType.OBSTACLE;
			collideWith = CollideType.AVATAR | CollideType.OPPONENT | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH | CollideType.DNA_PROJECTILE;
			armageddonSurvivor = true;
		}
	}
}
