/*
 * Builds a decorative frame of meshes around the level rectangle and animates it. The constructor
 * packs eight loaded textures into one atlas. It then creates four textured corner quads, a row of
 * overlapping textured strips along each side, four solid black back bands and four gradient
 * quads. Each piece gets a position and a z rotation of 0, -90, -180 or -270 degrees, so one mesh
 * shape serves all four sides. updateBorders is meant to be called repeatedly afterwards: it makes
 * the lower edge of each visible strip wave, using phases stored at construction, and tints the
 * gradient quads once. clear destroys what was created and must come last.
 */
using UnityEngine;
using System.Collections.Generic;
using Transcripted.levels;
using Transcripted.scripting;

namespace Transcripted.decor
{
    public class RectBlackFrame
    {
        //static
        private static Material defaultMaterial = new Material(Resources.Load("Shaders/spriteAlphaVertexColor") as Shader);
        /// <summary>
        /// Also static; the constructor sets its _Color to black, which affects every back band
        /// drawn with it.
        /// </summary>
        private static Material _backborderMaterial = new Material(Resources.Load("Shaders/ColorOpaque") as Shader);
        private static Material _gradientBorderMaterial = (Resources.Load("Decor/borderGradientMat") as Material);
        /// <summary>
        /// Distance in world units between the level rectangle and the outer edge of the back
        /// bands; counted on both sides when computing run lengths.
        /// </summary>
        private static float _margin = 10;

        //content

        private Texture2D[] tex;
        private Texture2D atlas;
        /// <summary>
        /// Atlas rectangles in the same order as tex: 0 to 6 are the strip variants, 7 is the
        /// corner.
        /// </summary>
        private Rect[] atlasUVs;
        private GameObject[] corners;
        private GameObject[] borders;

        
        private GameObject[] _backBorders;
        private GameObject[] _gradientBorders;
        /// <summary>
        /// Filled by setGradientBorder in side order 0 to 3, so index g matches
        /// _gradientBorders[g].
        /// </summary>
        private List<Mesh> _gradientBorderMeshes;
        /// <summary>
        /// Mesh of each strip at the same index as borders, so updateBorders can edit vertices
        /// without looking up the MeshFilter.
        /// </summary>
        private Mesh[] _bordersMesh;
        /// <summary>
        /// Wave phase in radians; updateBorders reads indices b to b + _borderSlices for strip b,
        /// and the length borders.Length * _borderSlices + 1 is never smaller than the highest
        /// index read, (borders.Length - 1) + _borderSlices.
        /// </summary>
        private float[] _verticeDeltaY;
        

        private float _width;
        private float _height;
        /// <summary>
        /// Length by which consecutive strips, and a strip and its neighbouring corner, overlap
        /// along a side.
        /// </summary>
        private float _overlay;
        private float _cornerSize;
        private float _borderWidth;
        private float _borderHeight;
        /// <summary>
        /// x is the thickness of the left and right back bands, y of the top and bottom ones; both
        /// also inset the corners and strips from the outer edge.
        /// </summary>
        private Vector2 _backBorderWidth;
        /// <summary>
        /// Number of quads each strip is cut into along its length; each extra slice adds one more
        /// wave point on the lower edge.
        /// </summary>
        private int _borderSlices;
        private float _gradientBorderHeight;
        /// <summary>
        /// Amplitude in world units of the lower-edge wave applied by updateBorders.
        /// </summary>
        private float _ampMax;
        

        //methods

