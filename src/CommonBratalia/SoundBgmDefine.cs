/*
 * Names the two BGM files and builds their path by prefixing the folder: GetResourcePath(DayBgm)
 * gives Sounds/Bgms/penBgm01.
 */
namespace CommonBratalia
{
	/// <summary>
	/// サウンドBGMデファイン
	/// </summary>
	public class SoundBgmDefine
	{
		private const string path = "Sounds/Bgms/";

		public const string DayBgm = "penBgm01";
		public const string NightBgm = "penBgm02";

		public static string GetResourcePath(string fileName)
		{
			return path + fileName;
		}
	}
}
