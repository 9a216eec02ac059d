/*
 * Builds the Resources path of each SE by appending its enum name to "Sounds/Ses/", so Kin gives
 * "Sounds/Ses/Kin".
 */
namespace CommonBratalia
{
	/// <summary>
	/// サウンドSEデファイン
	/// </summary>
	public class SoundSeDefine
	{
		private const string path = "Sounds/Ses/";

		/// <summary>
		/// SEの種類(名前がそのままファイル名)
		/// </summary>
		public enum SE
		{
			PonConfirm,
			PonCancel,
			Kin,
			Paku,
			KirariNormal,
			KirariSmall,
			Pin,
			Puri01,
			Puri02,
			Puri03,
		}

		public static string GetResourcePath(SE se)
		{
			return path + se.ToString();
		}
	}
}