        public RectBlackFrame(LevelManager level,
                              float p_cornerSize, float p_borderWidth, float p_borderHeight, Vector2 p_backBorderWidth, float p_overlay = 50f, float p_ampMax = 30, int p_borderSlices = 3)
        {

            //image sources
            tex = new Texture2D[8];

            // Strip variants go in slots 0 to 6 and the corner in slot 7; this order fixes the
            // atlasUVs indices used below.
            tex[0] = Resources.Load("Decor/Bordure_C1_00") as Texture2D;
            tex[1] = Resources.Load("Decor/Bordure_C1_01") as Texture2D;
            tex[2] = Resources.Load("Decor/Bordure_C1_02") as Texture2D;
            tex[3] = Resources.Load("Decor/Bordure_C1_03") as Texture2D;
            tex[4] = Resources.Load("Decor/Bordure_C1_04") as Texture2D;
            tex[5] = Resources.Load("Decor/Bordure_C1_05") as Texture2D;
            tex[6] = Resources.Load("Decor/Bordure_C1_06") as Texture2D;
            tex[7] = Resources.Load("Decor/corner_01") as Texture2D;

            // PackTextures grows the 4x4 placeholder into an atlas holding all eight images with 6
            // pixels of padding between them, and returns one UV rectangle per input.
            atlas = new Texture2D(4, 4);
            atlas.Compress(true);
            atlasUVs = atlas.PackTextures(tex, 6);
            //settings
            _width = level.levelSize.x;
            _height = level.levelSize.y;
            _overlay = p_overlay;
            _cornerSize = p_cornerSize;
            _borderWidth = p_borderWidth;
            _borderHeight = p_borderHeight;
            _backBorderWidth = p_backBorderWidth;
            // Keeps the gradient at the strips' scale: strip height per texel of tex[0] times the
            // gradient texture's height, e.g. a 60-unit strip over a 128-pixel texture with a
            // 256-pixel gradient gives 120.
            _gradientBorderHeight = _borderHeight / tex[0].height * (Resources.Load("Decor/borders_gradient") as Texture2D).height;
            _borderSlices = p_borderSlices;
            _ampMax = p_ampMax;
            //components

            float totalWidth = _width + _margin * 2;
            float totalHeight = _height + _margin * 2;


            //compute qty for each side

            int wQty = (int)((totalWidth - 2 * (_cornerSize + _backBorderWidth.x)) / (_borderWidth - _overlay)) + 1;
            // Same count for the vertical sides, using the level height and the y inset.
            int hQty = (int)((totalHeight - 2 * (_cornerSize + _backBorderWidth.y)) / (_borderWidth - _overlay)) + 1;
            //qty is 2 * width + 2 * height; corner is excluded;
            borders = new GameObject[wQty * 2 + hQty * 2];

            //corners
            corners = new GameObject[4];
            // Every corner is the same quad extending right and down from its pivot. The pivot
            // sits one unit outward from the inset corner point, and the rotation turns the quad
            // so it always extends into the frame.
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = setCorner(atlasUVs[7]);
                GameObject cor = corners[i];
                cor.name = "corner " + i;


                if (i == 0)
                {
                    //top left
                    cor.transform.position = new Vector3(-(_margin - _backBorderWidth.x) - 1, _margin - _backBorderWidth.y + 1, Main.blackDecorDepth);

                }
                else if (i == 1)
                {
                    //top right
                    cor.transform.position = new Vector3(_margin - _backBorderWidth.x + _width + 1, _margin - _backBorderWidth.y + 1, Main.blackDecorDepth);
                    // A -90 z rotation maps local +x to world -y and local -y to world -x, so this
                    // quad extends down and left from the top-right pivot.
                    cor.transform.Rotate(new Vector3(0, 0, -90));
                }
                else if (i == 2)
                {
                    //bottom right
                    cor.transform.position = new Vector3(_margin - _backBorderWidth.x + _width + 1, -(_margin - _backBorderWidth.y) - 1 - _height, Main.blackDecorDepth);
                    cor.transform.Rotate(new Vector3(0, 0, -180));
                }
                else
                {
                    //bottom left
                    cor.transform.position = new Vector3(-(_margin - _backBorderWidth.x) - 1, -(_margin - _backBorderWidth.y) - 1 - _height, Main.blackDecorDepth);
                    cor.transform.Rotate(new Vector3(0, 0, -270));
                }

            }
            _bordersMesh = new Mesh[borders.Length];
            _verticeDeltaY = new float[borders.Length * _borderSlices + 1];
            for (int i = 0;i < _verticeDeltaY.Length; i++)
            {
                // Random start phase between 0 and 2π for each entry, so the strips do not wave in
                // step.
                _verticeDeltaY[i] = UnityEngine.Random.value * 2 * Mathf.PI;
            }
            for (int i = 0; i < borders.Length; i++)
            {

                // Random.Range with int arguments excludes the upper bound, so only variants 0 to
                // 6 are picked and the corner image is never used for a strip.
                int idUV = UnityEngine.Random.Range(0, 7);
                borders[i] = setBorder(atlasUVs[idUV]);
                borders[i].name = "border " + i;
                // Kept so updateBorders can rewrite this strip's vertices directly each call.
                _bordersMesh[i] = borders[i].GetComponent<MeshFilter>().mesh;

                // Index ranges pick the side, running clockwise: top left to right, then right top
                // to bottom, bottom right to left, left bottom to top. Top strips start after the
                // corner minus one overlap and advance by _borderWidth - _overlay, so each covers
                // the last _overlay units of the one before.
                if (i < wQty)
                {
                    //top
                    borders[i].transform.position = new Vector3(-(_margin - _backBorderWidth.x) + (_cornerSize - _overlay) + i * (_borderWidth - _overlay), _margin - _backBorderWidth.y + 1, Main.blackDecorDepth);
                }
                else
                {
                    if (i < wQty + hQty)
                    {
                        //right
                        int id = i - wQty;
                        // x is the right frame edge; y starts _cornerSize - _overlay below the
                        // top-right corner and descends one step per strip.
                        borders[i].transform.position = new Vector3(1 + (_margin) - _backBorderWidth.x + _width, _margin - _backBorderWidth.y - _cornerSize + _overlay - id * (_borderWidth - _overlay), Main.blackDecorDepth);
                        borders[i].transform.Rotate(new Vector3(0, 0, -90));
                    }
                    else
                    {
                        if (i < 2 * wQty + hQty)
                        {
                            //bottom
                            int id = i - wQty - hQty;
                            // Starts left of the bottom-right corner and moves left one step per
                            // strip.
                            borders[i].transform.position = new Vector3(_margin - _backBorderWidth.x + _width - _cornerSize + _overlay - id * (_borderWidth - _overlay), -(_margin - _backBorderWidth.y) - _height - 1, Main.blackDecorDepth);
                            borders[i].transform.Rotate(new Vector3(0, 0, -180));
                        }
                        else
                        {
                            //left
                            int id = i - wQty * 2 - hQty;
                            // Moves up one step per strip, starting near the bottom-left corner.
                            borders[i].transform.position = new Vector3(-(_margin - _backBorderWidth.x) - 1, -(_margin - _backBorderWidth.y) * 2 - _height + _cornerSize - _overlay + id * (_borderWidth - _overlay), Main.blackDecorDepth);
                            borders[i].transform.Rotate(new Vector3(0, 0, -270));
                        }
                    }
                }

            }



