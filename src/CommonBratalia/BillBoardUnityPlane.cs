/**
 * @file	BillBoardUnityPlane.cs
 * @brief	オブジェクトを視線に対して正対させる。
 * 
 * billboard化のバージョンによって使い方は変わってくると思われます。
 * 
 */

using System.Collections;

using UnityEngine;


namespace CommonBratalia
{
	/// <summary>
	/// Every two seconds turns the object toward the main camera from a coroutine, then rotates it
	/// 90 degrees about its own X axis, which brings its local Y axis onto the facing direction.
	/// </summary>
	public class BillBoardUnityPlane : MonoBehaviour
	{
		Transform			mTran;
		Coroutine			billBoardRoutine = null;
		Transform			camTran;
		const float			IntervalSec = 2.0f;
		public bool			isRestrictYRot;


		//================================================================
		void Start()
		{
			Debug.LogWarning("非推奨。なるべくQuadオブジェクトを使う。");
			mTran	= gameObject.transform;
			camTran	= Camera.main.transform;

			// Start runs after the first OnEnable, so the loop started there is stopped before a
			// new one begins, leaving one loop running.
			if(null != billBoardRoutine){
				StopCoroutine(billBoardRoutine);			
			}
			billBoardRoutine = StartCoroutine( corBillBoard() );
		}


		//================================================================
		void OnEnable()
		{
			if(null != billBoardRoutine){
				StopCoroutine(billBoardRoutine);			
			}
			billBoardRoutine = StartCoroutine( corBillBoard() );
		}



		//================================================================
		void OnDisable()
		{
			if(null !=  billBoardRoutine){
				StopCoroutine(billBoardRoutine);
			}
		}


		//================================================================
		void OnDestroy()
		{
			OnDisable();
		}


		//================================================================
		//================================================================
		IEnumerator corBillBoard()
		{
			WaitForSeconds	wait = new WaitForSeconds( IntervalSec );

			Vector3 lPos = new Vector3( 0f, 0f, 0f );

			while(true){
				// The coroutine's first pass runs inside OnEnable, before Start has set camTran
				// and mTran, so that pass does nothing.
				if(null == camTran){
				}else{
					lPos.x = camTran.position.x;
					lPos.y = camTran.position.y;
					lPos.z = camTran.position.z;
					
					// Using the object's own X leaves the direction to the target with no world X
					// component.
					if(isRestrictYRot){
						lPos.x = mTran.position.x;
					}
					mTran.LookAt( lPos );
					mTran.localRotation *= Quaternion.Euler(90f, 0f, 0f);
				}
				yield return wait;
			}
		}
	}
}
