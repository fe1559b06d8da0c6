/*
 * Buttons call methods on the static globalform, and the 256 checkboxes keep
 * Form1.patternsToIgnoreFromSubDialog holding each unchecked pattern index, so globalform must be
 * set before use.
 */
using System;
using System.Windows.Forms;

namespace FurnaceFun1
{
	//The ADVANCED dialog
	public class Form2 : Form
	{
		public static Form1 globalform;

		public Form2()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(12, 12);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(110, 26);
			this.button1.TabIndex = 0;
			this.button1.Text = "ANSWER SEARCH";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(132, 12);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(110, 26);
			this.button2.TabIndex = 1;
			this.button2.Text = "DEATH SQUARE";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.Location = new System.Drawing.Point(12, 48);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(230, 304);
			this.checkedListBox1.TabIndex = 2;
			for (int i = 0; i < 256; i++)
			{
				this.checkedListBox1.Items.Add("Pattern #" + i, !Form1.patternsToIgnoreFromSubDialog.Contains(i));
			}
			this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
			// 
			// Form2
			// 
			this.ClientSize = new System.Drawing.Size(254, 364);
			this.Controls.Add(this.checkedListBox1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Name = "Form2";
			this.Text = "Advanced";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form2_FormClosed);
			this.ResumeLayout(false);
		}

		void button1_Click(object sender, EventArgs e)
		{
			globalform.changeSearchMode();
		}

		void button2_Click(object sender, EventArgs e)
		{
			globalform.toggleDeathSquareMod();
		}

		void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the check state changes, so NewValue, not the list's current
			// state, decides whether to add or remove.
			if (e.NewValue == CheckState.Unchecked)
				Form1.patternsToIgnoreFromSubDialog.Add(e.Index);
			else
				Form1.patternsToIgnoreFromSubDialog.Remove(e.Index);
			globalform.externTriggerRefresh();
		}

		void Form2_FormClosed(object sender, FormClosedEventArgs e)
		{
			Form1.subFormOpen = false;
		}

		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
	}
}