            // Set on the static material, so every back band drawn with it turns black, including
            // those of other frames.
            _backborderMaterial.SetColor("_Color", Color.black);
            //back border : a solid particle following the level ratio
            _backBorders = new GameObject[4];
            // Each band's pivot is at the outer frame corner, _margin outside the level, and after
            // rotation the band extends inward by its thickness.
            for (int i = 0; i < 4; i++)
            {
                _backBorders[i] = setBackBorder(i, _backborderMaterial);
                if (i == 0)
                {
                    //top left
                    _backBorders[i].transform.position = new Vector3((-_margin), (_margin), Main.blackDecorDepth);
                }
                else if (i == 1)
                {
                    //top right
                    _backBorders[i].transform.position = new Vector3((_margin) + _width, (_margin), Main.blackDecorDepth);
                    _backBorders[i].transform.Rotate(new Vector3(0, 0, -90));
                }
                else if (i == 2)
                {
                    //bottom right
                    _backBorders[i].transform.position = new Vector3((_margin) + _width, -(_margin) - _height, Main.blackDecorDepth);
                    _backBorders[i].transform.Rotate(new Vector3(0, 0, -180));
                }
                else if (i == 3)
                {
                    //bottom left
                    _backBorders[i].transform.position = new Vector3(-_margin, -(_margin) - _height, Main.blackDecorDepth);
                    _backBorders[i].transform.Rotate(new Vector3(0, 0, -270));
                }
            }



