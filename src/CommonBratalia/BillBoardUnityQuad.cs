/**
 * @file	BillBoardUnityQuad.cs
 * @brief	オブジェクトを視線に対して正対させる。
 * 
 * 使い方： 
 * 	Quadをビルボード化して使います。
 * 
 */


using UnityEngine;
using UnityEngine.UI;


namespace CommonBratalia
{
	/// <summary>
	/// Turns the object toward the main camera in Start and on every frame whose count is a
	/// multiple of intervalFramCount, then flips it 180 degrees about Y so a quad's front faces the
	/// camera.
	/// </summary>
	public class BillBoardUnityQuad : MonoBehaviour
	{
		Transform			mTran;
		Transform			camTran;

		public bool			isRestrictYRot;
		public int			intervalFramCount = 60;

		Vector3				lookPos = new Vector3( 0f, 0f, 0f );

		//----------------------------------------------------------------
		/**
		 * 処理順序
		 *	1.スクリプト初期化
		 * 		Awake
		 * 		OnEnable
		 *	2.スクリプト動作開始
		 * 		Start

		 *	常時
		 * 		Update

		 *	3.スクリプト停止
		 * 		OnDisable
		 *	4.スクリプト終了
		 * 		OnDestroy
		 */
		


		//================================================================
		void Start()
		{
			mTran	= gameObject.transform;
			camTran	= Camera.main.transform;
			
			billBoard();
		}
		

		//================================================================
		void Update()
		{
			// With the default 60, frames 60, 120, 180 and so on update the rotation; zero makes
			// the modulo throw.
			if(0 != (Time.frameCount % intervalFramCount)){
				return ;
			}
			
			billBoard();
		}
		

		//================================================================
		void billBoard()
		{
			lookPos.x = camTran.position.x;
			lookPos.y = camTran.position.y;
			lookPos.z = camTran.position.z;
			
			// Taking the object's own X keeps the direction to the camera free of any world X
			// component.
			if(isRestrictYRot){
				lookPos.x = mTran.position.x;
			}		
			mTran.LookAt( lookPos );
			
			mTran.rotation *= Quaternion.AngleAxis(180f, Vector3.up);		
		}
	}
}
