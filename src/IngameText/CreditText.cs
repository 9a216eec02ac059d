/*
 * Holds the credit screen strings as get-only properties; nothing here assigns them.
 */
namespace IngameText
{
	/// <summary>
	/// クレジット
	/// </summary>	
	public class CreditText
	{
		public string Title{get;private set;}
		public string Center{get;private set;}
		public string Review{get;private set;}
		public string Support{get;private set;}
	}

}