            //gradient borders
            _gradientBorderMeshes = new List<Mesh>();
            _gradientBorders = new GameObject[4];
            // Gradient quads sit at Main.debrisDepth instead of the frame depth; sides 1 to 3 are
            // placed 0.01 further along z than side 0.
            for (int i = 0; i < _gradientBorders.Length; i++)
            {

                // setGradientBorder appends to _gradientBorderMeshes, so the list must exist
                // before this loop and ends in the same order as _gradientBorders.
                _gradientBorders[i] = setGradientBorder(i, _gradientBorderMaterial);

                if (i == 0)
                {
                    //top left
                    _gradientBorders[i].transform.position = new Vector3((-_margin), (_margin), Main.debrisDepth);
                }
                else if (i == 1)
                {
                    //top right
                    _gradientBorders[i].transform.position = new Vector3((_margin) + _width, (_margin), Main.debrisDepth + 0.01f);
                    _gradientBorders[i].transform.Rotate(new Vector3(0, 0, -90));
                }
                else if (i == 2)
                {
                    //bottom right
                    _gradientBorders[i].transform.position = new Vector3((_margin) + _width, -(_margin) - _height, Main.debrisDepth + 0.01f);
                    _gradientBorders[i].transform.Rotate(new Vector3(0, 0, -180));
                }
                else if (i == 3)
                {
                    //bottom left
                    _gradientBorders[i].transform.position = new Vector3((-_margin), -(_margin) - _height, Main.debrisDepth + 0.01f);
                    _gradientBorders[i].transform.Rotate(new Vector3(0, 0, -270));
                }
            }
        }


        /// <summary>
        /// Only strips whose renderer is currently visible are reshaped, so off-screen strips keep
        /// their last shape.
        /// </summary>
        public void updateBorders()
        {
            //animate meshes

            for (int b = 0; b < borders.Length; b++)
            {
                GameObject g = borders[b];
                if (g.renderer.isVisible)
                {
                    Mesh m = _bordersMesh[b];
                    Vector3[] vertices = m.vertices;

                    //update every impare vertices

                    bool next = false;
                    int od = 0;
                    // Odd indices are the lower vertices of the slice quads. With 3 slices the
                    // loop visits 1, 3, 5, 7, 9, 11 and od is 0, 1, 1, 2, 2, 3. Vertices 3 and 5
                    // sit at the same x and share a phase, so the seam between slices stays
                    // closed. The toggle advances a phase only after the second vertex of each
                    // shared pair, and after vertex 1, which has no partner.
                    for (int v = 1; v < vertices.Length; v += 2)
                    {
                        next = !next;
                        //first do for each odd point

                        vertices[v] = new Vector3(vertices[v].x,
                                                  -_borderHeight + _ampMax * Mathf.Cos(_verticeDeltaY[b + od]),
                                                  vertices[v].z);

                        if (v == 1 || !next)
                        {
                            //then for each first vertice of a pair
                            _verticeDeltaY[b + od] += 17E-3f;
                            od++;

                            next = false;
                        }

                    }

                    // Assigning the array back is what updates the mesh; changing the copy
                    // returned by m.vertices alone would not.
                    m.vertices = vertices;
                }
            }

            // Gradient quads start white; the first call finds that and recolours all four with
            // the background's border colour, after which the check fails. If that colour is
            // itself white, the recolouring repeats every call.
            if (_gradientBorderMeshes[0].colors[0] == Color.white)
            {
                for (int g = _gradientBorders.Length - 1; g > -1; g--)
                {
                    _gradientBorderMeshes[g].colors = new Color[]
                        {
                            Main.ROOT.bg.bgBorderColor,
                            Main.ROOT.bg.bgBorderColor,

                            Main.ROOT.bg.bgBorderColor,
                            Main.ROOT.bg.bgBorderColor,
                        };
                }
            }

        }


