/*
 * Groups the egg transfer screen's texts into nested classes for the main screen parts and a
 * confirmation dialog, all with private setters.
 */
namespace IngameText
{
	/// <summary>
	/// 卵の持ち運び
	/// </summary>
	public class EggTransferText 
	{
		public string OpenBtn{ get; private set;}

		public ContentText Content{get; private set;}
		public class ContentText
		{
			public StableUIText StableUI{get; private set;}
			public class StableUIText
			{
				public string Title{get; private set;}
				public string Explanation{get; private set;}
			}
			public SelectUIText SelectUI{get; private set;}
			public class SelectUIText
			{
				public string Export{get; private set;}
				public string Import{get; private set;}
			}
			public ExportUIText ExportUI{get; private set;}
			public class ExportUIText
			{
				public string Copy{get; private set;}
				public string Copied{get; private set;}
			}
			public ImportUIText ImportUI{get; private set;}
			public class ImportUIText
			{
				public string Import{get; private set;}
				public string InputField{get; private set;}
			}
		}

		/// <summary>
		/// Inside EggTransferText, the name DialogText means this nested class, with Main, OK and
		/// Cancel, not IngameText.DialogText.
		/// </summary>
		public DialogText Dialog{get; private set;}
		public class DialogText
		{
			public string Main{get; private set;}
			public string OK{get; private set;}
			public string Cancel{get; private set;}
		}
	}

}
