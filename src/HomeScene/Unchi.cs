/*
 * A pooled dropping object that can fade in, hides itself when it touches the ground plane, and
 * when washed is pushed outward and deactivated after a delay. isFadeAppearing links the parts:
 * while a fade is running, ground contact is ignored and the wash waits before deactivating.
 */
using System.Collections;
using CommonBratalia;
using UnityEngine;

namespace HomeScene
{

	/// <summary>
	/// うんち
	/// </summary>
	public class Unchi:MonoBehaviour
	{
		public Transform GetTran{get{return mTran;}}
		public Rigidbody GetRigidBody{get{return rigidBody;}}

		private Transform mTran;
		private Rigidbody rigidBody;
		private MeshRenderer mRen;
		private bool isFadeAppearing;
		// 消えるまでのWait
		private WaitForSeconds waitStart=new WaitForSeconds(0.36f);
		private WaitForSeconds waitWash=new WaitForSeconds(1f);
		private WaitForSeconds waitFade=new WaitForSeconds(0.6f);


		public enum UnchiType
		{
			Normal,
			Gold,
		}

		public void Init(bool isFadeAppear)
		{
			// コンポーネント取得
			if(mTran==null){
				// Components are fetched only on the first Init, because pooled objects are
				// initialized again each time they are reused.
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
			// Clears velocity left over from the object's previous use in the pool.
			rigidBody.velocity=Vector3.zero;
			gameObject.SetActive(true);
			if(isFadeAppear){
				setAlpha(0);
				fadeAppear();
			}else{
				setAlpha(1);
			}
		}
		// 透明度設定
		protected void setAlpha(float alpha)
		{
			mRen.materials[0].SetFloat("_Alpha",alpha);
		}
		// フェードしてアクティブにする
		protected void fadeAppear()
		{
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
			float alphaOffset=0.02f;
			// Rises by 0.02 per frame, so a full fade takes about 50 frames; it then ends at
			// exactly 1.
			while(alpha<1){
				// コルーチン中に非アクティブになったら中断
				if(gameObject==null || !gameObject.activeSelf){
					Debug.LogWarning("コルーチン中に強制終了");
					yield break;
				}
				alpha+=alphaOffset;
				setAlpha(alpha);
				yield return null;
			}
			setAlpha(1);
			isFadeAppearing=false;
		}
		/// 洗われた
		public void Washed()
		{
			if(gameObject==null || !gameObject.activeSelf){
				return;
			}
			StartCoroutine(corWash());
		}
		// 洗われるコルーチン開始
		private IEnumerator corWash()
		{
			yield return waitStart;
			// The push points from the world origin toward the body's position, so droppings fly
			// outward from the centre with magnitude 2000.
			Vector3 force=rigidBody.position;
			rigidBody.AddForce(force.normalized*2000);
			yield return waitWash;
			// Deactivation is postponed in 0.6-second steps until any fade-in has finished.
			while(isFadeAppearing){
				yield return waitFade;
			}
			gameObject.SetActive(false);
		}

		// うんち当たり
		private void OnCollisionEnter(Collision collision)
		{
			// 地面に接触したら非表示に
			if(collision.gameObject.tag == HomeSetting.TagBottomPlane){
				// フェード出現中は無視
				if(isFadeAppearing){
					return;
				}
				gameObject.SetActive(false);
			}
		}
	}
}