        //privates

        private GameObject setCorner(Rect uvs)
        {

            // Builds a square quad spanning x 0 to _cornerSize and y 0 to -_cornerSize from the
            // pivot, textured with the atlas rectangle uvs.
            GameObject g = new GameObject();
            g.AddComponent<MeshRenderer>();
            g.renderer.sharedMaterial = defaultMaterial;
            g.renderer.sharedMaterial.mainTexture = atlas;
            MeshFilter part1mf = g.AddComponent<MeshFilter>();

            Vector3[] vertices = new Vector3[4];

            vertices[0] = new Vector3(0, 0, 0);
            vertices[1] = new Vector3(0, -_cornerSize, 0);
            vertices[2] = new Vector3(_cornerSize, 0, 0);
            vertices[3] = new Vector3(_cornerSize, -_cornerSize, 0);

            part1mf.mesh.vertices = vertices;

            // Two triangles, 0-2-1 and 1-2-3, sharing the edge between vertices 1 and 2.
            int[] tri = new int[6] { 0, 2, 1, 1, 2, 3 }; ;
            part1mf.mesh.triangles = tri;

            Vector2[] uv = new Vector2[4];
            // The UVs are transposed. Vertex 1 (left, bottom) takes the rectangle's right top and
            // vertex 2 (right, top) its left bottom, so the image appears mirrored across the
            // diagonal through vertices 0 and 3.
            uv[0] = new Vector2(uvs.x, uvs.y + uvs.height);
            uv[1] = new Vector2(uvs.x + uvs.width, uvs.y + uvs.height);
            uv[2] = new Vector2(uvs.x, uvs.y);
            uv[3] = new Vector2(uvs.x + uvs.width, uvs.y);

            part1mf.mesh.uv = uv;

            Vector3[] normals = new Vector3[4];
            normals[0] = new Vector3(0, 0, -1);
            normals[1] = new Vector3(0, 0, -1);
            normals[2] = new Vector3(0, 0, -1);
            normals[3] = new Vector3(0, 0, -1);

            part1mf.mesh.normals = normals;

            Color[] colors = new Color[4];
            colors[0] = new Color(0.5f,0.5f,0.5f,1);
            colors[1] = new Color(0.5f, 0.5f, 0.5f, 1);
            colors[2] = new Color(0.5f, 0.5f, 0.5f, 1);
            colors[3] = new Color(0.5f, 0.5f, 0.5f, 1);

            part1mf.mesh.colors = colors;


            return g;
        }

