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
				if (SingletonBase<T>.instance == null)
				{
					SingletonBase<T>.instance = SingletonBase<T>.Create(false);
				}

				return SingletonBase<T>.instance;
			}

			set
			{
				SingletonBase<T>.instance = value;
			}
		}

		public static T Create(bool isCheckNull = false)
		{
			if (isCheckNull == true && SingletonBase<T>.instance != null)
			{
				return SingletonBase<T>.instance;
			}

			SingletonBase<T>.instance = new T();

			return SingletonBase<T>.instance;
		}
	}
}
