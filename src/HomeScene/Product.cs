/*
 * Manages one pooled pickup item. Init records its type, its fixed-placement flag and its pickup
 * callback. setCompsAndSetActive then caches the components, clears leftover physics state and
 * activates the item, which is shown either at full alpha or faded in by corFade. Touched
 * deactivates the item and passes its type, flag and position to the callback. Hitting the
 * bottom-plane tag also deactivates it, except while the fade flag is set.
 */
using System;
using System.Collections;
using UnityEngine;

namespace HomeScene
{
	/// <summary>
	/// 商品
	/// </summary>
	public class Product:MonoBehaviour
	{
		public Transform GetTran{get{return mTran;}}
		public Rigidbody GetRigidBody{get{return rigidBody;}}

		protected Transform mTran;
		private Rigidbody rigidBody;
		private MeshRenderer mRen;
		/// <summary>
		/// Set by corFade for the length of a fade and read by OnCollisionEnter. A fade cut short
		/// leaves it true until the next reuse clears it in setCompsAndSetActive.
		/// </summary>
		private bool isFadeAppearing;
		// 商品タイプ
		private ProductType productType;
		// 固定配置(ログイン時の散布)かどうか
		private bool isFixedType;
		// 入手時コールバック(タイプ 固定配置か 位置)
		private Action<ProductType,bool,Vector3> cbGet;

		/// <summary>
		/// 商品タイプ。ProductManagerのテクスチャ配列の添字で、DNAにも保存されるので順番を変えないこと
		/// </summary>
		public enum ProductType
		{
			Blue,
			Red,
			Purple,
			Yellow,
		}

		// 初期化
		public void Init(ProductType productType,bool isFixedType,Action<ProductType,bool,Vector3> cbGet,bool isFadeAppear)
		{
			this.productType=productType;
			this.isFixedType=isFixedType;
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
		public virtual void Touched()
		{
			// プールに戻してからコールバック
			gameObject.SetActive(false);
			cbGet(productType,isFixedType,mTran.position);
		}
		// テクスチャ変更
		public void ChangeMatTexture(Texture2D tex)
		{
			mRen.materials[0].mainTexture=tex;
		}
		// コンポーネント取得してアクティブに
		protected void setCompsAndSetActive()
		{
			if(mTran==null){
				mTran=gameObject.transform;
			}
			if(rigidBody==null){
				rigidBody = gameObject.GetComponent<Rigidbody> ();
			}
			if(mRen==null){
				mRen = gameObject.GetComponent<MeshRenderer> ();
			}
			// 角度回転を凍結
			rigidBody.freezeRotation=true;
			// 前回使用時の速度を消す
			rigidBody.velocity=Vector3.zero;
			// 前回のフェードが途中で止まっていても解除
			isFadeAppearing=false;
			gameObject.SetActive(true);
		}
		// 透明度設定
		protected void setAlpha(float alpha)
		{
			mRen.materials[0].SetFloat("_Alpha",alpha);
		}
		// フェードしてアクティブにする
		protected void fadeAppear()
		{
			// StartCoroutine cannot run on an inactive object, so an item that is already hidden
			// is simply made fully opaque.
			if(gameObject==null || !gameObject.activeSelf){
				setAlpha(1);
				return;
			}
			StartCoroutine(corFade());
		}
		// フェード
		private IEnumerator corFade()
		{
			isFadeAppearing=true;
			float alpha=0;
			// Adds 0.02 per frame, so a fade lasts about 50 frames; the final setAlpha(1) covers
			// any float rounding.
			float alphaOffset=0.02f;
			while(alpha<1){
				// コルーチン中に非アクティブになったら中断
				if(gameObject==null || !gameObject.activeSelf){
					yield break;
				}
				alpha+=alphaOffset;
				setAlpha(alpha);
				yield return null;
			}
			setAlpha(1);
			isFadeAppearing=false;
		}

		// 商品当たり
		private void OnCollisionEnter(Collision collision)
		{
			// 海底に落ちたら非表示に(プールに戻す)
			if(collision.gameObject.tag == HomeSetting.TagBottomPlane){
				if(isFadeAppearing){
					return;
				}
				gameObject.SetActive(false);
			}
		}
	}
}
