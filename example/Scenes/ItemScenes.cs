// Builders of the item box and shop scenes, and of the item data bases with the hat, furniture and carpet prefabs.
using System.Collections.Generic;
using Common;
using CommonBratalia;
using Equipment;
using HomeScene;
using ItemShopScene;
using ItemSlotScene;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each call makes a new Standard-shader material named after the object, so no two prefabs
		/// share one.
		/// </summary>
		static Material Mat(string name) => new Material(Shader.Find("Standard")) { name = name };

		/// <summary>
		/// Each item built here is released, sorts by its own number, uses the sprite "Item" plus
		/// that number and has a canUseCount of -1; only isSell can be turned off. Example: Item(6,
		/// ...) gets sortNo 6 and the sprite "Item6".
		/// </summary>
		static ItemDataBase.ItemParam Item(int no, ItemDataBase.Type type, MoneyManager.CoinType coinType, int coin, GameObject prefab, bool isSell = true) =>
			new ItemDataBase.ItemParam { isRelease = true, isSell = isSell, no = no, sortNo = no, type = type, coinType = coinType, coin = coin, prefab = prefab, sprite = Sprite("Item" + no), canUseCount = -1 };

		/// <summary>The item tables: items on sale of each type, and item 8, the review reward.</summary>
		static void ItemData()
		{
			// All the data bases sit under one root object.
			var root = Obj("ItemDataBases").transform;
			var db = Obj<ItemDataBase>("ItemDataBase", root);
			var nameTable = Obj<ItemNameTable>("ItemNameTable", root);
			// The back sprites are listed as hat, furniture, carpet, background.
			Set(Obj<ItemBackDataBase>("ItemBackDataBase", root), "spriteList",
				new List<Sprite> { Sprite("SlotBackHat"), Sprite("SlotBackFurniture"), Sprite("SlotBackCarpet"), Sprite("SlotBackBackGround") });

			// Keyed by item number; each array holds the Japanese, Chinese and English name, in
			// the same order as the language buttons. Number 7 is left out, as it is in the item
			// list below.
			var names = new Dictionary<int, string[]>
			{
				[1] = new[] { "シルクハット", "礼帽", "Silk hat" },
				[2] = new[] { "ベンチ", "长椅", "Bench" },
				[3] = new[] { "かまくら", "雪屋", "Snow hut" },
				[4] = new[] { "年号ポンシュ", "年号清酒", "Era sake" },
				[5] = new[] { "ラグ", "地毯", "Rug" },
				[6] = new[] { "王冠", "王冠", "Crown" },
				[8] = new[] { "リボン", "蝴蝶结", "Ribbon" },
			};
			var units = new List<NameUnit>();
			// Turns each entry into a NameUnit holding the item number and its three names.
			foreach (var kv in names) units.Add(new NameUnit { no = kv.Key, names = kv.Value });
			Set(nameTable, "nameUnits", units.ToArray());

			// Short local names that keep the Item calls below on one line each.
			const ItemDataBase.Type hat = ItemDataBase.Type.Hat, furn = ItemDataBase.Type.Furniture;
			const MoneyManager.CoinType normal = MoneyManager.CoinType.Normal;
			// Seven items, numbers 1 to 6 and 8: item 6 is the only one priced in rare coins, and
			// item 8 is a hat priced 0 that is not for sale.
			Set(db, "itemParams_normal", new List<ItemDataBase.ItemParam>
			{
				Item(1, hat, normal, 30, HatPrefab("Hat01SilkHat")),
				Item(2, furn, normal, 50, FurniturePrefab("Furnit01Bench", new Vector3(3, 1, 1))),
				Item(3, furn, normal, 150, SnowHutPrefab()),
				Item(4, furn, normal, 20, NengoPonsyuPrefab()),
				Item(5, ItemDataBase.Type.Carpet, normal, 40, CarpetPrefab("Carpet01Rug")),
				Item(6, hat, MoneyManager.CoinType.Rare, 10, HatPrefab("Hat02Crown")),
				Item(8, hat, normal, 0, HatPrefab("Hat03Ribbon"), false),
			});
		}

		/// <summary>A hat, moved to fit the head of an egg, a child or an adult.</summary>
		static GameObject HatPrefab(string name) => Engine.Prefab(() =>
		{
			var go = Obj(name);
			go.tag = "Hat";
			go.AddComponent<Hat>();
			var pos = go.AddComponent<HatPosFixer>();
			// Only the egg and child offsets are set, lowering the hat by 0.4 and 0.2 units.
			Set(pos, "addPosEgg", new Vector3(0, -0.4f, 0));
			Set(pos, "addPosChild", new Vector3(0, -0.2f, 0));
			go.AddComponent<HatRotFixer>();
			go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
			return go;
		});

		/// <summary>Renderer and colliders on one object of the furniture layer, which placing checks against.</summary>
		static T FurnitureBase<T>(string name) where T : Furniture
		{
			// The type parameter lets the snow hut use ComplexFurniture while the others use
			// Furniture, with the shared setup kept here.
			var go = Obj(name);
			go.tag = HomeSetting.TagFurniture;
			// The layer comes from HomeSetting's enum, cast to the int that GameObject.layer
			// takes.
			go.layer = (int)HomeSetting.ObjectLayer.Furniture;
			var f = go.AddComponent<T>();
			var r = go.AddComponent<MeshRenderer>();
			r.sharedMaterial = Mat(name);
			// colTran is the object's own transform, which is why each prefab below adds its
			// colliders to the same object.
			Set(f, "colTran", go.transform);
			Set(f, "mRenderer", r);
			return f;
		}

		static GameObject FurniturePrefab(string name, Vector3 size) => Engine.Prefab(() =>
		{
			var f = FurnitureBase<Furniture>(name);
			var box = f.gameObject.AddComponent<BoxCollider>();
			box.size = size;
			// Centering at half the height puts the box's base at the origin; the bench's size of
			// (3, 1, 1) gives a center of (0, 0.5, 0), spanning y 0 to 1.
			box.center = new Vector3(0, size.y / 2, 0);
			Set(f, "boxCollider", box);
			return f.gameObject;
		});

		static GameObject SnowHutPrefab() => Engine.Prefab(() =>
		{
			var f = FurnitureBase<ComplexFurniture>("Furnit02SnowHut");
			var dome = f.gameObject.AddComponent<BoxCollider>();
			dome.size = new Vector3(3, 2, 3);
			dome.center = new Vector3(0, 1, 0);
			var door = f.gameObject.AddComponent<BoxCollider>();
			door.size = new Vector3(1, 1, 1);
			door.center = new Vector3(0, 0.5f, -2);
			// ComplexFurniture gets an array of boxes: the 3 by 2 by 3 dome spans z -1.5 to 1.5,
			// and the 1 by 1 by 1 door centered at z -2 spans -2.5 to -1.5, so the two meet at the
			// dome's front.
			Set(f, "boxColliders", new[] { dome, door });
			return f.gameObject;
		});

		/// <summary>The era sake: its material comes from the nengo capture through MaterialHolder.</summary>
		static GameObject NengoPonsyuPrefab() => Engine.Prefab(() =>
		{
			var f = FurnitureBase<Furniture>("FurnitE06_03_NengoPonsyu");
			var cap = f.gameObject.AddComponent<CapsuleCollider>();
			cap.radius = 0.5f;
			cap.height = 1.5f;
			// A radius of 0.5 and a height of 1.5 centered at y 0.75 make the capsule stand from y
			// 0 to 1.5.
			cap.center = new Vector3(0, 0.75f, 0);
			Set(f, "capsuleCollider", cap);
			var nengo = f.gameObject.AddComponent<FurnitE06_03_NengoPonsyu>();
			// The FurnitE06_03_NengoPonsyu component gets the same renderer and Furniture that
			// FurnitureBase made.
			Set(nengo, "meshRenderer", f.GetComponent<MeshRenderer>());
			Set(nengo, "furniture", f);
			return f.gameObject;
		});

		static GameObject CarpetPrefab(string name) => Engine.Prefab(() =>
		{
			// Built without FurnitureBase, so a carpet has no collider, furniture tag or furniture
			// layer.
			var go = Obj(name);
			go.tag = "Carpet";
			var r = go.AddComponent<MeshRenderer>();
			r.sharedMaterial = Mat(name);
			Set(go.AddComponent<Carpet>(), "mRenderer", r);
			return go;
		});

		static void ItemSlot()
		{
			var man = Obj<ItemSlotManager>("ItemSlotManager");
			var canvas = Canvas("CanvasItemSlot");
			var t = canvas.transform;
			Set(man, "canvas", canvas);
			Set(man, "centerPosTran", Ui("CenterPos", t).GetComponent<RectTransform>());
			// The back prefab is a bare Image with no parent.
			Set(man, "backRect", Engine.Prefab(() => Image("SlotBack", null).gameObject));
			Set(man, "slotButton", Engine.Prefab(() =>
			{
				// A null parent leaves the slot prefab standing on its own.
				var go = Ui("Slot", null);
				go.AddComponent<Image>();
				var slot = go.AddComponent<SlotButton>();
				Set(slot, "button", go.AddComponent<Button>());
				Set(slot, "itemImage", Image("ItemImage", go.transform));
				Set(slot, "mark", Image("EquipMark", go.transform).gameObject);
				// With the prefix "Slot", each copy of the slot is renamed Slot0, Slot1 and so on
				// by NameByIndex.
				Set(go.AddComponent<NameByIndex>(), "prefix", "Slot");
				return slot;
			}));
			// Next page first, then previous.
			Set(man, "pageCtrButtons", new[] { Button("ButtonNextPage", t), Button("ButtonPrevPage", t) });
			Set(man, "backButton", Button("ButtonBack", t));
			Set(man, "tmPage", Tmp("PageText", t));
			Set(man, "eggTransferButton", Button("ButtonEggTransfer", t, ""));
		}

		static void ItemShop()
		{
			var man = Obj<ItemShopManager>("ItemShopManager");
			var t = Canvas("CanvasItemShop").transform;
			var view = Ui("ShopScrollView", t);
			var scroll = view.AddComponent<ScrollRect>();
			// The shop list scrolls only vertically.
			scroll.horizontal = false;
			var content = Ui("Content", view.transform);
			scroll.content = content.GetComponent<RectTransform>();
			// Both scroll components sit on the Content object, which ScrollRect moves.
			var inf = content.AddComponent<InfiniteScroll>();
			content.AddComponent<InfiniteScrollLimited>();
			Set(inf, "nodePrototype", Engine.Prefab(() =>
			{
				var go = Ui("ShopNode", null);
				// Each shop row is 600 by 160.
				go.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 160);
				var node = go.AddComponent<ShopScrollNode>();
				Set(node, "itemBackImage", Image("ItemBack", go.transform));
				Set(node, "itemImage", Image("ItemImage", go.transform));
				Set(node, "txtItemName", Tmp("ItemName", go.transform));
				Set(node, "txtCoin", Tmp("Price", go.transform));
				var limit = Ui("TimeLimit", go.transform);
				Set(node, "timeLimitGroup", limit);
				Set(node, "txtTimeLimit", Tmp("TimeLimitText", limit.transform));
				Set(node, "coron", Ui("Colon", limit.transform));
				Set(node, "clockMark", Image("ClockMark", limit.transform));
				Set(node, "buyButton", Button("ButtonBuy", go.transform, ""));
				var cover = Ui("IconCover", go.transform);
				Set(node, "iconCover", cover);
				Set(node, "txtCoverMessage", Tmp("CoverMessage", cover.transform));
				return node;
			}));
			// One row for each of the six items on sale, so all of them are on the screen.
			Set(inf, "instantateNodeCount", 6);
			Set(view.AddComponent<ShopScrollView>(), "infiniteScroll", inf);
			// The manager gets the same ShopScrollView that was just added to the view.
			Set(man, "scrollView", view.GetComponent<ShopScrollView>());
			Set(man, "backButton", Button("ButtonBack", t));
			Set(man, "tutoButton", Button("ButtonTutorial", t));
			// TipsManager sits under the shop canvas and shows the TipsText text.
			Set(Obj<TipsManager>("TipsManager", t), "textTips", Tmp("TipsText", t));
		}
	}

	/// <summary>Names a copy of a repeated prefab after its place among its kind (Slot0, Slot1...), so the player can tap it by name.</summary>
	public class NameByIndex : MonoBehaviour
	{
		[SerializeField] string prefix;

		/// <summary>
		/// Counts the earlier siblings that also carry NameByIndex, stopping at itself, so other
		/// children don't shift the number. Example: under a parent holding a page button and then
		/// three slots, the third slot counts two and becomes Slot2. The object needs a parent to
		/// walk.
		/// </summary>
		void Awake()
		{
			int n = 0;
			foreach (Transform t in transform.parent)
			{
				if (t == transform) break;
				if (t.GetComponent<NameByIndex>() != null) n++;
			}
			name = prefix + n;
		}
	}
}
