/*
 * Copies the background camera and border colours set on this component into Main.ROOT.bg when it
 * wakes. It then appends its materials, with a base and ghost colour for each, to the lists that
 * bg owns, and finally marks bg as loaded.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Transcripted.config
{
    public class BackgroundConf : MonoBehaviour
    {

        public Material mat1;
        public Material mat2;
        public Material mat3;
        public Material mat4;
        public Material mat5;
        public Material mat6;
        public Material mat7;
        public Material mat8;
        public Material mat9;
        public Material mat10;

        public List<Material> mats;
        public List<Color> baseCols;
        public List<Color> ghostCols;
        public Color camColor;
        public Color camColorGhost;
        public Color borderColor;
        public Texture2D lightmap;

        void Awake()
        {
            if (Main.ROOT.bg == null) { Debug.LogError("Main.ROOT.bg is NULL"); }
            Main.ROOT.bg.bgCamColor = this.camColor;
            Main.ROOT.bg.bgCamColorGhost = this.camColorGhost;
            Main.ROOT.bg.bgBorderColor = this.borderColor;
            // These are bg's own lists, not copies, so the Add calls below grow them in place.
            // Index i of the three lists always refers to the same material.
            this.mats = Main.ROOT.bg.bgMaterials;
            if (this.mats == null) { Debug.LogError("mats is NULL"); }
            this.baseCols = Main.ROOT.bg.bgBaseColors;
            if (this.baseCols == null) { Debug.LogError("baseCols is NULL"); }
            this.ghostCols = Main.ROOT.bg.bgGhostColors;
            if (this.ghostCols == null) { Debug.LogError("ghostCols is NULL"); }

            // Materials are registered in order until the first empty slot.
            Material[] slots = { this.mat1, this.mat2, this.mat3, this.mat4, this.mat5,
                                 this.mat6, this.mat7, this.mat8, this.mat9, this.mat10 };
            foreach (Material slot in slots)
            {
                if (slot == null)
                {
                    break;
                }
                this.mats.Add(slot);
                // A material without a _GhostColor property gets white for both its base and ghost
                // colour, even if it does have a _BaseColor.
                bool hasGhost = slot.HasProperty("_GhostColor");
                this.baseCols.Add(hasGhost ? slot.GetColor("_BaseColor") : Color.white);
                this.ghostCols.Add(hasGhost ? slot.GetColor("_GhostColor") : Color.white);
            }

            // This is set only after every material and colour has been added, so anything waiting
            // on isLoaded sees complete lists.
            Main.ROOT.bg.isLoaded = true;
        }

        void Update()
        {

        }

    }
}
