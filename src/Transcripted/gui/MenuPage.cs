/*
 * Builds a menu screen from an XML resource: loadXML turns "titre" elements into titles and "hex"
 * elements into items, each linked back to this page. init then adds the holder to the display
 * list, initialises every item and title, gives focus to the default item when a pad is in use,
 * and turns each item's neighbour names into item references. update and clear pass through to
 * every item and title. loadXML has to run before init, because init reads the neighbour names
 * that loadXML sets.
 */
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Transcripted.gui
{
	public class MenuPage
	{
		public System.Xml.XmlDocument xml;
		public List<MenuItem> items;
		public List<MenuTitle> titles;
		public UIComponent holder_uic;
		public MovieClip holder_mc;

		public String defaultFocusedItemName;

		public MenuItem focusedMenuItem;

		public MenuPadDirection currentPadDirection;
		/// <summary>
		/// init resets this to 0.
		/// </summary>
		public float _padDirectionCooldownCount;
		public const float _padDirectionCooldownDuration = 1f;

		public MenuPage()
		{
			xml = new System.Xml.XmlDocument();
			holder_uic = new UIComponent();
			items = new List<MenuItem>();
			titles = new List<MenuTitle>();
		}

		public void loadXML(String p_xmlName)
		{
			// Runs before the lists are emptied, because clear walks items and titles to remove
			// the clips that the previously loaded page created.
			clear();
			items.Clear();
			titles.Clear();
			
			// The text of the loaded resource is parsed as XML. A missing resource makes
			// Resources.Load return null, so ToString throws.
			xml.LoadXml(Resources.Load("XML/" + p_xmlName).ToString());
			
			XmlNodeList titleNode_xl = xml.GetElementsByTagName("titre");
			foreach (XmlNode t in titleNode_xl)
			{
				String type = t.Attributes["type"].Value;
				// Every attribute read here must exist, or .Value throws a NullReferenceException.
				MenuTitle title = new MenuTitle(t.Attributes["clip"].Value, 
												float.Parse(t.Attributes["x"].Value), float.Parse(t.Attributes["y"].Value), 
												float.Parse(t.Attributes["alpha"].Value),
												int.Parse(t.Attributes["delay"].Value),
												t.Attributes["name"].Value);
				titles.Add(title);
				title.parentPage = this;

			}

			XmlNodeList itemNode_xl = xml.GetElementsByTagName("hex");
			foreach (XmlNode n in itemNode_xl )
			{
				String type = n.Attributes["type"].Value;
				MenuItem item;

				// Both branches pass the same arguments. The eighth is true only for the types
				// radio, button and select. labelX, labelY and order fall back to 0 when empty,
				// but the attributes must still be present.
				if (type == "radio")
				{
					item = new MenuItemRadio(n.Attributes["clip"].Value,
										n.Attributes["anim"].Value,
										type,
										float.Parse(n.Attributes["x"].Value),
										float.Parse(n.Attributes["y"].Value),
										float.Parse(n.Attributes["alpha"].Value),
										int.Parse(n.Attributes["frame"].Value),
										((type == "radio" || type == "button" || type == "select") ? true : false),
										(n.Attributes["labelX"].Value.Length > 0 ? float.Parse(n.Attributes["labelX"].Value) : 0),
										(n.Attributes["labelY"].Value.Length > 0 ? float.Parse(n.Attributes["labelY"].Value) : 0),
										n.Attributes["labelEN"].Value,
										n.Attributes["name"].Value,
										int.Parse(n.Attributes["flag"].Value),
										(n.Attributes["order"].Value.Length > 0 ? int.Parse(n.Attributes["order"].Value) : 0 )
										);
				}
				else {
					item = new MenuItem(n.Attributes["clip"].Value,
										n.Attributes["anim"].Value,
										type,
										float.Parse(n.Attributes["x"].Value),
										float.Parse(n.Attributes["y"].Value),
										float.Parse(n.Attributes["alpha"].Value),
										int.Parse(n.Attributes["frame"].Value),
										((type == "radio" || type == "button" || type == "select") ? true : false),
										(n.Attributes["labelX"].Value.Length > 0 ? float.Parse(n.Attributes["labelX"].Value) : 0),
										(n.Attributes["labelY"].Value.Length > 0 ? float.Parse(n.Attributes["labelY"].Value) : 0),
										n.Attributes["labelEN"].Value,
										n.Attributes["name"].Value,
										int.Parse(n.Attributes["flag"].Value),
										(n.Attributes["order"].Value.Length > 0 ? int.Parse(n.Attributes["order"].Value) : 0 )
										);
				}

				// ajout liens explicites vers les items auxquels cet item est lie
				if (n.Attributes["up"] != null)
				{
					// Only "up" is tested. When it is present, "right", "down" and "left" must be
					// present too, or .Value throws.
					item.upName = n.Attributes["up"].Value;
					item.rightName = n.Attributes["right"].Value;
					item.downName = n.Attributes["down"].Value;
					item.leftName = n.Attributes["left"].Value;

				}	else
				{
					// Empty names leave the links unset, because init ignores names of length 1 or
					// less.
					item.upName = "";
					item.rightName = "";
					item.downName = "";
					item.leftName = "";
				}

				items.Add(item);
				item.parentPage = this;


			}
		}

		public virtual void init()
		{
			Main.ROOT.camManager.noise.grainIntensityMax = 0;
			Main.ROOT.soundManager.playMenuOpen();
			
			UIDisplayList.addChild(holder_uic);
			// Centres a 1280x720 layout. For example, with a clamped size of 1920x1080 the holder
			// sits at (320, 180).
			holder_uic.setPosition(Main.ROOT.appWidthClampedForLowResolution / 2 - (1280 / 2), Main.ROOT.appHeightClampedForLowResolution / 2 - (720 / 2));

			foreach (MenuItem i in this.items)
			{
				i.init();

				// Default focus applies only to pad control. It plays the item's animation name
				// with "Over" appended and records the item as focused.
				if (Controller.CURRENT_CONTROLLER == ControllerType.PAD && i.name == defaultFocusedItemName)
				{
					((MovieClip)i.mc).gotoAndPlay(i.animation + "Over");
					focusedMenuItem = i;

				}

				foreach (MenuItem j in items)
				{
					// The match key is name followed by order, so an item named "play" with order
					// 2 matches "play2". When several items share a key, the last one in the list
					// wins.
					if (i.upName.Length > 1 && (j.name+j.order == i.upName))
					{
						i.upItem = j;
					}

					if (i.rightName.Length > 1 && (j.name + j.order == i.rightName))
					{
						i.rightItem = j;
					}

					if (i.downName.Length > 1 && (j.name + j.order == i.downName))
					{
						i.downItem = j;
					}

					if (i.leftName.Length > 1 && (j.name + j.order == i.leftName))
					{
						i.leftItem = j;
					}
				}
			}

			foreach (MenuTitle title in titles)
			{
				title.init();
			}

			// Gives every new page a fresh pad direction cooldown.
			_padDirectionCooldownCount = 0;
		}

		public virtual void update()
		{
			foreach (MenuItem i in this.items)
			{
				i.update();
			}
			foreach (MenuTitle title in titles)
			{
				title.update();
			}
		}

		public virtual void clear()
		{
			foreach(MenuItem i in items)
			{
				i.clear();
			}
			foreach (MenuTitle title in titles)
			{
				title.clear();
			}

			holder_uic.clear();

			// The back icon is hidden only when the root menu exists.
			if (Main.ROOT.menu != null) {
				Main.ROOT.menu.back_icon.isVisible = false;
			}
		}

		/// <summary>
		/// Empty hook that subclasses can override to react when an item gains focus.
		/// </summary>
		internal virtual void onMenuItemGetFocus()
		{
		}

		public static String debugStr = "";
		public static Dictionary<String, String> debugHash = new Dictionary<string, string>();
	}
}
