namespace FurnaceFun1
{
	//What the user knows of one answer: it is correct, or it is not
	public class KnownInfo
	{
		public int Question;
		public int Answer;
		public bool KnowCorrect;

		public KnownInfo(int question, int answer, bool knowCorrect)
		{
			Question = question;
			Answer = answer;
			KnowCorrect = knowCorrect;
		}
	}
}
