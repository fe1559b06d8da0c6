using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace FurnaceFun1
{
	partial class Form1
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.button7 = new System.Windows.Forms.Button();
			this.button6 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.button3 = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.button4 = new System.Windows.Forms.Button();
			this.button5 = new System.Windows.Forms.Button();
			this.invisibleButton = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(167, 10);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(57, 26);
			this.button1.TabIndex = 0;
			this.button1.Text = "UNDO";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_Click);
			this.button1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button1_KeyDown);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(50, 10);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(66, 26);
			this.button2.TabIndex = 1;
			this.button2.Text = "RESET";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button2_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Location = new System.Drawing.Point(11, 46);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1012, 473);
			this.panel1.TabIndex = 2;
			this.panel1.Click += new System.EventHandler(this.panel1_Click);
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			this.panel1.DoubleClick += new System.EventHandler(this.panel1_DoubleClick);
			// 
			// panel3
			// 
			this.panel3.Location = new System.Drawing.Point(0, 293);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(320, 2);
			this.panel3.TabIndex = 1;
			this.panel3.Click += new System.EventHandler(this.panel3_Click);
			this.panel3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel3_Paint);
			// 
			// panel2
			// 
			this.panel2.Location = new System.Drawing.Point(107, 434);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(348, 30);
			this.panel2.TabIndex = 0;
			this.panel2.Click += new System.EventHandler(this.panel2_Click);
			this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
			// 
			// button7
			// 
			this.button7.Location = new System.Drawing.Point(506, -3);
			this.button7.Name = "button7";
			this.button7.Size = new System.Drawing.Size(83, 26);
			this.button7.TabIndex = 11;
			this.button7.Text = "INCORRECT";
			this.button7.UseVisualStyleBackColor = true;
			this.button7.Visible = false;
			this.button7.Click += new System.EventHandler(this.button7_Click);
			// 
			// button6
			// 
			this.button6.Location = new System.Drawing.Point(404, -3);
			this.button6.Name = "button6";
			this.button6.Size = new System.Drawing.Size(83, 26);
			this.button6.TabIndex = 10;
			this.button6.Text = "CORRECT";
			this.button6.UseVisualStyleBackColor = true;
			this.button6.Visible = false;
			this.button6.Click += new System.EventHandler(this.button6_Click);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(870, 14);
			this.textBox1.MaxLength = 333;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(52, 20);
			this.textBox1.TabIndex = 3;
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			this.textBox1.Enter += new System.EventHandler(this.textBox1_Enter);
			this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(732, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(132, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "I know my pattern number:";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(335, 10);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(63, 26);
			this.button3.TabIndex = 5;
			this.button3.Text = "DOUBLE";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button3_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(266, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Click Mode:";
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(594, 10);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(78, 26);
			this.button4.TabIndex = 7;
			this.button4.Text = "ADVANCED";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button4_Click);
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(455, 10);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(80, 26);
			this.button5.TabIndex = 8;
			this.button5.Text = "QUESTIONS";
			this.button5.UseVisualStyleBackColor = true;
			this.button5.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button5_Click);
			// 
			// invisibleButton
			// 
			this.invisibleButton.Location = new System.Drawing.Point(413, 10);
			this.invisibleButton.Name = "invisibleButton";
			this.invisibleButton.Size = new System.Drawing.Size(0, 0);
			this.invisibleButton.TabIndex = 9;
			this.invisibleButton.Text = "button6";
			this.invisibleButton.UseVisualStyleBackColor = true;
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(957, 527);
			this.Controls.Add(this.button7);
			this.Controls.Add(this.button6);
			this.Controls.Add(this.invisibleButton);
			this.Controls.Add(this.button5);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.Text = "Furnace Fun";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResizeBegin += new System.EventHandler(this.Form1_ResizeBegin);
			this.ResizeEnd += new System.EventHandler(this.Form1_ResizeEnd);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		void button2_Click(object sender, EventArgs e)
		{
			if (!(e is MouseEventArgs))
			{
				return;
			}
			textBox1.Text = "";
			Reset();
			ReCount();
			BufferedRefresh();//resetbutton
			playSound("reset.wav");
		}

		void BufferedRefresh()
		{
			var graphicPoint = new PointF(0, 0);
			var brush = new SolidBrush(Color.Black);
			using (var bufferGraphics = Graphics.FromImage(buffer))
			{
				bufferGraphics.Clear(panel1.BackColor);
				if (bkfont == null)
				{
					FontFamily[] families = null;
					pfc = new PrivateFontCollection();
					try
					{
						pfc.AddFontFile("font.ttf");
						families = pfc.Families;
						bkfont = new Font(families[0], 12, FontStyle.Regular, GraphicsUnit.Pixel);
					}
					catch (Exception)
					{
						bkfont = new Font("Comic Sans MS", 12, FontStyle.Bold, GraphicsUnit.Pixel);
					}
				}
				bufferGraphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

				var stringFormat = new StringFormat();
				var questionOrAnswer = "";
				if (compactMode)
				{
					if (markedQuestion >= 0 && markedQuestion < 30)
					{
						int x = markedQuestion;
						stringFormat.Alignment = StringAlignment.Center;
						graphicPoint.X += horspacing / 2;
						int y = deathSquareMod ? minAnswers[x] : searchForAnswers ? markedAnswerFromSearchForAnswersMode : maxAnswers[x];

						if (y != 0xFF)
						{
							brush.Color = getItemColor(x, y);
							questionOrAnswer = answers[x][y];
							bufferGraphics.DrawString(questionOrAnswer.ToUpper(), bkfont, brush, graphicPoint, stringFormat);
						}
					}
				}
				else if (displayQuestions)
				{
					graphicPoint.X = horspacing * 1.57f + 10;
					stringFormat.Alignment = StringAlignment.Center;

					for (int y = 0; y < 30; y++)
					{
						questionOrAnswer = questions[y];
						bufferGraphics.DrawString(questionOrAnswer.ToUpper(), bkfont, brush, graphicPoint, stringFormat);
						graphicPoint.Y += verspacing;
					}
				}
				else if (counters != null)
				{
					stringFormat.Alignment = StringAlignment.Far;
					for (int y = 0; y < 30; y++)
					{
						graphicPoint.X = 10;
						for (int x = 0; x < 3; x++)
						{
							graphicPoint.X += horspacing;
							questionOrAnswer = string.Format(new CultureInfo("en-US"), "{0,35}:{1:0.0}", answers[y][x], (float)counters[y][x] / validPatternCount * 100);
							brush.Color = getItemColor(y, x);
							bufferGraphics.DrawString(questionOrAnswer.ToUpper(), bkfont, brush, graphicPoint, stringFormat);
						}
						graphicPoint.Y += verspacing;
					}
					questionOrAnswer = $"Remaining Patterns: {validPatternCount}";
					brush.Color = Color.Black;
					graphicPoint.Y += verspacing;
					bufferGraphics.DrawString(questionOrAnswer.ToUpper(), bkfont, brush, graphicPoint, stringFormat);
				}
			}
			panel1.Refresh();
		}

		void Reset(bool special = false)
		{
			searchString = "";
			markedQuestion = -1;
			patternsToIgnore.Clear();
			lastCommandWasToUndo = false;
			if (!special)
			{
				lastKnownInfos = new List<KnownInfo>();
				foreach (var item in knownInfos)
				{
					lastKnownInfos.Add(item);
				}
			}
			if (knownInfos.Count == 0)
				return;
			knownInfos = new List<KnownInfo>();
		}

		void panel1_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.InterpolationMode = InterpolationMode.Low;
			e.Graphics.CompositingQuality = CompositingQuality.HighSpeed;
			e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
			e.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
			firstPaint = false;
			e.Graphics.DrawImageUnscaled(buffer, Point.Empty);
		}

		void panel1_DoubleClick(object sender, EventArgs e)
		{
			if (displayQuestions)
			{
				quietGrunty = true;
				button5_Click(button5, EventArgs.Empty);
				return;
			}
			panel1CombiClick(sender, e);
		}

		void MakeAllControlsLoseFocus()
		{

			if (!supressNextMakeAllControlsLoseFocus)
				invisibleButton.Focus();
			supressNextMakeAllControlsLoseFocus = false;
		}

		void panel1_Click(object sender, EventArgs e)
		{
			MakeAllControlsLoseFocus();
			if (displayQuestions)
			{
				quietGrunty = true;
				button5_Click(button5, EventArgs.Empty);
				return;
			}
			if (doubleClickMode == false)
			{
				panel1CombiClick(sender, e);
			}
		}

		void panel1CombiClick(object sender, EventArgs e)
		{
			var mouseEvent = (MouseEventArgs)(e);
			int x = (mouseEvent.X - 20) / horspacing;
			int y = (mouseEvent.Y) / verspacing;
			int previousValidPatternCount = validPatternCount;
			if (y >= 0 && y < 30 && x >= 0 && x < 3)
			{
				addKnownInfo(y, x, mouseEvent.Button == MouseButtons.Left);
				ReCount();
				if (previousValidPatternCount >= validPatternCount)
				{
					if (validPatternCount == 0)
						playSound("wrong.wav");
					else if (validPatternCount == 1)
						playSound("right.wav");
					else
						playSound("select.wav");
				}
				else
				{
					playSound("deselect.wav");
				}
				BufferedRefresh();
			}

		}

		public void simulateButtonPress(bool correct)
		{
			if (correct)
			{
				button6.Focus();
				SendMessage(button6.Handle, MessageFilter.WM_KEYDOWN, (IntPtr)Keys.Space, (IntPtr)37355533);
			}
			else
			{
				button7.Focus();
				SendMessage(button7.Handle, MessageFilter.WM_KEYDOWN, (IntPtr)Keys.Space, (IntPtr)37355533);
			}
			supressNextMakeAllControlsLoseFocus = true;
		}

		public void triggerAddKnownInfo(bool known, bool noNeedToSimulateButtonPress = false)
		{
			if (compactMode == true && !noNeedToSimulateButtonPress)
				simulateButtonPress(known);
			if (markedQuestion >= 0 && markedQuestion <= 30)
			{
				int y = deathSquareMod ? minAnswers[markedQuestion] : searchForAnswers ? markedAnswerFromSearchForAnswersMode : maxAnswers[markedQuestion];
				addKnownInfo(markedQuestion, y, known);
				searchString = "";
				ReCount();
				BufferedRefresh();
			}
		}

		public void triggerUndo()
		{
			UndoLast();
			ReCount();
			BufferedRefresh();
		}

		public void triggerToggleQuestions()
		{
			quietGrunty = true;
			button5_Click(button5, EventArgs.Empty);
		}

		void addKnownInfo(int question, int answer, bool known)
		{
			//Allows us to double press to undo once
			if (question == lastClick.Question && answer == lastClick.Answer && known == lastClick.KnowCorrect)
			{
				UndoLast();
				return;
			}

			lastClick.Question = question;
			lastClick.Answer = answer;
			lastClick.KnowCorrect = known;
			lastCommandWasToUndo = false;

			lastKnownInfos = new List<KnownInfo>();
			foreach (var item in knownInfos)
			{
				lastKnownInfos.Add(item);
			}
			var infoSet = getKnownInfos(question);
			if (known)
			{
				var alreadyDone = false;
				foreach (var info in infoSet)
				{
					if (info.Answer == answer && info.KnowCorrect == true)
					{
						alreadyDone = true;
					}
					knownInfos.Remove(info);
				}
				if (alreadyDone)
					return;
				for (int i = 0; i < 3; i++)
				{
					knownInfos.Add(new KnownInfo(question, i, answer == i));
				}

				#region original comment
				//Turns out we don't have anything to do for overwriting answers when they are correct
				//If there was none in there: fine
				//If there was an answer at this place, then it has 
				//Now been removed
				//If it was the same: fine
				//if it was different, then this was intentional at least 
				//for the order of key presses I was thinking of when I wrote this
				#endregion

				return;
			}

			//We know that it's incorrect
			bool usefulInfo;
			if (infoSet.Count == 1)
			{
				if (infoSet[0].Answer != answer)
				{
					knownInfos.Add(new KnownInfo(question, (((~infoSet[0].Answer) ^ (answer)) & 3), true));
					//Explanation: take answer to check against.
					//XOR with every existing answer
					//To remove the 1's we know
					//AND with 3 to remove the bits we don't want (because binary complement)
				}
				else
				{
					knownInfos.Remove(infoSet[0]);
					return;
				}
			}
			else if (infoSet.Count == 3)
			{
				usefulInfo = true;
				foreach (var info in infoSet)
				{
					if (answer == info.Answer && info.KnowCorrect == true)
						usefulInfo = false;

				}
				if (usefulInfo)
				{
					foreach (var info in infoSet)
					{
						if (info.KnowCorrect || info.Answer == answer)
							knownInfos.Remove(info);
					}
					return;
				}
				//Note. I tried to make use of the information that this was the wrong button
				//But it is more trouble than it's worth in terms of coding
				foreach (var item in infoSet)
				{
					knownInfos.Remove(item);
				}
			}
			knownInfos.Add(new KnownInfo(question, answer, false));
		}

		Color getItemColor(int question, int answer)
		{
			var list = getKnownInfos(question);
			foreach (var info in list)
			{
				if (info.Answer == answer)
					return info.KnowCorrect ? Color.Green : Color.Red;
			}
			if (maxAnswers[question] == answer)
				return Color.Blue;
			return Color.Black;
		}

		List<KnownInfo> getKnownInfos(int question)
		{
			List<KnownInfo> result = new List<KnownInfo>();
			for (int i = 0; i < knownInfos.Count; i++)
			{
				if (knownInfos[i].Question == question)
					result.Add(knownInfos[i]);
			}
			return result;
		}

		void button3_Click(object sender, EventArgs e)
		{
			if (!(e is MouseEventArgs))
			{
				return;
			}
			doubleClickMode = !doubleClickMode;
			button3.Text = doubleClickMode ? "DOUBLE" : "SINGLE";
			playSound("brent.wav");
		}

		void textBox1_TextChanged(object sender, EventArgs e)
		{
			if (textBox1.Text.Length > 3)
			{
				int oldSelect = textBox1.SelectionStart;
				//Crop
				textBox1.Text = (textBox1.Text.Substring(textBox1.Text.Length - 3));
				textBox1.SelectionStart = oldSelect;
				return;
			}

			int input = -1;
			try
			{
				input = Convert.ToInt16(textBox1.Text);
			}
			catch (Exception)
			{
				//no handling necessary
			}
			Reset();
			if (input >= 0 && input < 256)
			{
				for (int i = 0; i < 256; i++)
				{
					if (input != i)
					{
						patternsToIgnore.Add(i);
					}
				}
			}
			ReCount();
			BufferedRefresh();
		}

		void button4_Click(object sender, EventArgs e)
		{
			if (!(e is MouseEventArgs))
			{
				return;
			}
			Form2.globalform = this;
			if (!subFormOpen)
			{
				subForm = new Form2();
				subForm.Show();
			}
			else
			{
				subForm.Focus();
			}
			subFormOpen = true;
			playSound("advanced.wav");
		}

		void button5_Click(object sender, EventArgs e)
		{
			if (!quietGrunty && !(e is MouseEventArgs))
			{
				return;
			}
			displayQuestions = !displayQuestions;
			button5.Text = displayQuestions ? "ANSWERS" : "QUESTIONS";
			BufferedRefresh();
			UpdateUnderline();
			if (!quietGrunty)
			{
				Random ran = new Random();
				var intran = -1;
				do
					intran = ran.Next(1, 4);

				while (intran == lastgrunt);
				lastgrunt = intran;
				playSound("grunt" + intran + ".wav");
			}
			quietGrunty = false;
		}

		void playSound(string fileName)
		{
			long result = 0;
			exitDelay = true;
			try
			{
				if (fileName.Equals("bgm.wav"))
				{
					System.Media.SoundPlayer player;
					try
					{
						player = new System.Media.SoundPlayer("wav/bgm.wav");
						player.PlayLooping();
					}
					catch (Exception)
					{
						//if the bgm fails to play we just go on without it
					}

					string wavPath = "wav\\select.wav";

					wavPath = Path.GetFullPath(wavPath);
					retStr.Length = 0;
					GetShortPathName(wavPath, retStr, retStr.Capacity);
					wavPath = retStr.ToString();
					retStr.Length = 0;
					result = preMciSendString(@"open " + wavPath + " type " + mciOpenType + " alias Brent" + fileName, retStr, 0, IntPtr.Zero);

				}
				else
				{
					//An already opened wav only needs to be rewound
					if (openedWavs.Contains(fileName))
					{
						preMciSendString(@"seek Brent" + fileName + " to 0", retStr, 255, IntPtr.Zero);
					}
					else
					{
						string wavPath = "wav\\" + fileName;
						wavPath = Path.GetFullPath(wavPath);
						retStr.Length = 0;
						GetShortPathName(wavPath, retStr, retStr.Capacity);
						wavPath = retStr.ToString();
						retStr.Length = 0;
						result = preMciSendString(@"open " + wavPath + " type " + mciOpenType + " alias Brent" + fileName, retStr, 0, IntPtr.Zero);
						openedWavs.Add(fileName);
					}
					//Random pitch and volume
					if (fileName.Equals("brent.wav") || fileName.Substring(0, 5).Equals("grunt") || fileName.Equals("advanced.wav"))
					{
						Random ran = new Random();
						int value = 0;
						if (fileName.Equals("brent.wav"))
							value = ran.Next(900, 1400);
						else if (fileName.Equals("advanced.wav"))
							value = ran.Next(800, 1100);
						else
							value = ran.Next(900, 1100);
						result = preMciSendString(@"Set Brent" + fileName + " speed " + value, retStr, 0, IntPtr.Zero);
						if (fileName.Equals("brent.wav"))
							value = ran.Next(90, 120);
						else
							value = ran.Next(90, 110);
						result = preMciSendString(@"setaudio Brent" + fileName + " volume to " + value, retStr, 0, IntPtr.Zero);
					}
					//Fixed SFX volume
					else
					{

						int volume = 100;
						if (fileName.Equals("exit.wav") || fileName.Equals("reset.wav")
						|| fileName.Equals("right.wav"))
							volume = 140;
						else
							volume = 400;
						preMciSendString(@"setaudio Brent" + fileName + " volume to " + volume, retStr, 0, IntPtr.Zero);
					}

					if (result != 0)
					{
						exitDelay = false;
					}

					preMciSendString(@"play Brent" + fileName, retStr, 0, IntPtr.Zero);
				}
			}
			catch (Exception)
			{
				exitDelay = false;
			}
		}

		void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			playSound("exit.wav");
			EternalBackgroundThread.Stop();
			if (exitDelay)
			{
				System.Threading.Thread.Sleep(2000);
			}
		}

		void Form1_KeyDown(object sender, KeyEventArgs e)
		{

		}

		void button1_KeyDown(object sender, KeyEventArgs e)
		{
		}

		void button2_KeyDown(object sender, KeyEventArgs e)
		{
		}

		void button3_KeyDown(object sender, KeyEventArgs e)
		{
		}

		void button4_KeyDown(object sender, KeyEventArgs e)
		{
		}

		void button5_KeyDown(object sender, KeyEventArgs e)
		{
		}

		void panel2_Paint(object sender, PaintEventArgs e)
		{
			if (bkfont == null)
				return;
			var graphicPoint = new PointF(0, 0);
			var brush = new SolidBrush(Color.Black);
			e.Graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			var searchText = "SEARCH STRING: " + searchString;
			var stringFormat = new StringFormat();
			brush.Color = deathSquareMod ? Color.Red : (searchForAnswers ? Color.Purple : Color.Black);
			if (compactMode == false)
				stringFormat.Alignment = StringAlignment.Near;
			else
			{
				stringFormat.Alignment = StringAlignment.Center;
				graphicPoint.X = panel2.Width / 2;
			}
			e.Graphics.DrawString(searchText, bkfont, brush, graphicPoint, stringFormat);
		}

		void UpdateUnderline()
		{
			if (searchString.Length <= 1 || markedQuestion < 0 || markedQuestion > 29 ||
				(searchForAnswers && displayQuestions) ||
				searchForAnswers && searchString.Length == 2)
			{
				panel3.Visible = false;
				return;
			}
			int y = deathSquareMod ? minAnswers[markedQuestion] : searchForAnswers ? markedAnswerFromSearchForAnswersMode : maxAnswers[markedQuestion];
			if (y < 0 || y > 2)
			{
				if (!displayQuestions)
				{
					panel3.Visible = false;
					return;
				}
			}
			panel3.Visible = true;
			panel3.Top = (markedQuestion + 1) * verspacing;
			string tmp;
			if (displayQuestions)
				tmp = questions[markedQuestion];
			else
				tmp = string.Format(new CultureInfo("en-US"), "{0}:{1:0.0}", answers[markedQuestion][y], (float)counters[markedQuestion][y] / validPatternCount * 100);
			tmp = tmp.ToUpper();
			int measuredWidth = (int)bogusGraphics.MeasureString(tmp, bkfont).Width - 6;
			panel3.Width = measuredWidth;

			if (displayQuestions)
				panel3.Left = (int)(horspacing * 1.57f + 10) - panel3.Width / 2;
			else
				panel3.Left = y * horspacing + (horspacing - panel3.Width) + 9;

		}

		public void triggerSearchStringUpdate()
		{
			MakeAllControlsLoseFocus();
			if (searchString.Length > searchMaxLength)
				searchString = searchString.Substring(1);
			SearchForSearchString();
			panel2.Refresh();
			if (compactMode)
			{
				BufferedRefresh();
				return;
			}
			UpdateUnderline();
		}

		void SearchForSearchString()
		{
			int subLength, length;
			int minLevenshtein = int.MaxValue;
			int levenshtein = int.MaxValue;
			int gap = int.MaxValue;
			int optimalIndex = -1;
			int lastLevenshtein = int.MaxValue;
			string original, other, shadow;

			bool changed = false;

			original = searchString;
			subLength = original.Length;
			if (subLength > searchMaxLength)
				return;
			var stringsToCompareTo = searchForAnswers && (!deathSquareMod) ? answersMod : questionsMod;
			for (int i = 0, n = stringsToCompareTo.Count; i < n; i++)
			{
				other = stringsToCompareTo[i];

				length = other.Length;
				for (int m = 0; m < length-subLength+1; m++)
				{
					shadow = other.Substring(m,Math.Min(length-m,subLength));
					levenshtein = LevenshteinDistance.Compute(shadow, original);
					if (searchForAnswers && (!deathSquareMod))
					{
						//Roughly have substring be 3x as important as any other letter and weigh in the startswith-search value
						levenshtein *= 3;
						if (other.StartsWith(original))
							levenshtein--;
						if (other.Equals(original))
							levenshtein--;
					}

					if (levenshtein <= minLevenshtein)
					{
						changed = true;
						minLevenshtein = levenshtein;
						optimalIndex = i;
					}
				}
				if (changed && lastLevenshtein == minLevenshtein)
				{
					gap = lastLevenshtein;
				}
				lastLevenshtein = minLevenshtein;
				changed = false;
			}
			if (minLevenshtein == gap)
			{
				markedQuestion = -1;
				markedAnswerFromSearchForAnswersMode = -1;
				return;
			}
			if (searchForAnswers && (!deathSquareMod))
			{
				markedQuestion = optimalIndex / 3;
				markedAnswerFromSearchForAnswersMode = optimalIndex % 3;
				return;
			}
			markedQuestion = optimalIndex;
			markedAnswerFromSearchForAnswersMode = -1;
		}

		void panel3_Paint(object sender, PaintEventArgs e)
		{
			Pen squigglypen = new Pen(deathSquareMod ? Color.Red : Color.Purple, 3);
			panel3.Height = 3;
			e.Graphics.DrawLine(squigglypen, new Point(0, 0), new Point(panel3.Width, 0));
		}

		void textBox1_Enter(object sender, EventArgs e)
		{
			messageFilter.Enabled = false;
		}

		void textBox1_Leave(object sender, EventArgs e)
		{
			messageFilter.Enabled = true;
		}

		void panel3_Click(object sender, EventArgs e)
		{
			MakeAllControlsLoseFocus();
		}

		void panel2_Click(object sender, EventArgs e)
		{
			MakeAllControlsLoseFocus();
		}

		void textBox1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				textBox1.Text = "";
				e.SuppressKeyPress = true;
			}
		}

		void Form1_ResizeBegin(object sender, EventArgs e)
		{
		}

		void Form1_ResizeEnd(object sender, EventArgs e)
		{
			if (compactMode && WindowState != FormWindowState.Minimized)
			{
				lastCompactHeigth = Height;
				lastCompactWidth = Width;
			}
		}

		public void triggerCompactToggleSpecial()
		{
			suspendResizeProc = true;
			Width = compactMode ? lastStandardWidth : lastCompactWidth;
			Height = compactMode ? lastStandardHeight : lastCompactHeigth + 1;//After the first Buffered refresh we lose one pixel so we must keep track of that 
			suspendResizeProc = false;
			compactMode = !compactMode;
			ChangeCompactMode();
			Height -= 1;
		}

		protected override void WndProc(ref Message message)
		{
			if (message.Msg == 0x112)
			{
				int sc = (message.WParam.ToInt32() & 0xFFF0);
				if (sc == 0xF030)
				{
					triggerCompactToggleSpecial();
					return;
				}
			}

			base.WndProc(ref message);
		}

		void Form1_Resize(object sender, EventArgs e)
		{
			if (suspendResizeProc || WindowState == FormWindowState.Minimized)
				return;
			bool needToUpdate = false;
			if (Width < 700 && Height < 380)
				needToUpdate = true;
			else
				needToUpdate = false;

			if (needToUpdate != compactMode)
			{
				compactMode = needToUpdate;
				ChangeCompactMode();

			}
			if (Width <= minWidth)
				Width = minWidth;
			if (Height <= minHeight)
				Height = minHeight;
			if (compactMode)
				UpdatePos();

		}

		void UpdatePos()
		{
			//Buttons
			button6.Left = Width * 2 / 7 - button6.Width / 2 - 9;
			button6.Top = button7.Top = Height - button6.Height - 50 
				+ (350-Height)/22;
			button7.Left = Width * 5 / 7 - button7.Width / 2 - 9;

			panel2.Top = Height / 14 - 2;
			panel2.Left = Width / 2 - panel2.Width / 2 - 8;

			panel1.Top = panel1.Height + Height / 3 - (380 - Height) * (380 - Height) / 2500+3;
			panel1.Left = Width / 2 - horspacing / 2 - 6;

		}

		void ChangeCompactMode()
		{
			if (compactMode)
			{
				panel2.Parent = this;
			}
			else
			{
				panel2.Parent = panel1;
				UpdateUnderline();
			}
			BufferedRefresh();
			panel2.Left = 107;
			panel2.Top = 434;
			//General
			panel1.Left = 11;
			panel1.Top = 46;
			panel1.Width = compactMode ? horspacing : 1012;
			panel1.Height = compactMode ? 14 : 473;
			//Controls for standard mode
			button1.Visible =
			button2.Visible =
			button3.Visible =
			button4.Visible =
			button5.Visible =
			label1.Visible =
			label2.Visible =
			textBox1.Visible = !compactMode;

			//Controls for compact mode
			button6.Visible =
			button7.Visible = compactMode;

		}

		void button6_Click(object sender, EventArgs e)
		{
			string old = searchString;
			triggerAddKnownInfo(true, true);
			if (!old.Equals(searchString))
			{
				triggerSearchStringUpdate();
			}
		}

		void button7_Click(object sender, EventArgs e)
		{
			string old = searchString;
			triggerAddKnownInfo(false, true);
			if (!old.Equals(searchString))
			{
				triggerSearchStringUpdate();
			}
		}

		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button invisibleButton;
		private System.Windows.Forms.Button button7;
		private System.Windows.Forms.Button button6;
	}
}
