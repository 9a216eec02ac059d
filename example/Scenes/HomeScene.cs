// Builder of the home scene and the prefabs it instantiates: the floe and the sea below it, the camera, the home UI,
// the managers HomeManager binds, the pool prefabs (penguins, meal, products, droppings), the ghost, the name label,
// and the two global dialogs served from Resources.
using System.Collections.Generic;
using System.Linq;
using Common;
using CommonBratalia;
using HomeScene;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using World;
using static Example.Build;
using Layer = HomeScene.HomeSetting.ObjectLayer;
using PoolType = CommonBratalia.PoolDefine.PooledObjType;

namespace Example
{
	public static partial class Scenes
	{
		static void Home()
		{
			HomeData();
			ItemData();

			// The world: the floe (reaching HomeSetting.RadiusGround from the centre, its top at y 0) and the sea bottom below.
			var floe = Obj("Floe");
			floe.tag = HomeSetting.TagField;
			var floeCol = floe.AddComponent<BoxCollider>();
			floeCol.center = new Vector3(0f, -0.5f, 0f);
			floeCol.size = new Vector3(38f, 1f, 38f);
			floe.AddComponent<MeshRenderer>();
			var sea = Obj("SeaBottom");
			sea.tag = HomeSetting.TagBottomPlane;
			sea.transform.position = new Vector3(0f, -8f, 0f);
			sea.AddComponent<BoxCollider>().size = new Vector3(300f, 1f, 300f);

			// The camera starts high and far, and glides to its home position, looking down on the floe.
			var cam = Obj<Camera>("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.SetPositionAndRotation(new Vector3(0f, 55f, -95f), Quaternion.Euler(30f, 0f, 0f));
			var homePos = Obj("CameraHomePos");
			homePos.transform.position = new Vector3(0f, 35f, -60f);
			var camBehavior = cam.gameObject.AddComponent<HomeCameraBehavior>();
			Set(camBehavior, "postProcessing", cam.gameObject.AddComponent<PostProcessingBehaviour>());
			Set(camBehavior, "homePosTran", homePos.transform);
			var light = Obj<Light>("Directional Light");
			Set(light.gameObject.AddComponent<LightManager>(), "homeLight", light);
			var snow = Obj<WorldSnow>("WorldSnow");
			Obj<MeshRenderer>("MeshSnow", snow.transform);

			// The pools; their containers are made by the pools themselves.
			var pool = Obj<PoolManager>("PoolManager");
			PoolManager.PoolSetting setting(PoolType type, GameObject prefab, int pre, int max) =>
				new PoolManager.PoolSetting { pooledObjType = type, pooledPrefab = prefab, countPreInit = pre, countMax = max, parentName = "Pool" + prefab.name };
			Set(pool, "poolSettings", new List<PoolManager.PoolSetting> {
				setting(PoolType.Penguin01, penguinPrefab("Penguin01", 0.6f, 1.2f), 2, 40),
				setting(PoolType.Penguin02, penguinPrefab("Penguin02", 0.8f, 1.8f), 2, 40),
				setting(PoolType.Penguin03, penguinPrefab("Penguin03", 1f, 2.6f), 5, 40),
				setting(PoolType.Meal, ballPrefab<Meal>("Meal", HomeSetting.TagMeal, 0.5f), 5, 20),
				setting(PoolType.Product, ballPrefab<Product>("Product", HomeSetting.TagProduct, 0.6f), 10, -1),
				setting(PoolType.ProductSmall, ballPrefab<ProductSmall>("ProductSmall", HomeSetting.TagProduct, 0.4f), 30, -1),
				// Droppings, ghosts and the attractor carry tags of their own only so that the player sees them on the screen.
				setting(PoolType.Unchi, ballPrefab<Unchi>("Unchi", "Unchi", 0.4f), 15, -1) });

			var population = Obj<Population>("Population");
			var deadPenMan = Obj<DeadPenManager>("DeadPenManager");
			Set(deadPenMan, "deadPenPrefab", Engine.Prefab(() =>
			{
				var ghost = Obj<DeadPen>("DeadPen");
				ghost.tag = "DeadPen";
				ghost.gameObject.layer = (int)Layer.DeadPen;
				ghost.gameObject.AddComponent<SphereCollider>().isTrigger = true;
				Set(ghost, "spriteTran", Obj<SpriteRenderer>("GhostSprite", ghost.transform).transform);
				return ghost;
			}));
			Set(population, "penDataMan", Object.FindObjectOfType<PenguinDataManager>());
			Set(population, "penUtil", population.gameObject.AddComponent<PenguinUtil>());
			Set(population, "penMatPool", Object.FindObjectOfType<PenguinMatPool>());
			Set(population, "deadPenMan", deadPenMan);

			var products = Obj<ProductManager>("ProductManager");
			Set(products, "poolMan", pool);
			Set(products, "productTexs", System.Enum.GetNames(typeof(Product.ProductType)).Select(n => new Texture2D(4, 4) { name = "Product" + n }).ToArray());
			Set(products, "productSmallTexs", new[] { new Texture2D(4, 4) { name = "ProductSmall01" }, new Texture2D(4, 4) { name = "ProductSmall02" } });
			Set(products, "psCoinGet", Obj<ParticleSystem>("CoinGetEffect", products.transform));
			var unchis = Obj<UnchiManager>("UnchiManager");
			Set(unchis, "poolMan", pool);
			Set(unchis, "psWash", Obj<ParticleSystem>("WashEffect", unchis.transform));
			var meals = Obj<MealManager>("MealManager");

			// The attractor lies on the ground while a long press holds it.
			var attractor = Obj<Attractor>("Attractor");
			attractor.tag = "Attractor";
			attractor.transform.position = new Vector3(0f, 2f, 0f);
			attractor.gameObject.AddComponent<MeshRenderer>();
			attractor.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			var attractorMan = Obj<AttractorManager>("AttractorManager");
			Set(attractorMan, "attractor", attractor);

			// The UI.
			var canvas = Canvas("CanvasHome");
			var ui = canvas.transform;
			var labelParent = Ui("PenNameLabels", ui).transform;
			var homeUI = Ui("HomeUI", ui).AddComponent<HomeUI>();
			var footer = Ui("Footer", homeUI.transform).transform;
			var footerButtons = new[] { Button("ButtonMeal", footer, "Meal"), Button("ButtonWash", footer, "Wash"), Button("ButtonShop", footer, "Shop"), Button("ButtonBox", footer, "Box") };
			Set(homeUI, "footerButtons", footerButtons);
			Set(homeUI, "mealUseCoinLabel", Tmp("MealCoinLabel", footerButtons[0].transform, "-1").gameObject);
			Set(homeUI, "shopAttentionMark", Image("ShopAttention", footerButtons[2].transform).gameObject);
			Set(homeUI, "boxAttentionMark", Image("BoxAttention", footerButtons[3].transform).gameObject);
			Button grouped(string group, string name, string label) => Button(name, Ui(group, homeUI.transform).transform, label);
			Set(homeUI, "infoButton", grouped("InfoGroup", "ButtonInfo", "Info"));
			var cameraButton = grouped("CameraGroup", "ButtonCamera", "Camera");
			Set(homeUI, "cameraButton", cameraButton);
			Set(homeUI, "cameraAttentionMark", Image("CameraAttention", cameraButton.transform).gameObject);
			Set(homeUI, "penNameEditButton", grouped("NameEditGroup", "ButtonPenName", "Name"));
			Set(homeUI, "zoomOutButton", grouped("ZoomOutGroup", "ButtonZoomOut", "Back"));
			Set(homeUI, "nameDispTypeChangeButton", grouped("NameDispGroup", "ButtonNameDisp", "Label"));
			Set(homeUI, "nameDispSprites", new[] { "Hide", "NameLv", "Name", "Focus" }.Select(n => Sprite("NameDisp" + n)).ToArray());
			Set(homeUI, "postEffectButton", Button("ButtonPostEffect", homeUI.transform, "Effect"));
			Set(homeUI, "postEffectBtnSprites", new[] { Sprite("PostEffectOn"), Sprite("PostEffectOff") });

			var moneyScore = Ui("MoneyScore", ui).AddComponent<MoneyScore>();
			Set(moneyScore, "frameTran", Ui("MoneyFrame", moneyScore.transform).transform);
			Set(moneyScore, "moneyScoreLabel", Tmp("MoneyScoreText", moneyScore.transform));

			var title = Ui("Title", ui).AddComponent<Title>();
			Set(title, "image", title.gameObject.AddComponent<Image>());
			Set(title, "sprites", new[] { Sprite("TitleJP"), Sprite("TitleCh"), Sprite("TitleEn") });

			var imageDialog = Ui("ImageDialog", ui).AddComponent<ImageDialog>();
			Set(imageDialog, "canvasGroup", imageDialog.gameObject.AddComponent<CanvasGroup>());
			Set(imageDialog, "image", Image("ImageDialogImage", imageDialog.transform));
			Set(imageDialog, "titleText", Tmp("ImageDialogTitle", imageDialog.transform));
			Set(imageDialog, "descriptionText", Tmp("ImageDialogText", imageDialog.transform));

			var adPresentMan = Obj<AdPresentManager>("AdPresentManager");
			var adPresentUI = Ui("AdPresentUI", ui).AddComponent<AdPresentUI>();
			var presentButton = Button("ButtonAdPresent", adPresentUI.transform);
			Set(adPresentMan, "adPresentUI", adPresentUI);
			Set(adPresentUI, "button", presentButton);
			Set(adPresentUI, "presentImage", Image("PresentImage", presentButton.transform));
			Set(adPresentUI, "cmMark", Image("CmMark", presentButton.transform).gameObject);
			var timeLabel = Ui("TimeLabel", adPresentUI.transform);
			Set(adPresentUI, "timeLabel", timeLabel);
			Set(adPresentUI, "timeText", Tmp("TimeText", timeLabel.transform));
			Set(adPresentUI, "coron", Tmp("TimeColon", timeLabel.transform, ":").gameObject);
			Set(adPresentUI, "presentImageColors", new[] { Color.white, Color.gray });
			Set(adPresentUI, "errorMark", Image("AdErrorMark", adPresentUI.transform).gameObject);
			Obj<AdManager>("AdManager");

			var reviewUI = Ui("ReviewRewardUI", ui, false).AddComponent<ReviewRewardUI>();
			Set(reviewUI, "button", Button("ButtonReviewReward", reviewUI.transform, "Review"));
			Set(reviewUI, "panel", Tmp("ReviewRewardPanel", reviewUI.transform, "Review us and get an item").gameObject);
			Set(reviewUI, "reviewRewardManager", reviewUI.gameObject.AddComponent<ReviewRewardManager>());
			Set(reviewUI, "androidID", "jp.example.penguins");

			var ssResult = Ui("ScreenShotResultUI", ui).AddComponent<ScreenShotResultUI>();
			var contents = Ui("ScreenShotContents", ssResult.transform);
			var imageContents = Ui("ScreenShotImage", contents.transform);
			Set(ssResult, "contents", contents);
			Set(ssResult, "imageContents", imageContents);
			Set(ssResult, "ssRawImage", imageContents.AddComponent<RawImage>());
			Set(ssResult, "backButton", Button("ButtonScreenShotBack", ssResult.transform, "Back"));

			var putUI = Ui("ItemPutUI", ui).AddComponent<ItemPutUI>();
			Set(putUI, "btnDecide", Button("ButtonPutDecide", putUI.transform, "OK"));
			Set(putUI, "btnCancel", Button("ButtonPutCancel", putUI.transform, "Cancel"));
			Set(putUI, "btnNext", Button("ButtonPutNext", putUI.transform, ">"));
			Set(putUI, "btnPrev", Button("ButtonPutPrev", putUI.transform, "<"));
			var putMan = Obj<ItemPutManager>("ItemPutManager");
			var cursorParent = Obj("CursorParent").transform;
			var cursor = Obj<HomeScene.Cursor>("Cursor", cursorParent);
			cursor.gameObject.AddComponent<MeshRenderer>();
			Set(cursor, "defaultParent", cursorParent);
			Set(putMan, "itemPutUI", putUI);
			Set(putMan, "cursor", cursor);
			Set(putMan, "population", population);
			Set(putMan, "matNg", new Material(Shader.Find("Standard")) { name = "PutNg", color = Color.red });
			Set(putMan, "matOk", new Material(Shader.Find("Standard")) { name = "PutOk", color = Color.green });
			Set(putMan, "furnitureParent", Obj("FurnitureParent").transform);
			Set(putMan, "carpetParent", Obj("CarpetParent").transform);

			var penNameEdit = Obj<PenNameEditManager>("PenNameEditManager");
			var labels = Obj<PenNameLabelManager>("PenNameLabelManager");
			Set(labels, "penNameLabelPrefab", Engine.Prefab(() =>
			{
				var label = Ui("PenNameLabel", null).AddComponent<PenNameLabel>();
				Set(label, "selfRectTran", (RectTransform)label.transform);
				Set(label, "label", Text("PenNameText", label.transform));
				return label;
			}));
			Set(labels, "parentTran", labelParent);
			Set(labels, "canvasRectTran", (RectTransform)ui);
			Set(labels, "penNameEditMan", penNameEdit);

			// The debug UI that HomeManager removes at start.
			var debugCanvas = Canvas("CanvasDebug");
			var debugUIs = Ui("DebugUIs", debugCanvas.transform);

			var home = Obj<HomeManager>("HomeManager");
			Set(home, "poolManager", pool);
			Set(home, "population", population);
			Set(home, "homeUI", homeUI);
			Set(home, "mealManager", meals);
			Set(home, "itemPutManager", putMan);
			Set(home, "moneyScore", moneyScore);
			Set(home, "imageDialog", imageDialog);
			Set(home, "adPresentMan", adPresentMan);
			Set(home, "homeCamBehavior", camBehavior);
			Set(home, "title", title);
			Set(home, "loginBonusManager", Obj<LoginBonusManager>("LoginBonusManager"));
			Set(home, "playerShareScreenShotManager", Obj<PlayerShareScreenShotManager>("PlayerShareScreenShotManager"));
			Set(home, "reviewRewardUI", reviewUI);
			Set(home, "screenShotManager", Obj<ScreenShotManager>("ScreenShotManager"));
			Set(home, "screenShotResultUI", ssResult);
			Set(home, "attractorMan", attractorMan);
			Set(home, "penNameEditMan", penNameEdit);
			Set(home, "penNameLabelMan", labels);
			Set(home, "debugParentTran", (RectTransform)debugUIs.transform);
		}

		/// <summary>A penguin of one stage: the root carries the body's collider and rigidbody, its tag and layer; the
		/// body (turned and squashed by the behaviour) has the renderer and the mouth, head and hip points.</summary>
		static GameObject penguinPrefab(string name, float radius, float height) => Engine.Prefab(() =>
		{
			var pen = Obj<Penguin>(name);
			var go = pen.gameObject;
			go.tag = HomeSetting.TagPenguin;
			go.layer = (int)Layer.Penguin;
			go.AddComponent<Rigidbody>();
			var col = go.AddComponent<CapsuleCollider>();
			col.center = new Vector3(0f, height * 0.5f, 0f);
			col.radius = radius;
			col.height = height;
			var body = Obj<MeshRenderer>("Body", pen.transform).transform;
			Set(pen, "tranBody", body);
			Set(pen, "tranMoutn", point("Mouth", body, new Vector3(0f, height * 0.6f, radius)));
			Set(pen, "tranHead", point("Head", body, new Vector3(0f, height, 0f)));
			Set(pen, "tranHip", point("Hip", body, new Vector3(0f, height * 0.2f, -radius)));
			Set(pen, "tranNameLabel", point("NameLabelPos", pen.transform, new Vector3(0f, height + 1f, 0f)));
			var shadow = Obj<PenguinShadow>("Shadow", pen.transform);
			shadow.gameObject.AddComponent<MeshRenderer>();
			Set(pen, "shadow", shadow);
			var emo = Obj<PenguinEmotion>("Emotion", pen.transform);
			Set(emo, "emotionSpriteRen", Obj<SpriteRenderer>("EmotionSprite", emo.transform));
			Set(emo, "trans", new[] { point("EmotionRight", emo.transform, new Vector3(radius, height + 0.5f, 0f)), point("EmotionLeft", emo.transform, new Vector3(-radius, height + 0.5f, 0f)) });
			Set(emo, "bodyTran", body);
			Set(pen, "penEmo", emo);
			Set(pen, "penguinCollision", go.AddComponent<PenguinCollision>());
			return go;
		});

		static Transform point(string name, Transform parent, Vector3 at)
		{
			var t = Obj(name, parent).transform;
			t.localPosition = at;
			return t;
		}

		/// <summary>A small round thing that falls and rests on the floe: meals, products and droppings.</summary>
		static GameObject ballPrefab<T>(string name, string tag, float radius) where T : Component => Engine.Prefab(() =>
		{
			var go = Obj<T>(name).gameObject;
			go.tag = tag;
			go.AddComponent<Rigidbody>();
			var col = go.AddComponent<SphereCollider>();
			col.radius = radius;
			col.center = new Vector3(0f, radius, 0f);
			go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = name } };
			return go;
		});

