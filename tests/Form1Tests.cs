/*
 * Checks Form1 by reading its private fields and calling its private handlers through the FormTest
 * helpers. Each test starts from a fresh form with 256 patterns. Most tests mark answers with
 * simulated double clicks and then compare the remaining count with the per-answer counters.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FurnaceFun1.Tests
{
	public class Form1Tests : FormTest
	{
		[Fact]
		public void StartsWithAll256Patterns()
		{
			Assert.Equal(256, Remaining);
			// Each of the 30 questions splits all 256 patterns over its three answers.
			for (int question = 0; question < 30; question++)
				Assert.Equal(256, Count(question, 0) + Count(question, 1) + Count(question, 2));
		}

		[Fact]
		public void MouseMarksCorrectAndIncorrectAndTheSameClickUndoes()
		{
			// A left double click marks an answer correct, so every remaining pattern gives answer
			// 1 to question 3.
			Mark(3, 1, MouseButtons.Left);
			Assert.InRange(Remaining, 1, 255);
			Assert.Equal(Remaining, Count(3, 1));

			// A right double click marks it incorrect, leaving no pattern with that answer.
			Mark(5, 2, MouseButtons.Right);
			Assert.Equal(0, Count(5, 2));

			// Repeating the same click undoes the mark, while the earlier correct mark stays.
			Mark(5, 2, MouseButtons.Right);
			Assert.NotEqual(0, Count(5, 2));
			Assert.Equal(Remaining, Count(3, 1));
		}

		[Fact]
		public void UndoAndResetButtons()
		{
			Mark(0, 0, MouseButtons.Left);
			// After a single mark, button1 undoes it and all 256 patterns return.
			MouseClick(Get<Button>("button1"));
			Assert.Equal(256, Remaining);

			Get<TextBox>("textBox1").Text = "42";
			Mark(0, 0, MouseButtons.Right);
			// Besides restoring all patterns, button2 also empties the pattern box.
			MouseClick(Get<Button>("button2"));
			Assert.Equal(256, Remaining);
			Assert.Equal("", Get<TextBox>("textBox1").Text);
		}

		[Fact]
		public void PatternBoxLeavesTheNumberedPattern()
		{
			var box = Get<TextBox>("textBox1");
			box.Text = "42";
			// A number in the box keeps only that pattern; text that is not a number keeps all
			// 256.
			Assert.Equal(1, Remaining);
			box.Text = "x";
			Assert.Equal(256, Remaining);
		}

		[Fact]
		public void QuestionsButtonShowsTheQuestionsAndAClickGoesBack()
		{
			var button = Get<Button>("button5");
			MouseClick(button);
			Assert.True(Get<bool>("displayQuestions"));
			Assert.Equal("ANSWERS", button.Text);

			// A left click on the table returns from the questions to the answers.
			Call("panel1_Click", Get<Panel>("panel1"), new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
			Assert.False(Get<bool>("displayQuestions"));
			Assert.Equal("QUESTIONS", button.Text);
		}

		[Fact]
		public void SmallWindowAndMaximizeToggleCompactMode()
		{
			form.Size = new Size(300, 140);
			Assert.True(Get<bool>("compactMode"));
			Assert.False(Get<Button>("button1").Visible);
			Assert.True(Get<Button>("button6").Visible && Get<Button>("button7").Visible);

			// 0x112 is WM_SYSCOMMAND and 0xF030 is SC_MAXIMIZE; passing the message to WndProc
			// directly leaves compact mode.
			var maximize = Message.Create(form.Handle, 0x112, (IntPtr)0xF030, IntPtr.Zero);
			typeof(Form1).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { maximize });
			Assert.False(Get<bool>("compactMode"));
			Assert.True(Get<Button>("button1").Visible);
		}

		[Fact]
		public void ClosingStopsTheBackgroundThreadThatRunsActions()
		{
			var done = new ManualResetEvent(false);
			EternalBackgroundThread.Do(() => done.Set());
			Assert.True(done.WaitOne(5000));

			// The thread is read before closing so that Join can show the close ended it.
			var thread = (Thread)typeof(EternalBackgroundThread).GetField("bgThread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			form.Close();
			Assert.True(thread.Join(5000));
		}

		[Fact]
		public void TwoIncorrectAnswersMakeTheThirdCorrect()
		{
			// Ruling out answers 0 and 1 leaves answer 2 in every remaining pattern.
			Mark(7, 0, MouseButtons.Right);
			Mark(7, 1, MouseButtons.Right);
			Assert.Equal(0, Count(7, 1));
			Assert.Equal(Remaining, Count(7, 2));
		}
	}
}
