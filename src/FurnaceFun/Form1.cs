/*
 * Narrows down which entries of a fixed table of answer patterns fit a 30-question, three-answer
 * quiz. At load, each hex pattern string is decoded into 30 two-bit answers. The player's clicks
 * become KnownInfo facts that filter those patterns. ReCount runs ActualCount to tally how often
 * each answer occurs per question among the surviving patterns. It then rebuilds knownInfos from
 * those tallies and records the most and least frequent answer per question for highlighting and
 * search. Undo works on list copies kept in lastKnownInfos and doubleBackup, and sound goes
 * through MCI command strings built from short path names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Text;

namespace FurnaceFun1
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Used to post a key-down straight to a button handle so it reacts as if pressed.
		/// </summary>
		[DllImport("user32.dll")]
		extern static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Takes MCI command strings such as open, seek, setaudio and play; returns 0 on success,
		/// which playSound checks.
		/// </summary>
		[DllImport("winmm.dll")]
		private static extern int mciSendString(string command, StringBuilder buffer, int bufferSize, IntPtr hwndCallback);

		/// <summary>
		/// Fills shortPath with the short form of path, so the MCI command strings receive a path
		/// without spaces.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)]string path, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath, int shortPathLength);
		/// <summary>
		/// Every MCI command goes through this single wrapper.
		/// </summary>
		private static int preMciSendString(string command, StringBuilder buffer, int bufferSize, IntPtr hwndCallback)
		{
			return mciSendString(command, buffer, bufferSize, hwndCallback);
		}

		/// <summary>
		/// Device type inserted into every MCI open command.
		/// </summary>
		private string mciOpenType = "MPEGVideo";
		public static int preferredPattern = -1;
		public static List<int> patternsToIgnoreFromSubDialog = null;

		/// <summary>
		/// Static so other forms can share the font; loaded lazily by BufferedRefresh, which falls
		/// back to a system font if the file cannot be loaded.
		/// </summary>
		public static Font bkfont = null;
		/// <summary>
		/// Pixel size of one answer column and one text row. Clicks map to cells by dividing by
		/// these, e.g. X=650 gives (650-20)/300 = column 2.
		/// </summary>
		public static int horspacing = 300, verspacing = 14;
		public static bool doubleClickMode = true, subFormOpen = false;
		/// <summary>
		/// One shared buffer for short path results and MCI replies; it is cleared by setting
		/// Length to 0 before each reuse.
		/// </summary>
		private static StringBuilder retStr = new StringBuilder(255);
		/// <summary>
		/// Search strings longer than this are trimmed from the front. It is 16 only when searching
		/// answers without deathSquareMod, otherwise 10.
		/// </summary>
		private static int searchMaxLength = 10;
		private bool searchForAnswers, firstPaint = true, compactMode;
		/// <summary>
		/// -1 means nothing is marked. The answer index is only meaningful while searching answers.
		/// </summary>
		int markedQuestion = -1, markedAnswerFromSearchForAnswersMode = -1;
		/// <summary>
		/// Starts at 256 rather than 0, so the first ReCount does not take its Reset branch.
		/// </summary>
		int validPatternCount = 256;
		List<List<string>> answers;
		/// <summary>
		/// One list of 30 values per pattern, each value 0..3, indexed by question.
		/// </summary>
		List<List<byte>> decodedPatterns;
		/// <summary>
		/// counters[question][answer] is the number of surviving patterns that give that answer;
		/// rebuilt by ActualCount.
		/// </summary>
		List<List<byte>> counters;
		List<KnownInfo> knownInfos;
		/// <summary>
		/// Per question, the index of the most frequent answer; 0xFF until the first ReCount.
		/// </summary>
		List<byte> maxAnswers;
		int lastgrunt = -1;
		bool lastCommandWasToUndo = false;//Combines indirect and direct UNDO's
		/// <summary>
		/// Holds the state that the last undo replaced, so a second undo in a row swaps it back.
		/// </summary>
		List<KnownInfo> doubleBackup;
		/// <summary>
		/// The previous click; repeating the same question, answer and verdict undoes it instead of
		/// adding it again.
		/// </summary>
		KnownInfo lastClick;
		bool exitDelay = true;
		List<string> questions;
		List<string> questionsMod;
		/// <summary>
		/// All answers flattened in question order, so entry i is question i / 3, answer i % 3.
		/// </summary>
		List<string> answersMod;
		/// <summary>
		/// A 1x1 bitmap context used only to measure text widths for the underline.
		/// </summary>
		Graphics bogusGraphics;
		MessageFilter messageFilter;
		public static string searchString = "";
		bool deathSquareMod;
		/// <summary>
		/// Per question, the index of the least frequent answer; in deathSquareMod this answer is
		/// marked instead of the most frequent one.
		/// </summary>
		List<byte> minAnswers;
		PrivateFontCollection pfc;

		bool quietGrunty;
		bool supressNextMakeAllControlsLoseFocus;
		/// <summary>
		/// MCI aliases already opened; these are only rewound and replayed.
		/// </summary>
		List<string> openedWavs = new List<string>();

		/// <summary>
		/// Window sizes remembered for switching between compact and standard layout.
		/// </summary>
		int lastCompactWidth = 300;
		int lastCompactHeigth = 140;
		int lastStandardWidth = 973;
		int lastStandardHeight = 565;
		int minWidth = 180, minHeight = 100;

		List<KnownInfo> lastKnownInfos;
		List<int> patternsToIgnore;
		private Form2 subForm;
		private bool displayQuestions;
		private Bitmap buffer;
		private bool suspendResizeProc;

		public Form1()
		{
			InitializeComponent();
		}

		void Form1_Load(object sender, EventArgs e)
		{
			InitStuff();
		}

		/// <summary>
		/// Reads two hex characters at a time and takes two bits per answer; bytesSuccessfullyRead
		/// == 0 forces the first read. Traced: the first answer is the top two bits of chars 6-7.
		/// Then chars 4-5, 2-3 and 0-1 give four answers each, low bits first. lettersRead then
		/// reaches -2, and since 0 % 8 == 0 it jumps to 14. Chars 14-15, 12-13, 10-11 and 8-9
		/// follow the same way. Then 6 + 2 = 8 jumps it to 22, and one final answer comes from the
		/// low bits of chars 22-23, for 30 in all.
		/// </summary>
		List<byte> decodePattern(string pattern)
		{
			var result = new List<byte>();
			bool debugging = false;

			byte b = 0x00;
			byte converted = 0x00;
			int mod = 3;
			int lettersRead = 6;//where we are in the entire string
			int bytesSuccessfullyRead = 0;
			do
			{
				// A new byte is read whenever its four two-bit fields have been used.
				if (mod == 0 || bytesSuccessfullyRead == 0)
				{
					string s = pattern.Substring(lettersRead, 2);
					b = Convert.ToByte(s, 16);
					if (debugging)
					{
						Console.WriteLine("b is {0}, from {1}", b, s);
					}
					// mod is 3 on the very first pass, so the mod == 3 branch below replaces this
					// value with the top bits.
					converted = (byte)(b & 0b00000011);
				}

				if (mod == 1)
				{
					converted = (byte)((b & 0b00001100) >> 2);
				}
				if (mod == 2)
				{
					converted = (byte)((b & 0b00110000) >> 4);
				}
				if (mod == 3)
				{
					converted = (byte)((b & 0b11000000) >> 6);
				}
				mod++;
				bytesSuccessfullyRead++;

				// After four fields, the read position steps back one byte (two characters).
				if (mod == 4)
				{
					mod = 0;
					lettersRead -= 2;
					//we need to increase the letters read by 16 if the total amount of letters read till now plus two is divisible by 8
					if ((lettersRead + 2) % 8 == 0)
					{
						lettersRead += 16;
					}
				}
				if (debugging)
				{
					Console.WriteLine("Added {0}", converted);
				}
				result.Add(converted);
			} while (bytesSuccessfullyRead < 30);
			return result;
		}

		void button1_Click(object sender, EventArgs e)
		{
			if (!(e is MouseEventArgs))
			{
				return;
			}
			// The old count decides which sound plays: equal or fewer patterns count as narrowing.
			int previousValidPatternCount = validPatternCount;
			bool special = false;
			// With no patterns left, the ReCount below calls Reset. Reset clears the just-restored
			// infos while copying them into lastKnownInfos, so a second UndoLast brings them back.
			if (validPatternCount == 0)
				special = true;
			//We Undo and recount, rather than read counters from the undo
			UndoLast();
			ReCount();
			if (special)
				UndoLast();

			// The same sound choice as a panel click: none left is wrong, exactly one is right.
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

		/// <summary>
		/// Entry points for other forms, which change the static ignore list or search string and
		/// need the tallies and drawing redone.
		/// </summary>
		public void externTriggerRefresh()
		{
			ReCount();
			BufferedRefresh();
		}

		public void externTriggerReset()
		{
			Reset();
			BufferedRefresh();
		}

		public void changeSearchMode()
		{
			searchForAnswers = !searchForAnswers;

			// deathSquareMod always searches questions, so it keeps the shorter limit.
			if (deathSquareMod)
				searchMaxLength = 10;
			else
				searchMaxLength = searchForAnswers ? 16 : 10;
			// Trims from the end so the string fits the new limit; e.g. 14 characters become 10
			// when leaving answer search.
			searchString = searchString.Substring(0, Math.Min(searchMaxLength, searchString.Length));

			triggerSearchStringUpdate();

			panel2.Refresh();
		}

		/// <summary>
		/// Marks the least likely answer instead of the most likely one, and switches search back
		/// to questions.
		/// </summary>
		public void toggleDeathSquareMod()
		{
			deathSquareMod = !deathSquareMod;

			if (deathSquareMod)
				searchMaxLength = 10;
			else
				searchMaxLength = searchForAnswers ? 16 : 10;
			searchString = searchString.Substring(0, Math.Min(searchMaxLength, searchString.Length));
			triggerSearchStringUpdate();

			panel2.Refresh();
			// Repaints the underline, whose pen colour depends on the mode.
			panel3.Refresh();
		}

		//Needed for Undo
		void UndoLast()
		{
			// Clears the remembered click so the next identical click is taken as new input, not
			// as another undo.
			lastClick.Question = -1;
			// Two undos in a row swap the lists, so the second one redoes what the first undid.
			if (lastCommandWasToUndo)
			{
				var temp = knownInfos;
				knownInfos = doubleBackup;
				doubleBackup = temp;
			}
			else
			{
				// Keeps the current state for a following undo, then restores a fresh copy of the
				// saved list.
				doubleBackup = knownInfos;
				knownInfos = new List<KnownInfo>();
				foreach (var item in lastKnownInfos)
				{
					knownInfos.Add(item);
				}
			}
			lastCommandWasToUndo = true;
		}

		/// <summary>
		/// Order matters here. The bitmap buffer must exist before any BufferedRefresh. maxAnswers
		/// and minAnswers must hold 30 slots before ReCount indexes them. Patterns must be decoded
		/// before the first ReCount.
		/// </summary>
		void InitStuff()
		{
			List<string> patterns = new List<string>()
			{
				"8A4652805860695A00000006","A291948096181A5600000004","A8A465002586069500000006","6A291940896181A500000004","5A8A46402258606900000006","56A291808896181A00000005",
				"95A8A4406225860600000006","A56A29009889618100000006","695A8A40A622586000000005","1A56A2806988961800000004","0695A8801A62258600000006","81A56A008698896100000004",
				"60695A8021A6225800000006","181A56808869889600000006","86069580A21A622500000006","6181A540A886988900000005","586069406A21A62200000006","96181A409A88698800000005",
				"2586068066A21A6200000004","8961818019A8869800000006","22586040866A21A600000005","88961800619A886900000006","622586009866A21A00000004","988961802619A88600000004",
				"A622584009866A2100000006","6988960082619A8800000004","1A622580209866A200000005","86988940482619A800000006","21A622409209866A00000006","88698880A482619A00000006",
				"A21A6200A920986600000004","A88698802A48261900000005","6A21A6004A92098600000005","9A88698052A4826100000005","66A21A4054A9209800000004","19A88680152A482600000005",
				"866A2180454A920900000006","619A88409152A48200000006","9866A200A454A92000000005","2619A88069152A4800000006","09866A009A454A9200000004","82619A80269152A400000005",
				"2098668049A454A900000004","482619801269152A00000004","92098640049A454A00000006","A48261808126915200000004","A92098402049A45400000006","2A4826008812691500000004",
				"4A92098022049A4500000004","52A482400881269100000005","54A92080422049A400000005","152A48005088126900000004","454A92001422049A00000004","9152A4800508812600000005",
				"A454A9004142204900000005","69152A405050881200000004","9A454A801414220400000004","269152800505088100000004","49A454800141422000000006","126915008050508800000006",
				"049A4540A014142200000005","812691406805050800000006","2049A4409A01414200000005","881269006680505000000006","22049A4099A0141400000005","088126806668050500000006",
				"42204980999A014100000004","508812402666805000000004","142204800999A01400000004","050881000266680500000005","4142204040999A0100000005","505088005026668000000006",
				"14142200940999A000000004","050508802502666800000006","014142008940999A00000005","805050806250266600000004","A01414001894099900000004","680505000625026600000004",
				"9A0141400189409900000005","668050404062502600000006","99A014009018940900000004","666805002406250200000005","999A01404901894000000006","266680409240625000000006",
				"0999A000A490189400000004","026668002924062500000005","40999A004A49018900000005","502666805292406200000005","9409998054A4901800000005","250266405529240600000005",
				"89409980554A490100000006","625026409552924000000006","18940980A554A49000000006","06250240A955292400000006","01894080AA554A4900000004","406250002A95529200000005",
				"901894004AA554A400000004","2406250012A9552900000004","4901894004AA554A00000006","92406240812A955200000006","A4901880A04AA55400000006","29240600A812A95500000006",
				"4A490180AA04AA5500000006","52924040AA812A9500000006","54A49000AAA04AA500000005","552924006AA812A900000005","554A49005AAA04AA00000005","9552924056AA812A00000005",
				"A554A48055AAA04A00000006","A9552900956AA81200000004","AA554A40255AAA0400000004","2A9552800956AA8100000006","4AA554808255AAA000000005","12A9550060956AA800000004",
				"04AA554018255AAA00000006","812A9540860956AA00000006","A04AA540A18255AA00000006","A812A940A860956A00000006","AA04AA40AA18255A00000006","AA812A80AA86095600000006",
				"AAA04A80AAA1825500000005","6AA812806AA8609500000004","5AAA04801AAA182500000006","56AA810086AA860900000006","55AAA040A1AAA18200000004","956AA800286AA86000000006",
				"255AAA008A1AAA1800000006","0956AA80A286AA8600000004","8255AA8028A1AAA100000005","60956A804A286AA800000005","18255A80528A1AAA00000005","8609568054A286AA00000005",
				"A18255805528A1AA00000005","A8609540554A286A00000005","AA18254055528A1A00000005","AA8609405554A28600000005","AAA18240555528A100000004","6AA8608015554A2800000005",
				"1AAA18004555528A00000005","86AA8600515554A200000006","A1AAA1809455552800000004","286AA8402515554A00000004","8A1AAA000945555200000005","A286AA804251555400000006",
				"28A1AA809094555500000004","4A286A802425155500000005","528A1A804909455500000005","54A286805242515500000005","5528A1805490945500000005","554A28405524251500000005",
				"55528A005549094500000005","5554A2805552425100000006","555528809554909400000005","15554A006555242500000005","455552805955490900000005","515554805655524200000005",
				"945555005595549000000005","251555405565552400000005","094555405559554900000006","425155409556555200000004","909455402555955400000005","242515404955655500000006",
				"490945409255595500000004","524251402495565500000005","549094404925559500000005","552425005249556500000005","554909405492555900000005","555242405524955600000006",
				"955490809549255500000005","655524006552495500000004","595549001954925500000004","565552400655249500000005","559554804195492500000005","556555005065524900000005",
				"555955405419549200000005","955655405506552400000005","255595405541954900000004","495565401550655200000006","925559408554195400000005","249556406155065500000004",
				"492555801855419500000005","524955404615506500000005","549255405185541900000004","552495401461550600000005","954925404518554100000004","655249401146155000000004",
				"195492400451855400000006","065524808114615500000005","419549006045185500000006","506552409811461500000004","541954802604518500000004","550655000981146100000005",
				"554195404260451800000006","155065409098114600000005","855419406426045100000005","615506405909811400000005","185541805642604500000005","461550405590981100000006",
				"518554009564260400000006","14615500A559098100000004","451855402956426000000006","114615408A55909800000006","04518540A295642600000004","8114614028A5590900000006",
				"604518408A29564200000005","98114600628A559000000005","2604518058A2956400000004","098114401628A55900000006","42604500858A295600000006","90981140A1628A5500000004",
				"642604402858A29500000006","590981008A1628A500000005","5642604062858A2900000004","5590980018A1628A00000005","95642600462858A200000005","A5590980518A162800000004",
				"295642401462858A00000005","8A5590804518A16200000004","A29564001146285800000005","28A5590044518A1600000006","8A2956409114628500000004","628A5580244518A100000004",
				"58A295400911462800000006","1628A5408244518A00000004","858A29402091146200000005","A1628A404824451800000004","2858A2801209114600000004","8A1628800482445100000005",
				"62858A004120911400000006","18A162809048244500000005","462858806412091100000006","518A16009904824400000005","146285806641209100000005","4518A1405990482400000006",
				"114628409664120900000005","44518A006599048200000005","911462805966412000000005","244518805659904800000004","091146001596641200000006","824451808565990400000006",
				"20911440A159664100000006","48244500A856599000000005","120911406A15966400000006","048244409A85659900000006","41209100A6A1596600000005","9048244069A8565900000006",
				"641209009A6A159600000006","99048240A69A856500000005","6641208069A6A15900000006","599048009A69A85600000006","96641200A69A6A1500000005","6599048069A69A8500000004",
				"596641001A69A6A100000006","56599040869A69A800000005","1596640061A69A6A00000004","856599001869A69A00000006"
			};
			decodedPatterns = new List<List<byte>>();
			knownInfos = new List<KnownInfo>();
			lastClick = new KnownInfo(-1, -1, false);
			patternsToIgnore = new List<int>();
			patternsToIgnoreFromSubDialog = new List<int>();
			lastKnownInfos = new List<KnownInfo>();
			// The filter is switched off while the text box has focus and on again when it loses
			// focus.
			messageFilter = new MessageFilter(this);
			panel3.Visible = false;


			EternalBackgroundThread.Start();
			// Sized once from panel1 at load; all drawing goes to this bitmap and is copied to the
			// panel on Paint.
			buffer = new Bitmap(panel1.Width, panel1.Height);
			bogusGraphics = Graphics.FromImage(new Bitmap(1, 1));
			Application.AddMessageFilter(messageFilter);
			DoubleBuffered = true;
			// Starts the looping background music and opens the select sound.
			playSound("bgm.wav");


			maxAnswers = new List<byte>();
			minAnswers = new List<byte>();
			for (int i = 0; i < 30; i++)
			{
				maxAnswers.Add(0xFF);
				minAnswers.Add(0xFF);
			}

			answers = new List<List<string>>
			{
				new List<string>{ "tuna ice cream", "salted slug", "mouldy cheese" },
				new List<string>{ "baked beans", "engine oil", "rancid milk" },
				new List<string>{ "the trashcan", "saggy maggy's boutique", "the witches warehouse" },
				new List<string>{ "hog breath", "cauldron butt", "jelly belly" },
				new List<string>{ "putrid parrot puke", "sweaty gorilla feet", "freshly burst boils" },
				new List<string>{ "ghastly grey", "dung brown", "gruesome green" },
				new List<string>{ "loogie flicking", "belly barging", "broomstick riding" },
				new List<string>{ "cauldron college", "fat hag high", "st dungball's school" },
				new List<string>{ "blowing balloons up with her butt", "performing a scary striptease",
					"eating a bucket of beans" },
				new List<string>{ "rat bagels", "spider pancakes", "tadpoles on toast" },
				new List<string>{ "dog dung burgers", "slug stew", "maggot pie" },
				new List<string>{ "eyeball ice cream", "cockroaches and cream", "rat sorbet" },
				new List<string>{ "rotting fish", "smelly socks", "dirty undies" },
				new List<string>{ "an eyeball flower", "a verruca plant", "a loogie bush" },
				new List<string>{ "streaky brown", "spotty purple", "sweaty yellow" },
				new List<string>{ "saggy maggy", "sweaty betty", "fatty hatty" },
				new List<string>{ "fat hag monthly", "warty girls weekly", "big butts and guts" },
				new List<string>{ "camel spit milkshake", "smoothie elephant sweat", "cold worm juice" },
				new List<string>{ "in a dumpster", "on a pile of treasure", "in a pig sty" },
				new List<string>{ "biggest butt", "dirtiest undies", "sweatiest socks" },
				new List<string>{ "sitting on her broomstick", "posing in her longjohns",
					"polishing her crystal ball" },
				new List<string>{ "collecting dragon teeth", "bursting boils", "flying radio controlled bats" },
				new List<string>{ "greasy grant", "dirty berty", "undead ed" },
				new List<string>{ "a baby dragon", "a greasy warthog", "a mad vulture" },
				new List<string>{ "a shrunken head", "a loogie filled hanky", "a dragon's foot" },
				new List<string>{ "a scary teddy bear", "a huge sweaty baboon", "her dirty undies" },
				new List<string>{ "lardmaster 2000", "rough rider deluxe", "super gutlifter pro" },
				new List<string>{ "massive bloomers", "a flea circus", "reinforced girdle" },
				new List<string>{ "legchomper", "ripper", "bignacka" },
				new List<string>{ "grunty and the monster mob", "grunty and the broomstick boys",
					"grunty and the cauldron crew" }
			};


			questions = new List<string>
			{
				"Remember before you lose, What type of toothpaste do I use?",
				"Look at my hair, see it flow, what's it washed with, do you know?",
				"Grunty's got a beautiful pose, where do I get my delightful clothes?",
				"Banjo's stupid Grunty's cool, what was my name at witches' school?",
				"Do you know, and can you tell, what on earth's my favorite smell?",
				"Guess this right or you may lose, what's the only color I'd choose?",
				"Look at my build, muscles taut, What’s my most enjoyable sport?",
				"We didn't wash, there was no pool, where did I go to witch school?",
				"Here are 3 answers 1 you’ll pick, What’s my amazing party trick?",
				"I like 'em fried, they're quite a treat, what for breakfast do I eat?",
				"I really wish I was thinner, what does Grunty like for dinner?",
				"A little more, it wouldn't hurt, what would I have for dessert?",
				"I cannot lie, I can tell the truth, What’s hanging from my bedroom roof?",
				"A lovely specimen in its pot, It’s by my bed what have I got?",
				"How dare you look, stop that stare, What color undies do I wear?",
				"'Cuz of all those spells I lend, whom at school was my best friend?",
				"The news stand is where I've been, what's my favorite magazine?",
				"Is it this, now let me think, what is Grunty's favorite drink?",
				"I usually curl up in a heap, Where does Grunty like to sleep?",
				"My looks at school were never thin, What award did I always win?",
				"Fat Hag Monthly thinks I’m hot, What did I do on the cover shot?",
				"Apart from doing stupid rhymes, What’s another of my pastimes?",
				"Grunty’s cute she’s quite a dame, What was my first boyfriend's name?",
				"Don't be smart, you've not won yet, when I was small, what was my pet?",
				"It keeps me safe and free from harm, what have I as a lucky charm?",
				"I like a cuddle and a fight, What do I take to bed at night?",
				"Across the sky I love to glide, what type of broomstick do I ride?",
				"I’m not pretty I’m quite a mess, What do I hide under my dress?",
				"Let's see if your memory's foggy, What's the name of my pet doggy?",
				"You want to hear us I can tell, In which band do I sing so well?"
			};

			// Uppercase copies are what SearchForSearchString compares against.
			questionsMod = new List<string>();
			for (int a = 0; a < 30; a++)
			{
				questionsMod.Add(questions[a].ToUpper());
			}

			//Convert to uppercase for searching

			answersMod = new List<string>();
			for (int y = 0; y < 30; y++)
			{
				for (int x = 0; x < 3; x++)
				{
					answersMod.Add(answers[y][x].ToUpper());
				}
			}

			foreach (string item in patterns)
			{
				decodedPatterns.Add(decodePattern(item));
			}

			ReCount();
			BufferedRefresh();
		}

		/// <summary>
		/// A pattern survives when, for every fact, (pattern answer == fact answer) matches
		/// KnowCorrect. For example, a fact "question 4 is not answer 2" rejects every pattern with
		/// a 2 at index 4. Patterns listed in patternsToIgnore are always skipped. The sub-dialog
		/// list is skipped only when ignoreBoth is set.
		/// </summary>
		void ActualCount(bool ignoreBoth)
		{
			//1. going through every pattern
			//2. for each: loop over knowledge
			//3. skip everything that is not compatible.

			bool isPatternValid = true;
			//going through every pattern

			counters = new List<List<byte>>();
			for (int i = 0; i < 30; i++)
			{
				counters.Add(new List<byte> { 0, 0, 0 });
			}

			validPatternCount = 0;
			for (int i = 0; i < decodedPatterns.Count; i++)
			{
				if (patternsToIgnore.Contains(i))
					continue;
				if (ignoreBoth && patternsToIgnoreFromSubDialog.Contains(i))
					continue;

				isPatternValid = true;
				//going through every knowledge
				foreach (var k in knownInfos)
				{
					//if at any point the pattern does not fit, we can discard it completely
					if ((decodedPatterns[i][k.Question] == k.Answer) != k.KnowCorrect)
					{
						isPatternValid = false;
						break;
					}
				}

				//This pattern was valid, thus we add it to counter
				if (isPatternValid)
				{
					for (int j = 0; j < 30; j++)
					{
						// Each pattern's value per question is used directly as the answer index.
						counters[j][decodedPatterns[i][j]]++;
					}
					validPatternCount++;
				}
			}
		}

		/// <summary>
		/// Tallies the patterns, then replaces knownInfos with the facts the tallies imply. User
		/// facts survive only as far as the counts bear them out.
		/// </summary>
		void ReCount()
		{
			// A previous count that found nothing left clears all facts first, so counting
			// restarts from an open state.
			if (validPatternCount == 0)
			{
				Reset();
			}
			ActualCount(true);

			// Rebuilt from the counts. For example, counters {5,0,3} with 8 patterns adds "answer
			// 1 is wrong" and nothing marked right.
			knownInfos = new List<KnownInfo>();
			int max = 0;
			int min = int.MaxValue;

			byte maxWhere = 0xFF;//used for highlighting the most likely answers
			byte minWhere = 0xFF;//used for death square mod

			for (int y = 0; y < 30; y++)
			{
				max = 0;
				min = int.MaxValue;
				for (int x = 0; x < 3; x++)
				{
					//If nothing illuminated for this question
					//then we know the answer to this question 
					//is not this, and is therefore definitive.
					if (counters[y][x] == 0)
					{
						knownInfos.Add(new KnownInfo(y, x, false));
					}

					// When no pattern survives, every count is 0 and equals validPatternCount, so
					// each answer gets both a wrong and a right fact.
					if (counters[y][x] == validPatternCount)
					{
						knownInfos.Add(new KnownInfo(y, x, true));
					}

					// Strict comparisons keep the first answer on ties. With {3,3,2}, the max
					// stays at 0, and with {1,0,0} the min stays at 1.
					if (counters[y][x] > max)
					{
						max = counters[y][x];
						maxWhere = (byte)x;
					}
					if(counters[y][x] < min)
					{
						min = counters[y][x];
						minWhere = (byte)x;
					}
				}
				maxAnswers[y] = maxWhere;
				minAnswers[y] = minWhere;
			}

			// Moves the underline, because the marked answer may have changed.
			UpdateUnderline();
		}

		/// <summary>
		/// Writes each decoded pattern as digits in groups of three to patterns.txt and the
		/// console. The tallies are added onto counters as they stand, then printed per question.
		/// </summary>
		void DoStuff()
		{
			int i = 0, j = 0;
			int ante = 0;
			string s;
			using (var file = new StreamWriter("patterns.txt"))
			{
				foreach (var thispattern in decodedPatterns)
				{
					//i keeps track of the pattern we're counting
					//the number shown is i * 8 with its two bytes swapped
					ante = i * 8;
					// Swaps the two low bytes of i * 8; e.g. i = 3 gives 24 = 0x0018, shown as
					// 1800.
					ante = ((ante & 255) << 8) + (ante >> 8);

					s = $"Pattern #{i,3} (aka {ante:X4}): ";
					j = 0;
					foreach (var chosenelemnt in thispattern)
					{
						//every decodedpattern only has 30, no exceptions
						s += chosenelemnt;
						Console.Write("{0}", chosenelemnt);
						//append a space after three
						if (j % 3 == 2)
						{
							s += " ";
						}
						counters[j][chosenelemnt]++;
						j++;
					}
					file.WriteLine(s);
					Console.WriteLine("");
					i++;
				}
			}

			for (int k = 0; k < 30; k++)
			{
				Console.WriteLine("Question #{0,2}: 0:{1}, 1:{2}, 2:{3}",
					k + 1, counters[k][0], counters[k][1], counters[k][2]);
			}

			// Widens the console so the answer columns fit on one line.
			Console.WindowWidth += 70;

			for (int k = 0; k < 30; k++)
			{
				Console.WriteLine("Q#{0,2}: {4,35}:{1,3}, {5,35}:{2,3}, {6,35}:{3,3}",
					k + 1, counters[k][0], counters[k][1], counters[k][2], answers[k][0], answers[k][1], answers[k][2]);
			}
		}
	}
}
