/*
 * Turns key-down messages into search input for Form1. Letters, digits and space extend the shared
 * static search string, Backspace trims it, Left and Right record a known answer, Down undoes and
 * Up toggles the questions. A handled key returns true so it goes no further; other messages, or
 * any message while Enabled is false, pass on.
 */
using System.Windows.Forms;

namespace FurnaceFun1
{
	//Keyboard input for the whole program, off while the pattern box has the focus
	public class MessageFilter : IMessageFilter
	{
		public const int WM_KEYDOWN = 0x0100;
		Form1 form;
		public bool Enabled = true;

		public MessageFilter(Form1 form)
		{
			this.form = form;
		}

		public bool PreFilterMessage(ref Message m)
		{
			if (!Enabled || m.Msg != WM_KEYDOWN)
				return false;
			Keys key = (Keys)(int)m.WParam & Keys.KeyCode;
			if ((key >= Keys.A && key <= Keys.Z) || (key >= Keys.D0 && key <= Keys.D9) || key == Keys.Space)
			{
				// The values of Keys.A to Keys.Z, Keys.D0 to Keys.D9 and Keys.Space equal the
				// codes of 'A' to 'Z', '0' to '9' and ' ', so the cast appends that character.
				Form1.searchString += (char)key;
				form.triggerSearchStringUpdate();
			}
			else if (key == Keys.Back)
			{
				if (Form1.searchString.Length > 0)
					Form1.searchString = Form1.searchString.Substring(0, Form1.searchString.Length - 1);
				form.triggerSearchStringUpdate();
			}
			else if (key == Keys.Left || key == Keys.Right)
			{
				form.triggerAddKnownInfo(key == Keys.Left);
				form.triggerSearchStringUpdate();
			}
			else if (key == Keys.Down)
				form.triggerUndo();
			else if (key == Keys.Up)
				form.triggerToggleQuestions();
			else
				return false;
			return true;
		}
	}
}
