/*
 * Spawns droppings from a pool, keeps every spawned one in unchiList, and on Wash tells each of
 * them to wash away and empties the list. IsExistUnchi reflects that list, so it stays true until
 * Wash runs, even after individual droppings have hidden themselves. cbAddUnchi, set in Init, is
 * called after any spawn: on RandomPut when the computed count is above zero, and on every
 * CreateUnchi call.
 */
using System;
using System.Collections.Generic;
using CommonBratalia;
using UnityEngine;

namespace HomeScene
{
	/// <summary>
	/// うんちマネージャ
	/// </summary>
	public class UnchiManager:SingletonMonoBehaviour<UnchiManager>
	{
		// プールマネージャ
		[SerializeField] private PoolManager poolMan;
		// ウォッシュエフェクト
		[SerializeField] private ParticleSystem psWash;
		// うんちリスト
		private List<Unchi> unchiList=new List<Unchi>();
		// adjust合わせ用増減値
		private const float CoeAddForce=2f; 
		// うんち増加時コールバック
		public Action cbAddUnchi;
		// 変形要素
		private float fixedYElement=0.066f;

		// うんちがあるかどうか
		public bool IsExistUnchi{
			get{ 
				// True while any dropping is listed; only Wash removes entries.
				return unchiList.Count>0;
			}
		}
		// 初期化
		public void Init(Action cbAddUnchi)
		{
			this.cbAddUnchi=cbAddUnchi;
			psWash.gameObject.SetActive(false);
			psWash.Stop();
		}
		// ランダム配置 オブジェクト総数
		public void RandomPut(int penCount)
		{
			// 最終ログインから
			var loginDateTimeMan=Common.PlayerLoginDateTimeManager.Instance;
			int passedMin=loginDateTimeMan.MinsFromLastLogin();
			// 生成数係数設定
			int passedCoe=0;
			// Base count 0 below HomeSetting.Min15, then 1, 2 or 3 across the Min60 and MinADay
			// thresholds, multiplied by penCount. Example: base 2 with 4 penguins gives 8 spawn
			// attempts.
			if(passedMin < HomeSetting.Min15){
				passedCoe=0;
			}else if(passedMin >=HomeSetting.Min15 && passedMin <HomeSetting.Min60){
				passedCoe=1;
			}else if(passedMin >=HomeSetting.Min60 && passedMin <HomeSetting.MinADay){
				passedCoe=2;
			}else{
				passedCoe=3;
			}
			passedCoe*=penCount;
			// うんち
			Vector3 randomPos=Vector3.zero;
			var range=14f;
			var ranMn=RandomManager.Instance;
			for(int i=0;i<passedCoe;i++){
				// null判定はメソッド内でやってる
				var unchi=createUnchi(true);
				if(unchi==null){
					continue;
				}
				randomPos.x=ranMn.FloatRandomRange(-range,range);
				randomPos.y=0.1f;
				randomPos.z=ranMn.FloatRandomRange(-range,range);
				unchi.GetTran.position=randomPos;
			}
			// うんち置いたコールバック実行
			if(passedCoe > 0 && cbAddUnchi!=null){
				cbAddUnchi();
			}
		}
		/// うんちを出す
		// うんちタイプ おしり位置 飛ぶ方向
		public void CreateUnchi(Unchi.UnchiType unchiType,Transform hipTran,Vector3 direction)
		{
			playSe();
			// null判定はメソッド内でやってる
			var unchi=createUnchi(false);
			if(unchi==null){
				return;
			}
			unchi.GetTran.position=hipTran.position;
			Vector3 forceVector;
			forceVector.x=direction.x;
			// Uses a smaller fixed upward element than products, giving (x, 0.066, z)*2 as an
			// instant velocity change. Example: direction (1, 0, 0) becomes (2, 0.132, 0).
			forceVector.y=fixedYElement;
			forceVector.z=direction.z;
			forceVector*=CoeAddForce;
			unchi.GetRigidBody.AddForce(forceVector,ForceMode.VelocityChange);
			// うんちが出たコールバック実行
			if(cbAddUnchi!=null){
				cbAddUnchi();
			}
		}
		/// うんちを生成
		private Unchi createUnchi(bool isFadeAppear)
		{
			GameObject gameObj=poolMan.GetPooledObject(PoolDefine.PooledObjType.Unchi);
			if(gameObj==null){
				return null;
			}
			Unchi unchi=gameObj.GetComponent<Unchi>();
			// Added before Init, so a listed dropping is always one that was handed out by the
			// pool.
			unchiList.Add(unchi);
			unchi.Init(isFadeAppear);
			return unchi;
		}

		/// あらう
		public void Wash()
		{
			// エフェクト生成
			if(!psWash.gameObject.activeSelf){
				psWash.gameObject.SetActive(true);
			}
			for(int i=0;i<unchiList.Count;i++){
				if(unchiList[i]!=null){
					unchiList[i].Washed();
				}
			}
			// Each dropping is told to wash before the list is cleared, so the list is empty by
			// the time their delayed deactivation happens.
			unchiList.Clear();
			psWash.Play();
		}

		private void playSe()
		{
			var sound=SoundManager.Instance;
			var rd=RandomManager.Instance.FloatRandomRange(0,1);
			// rd from FloatRandomRange(0,1): below 0.78 picks Puri01, below 0.9 picks Puri02, and
			// anything else picks Puri03.
			if(rd < 0.78f){
				sound.PlaySe(SoundSeDefine.SE.Puri01);
			}else if(rd < 0.9f){
				sound.PlaySe(SoundSeDefine.SE.Puri02);
			}else{
				sound.PlaySe(SoundSeDefine.SE.Puri03);
			}
		}
	}
}