		/// <summary>The two dialogs that GlobalDialog and GlobalTextEditDialog load from Resources.</summary>
		static void RegisterDialogs()
		{
			Engine.RegisterResource("_CommonBratalia/Prefabs/CanvasGlobalDialog", Engine.Prefab(() =>
			{
				var dialog = Obj<GlobalDialog>("CanvasGlobalDialog");
				var canvas = Canvas("Canvas", dialog.transform);
				var t = canvas.transform;
				Set(dialog, "canvas", canvas);
				Set(dialog, "buttons", new[] { Button("ButtonDialogLeft", t, ""), Button("ButtonDialogRight", t, ""), Button("ButtonDialogCenter", t, "") });
				Set(dialog, "cancelButton", Button("ButtonDialogClose", t, "x"));
				Set(dialog, "mainText", Tmp("DialogText", t));
				Set(dialog, "image", Image("DialogImage", t));
				return dialog.gameObject;
			}));
			Engine.RegisterResource("_CommonBratalia/Prefabs/CanvasGlobalTextEditDialog", Engine.Prefab(() =>
			{
				var dialog = Obj<GlobalTextEditDialog>("CanvasGlobalTextEditDialog");
				var canvas = Canvas("Canvas", dialog.transform);
				var t = canvas.transform;
				Set(dialog, "canvas", canvas);
				var field = Ui("InputText", t).AddComponent<InputField>();
				field.placeholder = Text("Placeholder", field.transform);
				Set(dialog, "inputField", field);
				Set(dialog, "confirmButton", Button("ButtonTextEditConfirm", t, ""));
				Set(dialog, "cancelButton", Button("ButtonTextEditCancel", t, "x"));
				Set(dialog, "mainText", Tmp("TextEditText", t));
				Set(dialog, "defaultTran", Obj("DefaultPos", t).transform);
				Set(dialog, "shiftTran", Obj("ShiftPos", t).transform);
				return dialog.gameObject;
			}));
		}
	}
}
