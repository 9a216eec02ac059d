/*
 * Runs the home scene's startup and then wires up its buttons, sub-scenes, rewards and ads. Start
 * fades in and launches two coroutines in parallel: corLoad sets up the singletons, requests the
 * additive sub-scenes and places carpet, furniture and penguins before raising isLoadDone, while
 * corDisplay waits on that flag, fades the title and moves the camera home before calling setup.
 * Opening a sub-scene hides the home UI, the ad present UI and the event notice, and each
 * sub-scene's back callback shows them again. Rewards, whether from presents, the login bonus,
 * screenshot sharing or a review, all end in getReward, which shows an image dialog.
 */
using System.Collections;
using System.Collections.Generic;
using CommonBratalia;
using EventNotice;
using CreditScene;
using ItemShopScene;
using ItemSlotScene;
using PresentScene;
using TutorialScene;
using NengoCapture;
using System;
using Common;
using UnityEngine;
using EggTransferScene;
using UnityEngine.SceneManagement;

namespace HomeScene {
	public class HomeManager : MonoBehaviour {

		#region inspector

		/// <summary>
		/// Passed to both mealManager and population, and its own Init has to finish before
		/// furniture and penguins are placed.
		/// </summary>
		[SerializeField] PoolManager poolManager;
		[SerializeField] Population population;
		[SerializeField] HomeUI homeUI;
		[SerializeField] MealManager mealManager;
		[SerializeField] ItemPutManager itemPutManager;
		[SerializeField] MoneyScore moneyScore;
		[SerializeField] ImageDialog imageDialog;
		[SerializeField] AdPresentManager adPresentMan;
		[SerializeField] HomeCameraBehavior homeCamBehavior;
		[SerializeField] Title title;
		[SerializeField] LoginBonusManager loginBonusManager;
		[SerializeField] PlayerShareScreenShotManager playerShareScreenShotManager;
		[SerializeField] ReviewRewardUI reviewRewardUI;
		[SerializeField] ScreenShotManager screenShotManager;
		[SerializeField] ScreenShotResultUI screenShotResultUI;
		[SerializeField] AttractorManager attractorMan;
		[SerializeField] PenNameEditManager penNameEditMan;
		[SerializeField] PenNameLabelManager penNameLabelMan;

		/// <summary>
		/// Only the parent of this transform matters: initDebugUI destroys that parent object at
		/// Start, so the debug UI is removed before play.
		/// </summary>
		[Header("Debug UIs Parent")]
        [SerializeField] RectTransform debugParentTran;

		#endregion inspector


		[Header("Debug Buttons")]
		ItemSlotManager itemSlotMan;

		ItemShopManager itemShopMan;

		PresentManager presentMan;
		/// <summary>
		/// Every other SetActive call on this field checks it for null first, so those paths work
		/// whether or not the event notice scene has loaded yet.
		/// </summary>
		EventNotice.EventNoticeManager eventNoticeMan;
		TutorialScene.TutorialManager tutoMan;
		/// <summary>
		/// Taken from the present scene once it loads, and used to supply the rare coin sprite for
		/// the login bonus and screenshot share rewards.
		/// </summary>
		RewardImageBase rewardImageBase;
		EggTransferScene.EggTransferManager eggTransferMan;
		NengoCapture.NengoCaptureManager nengoCaptureMan;