        /// <summary>
        /// Builds one strip: _borderSlices quads side by side along x, together _borderWidth long
        /// and _borderHeight deep below the pivot. Within slice i, vertices 4i and 4i+2 form the
        /// top edge, and 4i+1 and 4i+3 the bottom edge that updateBorders moves. Unlike the
        /// corners, no vertex colours are set.
        /// </summary>
        private GameObject setBorder(Rect uvs)
        {
            GameObject g = new GameObject(); ;
            g.AddComponent<MeshRenderer>();
            g.renderer.sharedMaterial = defaultMaterial;
            g.renderer.sharedMaterial.mainTexture = atlas;

            MeshFilter part1mf = g.AddComponent<MeshFilter>();

            Vector3[] vertices = new Vector3[4 * _borderSlices];

            for (int i = 0; i < _borderSlices; i++)
            {
                // Neighbouring slices duplicate their shared x position; for example, width 300
                // with 3 slices puts the slice edges at 0, 100, 200 and 300.
                vertices[i * 4] = new Vector3(_borderWidth * i / _borderSlices, 0, 0);
                vertices[1 + i * 4] = new Vector3(_borderWidth * i / _borderSlices, -_borderHeight, 0);
                vertices[2 + i * 4] = new Vector3(_borderWidth * (1 + i) / _borderSlices, 0, 0);
                vertices[3 + i * 4] = new Vector3(_borderWidth * (1 + i) / _borderSlices, -_borderHeight, 0);
            }
            part1mf.mesh.vertices = vertices;


            int[] tri = new int[6 * _borderSlices];
            for (int i = 0; i < _borderSlices; i++)
            {
                tri[i * 6] = i * 4;
                tri[1 + i * 6] = 2 + i * 4;
                tri[2 + i * 6] = 1 + i * 4;

                tri[3 + i * 6] = 1 + i * 4;
                tri[4 + i * 6] = 2 + i * 4;
                tri[5 + i * 6] = 3 + i * 4;
            }
            part1mf.mesh.triangles = tri;

            Vector2[] uv = new Vector2[4 * _borderSlices];
            for (int i = 0; i < _borderSlices; i++)
            {
                // Top vertices take the top of the atlas rectangle and bottom vertices its bottom,
                // and each slice uses one equal fraction of its width.
                uv[i * 4] = new Vector2(uvs.x + uvs.width / _borderSlices * i, uvs.y + uvs.height);
                uv[2 + i * 4] = new Vector2(uvs.x + uvs.width / _borderSlices * (1 + i), uvs.y + uvs.height);

                uv[1 + i * 4] = new Vector2(uvs.x + uvs.width / _borderSlices * i, uvs.y);
                uv[3 + i * 4] = new Vector2(uvs.x + uvs.width / _borderSlices * (1 + i), uvs.y);
            }

            part1mf.mesh.uv = uv;

            Vector3[] normals = new Vector3[_borderSlices * 4];
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3(0, 0, -1);
            }
            part1mf.mesh.normals = normals;



