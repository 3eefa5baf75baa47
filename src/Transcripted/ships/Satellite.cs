/*
 * An orbiting satellite around the player's avatar. A container clip follows the avatar and turns
 * 2.5 degrees each update, and the satellite core sits 70 units out from its centre, so the core
 * circles the avatar. shoot fires one blue plasma bolt from the core's world position toward a
 * given direction, limited by a four-update cooldown. flash, and a newly built satellite, fade the
 * core and vortex from transparent white to their resting colours over ten updates. init must
 * follow the constructor to set the offset and starting angle and to attach the ray holder.
 */
using UnityEngine;
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Tween;
using ZentaLix.DataS;
using Transcripted.config;
using Transcripted.bullets;
using Transcripted.fxs;
using Transcripted.levels;

namespace Transcripted.ships
{
    public class Satellite:BaseEntity
    {

        /// <summary>
        /// Transparent white is where each fade starts, so a flash makes the clips vanish and then
        /// fade back in.
        /// </summary>
        private static Color _flashColor = new Color(1, 1, 1, 0);
        private static Color _finalColor = new Color(0.5f, 0.5f, 0.5f, 1);

        public SatRayHolder satRayHolder;

        private bulletConfSet _bulletConfSet;
        private float _rotationSpeed;

        public MovieClip container;
        public MovieClip satClip;
        private MovieClip _vortexClip;

        private int _cooldownDuration;
        private int _cooldownCount;

        private int _flashDuration;
        private int _flashCount;



        public Satellite()
        {
            _bulletConfSet = WeaponConfig.PLASMA_BLUE2;
            _rotationSpeed = 2.5f;

            container = new MovieClip();

            _vortexClip = new MovieClip();
            _vortexClip.init("sat_vortex");
            container.addChild(_vortexClip);

            satClip = new MovieClip();
            satClip.init("sat_core");
            satClip.gotoAndPlay("@actif");
            container.addChild(satClip);

            // The core sits 0.01 deeper than the vortex inside the container.
            satClip.z = 0.01f;
            container.z = Main.avatarDepth;

            _cooldownDuration = 4;
            _cooldownCount = 0;

            _flashDuration = 10;
            _flashCount = 0;


            satRayHolder = new SatRayHolder();

        }


        public void init(float p_angle)
        {
            satClip.x = 70;
            // The vortex is placed on the core's offset so it circles with it.
            _vortexClip.x = satClip.x;
            _vortexClip.y = satClip.y;
            _vortexClip.scaleX = 1.3f;
            _vortexClip.scaleY = 1.3f;
            container.rotation = p_angle;
            satRayHolder.attachToSat(this);
        }


        public override void update()
        {
            base.update();
            container.x = Main.ROOT.avatar.x;
            container.y = Main.ROOT.avatar.y;
            container.rotation += _rotationSpeed;
            if (_cooldownCount > 0) {
                _cooldownCount--;
            }
            // The count starts at 0, so a new satellite also fades in. The loop runs while the
            // count is at most 10; on the last step the factor is 11/10 and Color.Lerp clamps it
            // to 1.
            if (_flashCount <= _flashDuration) {
                _flashCount++;
                satClip.color = Color.Lerp(_flashColor, _finalColor, _flashCount / (float)_flashDuration);
                _vortexClip.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(0.3f, 0.3f, 0.3f, 1), _flashCount / (float)_flashDuration);
            }
            // The ray holder is refreshed last, after the container has moved and turned for this
            // frame.
            satRayHolder.update();
        }


        public void shoot(float p_aimX, float p_aimY)
        {
            // A shot sets the cooldown to 4 and each update lowers it by 1, so after four updates
            // the next shot is allowed.
            if (_cooldownCount > 0) {return;}
            _cooldownCount = _cooldownDuration;

            Plasma _p = Main.ROOT.levelManager.avatarPlasmaPool.create();
            // The core's world y is negated back into game coordinates; the aim values are passed
            // through as given.
            _p.init(
                Main.ROOT.avatar.bulletCollideWith, 
                satClip.go.transform.position.x, 
                -satClip.go.transform.position.y, 
                p_aimX,
                p_aimY,
                _bulletConfSet.bulletSkin,
                _bulletConfSet.velocity,
                _bulletConfSet.damages,
                _bulletConfSet.collideRadius,
                _bulletConfSet.fxImpactId
            );
        }


        public override void destroy()
        {
            // The ray holder and the container clip are removed before the base cleanup.
            satRayHolder.destroy();
            container.trueDestroy();
            base.destroy();
        }

        /// <summary>
        /// Restarting the count at 0 replays the fade that update runs.
        /// </summary>
        public void flash() {
            satClip.color = _flashColor;
            _vortexClip.color = satClip.color;
            _flashCount = 0;
        }



    }
}