        /// <summary>
        /// Set true only at the end of the pool, furniture and population callback chain in
        /// corLoad; corDisplay polls it and resumeCheck returns while it is false.
        /// </summary>
        bool isLoadDone;
        /// <summary>
        /// Both coroutines start in the same frame, and corDisplay can only pass its wait loop
        /// after corLoad has finished placing everything.
        /// </summary>
        void Start() {
			initDebugUI();
			FadeManager.Instance.Open(null, 0.6f);

			StartCoroutine(corLoad());
			StartCoroutine(corDisplay());
		}
		/// <summary>
		/// The loop polls every 0.1 s, then waits 2 s more before the title fades, so the title
		/// stays up for at least two seconds after loading ends. The camera callbacks are assigned
		/// before Init, and setup runs only once the camera has reached its home position.
		/// </summary>
		IEnumerator corDisplay() {
			WaitForSeconds wait = new WaitForSeconds(0.1f);
			WaitForSeconds waitBrataliaCamera = new WaitForSeconds(2.0f);
			//なかの処理時間とsceneのための時間。りぼん程度動かすための秒数。ロードに少し時間待つとき、ここは2.0秒でもいいと思う
			//countdownで似た処理をしているので、どうぞあちらもご参照ください

			while (!isLoadDone) {
				yield return wait;
			}
			yield return waitBrataliaCamera;

			title.StartFadeout();

			// The camera, name edit, zoom out and name show/hide buttons are switched on and off
			// together, so they appear only while zoomed in; label focus is refreshed only when
			// zooming in.
			homeCamBehavior.cbZoomed = (bool isZoom) => {
				homeUI.SetActiveCameraBtn(isZoom);
				homeUI.SetActivePenguinNameEditBtn(isZoom);
				homeUI.SetActiveZoomOutBtn(isZoom);
				homeUI.SetActiveNameShowHideBtn(isZoom);

				if (isZoom) {
					penNameLabelMan.UpdateFocus();
				}
			};

			// Zooming onto a penguin makes it the name edit target, and finishing the penguin zoom
			// clears that target. Label focus is refreshed both times, so name edits only ever
			// apply to the penguin in view.
			homeCamBehavior.cbZoomBeginPen = (Penguin penguin) => {
				penNameEditMan.SetTargetPen(penguin);
				penNameLabelMan.UpdateFocus();
			};

			homeCamBehavior.cbFinishZoomPen = () => {
				penNameEditMan.ClearTargetPen();
				penNameLabelMan.UpdateFocus();
			};

			homeCamBehavior.Init();
			homeCamBehavior.MoveToHomePos(() => {
				setup();
			});
		}
		/// <summary>
		/// Touch input is turned off here and turned back on only in permitControl. The yield
		/// return null steps spread the setup groups over several frames.
		/// </summary>
		IEnumerator corLoad() {

			QualityManager.Instance.SetTargetFps(60, false);
			HomeTouchManager.Instance.SetPermit(false);


			//広告の初期化
			AdManager.Instance.cbFinished = (AdManager.RewardType type) => { onFinishedPlayAdMovie(type); };
			AdManager.Instance.cbFailed = (AdManager.RewardType type) => { onFailedPlayAdMovie(type); };
			AdManager.Instance.cbUserClose = (AdManager.RewardType type) => { onUserCloseAdMovie(type); };
			AdManager.Instance.cbStarted = (AdManager.RewardType type) => { onStartAdMovie(type); };
			AdManager.Instance.Init();

			// The handler given here shows a confirm dialog. OK plays the AdPresent ad, and when
			// it finishes onFinishedPlayAdMovie opens the present scene. Cancel makes the ad
			// present UI interactable again.
			adPresentMan.Init( () => {
				GlobalDialog.Instance.DisplayConfirmDialog(
					CommonImageDataBase.Instance.Present,
					IngameTextManager.Instance.Dialog.AdPresent.Main,
					IngameTextManager.Instance.Dialog.AdPresent.OKBtn,
					() => {
						SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);

						AdManager.Instance.PlayAdMovie(AdManager.RewardType.AdPresent);
					},
					() => {
						SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonCancel);
						adPresentMan.SetInteractableUI(true);
					}
				);
		   	});

			// Kept hidden until permitControl, or a sub-scene back callback, shows it.
			adPresentMan.SetActiveUI(false);

			yield return null;

			// The databases are set up first because the item list load below and every later
			// reward lookup read from them.
			ItemNameTable.Instance.Init();
			ItemDataBase.Instance.Init();
			RewardDataBase.Instance.Init();



			//itemData

			ItemDataListManager itemDataListManager = ItemDataListManager.Instance;
			itemDataListManager.LoadItemDataList();
			// Any added item lights the box attention marker; onGetReviewReward switches it off.
			itemDataListManager.cbAddItem = () => {
				homeUI.SetActiveAttentionBox(true);
			};

