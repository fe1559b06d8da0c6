using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FurnaceFun1.Tests
{
	//Shows a Form1 as the program does, and closes it (and the ADVANCED dialog) after each test
	public abstract class FormTest : IDisposable
	{
		protected Form1 form;

		protected FormTest()
		{
			// These statics outlive each form, so they are reset before every test.
			Form1.searchString = "";
			// Mark depends on double clicks marking answers.
			Form1.doubleClickMode = true;
			form = new Form1();
			form.Show();
		}

		public void Dispose()
		{
			// The dialog is closed before its owner form.
			if (Form1.subFormOpen)
				Get<Form2>("subForm").Close();
			form.Close();
		}

		protected T Get<T>(string field)
		{
			return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		protected object Call(string method, params object[] args)
		{
			return typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		//A mouse click as Mono and Windows raise it
		protected static void MouseClick(Control control)
		{
			// OnMouseClick is protected. Invoking it raises MouseClick without a real input
			// message.
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
		}

		//A double click on the table, on an answer of a question
		protected void Mark(int question, int answer, MouseButtons button)
		{
			// Each column starts 20 px in, and the point lands 10 px inside it. For question 3 the
			// point is at y = 3*verspacing + 2, near the top of the row.
			var e = new MouseEventArgs(button, 2, 20 + answer * Form1.horspacing + 10, question * Form1.verspacing + 2, 0);
			Call("panel1_DoubleClick", Get<Panel>("panel1"), e);
		}

		//A key pressed as Application hands it to the message filter
		protected bool Press(Keys key)
		{
			// 0x0100 is WM_KEYDOWN, and the key code goes in WParam, where the filter reads it.
			var message = Message.Create(IntPtr.Zero, 0x0100, (IntPtr)(int)key, IntPtr.Zero);
			return Get<MessageFilter>("messageFilter").PreFilterMessage(ref message);
		}

		protected void Type(string text)
		{
			// Only uppercase letters, digits and space map to their own keys. 'a' (0x61) becomes
			// Keys.NumPad1, which the filter ignores.
			foreach (char c in text)
				Press((Keys)c);
		}

		protected int Remaining => Get<int>("validPatternCount");

		protected int Count(int question, int answer)
		{
			return Get<List<List<byte>>>("counters")[question][answer];
		}

		//The answer underlined, or -1
		protected int Underlined(int question)
		{
			var underline = Get<Panel>("panel3");
			if (!underline.Visible || Get<int>("markedQuestion") != question)
				return -1;
			// The underline's left edge divided by the column width gives the answer index.
			return underline.Left / Form1.horspacing;
		}

		protected int MostLikely(int question)
		{
			return Get<List<byte>>("maxAnswers")[question];
		}
	}
}
