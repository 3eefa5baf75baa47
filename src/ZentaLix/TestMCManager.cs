/*
 * Builds a test scene: moves the main camera, loads two XML data files into MCManager, registers a
 * prototype and builds the atlases, then nests four components with pixel hit testing under the
 * GUI display list. Roll-over and roll-out handlers switch a component between full white and
 * grey. Each frame it updates MCManager first, then the display list.
 */
using UnityEngine;
using System.Xml;

namespace ZentaLix
{
	public class TestMCManager : MonoBehaviour {
		public ZentaLix.Display.GUI.UIComponent[] mcArray;
		
		public void Start () {
			// FindWithTag returns null when no object carries the tag, which would make the next
			// line throw.
			GameObject cam = GameObject.FindWithTag("MainCamera");
			cam.transform.position = new Vector3(-500, 0, 0);
			
			XmlDocument doc = new XmlDocument();
			// Read from the file system under the data path, not through Resources.Load.
			string xmlPath = Application.dataPath + "/Resources/data_1290595297734.xml";
			doc.Load(xmlPath);
			ZentaLix.Display.MCManager.load( doc );
			
			doc = new XmlDocument();
			xmlPath = Application.dataPath + "/Resources/data_1290680794000.xml";
			doc.Load(xmlPath);
			ZentaLix.Display.MCManager.load( doc );
			
			// Null if the resource is missing or is not a Shader.
			Shader shdr = Resources.Load("spriteAlphaVertexColor") as Shader;
			ZentaLix.Display.MCManager.addPrototype("cavalry", "Solo", shdr);
			ZentaLix.Display.MCManager.buildAtlases();
			
			mcArray = new ZentaLix.Display.GUI.UIComponent[4];
			mcArray[0] = new ZentaLix.Display.GUI.UIComponent("cavalry", 250, 50);
			mcArray[0].addEventListener( ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OVER, onRollOver );
			mcArray[0].addEventListener( ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OUT, onRollOut );
			mcArray[0].isAddingTRS = true; mcArray[0].scaleX = 1.5f;
			mcArray[0].hitTestOnPixel = true;
			// Only mcArray[0] joins the display list; the others are reached through it as
			// children during hit testing.
			ZentaLix.Display.GUI.UIDisplayList.addChild( mcArray[0] );
			
			mcArray[1] = new ZentaLix.Display.GUI.UIComponent("cavalry", 0, 200);
			mcArray[1].hitTestOnPixel = true;
			mcArray[1].addEventListener( ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OVER, onRollOver );
			mcArray[1].addEventListener( ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OUT, onRollOut );
			mcArray[0].addChild( mcArray[1] );
			
			mcArray[2] = new ZentaLix.Display.GUI.UIComponent("cavalry", 200, 0);
			mcArray[2].isAddingTRS = true; mcArray[2].scaleY = 1.5f;
			mcArray[2].hitTestOnPixel = true;
			mcArray[2].addEventListener( ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OVER, onRollOver );
			mcArray[2].addEventListener( ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OUT, onRollOut );
			// mcArray[3] is a child of this rotated component.
			mcArray[2].rotation = 45;
			mcArray[0].addChild( mcArray[2] );
			
			mcArray[3] = new ZentaLix.Display.GUI.UIComponent("cavalry", 0, 200);
			mcArray[3].hitTestOnPixel = true;
			mcArray[3].addEventListener( ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OVER, onRollOver );
			mcArray[3].addEventListener( ZentaLix.Display.GUI.GUIMouseEvent.ROLL_OUT, onRollOut );
			mcArray[2].addChild( mcArray[3] );
		}
		
		private void onClick(ZentaLix.Display.GUI.GUIEvent e) {
			Debug.Log(e.target);
		}
		
		private void onRollOver( ZentaLix.Display.GUI.GUIEvent e ) {
			e.target.color = new Color(1,1,1,1);
		}
		
		private void onRollOut( ZentaLix.Display.GUI.GUIEvent e ) {
			e.target.color = new Color(0.5f,0.5f,0.5f,1);
		}
		
		private void onEnterFrame(Event e) {
			Debug.Log(mcArray[1].currentFrame);
		}
	
		// Update is called once per frame
		void Update () {
			ZentaLix.Display.MCManager.update(-1);
			// Start has already created root through addChild, as update requires.
			ZentaLix.Display.GUI.UIDisplayList.update();
		}
	}
}