			MoneyManager.Instance.Load();

			moneyScore.Init();
			moneyScore.SetActive(false);

			imageDialog.Init();

			screenShotManager.Init((string imagePath) => {
				playerShareScreenShotManager.Init(imagePath, population);
			});

			// The share reward is granted and the camera marker cleared only when the player
			// confirmed sharing; the camera button becomes usable again either way.
			screenShotResultUI.cbBack = () => {
				if (playerShareScreenShotManager.IsPlayerConfirmShare) {
					onGetSSShareReward(RewardDataBase.Instance.GetSSShareReward());
					homeUI.SetActiveAttentionCam(false);
				}

				homeUI.InteractableCameraBtn(true);
			};
			screenShotResultUI.Init();

			yield return null;

			// The six sub-scene loads are only requested here, and corLoad does not wait for them,
			// so each manager field is filled whenever its own callback runs.
			SceneLoader.Instance.LoadSceneAsyncAdditive("SceneNengoCapture", (SceneBase sceneBase) => {
				nengoCaptureMan = sceneBase as NengoCaptureManager;
				nengoCaptureMan.Init();
				nengoCaptureMan.Capture(isSuccess => {
					
				});
			});
			SceneLoader.Instance.LoadSceneAsyncAdditive("SceneItemSlot", (SceneBase sceneBase) => {
				itemSlotMan = sceneBase as ItemSlotManager;
				// Back undoes what cbBoxBtn did: it shows the home UI, the event notice and the ad
				// present UI again.
				itemSlotMan.cbBackBtn += () => {
					itemSlotMan.SetActive(false);
					homeUI.gameObject.SetActive(true);

					if(eventNoticeMan != null) {
						eventNoticeMan.SetActive(true);
					}
					adPresentMan.SetActiveUI(true);
				};
				// Placing an item goes through readyPutItem, which hides the slot scene before
				// itemPutManager takes over; itemPutManager.cbEnd then restores the home UI.
				itemSlotMan.cbPut = readyPutItem;
				itemSlotMan.cbRemove = itemPutManager.RemoveItem;
				itemSlotMan.cbEggTransfer = () => { onEggTransferBtn(); };
				itemSlotMan.Init();
				itemSlotMan.SetActive(false);
			});
			SceneLoader.Instance.LoadSceneAsyncAdditive("SceneItemShop", (SceneBase sceneBase) => {
				itemShopMan = sceneBase as ItemShopManager;
				itemShopMan.cbBackBtn += () => {
					itemShopMan.SetActive(false);
					homeUI.gameObject.SetActive(true);

					if (eventNoticeMan != null) {
						eventNoticeMan.SetActive(true);
					}
					adPresentMan.SetActiveUI(true);

				};
				// The shop's tutorial button reuses the tutorial scene loaded further below.
				itemShopMan.cbTutoBtn += () => { tutoMan.SetActive(true); };
				itemShopMan.cbBuy = onBuyItem;
				itemShopMan.Init();
				itemShopMan.SetActive(false);
			});
			SceneLoader.Instance.LoadSceneAsyncAdditive("ScenePresent", (SceneBase sceneBase) => {
				presentMan = sceneBase as PresentManager;
				// Opened presents go through onGetReward, which also records the ad reward and
				// restarts the ad present timer.
				presentMan.cbOpened = (RewardDataBase.RewardParam rewardParam, Sprite sprite) => {
					onGetReward(rewardParam, sprite);
				};
				presentMan.Init();
				presentMan.SetActive(false);
				rewardImageBase = presentMan.RewardImageBase;
			});
			SceneLoader.Instance.LoadSceneAsyncAdditive("SceneEventNotice", (SceneBase sceneBase) => {
				eventNoticeMan = sceneBase as EventNotice.EventNoticeManager;
				// While the notice is showing, the home UI and the ad present UI are hidden, and
				// hiding the notice brings them back.
				eventNoticeMan.cbShow = () => {
					homeUI.SetActive(false);
					adPresentMan.SetActiveUI(false);
				};
				eventNoticeMan.cbHide = () => {
					homeUI.SetActive(true);
					adPresentMan.SetActiveUI(true);
				};
				eventNoticeMan.Init();
				if (eventNoticeMan != null) {
					eventNoticeMan.SetActive(false);
				}
			});
			SceneLoader.Instance.LoadSceneAsyncAdditive("SceneTutorial", (SceneBase sceneBase) => {
				tutoMan = sceneBase as TutorialManager;
				// cbConfirm is wired only for players who have not confirmed the tutorial, so
				// confirming it the first time grants control. For everyone else it is left unset
				// here.
				if (!isConfirmedTutorial()) {
					tutoMan.cbConfirm = permitControl;
				}
				tutoMan.cbLanguage = transitionToLanguageSettingScene;
				tutoMan.Init();
				tutoMan.SetActive(false);
			});
			SceneLoader.Instance.LoadSceneAsyncAdditive("SceneEggTransfer", (SceneBase sceneBase) => {

				eggTransferMan = sceneBase as EggTransferManager;
				// Imported data goes through createPopulationFromTransferData, which saves it and
				// restarts the game from the logo scene.
				eggTransferMan.cbImport = (PopulationData pd) => { createPopulationFromTransferData(pd); };
				eggTransferMan.Init();
				eggTransferMan.SetActive(false);
			});

