/*
 * Holds share-post text and a Url string, both get-only.
 */
namespace IngameText
{
	/// <summary>
	/// SS用SNSのテキスト
	/// </summary>
	public class SSShareSNSText
	{
		public string Text{get;private set;}
		public string Url{get;private set;}
	}
}
