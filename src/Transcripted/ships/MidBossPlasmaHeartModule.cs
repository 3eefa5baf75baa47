/*
 * Sets up a faint glowing boss module that does not collide and whose normal behaviour depends on
 * the boss's shoot type. setBoss copies the boss obstacle list and builds an action collection
 * that never finishes. The collection holds a 120-frame wait, followed by a spiral or zigzag
 * plasma pattern, or by nothing else for other shoot types. It then sets up the opponent with the
 * glow clip at scale 5 and alpha 0.1. explode is empty, so this module plays no explosion of its
 * own.
 */
using UnityEngine;
using System.Collections.Generic;
using Transcripted.scripting;
using Transcripted.config;

namespace Transcripted.ships
{
    class MidBossPlasmaHeartModule : BossModule
    {
        public MidBossPlasmaHeartModule() : base()
        {
        }

        public override void setBoss(Boss p_boss)
        {
            base.setBoss(p_boss);
            // The shooting actions receive this new list, so adding or removing obstacles on the
            // boss later does not change what they hold.
            List<BaseEntity> tmp_obs = new List<BaseEntity>();
            foreach (BaseEntity ent in p_boss.obstacles)
                tmp_obs.Add(ent);

            //Normal状态的action模块
            List<Action<OpponentShip>> actionsList = new List<Action<OpponentShip>>();
            if (boss.shootType == Boss.SHOOT_TYPE.SPIRAL)
            {
                //射击spiral
                actionsList.Add(new Wait(120));
                actionsList.Add(new Shoot_Spiral(WeaponConfig.PLASMA4, 600, 80, 40, 10, 6, 0f, 0.007f, tmp_obs));
            }
            else if (boss.shootType == Boss.SHOOT_TYPE.ZIGZAG)
            {
                actionsList.Add(new Wait(120));
                actionsList.Add(new Shoot_ZigZag(WeaponConfig.PLASMA4, 500, 50, 8, 5, tmp_obs));
            }
            else
            {
                actionsList.Add(new Wait(120));
            }
            ActionsCollection<OpponentShip> lvNormal = new ActionsCollection<OpponentShip>(actionsList, ActionCollectionDoneType.NEVER);

            //初始化
            baseCollideWith = CollideType.NONE;
            collideWith = baseCollideWith;
            rimMaterial = null;
            alwaysCollidable = false;
            initOpponent("midboss_orange_glow", lvNormal, "midboss_orange_glow", 1);
            clip.setScale(5f);
            clip.alpha = 0.1f;
        }


        /// <summary>
        /// Left empty, so destroying this module spawns no explosion.
        /// </summary>
        public override void explode()
        {
        }
    }
}
