/*
 * Shows a tooltip: a dark, mostly opaque rectangle with a thin colored outline drawn around it.
 * The constructor creates the background panel once, on the GUI layer and under the UI root. pop
 * stores the position and size, then resizes and shows the panel. It then destroys any earlier
 * outline and builds a new one from the corners of the panel's mesh. hide hides the panel and
 * destroys the outline but keeps the stored geometry. show rebuilds everything by calling pop
 * again with the stored values, so before any pop it would use a zero size.
 */
using UnityEngine;
using ZentaLix.Display.GUI;
using Vectrosity;

// Gère l'apparition du tooltip sur les boutons 3D
namespace Transcripted.gui
{
    public class MenuTooltip 
    {
        private ZentaLix.Display.Object2D _tooltipBG;
        /// <summary>
        /// The outline uses the same fade shader as the background; the constructor sets its color.
        /// </summary>
        private Material _lineMaterial = new Material(Resources.Load("Shaders/fade") as Shader);
        private VectorLine _tooltipBorders;

        private float _x;
        private float _y;
        private int _width;
        private int _height;
        
        public MenuTooltip()
        {
            _tooltipBG = new ZentaLix.Display.Object2D();
            _tooltipBG.material = new Material(Resources.Load("Shaders/fade") as Shader);
            _tooltipBG.material.SetColor("_Color", new Color(0, 0, 0, .9f));
            _tooltipBG.go.layer = UIDisplayList.GUI_LAYER;
            _tooltipBG.go.transform.parent = UIDisplayList.root.go.transform;
            // The outline is placed 0.01 further along negative z than this value, so it sits just
            // in front of the panel.
            _tooltipBG.z = -6.99f;

            _lineMaterial.SetColor("_Color", new Color(0.101960786f, 0.23921569f, 0.3254902f, 0.8f));
        }

        public float x
        {
            get { return _x; }
        }

        public float y
        {
            get { return _y; }
        }

        public void pop(float p_x, float p_y, int p_width, int p_height)
        {
            _x = p_x;
            _y = p_y;
            _width = p_width;
            _height = p_height;
            // The panel mesh is rebuilt at the requested size on every pop, and the outline reads
            // that mesh's vertices.
            _tooltipBG.init("menu_tooltip", p_width, p_height, Vector2.zero);
            _tooltipBG.isVisible = true;
            _tooltipBG.x = p_x;
            // Only the displayed panel gets the negated y; _y and the y getter keep the caller's
            // value.
            _tooltipBG.y = -p_y;

            // The old outline is removed before a new one is built, so repeated pops or shows
            // leave only one outline.
            if(_tooltipBorders!=null)
            {
                Vectrosity.Vector.DestroyLine(_tooltipBorders);
                _tooltipBorders = null;
            }

            //pour la méthode DrawLine, les points doivent composer un rectangle
            Vector2[] verticesOrder = new Vector2[5];
            // Mesh vertices are taken in the order 0, 1, 3, 2, then 0 again, so the five points go
            // round the outline and close back at the start.
            Vector3[] vertices = _tooltipBG.go.GetComponent<MeshFilter>().mesh.vertices;
            verticesOrder[0] = new Vector2(vertices[0].x, vertices[0].y);
            verticesOrder[1] = new Vector2(vertices[1].x, vertices[1].y);
            verticesOrder[2] = new Vector2(vertices[3].x, vertices[3].y);
            verticesOrder[3] = new Vector2(vertices[2].x, vertices[2].y);
            verticesOrder[4] = new Vector2(vertices[0].x, vertices[0].y);

            // A continuous line one unit wide with filled joins, drawn with the material colored
            // in the constructor.
            _tooltipBorders = new VectorLine("menu_tooltip_borders", verticesOrder, _lineMaterial, 1, 0, 0, LineType.Continuous, Joins.Fill);

            // Putting the outline on the panel's layer lets the same camera render both.
            _tooltipBorders.vectorObject.layer= _tooltipBG.go.layer;

            Vectrosity.Vector.DrawLine(_tooltipBorders);
            _tooltipBorders.vectorObject.transform.parent = _tooltipBG.go.transform;
            // The z cancels the outline mesh's own vertex depth and then steps 0.01 in front of
            // the panel. For example, a first-vertex z of 0 and a panel z of -6.99 give -7.00.
            _tooltipBorders.vectorObject.transform.position = new Vector3(_tooltipBG.go.transform.position.x, _tooltipBG.go.transform.position.y, - _tooltipBorders.vectorObject.GetComponent<MeshFilter>().mesh.vertices[0].z+_tooltipBG.z-.01f);

            // After each pop, any object named VectorCam is found and deactivated.
            GameObject _vectorcam = GameObject.Find("VectorCam");
            if(_vectorcam != null)
            {
                _vectorcam.active =false;
            }
            
        }

        public void hide()
        {
            // The stored _x, _y, _width and _height are kept so that show can rebuild the same
            // tooltip.
            _tooltipBG.isVisible = false;
            if(_tooltipBorders!=null)
            {
                Vectrosity.Vector.DestroyLine(_tooltipBorders);
                _tooltipBorders = null;
            }
        }

        public void show()
        {
            // This is a full rebuild through pop, including a fresh outline and a fresh panel
            // init.
            pop(_x, _y, _width, _height);
        }
    }

}
