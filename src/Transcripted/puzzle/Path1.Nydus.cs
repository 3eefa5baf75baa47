/*
 * Places two nydus clips at this path's left and right anchor coordinates and sprays grey splash
 * blobs from them. nydusInit builds both clips from the same "mobNydusLeft" asset, registers them
 * in Main.ROOT.nydusList and puts them at Main.NydusDepth. nydusBleed takes six blobs from the
 * level's debris pool, three per side, each with random speed, spin and starting height.
 */
using System;
using UnityEngine;
using ZentaLix.Display;
using Transcripted.ships;
using Transcripted.bullets;
using Transcripted.scripting;
using Transcripted.config;
using Transcripted.fxs;


namespace Transcripted.puzzle
{
    public partial class Path1 : Path
    {
        public override void nydusInit(levels.LevelManager p_levelManagerRef)
        {
            MovieClip _nydusLeft = new MovieClip();
            _nydusLeft.init("mobNydusLeft");
            Main.ROOT.nydusList.append(_nydusLeft);
            _nydusLeft.x = nydusLeftX;
            _nydusLeft.y = nydusLeftY;
            _nydusLeft.z = Main.NydusDepth;

            MovieClip _nydusRight = new MovieClip();
            // The right clip uses the left asset; the 180 degree rotation below is what turns it
            // to face the other way.
            _nydusRight.init("mobNydusLeft");
            Main.ROOT.nydusList.append(_nydusRight);
            _nydusRight.x = nydusRightX;
            _nydusRight.y = nydusRightY;
            _nydusRight.z = Main.NydusDepth;
            _nydusRight.rotation = 180;
        }


        public override void nydusBleed()
        {
            for (int i = 0; i < 3; i++)
            {
                FX _fx = Main.ROOT.levelManager.debrisPool.create();
                float _a = UnityEngine.Random.value * 10 + 1;
                // Random.value lies in 0..1, so speed runs 5..25, angular speed -5..5 and _a
                // 1..11.
                float _speed = UnityEngine.Random.value * 20 + 5;
                float _speedA = 5 - (UnityEngine.Random.value * 10);
                float _x = nydusLeftX + 45;
                // Left blobs start 45 right of the left anchor, at a y between nydusLeftY + 60 and
                // nydusLeftY + 80.
                float _y = nydusLeftY + 80 - UnityEngine.Random.value * 20;
                _fx.init("FX_splashblob", _x, _y, _speed, _speedA, _a, 1);
                _fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                // Offset 0.01 from the nydus depth so the blobs sort apart from the clips rather
                // than sharing their depth.
                _fx.z = Main.NydusDepth + 0.01f;
            }
            for (int i = 0; i < 3; i++)
            {
                FX _fx = Main.ROOT.levelManager.debrisPool.create();
                float _a = UnityEngine.Random.value * 10 + 1;
                // Negating the speed (-5..-25) sends right-side blobs in the opposite direction to
                // the left-side ones.
                float _speed = -UnityEngine.Random.value * 20 - 5;
                float _speedA = 5 - (UnityEngine.Random.value * 10);
                float _x = nydusRightX;
                // Right blobs use the anchor x unchanged and a y 55 to 75 less than nydusRightY.
                float _y = nydusRightY - 55 - UnityEngine.Random.value * 20;
                _fx.init("FX_splashblob", _x, _y, _speed, _speedA, _a, 1);
                _fx.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                _fx.z = Main.NydusDepth + 0.01f;
            }
        }
    }
}
