/*
 * Base class whose update, fire and level hooks do nothing until overridden; subclasses share
 * cost, level and cooldown state through its fields.
 */
using Transcripted.bullets;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.weapons {

    public class Weapon {

        public string animationId;
        public int energyCost;
        public int currentLevel = 0; // [1-3]
        public int maxLevel = 0;

        public Color neonColor;

        public int coolDownDuration {
            get {
                return _coolDownDuration;
            }
        }

        protected int _coolDownDuration;
        protected int _coolCount = 0;
        protected Damage[] _damages;

        public virtual void update() {

        }

        public virtual void fire(AvatarShip p_shootingAvatar) {

        }

        public virtual void setWeaponLevel(int p_level) {

        }

        public virtual void setWeaponSkillLevel(int p_level) {
            maxLevel = p_level;
            // Skill levels above 3 map down by three, so skill 5 gives level 2 with maxLevel 5;
            // any skill of 3 or less gives level 1.
            setWeaponLevel(p_level > 3 ? p_level - 3 : 1);
        }
    }
}
