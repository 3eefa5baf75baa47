/*
 * Menu item kinds: DEFAULT, BUTTON, RADIO, DECO and SELECT, numbered 0–4.
 */
namespace Transcripted.gui
{
	public enum MenuItemType
	{
		DEFAULT,
		BUTTON,
		RADIO,
		DECO,
		SELECT
	}

}
