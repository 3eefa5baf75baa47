/*
 * Holds one hit's damage as a DamageType and an integer amount, both set by the constructor.
 */
namespace Transcripted.bullets
{
    public class Damage 
    {
        public DamageType type;
        public int value;

        public Damage(DamageType p_type, int p_value)
        {
            type = p_type;
            value = p_value;
        }
    }
}