			yield return null;

			// The camera marker is shown when a screenshot share reward can be collected right
			// now.
			homeUI.SetActiveAttentionCam(playerShareScreenShotManager.CanGetReward());
			homeUI.cbMealBtn += createMeal;
			homeUI.cbCleanBtn += () => { UnchiManager.Instance.Wash(); };
			homeUI.cbShopBtn += () => {
				itemShopMan.SetActive(true); 
				itemShopMan.CheckMoney();
				homeUI.gameObject.SetActive(false);

				if (eventNoticeMan != null) {
					eventNoticeMan.SetActive(false);
				}
				adPresentMan.SetActiveUI(false);
			};
			homeUI.cbBoxBtn += () => {
				// Redraws the page currently shown before the box opens.
				itemSlotMan.UpdateBtns(itemSlotMan.CurrPage);
				itemSlotMan.SetActive(true);
				homeUI.gameObject.SetActive(false);

				if (eventNoticeMan != null) {
					eventNoticeMan.SetActive(false);
				}
				adPresentMan.SetActiveUI(false);
			};
			// Fades out over 0.3 s and then loads the credit scene additively; nothing here
			// re-enables the home UI afterwards.
			homeUI.cbCreditBtn += () => {
				System.Action cbFinish = () => {
					SceneLoader.Instance.LoadSceneAsyncAdditive("SceneCredit", (SceneBase sceneBase) => {
						CreditManager creMan = sceneBase as CreditManager;
						creMan.Init();
					});
				};
				FadeManager.Instance.Close(cbFinish, 0.3f);
			};

			homeUI.cbCameraBtn += onTakeScreenShot;
			homeUI.cbPenNameEditBtn += penNameEditMan.ShowEditDialog;
			homeUI.cbPenNameChangeDispType += penNameLabelMan.ChangeDispTypeLabels;
			homeUI.cbZoomOutBtn += homeCamBehavior.ZoomBackToHomePos;

			homeUI.cbPostEffectButton += homeCamBehavior.ChangePosetEffectEnable;

			reviewRewardUI.Init(onGetReviewReward);
			reviewRewardUI.SetActive(false);

			mealManager.Init(poolManager);
			// The callback makes the wash footer button interactable.
			UnchiManager.Instance.Init(() => {
				homeUI.InteractableBtn(HomeUI.FooterBtnType.Wash, true);
			});

			ProductManager.Instance.Init();

			itemPutManager.Init();
			itemPutManager.cbEnd += () => {
				homeUI.SetActive(true);
				adPresentMan.SetActiveUI(true);

				if (eventNoticeMan != null) {
					eventNoticeMan.SetActive(true);
				}
			};

