/*
 * Edits the inherited text from characters Unity reports as typed this frame, but only while this
 * field is the focused one.
 */
namespace ZentaLix.Display.GUI
{
public class TextInput : TextField
{
	public TextInputValidFunction onValid;

	public override void _update (float p_deltaTime)
	{
		base._update (p_deltaTime);

		if (this == UIDisplayList.focused)
		{
			foreach (char c in UnityEngine.Input.inputString)
			{
				// Backspace removes the last character; on empty text it does nothing.
				if (c == "\b"[0])
				{
					if (text.Length != 0)
						text = text.Substring (0, text.Length-1);
				}
				else if (c == "\n"[0] || c == "\r"[0])
				{
					if (onValid != null)
						onValid();
				}
				else
				{
					text += c;
				}
			}
		}
	}
}
}
