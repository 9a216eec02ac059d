/*
 * Tests owned items, the item box, the shop, and the placing of hats, furniture and carpets. Some
 * tests load only the item data and the box and shop scenes on a fresh save, recording the scenes'
 * put, remove and buy callbacks into one string. The others start a full English home with control
 * given and drive it by taps and drags. Saved item state is checked by reloading the owned list or
 * by restarting on the same directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using CommonBratalia;
using Equipment;
using Example;
using HomeScene;
using ItemShopScene;
using ItemSlotScene;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ItemTests
	{
		/// <summary>
		/// slot and shop are set from the scene-load callbacks in loadItemScenes; put collects one
		/// entry per callback, for example "put 2 16;remove 1 1;".
		/// </summary>
		ItemSlotManager slot;
		ItemShopManager shop;
		string put = "";

		/// <summary>The item data and the box and shop scenes, loaded and joined as the home does, on a fresh save.</summary>
		void loadItemScenes()
		{
			// Each call starts the engine on a newly created temporary directory, so nothing saved
			// by earlier tests is seen.
			Engine.Reset(Directory.CreateTempSubdirectory("items").FullName);
			// Clears the add-item callback on the shared singleton, so adding items here calls no
			// leftover handler.
			ItemDataListManager.Instance.cbAddItem = null;
			Scenes.RegisterAll();
			// The ItemData scene builder is a non-public static method of Scenes, reached by
			// reflection and registered under that name.
			Engine.RegisterScene("ItemData", () => typeof(Scenes).GetMethod("ItemData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
			SceneManager.LoadScene("ItemData");
			Engine.Step();
			// The language is saved before the name table initialises, followed by the item data
			// base, the owned list and the money.
			SaveManager.Instance.SaveInt("key_setting_language", (int)IngameTextManager.Language.English);
			ItemNameTable.Instance.Init();
			ItemDataBase.Instance.Init();
			ItemDataListManager.Instance.LoadItemDataList();
			MoneyManager.Instance.Load();
			// Each callback receives the loaded scene's manager and wires its callbacks into put
			// before calling Init.
			SceneLoader.Instance.LoadSceneAsyncAdditive(SceneName.ItemSlot, s =>
			{
				slot = (ItemSlotManager)s;
				slot.cbPut = (no, id) => put += $"put {no} {id};";
				slot.cbRemove = (no, id) => put += $"remove {no} {id};";
				slot.Init();
			});
			SceneLoader.Instance.LoadSceneAsyncAdditive(SceneName.ItemShop, s =>
			{
				shop = (ItemShopManager)s;
				shop.cbBuy = no => put += $"buy {no};";
				shop.Init();
			});
			// A tenth of a second lets both additive loads finish and their callbacks run.
			Run.Wait(0.1f);
		}

		static SaveManager save => SaveManager.Instance;
		static List<Penguin> pens => Run.Find<Population>().PenguinList.ToList();

		/// <summary>The home of a returning player, in English, with control given; before runs on the save first.</summary>
		static string home(string dir = null, Action before = null)
		{
			UnityEngine.Random.InitState(5);
			dir = Run.Start(dir, () =>
			{
				save.SaveInt(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, 1);
				save.SaveInt(SaveKeyDefine.KEY_SETTING_LANGUAGE, (int)IngameTextManager.Language.English);
				save.SaveBool(SaveKeyDefine.KEY_PLAYER_CONFIRM_TUTORIAL, true);
				save.SaveString(SaveKeyDefine.KEY_PLAYER_LOGIN_BONUS_GET_DATETIME, TimeManager.Instance.ToStringForSave(TimeManager.Instance.Now()));
				before?.Invoke();
			});
			Run.Wait(9);
			return dir;
		}

		/// <summary>Owned items in stock, with ids from 0.</summary>
		static void own(params int[] nos) => save.SaveString(SaveKeyDefine.KEY_ITEM_LIST,
			JsonUtility.ToJson(new ItemListData(nos.Select((no, id) => new ItemData { No = no, Id = id, State = 0 }).ToArray())));

		/// <summary>A drag on the screen; a held item moves 0.04 world units a pixel.</summary>
		static void drag(float dx, float dz)
		{
			// Drags from (375, 300) by dx / 0.04 pixels across and dz / 0.04 up, so a move of 8
			// world units is 200 pixels.
			Host.Drag(new Vector2(375, 300), new Vector2(375 + dx / 0.04f, 300 + dz / 0.04f));
			Run.Wait(0.1f);
		}

		static ItemData add(int no)
		{
			// Creates a record for item No and adds it to the owned list, which gives it the next
			// id.
			var item = ItemDataManager.Instance.CreateItemData(no);
			ItemDataListManager.Instance.AddItemData(item);
			return item;
		}

		/// <summary>
		/// Matches "parent/name". An object without a parent would begin with a slash, so every
		/// path here names a parent.
		/// </summary>
		static GameObject obj(string path) => Engine.AllGameObjects.First(g => g.transform.parent?.name + "/" + g.name == path);
		static string text(string path) => obj(path).GetComponent<TextMeshProUGUI>().text;
		static Button button(string path) => obj(path).GetComponent<Button>();

		[Fact]
		public void OwnedItemsTakeTheNextIdAndTheirStatesAndPlacesAreSaved()
		{
			loadItemScenes();
			add(2);
			var carpet = add(5);
			var hat = add(1);
			// Items Nos 2, 5 and 1 get ids 0, 1 and 2 and start in stock.
			Assert.Equal(new[] { 0, 1, 2 }, ItemDataListManager.Instance.ItemList.Select(i => i.Id));
			Assert.Equal((int)ItemDataManager.State.Stock, hat.State);

			ItemDataListManager.Instance.UpdateFurniturePosition(0, new Vector3(3, 0, 4), 90);
			ItemDataListManager.Instance.ChangeState(0, ItemDataManager.State.Equip);
			ItemDataListManager.Instance.ChangeState(1, ItemDataManager.State.Equip);
			ItemDataListManager.Instance.RemoveItemData(hat);
			// After the hat (id 2) is removed, the next id is 2 again.
			Assert.Equal(2, ItemDataListManager.Instance.GetUniqueId());

			// Reloading from the save keeps furniture 0 equipped at (3, 4) turned 90 degrees,
			// carpet 1 equipped, and two items in all.
			ItemDataListManager.Instance.LoadItemDataList();
			var furniture = Assert.Single(ItemDataListManager.Instance.GetEquipedFurnitureList());
			Assert.Equal((0, 3f, 4f, 90f), (furniture.Id, furniture.px, furniture.pz, furniture.yRot));
			Assert.Equal(carpet.Id, Assert.Single(ItemDataListManager.Instance.GetEquipedCarpetList()).Id);
			Assert.Equal(2, ItemDataListManager.Instance.GetItemCount());
		}

		[Fact]
		public void TheBoxShowsSixteenItemsAPageWithTheirEquipMarks()
		{
			loadItemScenes();
			for (int i = 0; i < 16; i++) add(1);
			ItemDataListManager.Instance.ChangeState(1, ItemDataManager.State.Equip);
			slot.UpdateBtns(slot.CurrPage);
			// Sixteen items fill one page exactly, so the page reads 1 / 1, next is disabled, and
			// only slot 1 shows its equip mark.
			Assert.Equal("1 / 1", text("CanvasItemSlot/PageText"));
			Assert.False(button("CanvasItemSlot/ButtonNextPage").interactable);
			Assert.False(obj("Slot0/EquipMark").activeSelf);
			Assert.True(obj("Slot1/EquipMark").activeSelf);

			add(2);
			slot.UpdateBtns(slot.CurrPage);
			// A seventeenth item opens a second page holding a single slot.
			Assert.Equal("1 / 2", text("CanvasItemSlot/PageText"));
			Assert.True(Host.Tap("ButtonNextPage"));
			Assert.Equal("2 / 2", text("CanvasItemSlot/PageText"));
			Assert.Equal(new[] { "Slot0" }, UnityEngine.Object.FindObjectsOfType<SlotButton>().Select(s => s.name));
			Assert.False(button("CanvasItemSlot/ButtonNextPage").interactable);
			Assert.True(button("CanvasItemSlot/ButtonPrevPage").interactable);

			Assert.True(Host.Tap("Slot0"));
			Assert.True(Host.Tap("ButtonPrevPage"));
			Assert.True(Host.Tap("Slot1"));
			// Slot0 on page 2 puts the new item (No 2, id 16). Slot1 on page 1 holds the equipped
			// item 1 and removes it, clearing its mark.
			Assert.Equal("put 2 16;remove 1 1;", put);
			Assert.False(obj("Slot1/EquipMark").activeSelf);
		}

		[Fact]
		public void TheShopLetsOnlyAffordableItemsBeBought()
		{
			loadItemScenes();
			shop.CheckMoney();
			// Node 5 costs 10 rare coins. The starting money buys node 2 but not node 5, and after
			// spending 40 normal and gaining 10 rare the reverse holds.
			Assert.Equal("<sprite=\"coin02ui\" index=0>10", text("ShopNode_5/Price"));
			Assert.True(button("ShopNode_2/ButtonBuy").interactable);
			Assert.False(button("ShopNode_5/ButtonBuy").interactable);

			MoneyManager.Instance.SubMoney(MoneyManager.CoinType.Normal, 40);
			MoneyManager.Instance.AddMoney(MoneyManager.CoinType.Rare, 10);
			shop.CheckMoney();
			Assert.False(button("ShopNode_2/ButtonBuy").interactable);
			Assert.True(Host.Tap("ShopNode_5/ButtonBuy"));
			Assert.False(button("ShopNode_5/ButtonBuy").interactable);
			// Buying at node 5 reports item No 6, and the shop closes.
			Assert.Equal("buy 6;", put);
			Assert.False(shop.IsActive());
		}

		[Fact]
		public void ALimitedItemCannotBeBoughtBeforeItsSaleBegins()
		{
			loadItemScenes();
			var item = ItemDataBase.Instance.GetItemList()[0];
			var from = TimeManager.Instance.Now().AddDays(1);
			item.isLimitSell = true;
			item.beginDate = new ItemDataBase.DateTimeElement { year = from.Year, month = from.Month, day = from.Day };
			item.limitDate = new ItemDataBase.DateTimeElement { year = from.Year + 1, month = 1, day = 1 };
			Engine.AllGameObjects.First(g => g.name == "ShopNode_0").GetComponent<ShopScrollNode>().UpdateNode(0);
			// With the sale starting tomorrow, refreshing node 0 disables its buy button;
			// isLimitSell stays set.
			Assert.False(button("ShopNode_0/ButtonBuy").interactable);
			Assert.True(item.isLimitSell);
		}

		[Fact]
		public void TheShopSellsWhatThePlayerCanAffordAndPutsItInTheBox()
		{
			home();
			// A returning player with no items cannot open the box. The shop lists the Silk hat at
			// 30 coins, with node 5 disabled.
			Assert.False(button("Footer/ButtonBox").interactable);
			Assert.True(Host.Tap("ButtonShop"));
			var screen = Host.Screen();
			Assert.Contains("text ItemName: Silk hat", screen);
			Assert.Contains("text Price: <sprite=\"coin01ui\" index=0>30", screen);
			Assert.Contains("button ShopNode_5/ButtonBuy (disabled)", screen);
			string tip = text("CanvasItemShop/TipsText");
			// Waits up to 60 seconds, in six-second steps, for the tip text to change.
			for (int i = 0; i < 10 && text("CanvasItemShop/TipsText") == tip; i++) Run.Wait(6);
			Assert.NotEqual(tip, text("CanvasItemShop/TipsText"));
			Assert.True(Host.Tap("ButtonTutorial"));
			Assert.True(Host.Tap("ButtonTutorialConfirm"));

			Assert.True(Host.Tap("ShopNode_0/ButtonBuy"));
			Assert.Contains("text ImageDialogText: Silk hat", Host.Screen());
			// Buying the hat leaves 150 coins in the save and one owned item, No 1. Four seconds
			// later the box button is enabled.
			Assert.Equal(150, save.LoadInt(SaveKeyDefine.KEY_NORMAL_MONEY, 0));
			Assert.Equal(1, Assert.Single(ItemDataListManager.Instance.ItemList).No);
			Run.Wait(4);
			Assert.True(button("Footer/ButtonBox").interactable);
			Assert.True(Host.Tap("ButtonShop"));
			Assert.True(Host.Tap("ButtonBack"));
			Assert.True(button("Footer/ButtonShop").isActiveAndEnabled);
		}

		[Fact]
		public void AHatAFurnitureAndACarpetArePlacedKeptAndTakenBack()
		{
			// Owns a hat, a furniture piece and a carpet (Nos 1, 2 and 5). The hat goes to one
			// penguin, whose id is noted.
			var dir = home(before: () => own(1, 2, 5));
			Assert.True(Host.Tap("ButtonBox"));
			Assert.True(Host.Tap("Slot0"));
			Assert.True(Host.Tap("ButtonPutNext"));
			Assert.True(Host.Tap("ButtonPutDecide"));
			var wearer = pens.Single(p => p.GetHatToRemove() != null).OwnData.Id;

			Host.Tap("ButtonBox");
			Host.Tap("Slot1");
			// A piece starts at the origin. Dragged 25 units right it shows the PutNg material and
			// cannot be decided, and after a further (-17, -8) it is decided at (8, 0, -8), since
			// 25 - 17 = 8.
			drag(25, 0);
			var bench = UnityEngine.Object.FindObjectsOfType<Furniture>().Single();
			Assert.Contains("PutNg", bench.GetComponent<MeshRenderer>().sharedMaterial.name);
			Assert.False(button("ItemPutUI/ButtonPutDecide").interactable);
			drag(-17, -8);
			Assert.True(Host.Tap("ButtonPutNext"));
			Assert.True(Host.Tap("ButtonPutDecide"));
			Host.Tap("ButtonBox");
			Host.Tap("Slot2");
			// The carpet is dragged 10 up in z and decided at (0, 0, 10).
			drag(0, 10);
			Assert.True(Host.Tap("ButtonPutDecide"));

			// After a restart on the same save the same penguin wears the hat, the bench and
			// carpet are where they were left, and all three items are equipped.
			home(dir);
			Assert.Equal(wearer, pens.Single(p => p.GetHatToRemove() != null).OwnData.Id);
			bench = UnityEngine.Object.FindObjectsOfType<Furniture>().Single(f => !(f is Carpet));
			Assert.True(Vector3.Distance(new Vector3(8, 0, -8), bench.transform.position) < 0.01f);
			Assert.Equal(345f, bench.transform.eulerAngles.y, 2);
			Assert.True(Vector3.Distance(new Vector3(0, 0, 10), UnityEngine.Object.FindObjectOfType<Carpet>().transform.position) < 0.01f);
			Assert.Equal("Equip Equip Equip", string.Join(" ", ItemDataListManager.Instance.ItemList.Select(i => (ItemDataManager.State)i.State)));

			// Tapping the hat and bench slots in the box takes both back. The carpet remains as
			// the only Furniture, and the states read Stock Stock Equip.
			Assert.True(Host.Tap("ButtonBox"));
			Assert.True(Host.Tap("Slot0"));
			Assert.True(Host.Tap("Slot1"));
			Run.Wait(0.1f);
			Assert.DoesNotContain(pens, p => p.GetHatToRemove() != null);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<Furniture>());
			Assert.Equal("Stock Stock Equip", string.Join(" ", ItemDataListManager.Instance.ItemList.Select(i => (ItemDataManager.State)i.State)));
		}

		[Fact]
		public void ASecondHatIsOfferedOnlyToPenguinsWithoutOne()
		{
			home(before: () => own(1, 1));
			Host.Tap("ButtonBox");
			Host.Tap("Slot0");
			Host.Tap("ButtonPutNext");
			Assert.True(Host.Tap("ButtonPutDecide"));
			Host.Tap("ButtonBox");
			Host.Tap("Slot1");
			Host.Tap("ButtonPutNext");
			Assert.True(Host.Tap("ButtonPutDecide"));
			// The two hats end up on two different penguins, with item ids 0 and 1.
			Assert.Equal(new[] { 0, 1 }, pens.Select(p => p.OwnData.ItemId).Where(id => id != -1).OrderBy(id => id));
		}

		[Fact]
		public void FurnitureIsRefusedOnAPlacedPieceOrPastTwentyAndACarpetPastTwentyOne()
		{
			// Owns Nos 2, 4, 5 and 1. The first piece is decided at (8, 0, -8).
			home(before: () => own(2, 4, 5, 1));
			Host.Tap("ButtonBox");
			Host.Tap("Slot0");
			drag(8, -8);
			Assert.True(Host.Tap("ButtonPutDecide"));
			var decide = button("ItemPutUI/ButtonPutDecide");
			Host.Tap("ButtonBox");
			Host.Tap("Slot1");
			// A second piece dragged onto the first is refused. Moved by (-8, -4) to (0, 0, -12)
			// it is accepted, and 8.5 further to z -20.5 it is refused, which is past twenty.
			drag(8, -8);
			Assert.False(decide.interactable);
			drag(-8, -4);
			Assert.True(decide.interactable);
			drag(0, -8.5f);
			Assert.False(decide.interactable);
			Assert.True(Host.Tap("ButtonPutCancel"));

			Host.Tap("ButtonBox");
			Host.Tap("Slot2");
			// The carpet is accepted at z -20.5 and refused at -21.5, which is past twenty-one.
			drag(0, -20.5f);
			Assert.True(decide.interactable);
			drag(0, -1);
			Assert.False(decide.interactable);
			// A hat can be put after a refused piece was cancelled.
			Assert.True(Host.Tap("ButtonPutCancel"));
			Host.Tap("ButtonBox");
			Host.Tap("Slot3");
			Assert.True(decide.interactable);
		}

		[Fact]
		public void AZoomedPenguinIsNamedWithinTheLimitAndTheLabelsCycle()
		{
			home(before: () => save.SaveInt(SaveKeyDefine.KEY_SETTING_LANGUAGE, (int)IngameTextManager.Language.Japanese));
			// Picks a penguin that a touch can reach, then zooms on it with a double tap.
			var pen = pens.First(Run.Hits);
			Vector2 at = Run.OnScreen(pen);
			Host.Touch(at, 0.05f);
			Host.Touch(at, 0.05f);
			Run.Wait(2);
			Assert.True(Host.Tap("ButtonPenName"));
			Assert.True(Host.Type("InputText", "ペンギンのなまえ"));
			Assert.True(Host.Tap("ButtonTextEditConfirm"));
			string[] labels() => Host.Screen().Where(l => l.StartsWith("text PenNameText")).ToArray();
			// The eight-character name is saved and shown cut to its first six characters,
			// followed by the level.
			Assert.Equal(new[] { "text PenNameText: ペンギンのな <size=10> Lv.1</size>" }, labels());
			var saved = JsonUtility.FromJson<PopulationData>(save.LoadString(SaveKeyDefine.KEY_POPULATION)).PenguinDatas;
			Assert.Equal("ペンギンのな", saved.Single(d => d.Id == pen.OwnData.Id).Name);

			var shown = new List<string>();
			for (int i = 0; i < 4; i++)
			{
				Assert.True(Host.Tap("ButtonNameDisp"));
				shown.Add(labels().Length + (labels().FirstOrDefault()?.Contains("Lv.") == true ? " with level" : ""));
			}
			// Four presses cycle the labels through none, five with their level, five without, and
			// one with its level, and the saved display setting ends at 3.
			Assert.Equal(new[] { "0", "5 with level", "5", "1 with level" }, shown);
			Assert.Equal(3, save.LoadInt(SaveKeyDefine.KEY_PEN_NAME_LABEL_DISPLAY, -1));
		}
	}
}
