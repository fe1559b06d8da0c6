/*
 * Checks the ADVANCED dialog, which button4 opens and Form1 keeps in its subForm field. The
 * dialog's pattern list and buttons are found by type and caption, and the keys that drive the
 * search go through the message filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FurnaceFun1.Tests
{
	public class Form2Tests : FormTest
	{
		Form2 OpenAdvanced()
		{
			MouseClick(Get<Button>("button4"));
			return Get<Form2>("subForm");
		}

		static CheckedListBox Patterns(Form2 dialog)
		{
			return dialog.Controls.OfType<CheckedListBox>().Single();
		}

		static void Press(Form2 dialog, string button)
		{
			dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
		}

		[Fact]
		public void UncheckedPatternsAreLeftOutAndStayUnchecked()
		{
			var dialog = OpenAdvanced();
			// There is one item per pattern, so item 255 is the last; unchecking one removes that
			// pattern.
			Assert.Equal("Pattern #255", Patterns(dialog).Items[255]);
			Patterns(dialog).SetItemChecked(7, false);
			Assert.Equal(255, Remaining);

			dialog.Close();
			// A reopened dialog keeps pattern 7 unchecked and its neighbour 6 checked.
			Assert.False(Patterns(OpenAdvanced()).GetItemChecked(7));
			Assert.True(Patterns(Get<Form2>("subForm")).GetItemChecked(6));
		}

		[Fact]
		public void AnswerSearchAndDeathSquareChangeTheUnderline()
		{
			var dialog = OpenAdvanced();
			// In answer search mode, "SALTED SLUG" underlines answer 1 of question 0.
			Press(dialog, "ANSWER SEARCH");
			Type("SALTED SLUG");
			Assert.Equal(1, Underlined(0));

			Press(dialog, "DEATH SQUARE");
			// The search string is static, so it is cleared by hand between searches.
			Form1.searchString = "";
			Type("MY HAIR");
			// In death square mode, the underline follows minAnswers instead.
			Assert.Equal(Get<List<byte>>("minAnswers")[1], Underlined(1));
		}

		[Fact]
		public void AdvancedOpensANewDialogOnceTheLastIsClosed()
		{
			var dialog = OpenAdvanced();
			// While the dialog is open, button4 returns the same one.
			Assert.Same(dialog, OpenAdvanced());
			dialog.Close();
			Assert.NotSame(dialog, OpenAdvanced());
		}
	}
}
