/*
 * Holds one shared instance per closed type T. Reading Instance creates it with new T() on first
 * use, the setter replaces it, and Create(false) always makes a fresh one.
 */
namespace CommonBratalia
{
	/// <summary>
	/// シングルトンベースクラス
	/// </summary>
	public class SingletonBase<T> where T : new()
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Create(false);
				}

				return instance;
			}

			set
			{
				instance = value;
			}
		}

		public static T Create(bool isCheckNull = false)
		{
			// With true, an existing instance is returned unchanged.
			if (isCheckNull == true && instance != null)
			{
				return instance;
			}

			instance = new T();

			return instance;
		}
	}
}
