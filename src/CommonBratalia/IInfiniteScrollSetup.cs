using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// InfiniteScrollと同じオブジェクトに付けてノードの準備と更新を受け取る
	/// </summary>
	public interface IInfiniteScrollSetup
	{
		/// <summary>
		/// ノードの生成が終わった後に呼ばれる
		/// </summary>
		void OnPostSetupNodes();

		/// <summary>
		/// ノードが表示する項目の番号が変わった時に呼ばれる
		/// </summary>
		void OnUpdateNode(int itemIndex, GameObject obj);
	}
}
