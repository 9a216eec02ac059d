namespace IngameText
{
	/// <summary>
	/// アイテムショップ
	/// </summary>
	public class ItemShopText
	{
		/// <summary>
		/// A list of tips, one entry per tip; the order is set by the data loaded in.
		/// </summary>
		public string[] Tips{get;private set;}
	}
}
