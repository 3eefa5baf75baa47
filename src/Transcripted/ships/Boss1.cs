/*
 * Builds a boss out of many attached parts. The constructor gives the body an action collection
 * holding one Wait(30), built with ActionCollectionDoneType.NEVER, and sets HP to 1. init attaches
 * twelve tentacle prefab modules, three scale modules, four muscles, one eye and eight sacks at
 * fixed offsets. The tentacles and scales are collected in ignoreList; the muscles, eye and sacks
 * are not. Each part except the eye gets a z offset from Main.shipDepth, which fixes their depth
 * order.
 */
using System.Collections.Generic;
using Transcripted.scripting;
using UnityEngine;

namespace Transcripted.ships
{
    class Boss1 : Boss
    {
        /// <summary>
        /// The eye module attached in init, and the only part kept in its own field.
        /// </summary>
        public OpponentShip eyeMod;
        /// <summary>
        /// Rebuilt on each init; it holds the twelve tentacles and the three scales, fifteen
        /// entries in all.
        /// </summary>
        public List<BaseEntity> ignoreList;

        /// <summary>
        /// No move or shoot type is given; the body's only scripted action is the single Wait(30).
        /// </summary>
        public Boss1() :
            base(MOVE_TYPE.NONE, SHOOT_TYPE.NONE)
        {
            List<Action<OpponentShip>> actionsList = new List<Action<OpponentShip>>();
            actionsList.Add(new Wait(30));
            _actionsCollection = new ActionsCollection<OpponentShip>(actionsList, ActionCollectionDoneType.NEVER);
            acceleration = 0.1f;
            HP = 1;
        }
        public override void init()
        {
            // base.init runs before any module is attached.
            base.init();
            // A new list is made on each init, so a repeated init does not keep entries from the
            // previous one.
            this.ignoreList = new List<BaseEntity>();

            BossPrefabModule module;

            //Tentacule 1
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(-170, 170);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 137));
            // Only z is replaced, while x and y are kept. Tentacle 1 sits at shipDepth + 1.55, one
            // unit further along z than the other tentacles at + 0.55.
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 1.55f));
            this.ignoreList.Add(module);
            //Tentacule 2
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(-175, 165);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 137));
            module.main.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 3
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(-164, 179);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 132));
            module.main.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 4
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(-164, 179);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 124));
            module.main.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 5
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(0, -240);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, -90));
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 6
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(5, -235);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, -90));
            module.main.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 7
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(-6, -249);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, -95));
            module.main.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 8
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(-6, -249);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, -113));
            module.main.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 9
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(170, 170);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 47));
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 10
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(175, 165);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 47));
            module.main.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 11
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(164, 179);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 42));
            module.main.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);
            //Tentacule 12
            module = this.addPrefabModule<BossTentacle>();
            module.decal = new Vector2(164, 179);
            module.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 44));
            module.main.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            module.main.transform.position = new Vector3(module.main.transform.position.x, module.main.transform.position.y, (Main.shipDepth + 0.55f));
            this.ignoreList.Add(module);

            //Scale en surface
            OpponentShip opMod;
            opMod = this.addModule<BossScale1>(0f, -124f);
            opMod.rotation = 225f;
            opMod.z = Main.shipDepth + 0.5f;
            ignoreList.Add(opMod);

            opMod = this.addModule<BossScale1>(-110f, 100f);
            opMod.z = Main.shipDepth + 0.5f;
            ignoreList.Add(opMod);

            opMod = this.addModule<BossScale1>(110f, 100f);
            opMod.rotation = 90f;
            opMod.z = Main.shipDepth + 0.5f;
            ignoreList.Add(opMod);
            
            //muscle
            opMod = this.addModule<BossMuscle>(0f, 0f);
            opMod.scale = 1.3f;
            opMod.z = Main.shipDepth + 0.51f;
            
            opMod = this.addModule<BossMuscle>(-95f, -25f);
            opMod.clip.scaleX = 0.5f;
            opMod.clip.scaleY = 1f;
            opMod.clip.rotation = -35f;
            opMod.z = Main.shipDepth + 0.51f;
            
            opMod = this.addModule<BossMuscle>(85f, -30f);
            opMod.clip.scaleX = 0.7f;
            opMod.clip.scaleY = 1f;
            opMod.clip.rotation = 205f;
            opMod.z = Main.shipDepth + 0.51f;
            
            opMod = this.addModule<BossMuscle>(0f, 120f);
            opMod.clip.scaleX = 0.5f;
            opMod.clip.scaleY = 0.9f;
            opMod.clip.rotation = 90f;
            opMod.z = Main.shipDepth + 0.51f;

            //Un oeil
            opMod = this.addModule<BossOneEyeBlob>(0f, 0f);
            this.eyeMod = opMod;

            //Sac
            float sackScale = 0.7f;
            // Two passes mirror four sacks across x: sign is 1 on the positive x side and -1 on
            // the negative side, and it negates both the x offset and the rotation. Example: the
            // first sack of the second pass sits at (-182,75), turned -50.
            for (int i = 0; i < 2; i++)
            {
                int sign = i == 0 ? 1 : -1;

                opMod = this.addModule<BossSack1>(sign * 182, 75f);
                // Going down each side, sack sizes are 0.7, 0.7875, 0.875 and 0.7875, from factors
                // of 1, 1.125, 1.25 and 1.125 applied to sackScale.
                opMod.scale = sackScale;
                opMod.rotation = sign * 50;
                opMod.z = Main.shipDepth + 0.51f;

                opMod = this.addModule<BossSack1>(sign * 192, -8f);
                opMod.scale = sackScale * 1.125f;
                opMod.rotation = sign * 90;
                opMod.z = Main.shipDepth + 0.51f;

                opMod = this.addModule<BossSack1>(sign * 160, -95f);
                opMod.scale = sackScale * 1.25f;
                opMod.rotation = sign * 120;
                opMod.z = Main.shipDepth + 0.51f;

                opMod = this.addModule<BossSack1>(sign * 80, -150f);
                opMod.scale = sackScale * 1.125f;
                opMod.rotation = sign * 150;
                opMod.z = Main.shipDepth + 0.51f;
            }
        }
    }
}
