/*
 * Spawns collectible products from pooled objects and turns each pickup into coins with a sound
 * and a particle burst. Products are either scattered over the home area by RandomPut, which
 * scales the count by minutes since the last login, or pushed out from a given transform by
 * CreateProduct and CreateSmallProduct. Each product gets getProduct or getSmallProduct as its
 * pickup callback when it is created, and both paths end in addNormalCoin. addNormalCoin saves at
 * once for large amounts and otherwise batches saves through a frame-counting coroutine. Init must
 * run before any pickup, because emitParticle uses the particle object and transform that Init
 * caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonBratalia;
using UnityEngine;

namespace HomeScene
{
	// 商品マネージャ
	public class ProductManager:SingletonMonoBehaviour<ProductManager>
	{
		// プールマネージャ
		[SerializeField] private PoolManager poolMan;
		// 商品テクスチャ
		[SerializeField] private Texture2D[] productTexs;
		// 商品スモールテクスチャ
		[SerializeField] private Texture2D[] productSmallTexs;
		// 小判エフェクト
		[SerializeField] private ParticleSystem psCoinGet;
		/// <summary>
		/// Cached by Init so emitParticle can switch the effect on and move it without looking up
		/// the component again.
		/// </summary>
		private GameObject gameObjPsCoinGet;
		private Transform tranPsCoinGet;
		// adjust合わせ用増減値
		private const float CoeAddForce=2f; 
		// 変形要素
		private float fixedYElement=1f;
		// セーブ待ちコルーチンフラグ
		private bool isRunningSaveWaitRoutine;
		// セーブ待ちコルーチン
		private Coroutine saveWaitRoutine;
		// セーブ待ち残りフレーム数
		private int saveRemainFrameCount;
		/// <summary>
		/// Frames the batched save waits after it starts, and also the ceiling for extensions made
		/// while it is still waiting.
		/// </summary>
		private const int saveRemainFrameCountMax=60;
		// 小さい商品取得カウント
		private int currSmallProductGetCnt;

		// 初期化
		public void Init()
		{
			gameObjPsCoinGet=psCoinGet.gameObject;
			tranPsCoinGet =psCoinGet.gameObject.transform;
			gameObjPsCoinGet.SetActive(false);
			psCoinGet.Stop();
		}
		// ランダム配置
		public void RandomPut(Population population)
		{
			// 最終ログインから
			var loginDateTimeMan=Common.PlayerLoginDateTimeManager.Instance;
			// Everything RandomPut spawns is scaled by this value.
			int passedMin=loginDateTimeMan.MinsFromLastLogin();
			// 生成数係数設定
			int passedCoe=0;
			// passedCoe is the number of products per penguin: 0 below HomeSetting.Min60, 1 from
			// Min60 up to MinADay, and 2 from MinADay on.
			if(passedMin < HomeSetting.Min60){
				passedCoe=0;
			}else if(passedMin >= HomeSetting.Min60 && passedMin <HomeSetting.MinADay){
				passedCoe=1;
			}else{
				passedCoe=2;
			}
			// ペンギンの商品を生成
			List<Product.ProductType> productTypeList=new List<Product.ProductType>();
			var penguinList = population.PenguinList;
			// One entry per penguin, and duplicates are kept, so two penguins of the same type
			// yield twice as many products of that type.
			for(int i=0;i<penguinList.Count;i++){
				Product.ProductType type=penguinList[i].OwnDna.DnaElement.ProductType;
				productTypeList.Add (type);
			}
			Vector3 randomPos=Vector3.zero;
			var range=14f;
			var ranMn=RandomManager.Instance;
			for(int i=0;i<productTypeList.Count;i++){
				// Example: 3 penguins with passedCoe 2 give 6 spawn attempts; an attempt is
				// skipped when the pool has no free object, so fewer may appear.
				for(int j=0;j<passedCoe;j++){
					// null判定はメソッド内でやってる
					var product=createProduct(productTypeList[i],true,true);
					if(product==null){
						continue;
					}
					// Spread over a square from -range to range on x and z, slightly above the
					// ground at y 0.1.
					randomPos.x=ranMn.FloatRandomRange(-range,range);
					randomPos.y=0.1f;
					randomPos.z=ranMn.FloatRandomRange(-range,range);
					product.transform.position=randomPos;
				}
			}
			// 経過時間が短い時は少数
			if(passedCoe==0 && passedMin>HomeSetting.Min15 && productTypeList.Count>0){
				int currCreateCnt=ranMn.IntRandomRange(0,3);
				for(int i=0;i<currCreateCnt;i++){
					// null判定はメソッド内でやってる
					int index=ranMn.IntRandomRange(0,productTypeList.Count);
					var product=createProduct(productTypeList[index],true,true);
					if(product==null){
						continue;
					}
					randomPos.x=ranMn.FloatRandomRange(-range,range);
					randomPos.y=0.1f;
					randomPos.z=ranMn.FloatRandomRange(-range,range);
					product.transform.position=randomPos;
				}
			}
			// スモールプロダクト生成
			if(passedMin>HomeSetting.Min15){
				// Example: passedCoe 0 gives 10 small products, 1 gives 20 and 2 gives 30; the cap
				// keeps any larger value at 30.
				int count=(passedCoe+1)*10;
				if(count > 30){
					count=30;
				}
				for(int i=0;i<count;i++){
					var smlProduct=createSmallProduct(true);
					if(smlProduct==null){		
						continue;
					}
					randomPos.x=ranMn.FloatRandomRange(-range,range);
					randomPos.y=0.1f;
					randomPos.z=ranMn.FloatRandomRange(-range,range);
					smlProduct.transform.position=randomPos;
				}
			}
		}
		// 商品生成
		public void CreateProduct(Product.ProductType productType,Transform mouthTran,Vector3 direction)
		{
			// The sound plays before the pool check, so it is heard even when no product can be
			// spawned.
			SoundManager.Instance.PlaySe(SoundSeDefine.SE.KirariNormal);
			// null判定はメソッド内でやってる
			var product=createProduct(productType,false,false);
			if(product==null){
				return;
			}
			product.GetTran.position=mouthTran.position;
			addForce(product,direction);
		}
		// 商品生成
		private Product createProduct(Product.ProductType productType,bool isFixedType,bool isFadeAppear)
		{
			GameObject gameObj=poolMan.GetPooledObject(PoolDefine.PooledObjType.Product);
			if(gameObj==null){
				return null;
			}
			Product product=gameObj.GetComponent<Product>();
			// isFixedType is true only for RandomPut items, and getProduct uses it to choose the
			// Fixed coin values. The pickup callback is attached here, so every pooled product
			// reports back to this manager.
			product.Init(productType,isFixedType,getProduct,isFadeAppear);
			// Indexed by the enum's integer value, so productTexs must hold one texture per
			// ProductType in enum order.
			product.ChangeMatTexture(productTexs[(int)productType]);
			return product;
		}
		// スモール商品生成
		public void CreateSmallProduct(Transform mouthTran,Vector3 direction)
		{
			SoundManager.Instance.PlaySe(SoundSeDefine.SE.KirariSmall);
			// null判定はメソッド内でやってる
			var product=createSmallProduct(false);
			if(product==null){
				return;
			}
			product.GetTran.position=mouthTran.position;
			addForce(product,direction);
		}
		// スモール商品生成
		private ProductSmall createSmallProduct(bool isFadeAppear)
		{
			GameObject gameObj=poolMan.GetPooledObject(PoolDefine.PooledObjType.ProductSmall);
			if(gameObj==null){
				return null;
			}
			ProductSmall product=gameObj.GetComponent<ProductSmall>();
			product.Init(getSmallProduct,isFadeAppear);
			// Small products have no type, so the texture is picked at random from all small
			// textures.
			var productTexIndex=RandomManager.Instance.IntRandomRange(0,productSmallTexs.Length);
			product.ChangeMatTexture(productSmallTexs[productTexIndex]);
			return product;
		}

		// 商品入手
		private void getProduct(Product.ProductType type,bool isFixedType,Vector3 position)
		{
			SoundManager.Instance.PlaySe(SoundSeDefine.SE.Pin);
			emitParticle(position);
			// Types outside the four cases play the sound and effect but add no coins.
			switch(type){
			case Product.ProductType.Blue:
				if(!isFixedType){
					addNormalCoin(HomeSetting.ProductCoin_Blue);
				}else{
					addNormalCoin(HomeSetting.FixedProductCoin_Blue);
				}
				break;
			case Product.ProductType.Red:
				if(!isFixedType){
					addNormalCoin(HomeSetting.ProductCoin_Red);
				}else{
					addNormalCoin(HomeSetting.FixedProductCoin_Red);
				}
				break;
			case Product.ProductType.Purple:
				if(!isFixedType){
					addNormalCoin(HomeSetting.ProductCoin_Purple);
				}else{
					addNormalCoin(HomeSetting.FixedProductCoin_Purple);
				}
				break;
			case Product.ProductType.Yellow:
				if(!isFixedType){
					addNormalCoin(HomeSetting.ProductCoin_Yellow);
				}else{
					addNormalCoin(HomeSetting.FixedProductCoin_Yellow);
				}
				break;
			}
		}

		// パーティクル発生
		private void emitParticle(Vector3 position)
		{
			if(!gameObjPsCoinGet.activeSelf){
				gameObjPsCoinGet.SetActive(true);
			}
			tranPsCoinGet.position=position;
			psCoinGet.Play();
		}
		// ノーマルコイン追加
		private void addNormalCoin(int count)
		{
			//ProductManagerの中でセーブすると商品取得直後でもコルーチン待ちで取りこぼすので
			//ここでセーブすることにする
			Common.MoneyManager.Instance.AddNormalMoney(count,false);
			// Awards of 5 or more cancel any pending batched save and save right away; smaller
			// awards start the batched save or push it back.
			if(count>=5){
				if(saveWaitRoutine != null){
					StopCoroutine(saveWaitRoutine);
					isRunningSaveWaitRoutine=false;
				}
				save();
			}else{
				if(!isRunningSaveWaitRoutine){
					if(saveWaitRoutine!=null){
						StopCoroutine(saveWaitRoutine);
					}
					saveWaitRoutine=StartCoroutine(corSaveWait());				
				}else if(isRunningSaveWaitRoutine){
					// Nフレーム待ちを10フレーム延長(ただしNフレームを上限とする)
					saveRemainFrameCount+=10;
					// Example: with 25 frames left another small award makes 35; at 55 it would
					// become 65 and is cut back to 60.
					if(saveRemainFrameCount>saveRemainFrameCountMax){
						saveRemainFrameCount=saveRemainFrameCountMax;
					}
				}
			}
		}
		// セーブ待ちコルーチン
		private IEnumerator corSaveWait()
		{
			isRunningSaveWaitRoutine=true;
			saveRemainFrameCount=saveRemainFrameCountMax;
			// Counts down one frame per yield, so the save runs after at least
			// saveRemainFrameCountMax frames and later if addNormalCoin extends the count.
			while (saveRemainFrameCount > 0) {
				saveRemainFrameCount--;
				yield return null;
			}
			save();
			isRunningSaveWaitRoutine=false;
		}
		// スモール商品入手
		private void getSmallProduct(Vector3 position)
		{
			SoundManager.Instance.PlaySe(SoundSeDefine.SE.Pin);
			emitParticle(position);
			currSmallProductGetCnt++;
			// Small pickups give coins only in batches: each HomeSetting.SmallProduct_Rate pickups
			// yield 1 coin, which always goes through the delayed-save path.
			if(currSmallProductGetCnt>=HomeSetting.SmallProduct_Rate){
				currSmallProductGetCnt=0;
				addNormalCoin(1);
			}
		}
		// セーブ
		private void save()
		{
			SaveManager.Instance.Save();
			Debug.Log("所持金セーブ ノーマルコイン: "+Common.MoneyManager.Instance.CurrNormalMoney.Value +"枚");
		}
		// 指定方向に商品押し出し
		private void addForce(Product product,Vector3 direction)
		{
			Vector3 forceVector;
			forceVector.x=direction.x;
			forceVector.y=fixedYElement;
			forceVector.z=direction.z;
			// Direction's y is replaced by fixedYElement, then scaled. Example: direction (0.5, 0,
			// -1) becomes (1, 2, -2), applied as an instant velocity change regardless of mass.
			forceVector*=CoeAddForce;
			product.GetRigidBody.AddForce(forceVector,ForceMode.VelocityChange);
		}

	}
}
