namespace IngameText
{
	/// <summary>
	/// チュートリアル
	/// </summary>
	public class TutorialText
	{
		/// <summary>
		/// Each tutorial step has its own entry, in display order.
		/// </summary>
		public string[] Descriptions{get;private set;}

	}

}
