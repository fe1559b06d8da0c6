/*
 * Checks keyboard handling by giving WM_KEYDOWN messages straight to the form's message filter.
 * The assertions follow the static search string, the underlined answer and the pattern counters
 * after typed text and arrow keys.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace FurnaceFun1.Tests
{
	public class MessageFilterTests : FormTest
	{
		[Fact]
		public void TypingUnderlinesTheMostLikelyAnswerOfTheQuestionFound()
		{
			Type("MY HAIRX");
			Assert.Equal("MY HAIRX", Form1.searchString);
			// Backspace is handled, so it returns true, and it removes the typed X.
			Assert.True(Press(Keys.Back));
			Assert.Equal("MY HAIR", Form1.searchString);
			// "MY HAIR" finds question 1 and underlines its most likely answer.
			Assert.Equal(MostLikely(1), Underlined(1));

			Form1.searchString = "";
			// This text leaves no question marked and hides the underline.
			Type("LOOK AT MY");
			Assert.Equal(-1, Get<int>("markedQuestion"));
			Assert.False(Get<Panel>("panel3").Visible);
		}

		[Fact]
		public void ArrowsMarkUndoAndToggleTheQuestions()
		{
			Type("MY HAIR");
			int answer = MostLikely(1);
			// Left marks the underlined answer correct and clears the search string.
			Press(Keys.Left);
			Assert.Equal(Remaining, Count(1, answer));
			Assert.Equal("", Form1.searchString);

			Type("MY HAIR");
			// Right marks the same answer incorrect, and Down undoes that mark.
			Press(Keys.Right);
			Assert.Equal(0, Count(1, answer));

			Press(Keys.Down);
			Assert.Equal(Remaining, Count(1, answer));

			Press(Keys.Up);
			Assert.True(Get<bool>("displayQuestions"));
		}

		[Fact]
		public void LeftInCompactModeMarksTheAnswerShown()
		{
			// A 300 by 140 window switches to compact mode, where Left still marks the answer
			// found.
			form.Size = new Size(300, 140);
			Type("MY HAIR");
			int answer = MostLikely(1);
			Press(Keys.Left);
			Assert.Equal(Remaining, Count(1, answer));
			Assert.InRange(Remaining, 1, 255);
		}

		[Fact]
		public void KeysPassThroughWhileThePatternBoxHasTheFocus()
		{
			// While the pattern box has the focus, the filter returns false and leaves the search
			// string and patterns as they were.
			Get<TextBox>("textBox1").Focus();
			Assert.False(Press(Keys.A));
			Assert.False(Press(Keys.Left));
			Assert.Equal("", Form1.searchString);
			Assert.Equal(256, Remaining);
		}
	}
}
