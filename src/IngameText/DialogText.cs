/*
 * Gathers dialog texts: each dialog has a nested class of string properties with private setters,
 * and Egg is a single string. Nothing in these classes assigns any value, so every property keeps
 * its default until set from outside through a private setter. SSShareRewardText and SSShareText
 * have the same Main and OKBtn shape but stay separate types.
 */
namespace IngameText
{
	/// <summary>
	/// Dialog
	/// </summary>
	public class DialogText
	{
		public AdPresentText AdPresent{get;private set;}
		public AdPresentReceiveText AdPresentReceive{get;private set;}
		public LoginBonusText LoginBonus{get;private set;}
		public ReviewRewardText ReviewReward{get;private set;}
		public SSShareRewardText SSShareReward{get;private set;}
		public SSShareText SSShare{get;private set;}
		public PenNameEditText PenNameEdit{get;private set;}
		public string Egg{get;private set;}

		// リワード広告のアナウンス
		public class AdPresentText
		{
			public string Main{get;private set;}
			public string OKBtn{get;private set;}
		}
		/// リワード広告報酬受け取り
		public class AdPresentReceiveText
		{
			public string Title{get;private set;}
			public string Description{get;private set;}
		}
		/// ログインボーナス
		public class LoginBonusText
		{
			public string Main{get;private set;}
			public string Confirm{get;private set;}
			public string WatchAd{get;private set;}
		}
		/// レビュー
		public class ReviewRewardText
		{
			public string Main{get;private set;}
			public string OKBtn{get;private set;}
		}
		/// SS共有
		public class SSShareRewardText
		{
			public string Main{get;private set;}
			public string OKBtn{get;private set;}
		}
		/// SS共有
		public class SSShareText
		{
			public string Main{get;private set;}
			public string OKBtn{get;private set;}
		}
		/// ペンネーム編集
		public class PenNameEditText
		{
			public string Main{get;private set;}
			public string OKBtn{get;private set;}
			public string PlaceHolder{get;private set;}
		}
	}



}
