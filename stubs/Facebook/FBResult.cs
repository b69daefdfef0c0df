// Stands in for the Facebook SDK's FBResult: the answer to a request, an error or a JSON text.
namespace Facebook
{
	public class FBResult
	{
		private string strText;
		private string strError;

		public FBResult(string text, string error = null)
		{
			strText = text;
			strError = error;
		}

		public string Text
		{
			get { return strText; }
		}

		public string Error
		{
			get { return strError; }
		}
	}
}
