/*
 * Shows a long list with a fixed number of recycled node copies. Init reads the scroll direction
 * from the parent ScrollRect and tells the IInfiniteScrollSetup components that setup is done. It
 * then clones the prototype instantateNodeCount times, laying the clones end to end and reporting
 * their indices 0 to count-1. Each frame, Update compares the scroll offset with
 * diffPreFramePosition. When the content moves past a threshold, the node at one end of the linked
 * list moves to the other end, gets a new position and fires onUpdateNode with its item index.
 * Update does nothing until Init has created nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Linq;

namespace CommonBratalia
{
	public class InfiniteScroll : UIBehaviour
	{
		#region enum
		public enum Direction
		{
			Vertical = 0,
			Horizontal = 1,
		}
		#endregion

		#region UnityEvent
		[Serializable]
		public class OnNodePositionChange : UnityEvent<int, GameObject> { }
		#endregion

		#region インスペクター
		[SerializeField]
		private InfiniteScrollNode nodePrototype;
		[SerializeField]
		[Range(0, 10)]
		private int instantateNodeCount = 8;
		#endregion

		#region メンバ変数
		[NonSerialized]
		public OnNodePositionChange onUpdateNode = new OnNodePositionChange();

		// スクロール方向
		private Direction direction;

		// 表示するアイテム全体の件数
		private int itemTotalCount;

		/// <summary>
		/// The scroll offset already handled by recycling. It only changes in steps of NodeLength.
		/// </summary>
		protected float diffPreFramePosition;
		/// <summary>
		/// The item index shown by the first node in the list.
		/// </summary>
		protected int currentItemIndex;

		private RectTransform myRectTransform;

		// 管理保持
		[NonSerialized]
		public LinkedList<InfiniteScrollNode> nodeLinkedList = new LinkedList<InfiniteScrollNode>();
		#endregion

		#region ローカル変数
		/// <summary>
		/// -1 marks the length as not yet measured.
		/// </summary>
		private float nodeLength = -1;
		private Vector2 posVector = Vector2.zero;
		#endregion

		public int ItemTotalCount
		{
			get { return itemTotalCount; }
		}

		/// <summary>
		/// キャッシュしておく
		/// </summary>
		protected RectTransform MyRectTransform
		{
			get
			{
				if (myRectTransform == null)
				{
					myRectTransform = GetComponent<RectTransform>();
				}
				return myRectTransform;
			}
		}

		/// <summary>
		/// スクロールしている位置
		/// </summary>
		private float anchoredPosition
		{
			get
			{
				// The sign makes forward scrolling reduce the value in both directions, since
				// vertical content moves up (y grows) and horizontal content moves left (x
				// shrinks).
				return direction == Direction.Vertical ? -MyRectTransform.anchoredPosition.y : MyRectTransform.anchoredPosition.x;
			}
		}

		/// <summary>
		/// Nodeの長さ
		/// </summary>
		public float NodeLength
		{
			get
			{
				if (nodePrototype != null && nodeLength == -1)
				{
					// The first read fixes the value. Init sets direction before anything reads
					// it, so the length follows the chosen axis.
					nodeLength = direction == Direction.Vertical ? nodePrototype.RectTran.sizeDelta.y : nodePrototype.RectTran.sizeDelta.x;
				}

				return nodeLength;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="itemCount"></param>
		public void Init(int itemCount)
		{
			itemTotalCount = itemCount;

			// ItemSetupインターフェースを継承しているコンポーネントを取得
			List<IInfiniteScrollSetup> list = GetComponents<MonoBehaviour>()
				.Where(item => item is IInfiniteScrollSetup)
				.Select(item => item as IInfiniteScrollSetup)
				.ToList();


			// 外側のスクロールビューを取得
			var scrollRect = GetComponentInParent<ScrollRect>();

			// 方向を取得
			if (scrollRect.horizontal && !scrollRect.vertical)
			{
				direction = Direction.Horizontal;
			}
			else if (!scrollRect.horizontal && scrollRect.vertical)
			{
				direction = Direction.Vertical;
			}
			else
			{
				// スクロールビューの方向が設定されていないとき
				Debug.LogWarning("スクロールビューの方向を設定");
				scrollRect.horizontal = false;
				scrollRect.vertical = true;
			}

			// Hides the prototype so only the clones appear. The clones copy this inactive state,
			// which is why each one is activated below.
			nodePrototype.gameObject.SetActive(false);

			// スクロールビューの設定が終わったので、各コンポーネントに通知
			foreach (IInfiniteScrollSetup item in list)
			{
				item.OnPostSetupNodes();
			}

			// 指定された数だけNodeを複製してインスタンスを作る
			for (var i = 0; i < instantateNodeCount; ++i)
			{
				var node = Instantiate(nodePrototype);

				// 子にする
				node.RectTran.SetParent(transform, false);

				// 名前設定
				node.name = nodePrototype.name + "_" + i;

				// 内容物描画位置
				node.RectTran.anchoredPosition = (direction == Direction.Vertical)
					? new Vector2(0, -NodeLength * i) : new Vector2(NodeLength * i, 0);

				// 管理してるリストに保存
				nodeLinkedList.AddLast(node);

				node.SetActive(true);

				// Nodeの初期化
				node.InitNode();

				// 各コンポーネントに通知
				foreach (IInfiniteScrollSetup item in list)
				{
					item.OnUpdateNode(i, node.gameObject);
				}
			}
		}

		void Update()
		{
			// Init前はスキップしたいので、先頭ノードをもとに処理を行う
			if (nodeLinkedList.First == null)
			{
				return;
			}

			// スクロールしている分のサイズを計算し、その分だけNodeのどこか一つを先頭に持って行って
			// 常にスクロールビューの一定枠の中に表示させる
			while (anchoredPosition - diffPreFramePosition < (-NodeLength) * 2)
			{
				// 一つ移動した分
				diffPreFramePosition -= NodeLength;

				// 先頭から最後尾に回す
				var node = nodeLinkedList.First.Value;
				nodeLinkedList.RemoveFirst();
				nodeLinkedList.AddLast(node);

				// 今のアイテムが表示する位置
				var positionLength = NodeLength * instantateNodeCount + NodeLength * currentItemIndex;

				// Nodeの表示位置を変える
				if (direction == Direction.Vertical)
				{
					posVector.x = 0;
					posVector.y = -positionLength;
					node.RectTran.anchoredPosition = posVector;
				}
				else
				{
					posVector.x = positionLength;
					posVector.y = 0;
					node.RectTran.anchoredPosition = posVector;
				}

				// Nodeの更新
				onUpdateNode.Invoke(currentItemIndex + instantateNodeCount, node.gameObject);

				// 次のアイテム
				currentItemIndex++;
			}

			// 逆方向
			while (anchoredPosition - diffPreFramePosition > 0)
			{
				// 一つ移動した分
				diffPreFramePosition += NodeLength;

				// 最後尾から先頭に回す
				var node = nodeLinkedList.Last.Value;
				nodeLinkedList.RemoveLast();
				nodeLinkedList.AddFirst(node);

				// This can drop below zero when the content is dragged before its start. Listeners
				// then receive negative indices.
				currentItemIndex--;

				var positionLength = NodeLength * currentItemIndex;
				if (direction == Direction.Vertical)
				{
					posVector.x = 0;
					posVector.y = -positionLength;
					node.RectTran.anchoredPosition = posVector;
				}
				else
				{
					posVector.x = positionLength;
					posVector.y = 0;
					node.RectTran.anchoredPosition = posVector;
				}

				// Nodeの更新
				onUpdateNode.Invoke(currentItemIndex, node.gameObject);
			}
		}
    }
}