			// The name edit manager drives the name edit button's interactable state through this
			// delegate.
			penNameEditMan.cbPenguinReference = homeUI.InteractablePenNameEditBtn;

			yield return null;

            // Yielding the IEnumerator makes Unity run it as a nested coroutine, so attractor
            // setup waits until label init completes.
            yield return penNameLabelMan.CorInit();

			attractorMan.Init();

			bool isCarpetPut = false;
			// The carpet reports completion through a callback, so the loop polls once per frame
			// until it fires.
			itemPutManager.InitCarpet(() => {
				isCarpetPut = true;
			});
			while (!isCarpetPut) {
				yield return null;
			}

			// The nested callbacks fix the order as pool, then furniture, then population. The hat
			// callbacks are set before population.Init, so hats restored during init reach
			// initSetHatToPen. Droppings and products are scattered based on the penguin count,
			// and the login is saved before isLoadDone is raised.
			poolManager.Init(() => {
				itemPutManager.InitFurniture(() => {
					population.cbInitSetHat = initSetHatToPen;
					population.cbRemoveHat = itemPutManager.RemoveHat;
					population.cbPenNotActive = itemPutManager.OnPenNotActive;

					population.Init(poolManager, penNameLabelMan);
					homeUI.InteractableUsualBtns(true);

					UnchiManager.Instance.RandomPut(population.PenguinCount);
					ProductManager.Instance.RandomPut(population);

					PlayerLoginDateTimeManager.Instance.SaveLoginTime();
					PlayerLoginDateTimeManager.Instance.AddLoginCountAndSave();

					isLoadDone = true;
				});
			});
		}

		/// <summary>
		/// The login bonus is requested only for players who have already confirmed the tutorial;
		/// new players get the tutorial first.
		/// </summary>
		void setup() {

			//初回ログインしちゃった証拠。事前にチュートリアルチュートリアル
			//チュートリアルしてない＝ログボ、ないです
			bool isTutoTargetUser = !isConfirmedTutorial();

			if (isTutoTargetUser) {
				tutoMan.SetActive(true);
			} else {
				permitControl();
				requestLoginBonusDialog();
			}
		}
		/// <summary>
		/// A normal claim grants GetLoginBonus(false) straight away. The ad claim only plays the
		/// ad, and GetLoginBonus(true) is granted later in onUserCloseAdMovie. The first callback
		/// disables the home buttons while the dialog is shown, or hides the dialog when the home
		/// UI is not active, for example while the shop is open.
		/// </summary>
		void requestLoginBonusDialog() {
			System.Action normalRewardCb = () => {
				SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
				onGetLoginBonus(RewardDataBase.Instance.GetLoginBonus(false));
				interactableBtnsLoginDialog(true);
			};
			System.Action adRewardCb = () => {
				SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);

				AdManager.Instance.PlayAdMovie(AdManager.RewardType.LoginBonus);
			};

			loginBonusManager.RequestShowDialog(() => {
				if (homeUI.gameObject.activeSelf) {
					interactableBtnsLoginDialog(false);
				} else {
					loginBonusManager.SetActiveDialog(false);
				}
			}, normalRewardCb, adRewardCb);
		}
		/// <summary>
		/// The wash button also needs droppings to exist. With none present it stays disabled, even
		/// when isInteractable is true.
		/// </summary>
		void interactableBtnsLoginDialog(bool isInteractable) {
			homeUI.InteractableUsualBtns(isInteractable);
			homeUI.PermitWashBtn(isInteractable);

			adPresentMan.SetInteractableUI(isInteractable);

			homeUI.InteractableBtn(HomeUI.FooterBtnType.Wash, UnchiManager.Instance.IsExistUnchi ? isInteractable : false);
		}
		/// <summary>
		/// Touch input is permitted last, after all the UI has been shown.
		/// </summary>
		void permitControl() {
			Debug.Log("操作許可");

			homeUI.SetActive(true);
			moneyScore.SetActive(true);

			adPresentMan.SetActiveUI(true);

			reviewRewardUI.CheckReviewReward();

			if(eventNoticeMan != null) {
				eventNoticeMan.SetActive(true);
			}

			HomeTouchManager.Instance.SetPermit(true);
		}
		void createMeal() {
			mealManager.CreateMeal();
		}
		void readyPutItem(int no, int id) {
			itemSlotMan.SetActive(false);
			itemPutManager.readyPutItem(no, id);
		}
		//初期化成功したときに、hat。
		void initSetHatToPen(int itemId, Penguin pen) {
			int itemNo = ItemDataListManager.Instance.GetNoFromId(itemId);
			itemPutManager.SetHat(itemId, itemNo, pen, false);
		}
		/// <summary>
		/// When IsErrorNotFill returns true, the buttons come back and nothing is created or
		/// charged. Otherwise the item is added before the coins are taken, and the dialog's close
		/// callback restores the buttons, the ad UI and the event notice.
		/// </summary>
		void onBuyItem(int itemNo) {
			//購入ボタン押したら、homeを表示。homeuiは押させない
			//商店のuiが消えるので実質ホームUIののダイアログ出るまでは何もできない
			homeUI.SetActive(true);
			homeUI.InteractableUsualBtns(false);

			ItemDataBase.ItemParam itemParam = ItemDataBase.Instance.GetItemParam(itemNo);
			MoneyManager moneyMan = MoneyManager.Instance;

			//エラー処理
			if (moneyMan.IsErrorNotFill(itemParam.coinType, itemParam.coin)) {
				Debug.LogWarning("購入処理エラー");
				homeUI.InteractableUsualBtns(true);
				return;
			}

			//data作ってあげる
			ItemData itemData = ItemDataManager.Instance.CreateItemData(itemNo);
			ItemDataListManager.Instance.AddItemData(itemData);

			//お金を引いて、
			moneyMan.SubMoney(itemParam.coinType, itemParam.coin);

			//homeを表示して、操作はまだできない
			imageDialog.Show(itemParam.sprite, "得到!!", itemParam.name, 0.0f, () => {
				homeUI.InteractableUsualBtns(true);
				adPresentMan.SetActiveUI(true);

				if (eventNoticeMan != null) {
					eventNoticeMan.SetActive(true);
				}
			});
		}

		/// <summary>
		/// Besides granting the reward, this records that an ad reward was collected and restarts
		/// the ad present button's timer.
		/// </summary>
		void onGetReward(RewardDataBase.RewardParam rewardParam, Sprite sprite) {
			getReward(rewardParam, sprite);

			AdRewardGetChecker.Instance.SaveUserGetAdReward();
			adPresentMan.StartCanPushTimeCheck();
		}
		/// <summary>
		/// The rare coin sprite is shown whatever the bonus type is, and the bonus time is saved
		/// after granting.
		/// </summary>
		void onGetLoginBonus(RewardDataBase.RewardParam rewardParam) {
			Sprite sprite = rewardImageBase.GetCoinSprite(MoneyManager.CoinType.Rare);
			getReward(rewardParam, sprite);

			PlayerLoginDateTimeManager.Instance.SaveLoginBonusGetTime();
		}
		void onGetSSShareReward(RewardDataBase.RewardParam rewardParam) {
			Sprite sprite = rewardImageBase.GetCoinSprite(MoneyManager.CoinType.Rare);
			getReward(rewardParam, sprite);

			playerShareScreenShotManager.SaveSSShareBonusGetTime();
		}
		/// <summary>
		/// The review reward uses the item's own sprite and a 1.0 s delay instead of the default
		/// 0.1 s, then saves that it was collected.
		/// </summary>
		void onGetReviewReward() {
			RewardDataBase.RewardParam itemRewardParam = RewardDataBase.Instance.GetReviewReward();
			Sprite sprite = ItemDataBase.Instance.GetItemParam(itemRewardParam.itemNo).sprite;
			getReward(itemRewardParam, sprite, 1.0f);

			reviewRewardUI.ReviewRewardManager.SavePlayerGetReward(true);
			homeUI.SetActiveAttentionBox(false);
		}

		/// <summary>
		/// The present scene is hidden first. Coins and items are applied at once, while eggs wait
		/// for the dialog to close. Example: an Egg reward with count 3 shows the egg text plus
		/// "x3" and adds three eggs on close, while count 1 shows no suffix. A type matching no
		/// branch keeps "error" as the second line.
		/// </summary>
		void getReward(RewardDataBase.RewardParam rewardParam, Sprite sprite, float delay = 0.1f) {
			presentMan.SetActive(false);

			string firstLineTxt = "获得!!!";
			string secondLineTxt = "error";
			System.Action addEgg = null;

			//タイプによって獲得したものより
			if (rewardParam.type == RewardDataBase.Type.Coin) {
				MoneyManager.Instance.AddMoney(rewardParam.coinType, rewardParam.count);
				secondLineTxt = string.Format("x{0}", rewardParam.count);
			} else if (rewardParam.type == RewardDataBase.Type.Egg) {
				addEgg = () => {
					for (int idx = 0; idx < rewardParam.count; idx++) {
						population.AddPenEgg(rewardParam.penDnaType);
					}
				};

				secondLineTxt = IngameTextManager.Instance.Dialog.Egg;
				if (rewardParam.count > 1) {
					secondLineTxt += string.Format("x{0}", rewardParam.count);
				}
			} else if (rewardParam.type == RewardDataBase.Type.Item) {
				ItemData itemData = ItemDataManager.Instance.CreateItemData(rewardParam.itemNo);
				ItemDataListManager.Instance.AddItemData(itemData);
				secondLineTxt = ItemDataBase.Instance.GetItemParam(rewardParam.itemNo).name;
			}

			//イメージダイアログを表示、増加の処理も
			imageDialog.Show(sprite, firstLineTxt, secondLineTxt, delay, () => {
				//会話し終えたらdelayのための秒数。増加の処理

				if (addEgg != null) {
					addEgg();
				}

				homeUI.InteractableUsualBtns(true);
			});
		}


		#region admanager

		/// <summary>
		/// Runs for every reward type and hides the ad present UI while the ad plays.
		/// </summary>
		void onStartAdMovie(AdManager.RewardType rewardType) {
			Debug.Log("広告再生開始");

			//最初に広告をする処理があるとき、ボㇲンの操作をできないようにする

			adPresentMan.SetActiveUI(false);
		}
		/// <summary>
		/// Only AdPresent acts on finish, opening the present scene sized by the current penguin
		/// count. The login bonus ad is handled in onUserCloseAdMovie instead.
		/// </summary>
		void onFinishedPlayAdMovie(AdManager.RewardType rewardType) {
			Debug.Log("広告再生完了");

			if (rewardType == AdManager.RewardType.AdPresent) {
				presentMan.Setup(population.PenguinCount);

				//ほんもののプレゼントです
				presentMan.SetActive(true);
				adPresentMan.SetActiveUI(true);
			}
		}
		/// <summary>
		/// Restores the ad present UI and the login dialog buttons, and grants no reward.
		/// </summary>
		void onFailedPlayAdMovie(AdManager.RewardType rewardType) {
			Debug.Log("広告再生失敗");

			adPresentMan.SetActiveUI(true);
			interactableBtnsLoginDialog(true);
		}
		void onUserCloseAdMovie(AdManager.RewardType rewardType) {
			Debug.Log("広告再生がクローズされた");

			adPresentMan.SetActiveUI(true);
			// Only closing a login bonus ad grants the ad-boosted bonus.
			if (rewardType == AdManager.RewardType.LoginBonus) {
				onGetLoginBonus(RewardDataBase.Instance.GetLoginBonus(true));
			}
			interactableBtnsLoginDialog(true);

		}

		#endregion admanager

		//チュートリアルしてるユーザーかどうか
		bool isConfirmedTutorial() {
			return SaveManager.Instance.LoadBool(SaveKeyDefine.KEY_PLAYER_CONFIRM_TUTORIAL, false);
		}
		/// <summary>
		/// The chain runs capture, then the result animation, then the share check; the result UI
		/// stays visible only if the check passes true.
		/// </summary>
		void onTakeScreenShot() {
			screenShotManager.TakeScreenShot(tex => {
				screenShotResultUI.SetSSRawImageWithAnimation(tex, () => {
					playerShareScreenShotManager.Check(tex, isShowSS => {
						screenShotResultUI.SetActive(isShowSS);
					});
				});
			});
		}

		#region this gameobject
		/// <summary>
		/// Only a resume (pauseStatus false) leads to any action.
		/// </summary>
		void OnApplicationPause(bool pauseStatus) {

			if (pauseStatus) {
				Debug.Log("################################# applicationWillResignActive or onPause");
			} else {
				Debug.Log("################################# applicationDidBecomeActive or onResume");

				resumeCheck();
			}
		}

		/// <summary>
		/// Example: 45 minutes since the last login with the present scene closed gives 45 &gt; 30,
		/// so the game restarts from the logo scene. After 10 minutes, droppings and products are
		/// scattered again and a new login is saved and counted. An open present scene also
		/// prevents the restart.
		/// </summary>
		void resumeCheck() {
			int logoutAllowMinute = 30;
			bool isTransitionLogoScene = false;

			// The load itself scatters and saves the login, so a resume before it is done does nothing.
			if (!isLoadDone) { return; }

			//最後に終了した時間を越えてたら
			isTransitionLogoScene = PlayerLoginDateTimeManager.Instance.MinsFromLastLogin() > logoutAllowMinute && !presentMan.IsActive() && isLoadDone;

			if (isTransitionLogoScene) {
				transitionToLogoScene();
			} else {
				//重かったらここいらない
				UnchiManager.Instance.RandomPut(population.PenguinCount);
				ProductManager.Instance.RandomPut(population);

				PlayerLoginDateTimeManager.Instance.SaveLoginTime();
				PlayerLoginDateTimeManager.Instance.AddLoginCountAndSave();
			}
		}
		/// <summary>
		/// The controls are disabled first, and LoadScene in its default single mode then unloads
		/// the home scene and every additively loaded sub-scene.
		/// </summary>
		void transitionToLogoScene() {
			disableController();
			SceneManager.LoadScene("SceneBrataliaLogo");
		}

		void transitionToLanguageSettingScene() {
			disableController();
			SceneManager.LoadScene("SceneLanguageSelect");
		}

		/// <summary>
		/// Touch, the home buttons, the sub-scene UIs, the ad UI and the global dialog canvases are
		/// all switched off, so no input arrives while the next scene loads.
		/// </summary>
		void disableController() {
			HomeTouchManager.Instance.SetPermit(false);
			homeUI.InteractableUsualBtns(false);
			itemSlotMan.SetInteractableSlotBtns(false);
			itemPutManager.SetActiveUI(false);
			itemShopMan.SetActiveUI(false);
			adPresentMan.SetActiveUI(false);

			GlobalDialog.Instance.SetActiveCanvas(false);
			GlobalTextEditDialog.Instance.SetActiveCanvas(false);
		}
		void onEggTransferBtn() {
			eggTransferMan.Setup(population.GetPopulationData());
			eggTransferMan.Open();
		}
		/// <summary>
		/// The transferred data is saved, the level table and item relations are reset, and the
		/// logo scene restarts so everything reloads from the new data.
		/// </summary>
		void createPopulationFromTransferData(PopulationData transferredData) {
			population.SaveTransferredPopulationData(transferredData);
			PenguinLvTable.Instance.Reset();
			ItemDataListManager.Instance.ResetItemRelation();
			transitionToLogoScene();
		}

		#endregion this gameobject

		/// <summary>
		/// Removes the whole debug UI by destroying the parent of the debug transform.
		/// </summary>
		void initDebugUI() {
            Destroy(debugParentTran.parent.gameObject);
		}
		void initDebugBtn() {
		}
	}
}
