/*
 * A small, untyped product that keeps a pickup callback from Init; when touched it hides itself
 * and reports its position to that callback.
 */
using System;
using CommonBratalia;
using UnityEngine;

namespace HomeScene
{
	// スモール商品
	public class ProductSmall : Product 
	{
		private Action<Vector3> cbGet;

		// 初期化
		public void Init(Action<Vector3> cbGet,bool isFadeAppear)
		{
			this.cbGet=cbGet;
			// コンポーネント取得
			setCompsAndSetActive();
			// 出現
			if(isFadeAppear){
				setAlpha(0);
				fadeAppear();
			}else{
				setAlpha(1);
			}
		}
		// 触れられた
		public override void Touched()
		{
			gameObject.SetActive(false);
			// Init must have run first so cbGet is set; the position is still readable after the
			// object is deactivated.
			cbGet(mTran.position);
		}
	}

}