            return g;
        }

        /// <summary>
        /// Builds a flat quad below its pivot. Sides 0 and 2 are _width long and _backBorderWidth.y
        /// thick; sides 1 and 3 are _height long and _backBorderWidth.x thick. All UVs are (0, 0),
        /// so any texture is read at a single point.
        /// </summary>
        private GameObject setBackBorder(int p_side, Material p_material)
        {
            GameObject g = new GameObject();
            g.name = "levelBackBorder";
            g.AddComponent<MeshRenderer>();
            g.renderer.sharedMaterial = p_material;

            MeshFilter part1mf = g.AddComponent<MeshFilter>();

            Vector3[] vertices = new Vector3[4];

            if (p_side == 0 || p_side == 2)
            {
                vertices[0] = new Vector3(0, 0, 0);
                vertices[1] = new Vector3(0, -_backBorderWidth.y, 0);

                vertices[2] = new Vector3(_width, 0, 0);
                vertices[3] = new Vector3(_width, -_backBorderWidth.y, 0);
            }
            else
            {
                vertices[0] = new Vector3(0, 0, 0);
                vertices[1] = new Vector3(0, -_backBorderWidth.x, 0);

                vertices[2] = new Vector3(_height, 0, 0);
                vertices[3] = new Vector3(_height, -_backBorderWidth.x, 0);
            }

            part1mf.mesh.vertices = vertices;

            int[] tri = new int[6] { 0, 2, 1, 1, 2, 3 };
            part1mf.mesh.triangles = tri;

            Vector2[] uv = new Vector2[4];
            uv[0] = new Vector2(0, 0);
            uv[1] = new Vector2(0, 0);
            uv[2] = new Vector2(0, 0);
            uv[3] = new Vector2(0, 0);

            part1mf.mesh.uv = uv;

            Vector3[] normals = new Vector3[4];
            normals[0] = new Vector3(0, 0, -1);
            normals[1] = new Vector3(0, 0, -1);
            normals[2] = new Vector3(0, 0, -1);
            normals[3] = new Vector3(0, 0, -1);

            part1mf.mesh.normals = normals;

            Color[] colors = new Color[4];
            colors[0] = new Color(0.5f, 0.5f, 0.5f, 1);
            colors[1] = new Color(0.5f, 0.5f, 0.5f, 1);
            colors[2] = new Color(0.5f, 0.5f, 0.5f, 1);
            colors[3] = new Color(0.5f, 0.5f, 0.5f, 1);

            part1mf.mesh.colors = colors;
            return g;
        }

        /// <summary>
        /// Builds the gradient quad for one side. It is inset at each end by the thickness of the
        /// perpendicular bands, starts where this side's back band ends, and extends
        /// _gradientBorderHeight further inward. UV v is 1 at the band edge and 0 on the inner
        /// edge. The white vertex colours mark it as untinted for updateBorders.
        /// </summary>
        private GameObject setGradientBorder(int p_side, Material p_material)
        {
            GameObject g = new GameObject();
            g.name = "levelBackBorder";
            g.AddComponent<MeshRenderer>();
            g.renderer.sharedMaterial = p_material;

            MeshFilter part1mf = g.AddComponent<MeshFilter>();
            _gradientBorderMeshes.Add(part1mf.mesh);

            Vector3[] vertices = new Vector3[4];

            if (p_side == 0 || p_side == 2)
            {
                vertices[0] = new Vector3(_backBorderWidth.x, -_backBorderWidth.y, 0);
                vertices[1] = new Vector3(_backBorderWidth.x, -_backBorderWidth.y - _gradientBorderHeight, 0);

                vertices[2] = new Vector3(_width - _backBorderWidth.x, -_backBorderWidth.y, 0);
                vertices[3] = new Vector3(_width - _backBorderWidth.x, -_backBorderWidth.y - _gradientBorderHeight, 0);
            }
            else
            {
                vertices[0] = new Vector3(_backBorderWidth.y, -_backBorderWidth.x, 0);
                vertices[1] = new Vector3(_backBorderWidth.y, -_backBorderWidth.x - _gradientBorderHeight, 0);

                vertices[2] = new Vector3(_height - _backBorderWidth.y, -_backBorderWidth.x, 0);
                vertices[3] = new Vector3(_height - _backBorderWidth.y, -_backBorderWidth.x - _gradientBorderHeight, 0);
            }

            part1mf.mesh.vertices = vertices;

            int[] tri = new int[6] { 0, 2, 1, 1, 2, 3 };
            part1mf.mesh.triangles = tri;

            Vector2[] uv = new Vector2[4];
            uv[0] = new Vector2(0, 1);
            uv[1] = new Vector2(0, 0);
            uv[2] = new Vector2(1, 1);
            uv[3] = new Vector2(1, 0);

            part1mf.mesh.uv = uv;

            Vector3[] normals = new Vector3[4];
            normals[0] = new Vector3(0, 0, -1);
            normals[1] = new Vector3(0, 0, -1);
            normals[2] = new Vector3(0, 0, -1);
            normals[3] = new Vector3(0, 0, -1);

            part1mf.mesh.normals = normals;

            Color[] colors = new Color[4];

            colors[0] = Color.white;
            colors[1] = Color.white;
            colors[2] = Color.white;
            colors[3] = Color.white;

            part1mf.mesh.colors = colors;
            return g;
        }





        /// <summary>
        /// Destroys the atlas, the strip meshes and every created object, then nulls the arrays.
        /// After that, updateBorders or a second clear would dereference null arrays and throw.
        /// </summary>
        public void clear()
        {
            UnityEngine.Object.Destroy(atlas);

            foreach (Mesh m in _bordersMesh)
                UnityEngine.Object.Destroy(m);

            _bordersMesh = null;

            foreach (GameObject g in borders)
                UnityEngine.Object.Destroy(g);

            borders = null;

            foreach (GameObject g in corners)
                UnityEngine.Object.Destroy(g);

            corners = null;

            foreach (GameObject g in _backBorders)
                UnityEngine.Object.Destroy(g);

            _backBorders = null;

            foreach (GameObject g in _gradientBorders)
                UnityEngine.Object.Destroy(g);

            _gradientBorders = null;

            _gradientBorderMeshes.Clear();
            _gradientBorderMeshes = null;
        }


    }
}
