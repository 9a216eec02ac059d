/*
 * Drives the home scene end to end through the Run, Engine and Host helpers. Each test seeds the
 * save before the logo loads, steps the engine until penguins stand on the floe, and then checks
 * the host's screen dump, the live components and the JSON the game wrote back. The helpers
 * express every seeded time as minutes before now, so absence, age and hunger are chosen by
 * picking those offsets. start fixes the random seed, and home adds a last-login time and a few
 * seconds of settling on top of start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Common;
using CommonBratalia;
using Example;
using HomeScene;
using UnityEngine;
using Xunit;
using PoolType = CommonBratalia.PoolDefine.PooledObjType;

namespace Game.Tests
{
	public class HomeTests
	{
		static SaveManager save => SaveManager.Instance;
		/// <summary>
		/// Every seeded timestamp goes through this, so tests set ages and absences as minute
		/// offsets from the same clock the game reads.
		/// </summary>
		static string ago(double minutes) => TimeManager.Instance.ToStringForSave(TimeManager.Instance.Now().AddMinutes(-minutes));

		/// <summary>A penguin's save record: born two days ago (a child after an hour, an adult after a day, dead after ten), fed an hour ago.</summary>
		static PenguinData pen(int id, double age = 2880, double fed = 60, float product = 0) =>
			new PenguinData(id)
			{
				Name = "P" + id, IsMale = id % 2 == 0, CreatedTimeStr = ago(age), MealGetTimeStr = ago(fed),
				DnaFloatList = new[] { 1f, 1, 1, 1, 1, 1, 1, 1, 1, 0, 1, product, 1, 0, 60, 1440, 14400 },
			};

		/// <summary>
		/// Overwrites the saved population, so the game loads these records instead of creating its
		/// own first penguins; tests call it from their before-logo actions.
		/// </summary>
		static void population(params PenguinData[] pens) =>
			save.SaveString(SaveKeyDefine.KEY_POPULATION, JsonUtility.ToJson(new PopulationData(pens)));

		/// <summary>
		/// Reads back what the game last wrote, so tests can check that deaths, births and link
		/// clean-up reached the save and not only the screen.
		/// </summary>
		static PenguinData[] saved() => JsonUtility.FromJson<PopulationData>(save.LoadString(SaveKeyDefine.KEY_POPULATION)).PenguinDatas;

		/// <summary>Starts from the logo with the language set and runs until the penguins are on the floe.</summary>
		static string start(string dir = null, bool tutorialDone = true, Action before = null)
		{
			// A fixed seed makes scattered positions and inherited genes come out the same on
			// every run.
			UnityEngine.Random.InitState(3);
			// Run.Start returns the save directory it used, and passing that directory back
			// restarts on the same save, as the first test does.
			dir = Run.Start(dir, () =>
			{
				save.SaveInt(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, 1);
				save.SaveBool(SaveKeyDefine.KEY_PLAYER_CONFIRM_TUTORIAL, tutorialDone);
				save.SaveString(SaveKeyDefine.KEY_PLAYER_LOGIN_BONUS_GET_DATETIME, ago(0));
				// Runs after the defaults above, so a test's action can override any of them.
				before?.Invoke();
			});
			// Steps at most 900 frames and stops once a Population exists with at least one
			// penguin. The null-conditional keeps the loop going while Population has not loaded
			// yet. At 60 steps a second, as waitFor counts, the cap is 15 seconds.
			for (int i = 0; i < 900 && !(Run.Find<Population>()?.PenguinCount > 0); i++) Engine.Step();
			return dir;
		}

		/// <summary>The home with control given to the player.</summary>
		static string home(Action before, double away = 5)
		{
			// The last-login time is written before the caller's action, so the action can still
			// replace it.
			var dir = start(before: () => { save.SaveString(SaveKeyDefine.KEY_PLAYER_LAST_LOGIN_DATETIME, ago(away)); before(); });
			// start returns as soon as penguins exist; the extra five seconds are what give the
			// player control, so footer buttons respond to taps.
			Run.Wait(5);
			return dir;
		}

		/// <summary>
		/// Builds a new list on each read, so pens[0] in two statements can be different penguins
		/// once births or deaths have happened.
		/// </summary>
		static List<Penguin> pens => Run.Find<Population>().PenguinList.ToList();
		/// <summary>
		/// Unity's FindObjectsOfType skips inactive objects, so pooled items freed by
		/// SetActive(false) drop out of these counts.
		/// </summary>
		static T[] live<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();
		static Vector2 onScreen(Vector3 p) => Camera.main.WorldToScreenPoint(p);
		static Vector2 onScreen(Component c) => Run.OnScreen(c);
		/// <summary>
		/// Takes the text after the second colon of the MoneyScoreText line, up to the first space,
		/// so it reports what the label shows rather than MoneyManager's value.
		/// </summary>
		static string money() => Host.Screen().First(l => l.StartsWith("text MoneyScoreText")).Split(':')[2].Split(' ')[0];
		static int loginCount() => save.LoadInt(SaveKeyDefine.KEY_PLAYER_LOGIN_COUNT, 0);

		static bool waitFor(Func<bool> done, float seconds)
		{
			// Steps one frame at a time for up to seconds × 60 frames, ending early once done
			// holds; done is checked once more afterwards, so a condition met on the last frame
			// still counts. For 40 seconds that is at most 2400 steps.
			for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
			return done();
		}

		[Fact]
		public void FirstRunBringsFivePenguinsAndASecondRunBringsThemBackWithWhatTheyLeft()
		{
			var dir = start();
			// With no saved population the game creates five penguins with ids 0 to 4, and nothing
			// is scattered yet.
			Assert.Equal(5, Host.Screen().Count(l => l.StartsWith("object Penguin ")));
			var first = saved();
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, first.Select(p => p.Id));
			Assert.Empty(live<Product>());
			Assert.Empty(live<Unchi>());
			Assert.Equal(2, loginCount());

			// Two hours away on the same save. The counts match the 120-minute row of the
			// time-away theory below: two droppings and one large product per penguin, giving 10
			// and 5. The 20 small products do not scale with the number of penguins, because three
			// penguins also give 20.
			start(dir, before: () => save.SaveString(SaveKeyDefine.KEY_PLAYER_LAST_LOGIN_DATETIME, ago(120)));
			Assert.Equal(first.Select(p => (p.Id, p.Name, p.CreatedTimeStr)), pens.Select(p => (p.OwnData.Id, p.OwnData.Name, p.OwnData.CreatedTimeStr)));
			Assert.Equal(5, live<Product>().Count(p => !(p is ProductSmall)));
			Assert.Equal(20, live<ProductSmall>().Length);
			Assert.Equal(10, live<Unchi>().Length);
			Assert.Equal(3, loginCount());
		}

		[Fact]
		public void RestoredPenguinsKeepTheirLinksToLivingPenguinsAndDropTheOthers()
		{
			var a = pen(0);
			(a.LikePenId, a.HatePenId, a.PartnerId) = (1, 7, 1);
			start(before: () => population(a, pen(1)));
			a = saved().Single(p => p.Id == 0);
			Assert.Equal((1, -1, 1), (a.LikePenId, a.HatePenId, a.PartnerId));
		}

		[Fact]
		public void APoolReusesAFreedObjectAndGivesNoneBeyondItsCap()
		{
			start();
			var pool = Run.Find<PoolManager>();
			var meals = new List<GameObject>();
			// Takes Meal objects until the pool returns null, activating each one so the pool does
			// not hand it out again; the pool stops at 20.
			for (GameObject m; (m = pool.GetPooledObject(PoolType.Meal)) != null; m.SetActive(true)) meals.Add(m);
			Assert.Equal(20, meals.Count);
			// Deactivating one frees it, and the next request returns that same object.
			meals[3].SetActive(false);
			Assert.Same(meals[3], pool.GetPooledObject(PoolType.Meal));
		}

		[Fact]
		public void SavedTimesKeepTheMinuteAndDifferencesCountToNow()
		{
			var tm = TimeManager.Instance;
			// A time saved with 59 seconds comes back at the start of its minute, so saved times
			// keep only whole minutes.
			Assert.Equal(new DateTime(2026, 12, 13, 9, 41, 0), tm.ToDateTime(tm.ToStringForSave(new DateTime(2026, 12, 13, 9, 41, 59))));
			var past = tm.Now().AddMinutes(-(2 * 24 * 60 + 90));
			// Two days and 90 minutes ago is 2970 minutes but only 2 whole days.
			Assert.Equal((2 * 24 * 60 + 90, 2), (tm.DiffMinutes(past), tm.DiffDays(past)));
			// Seconds are fractional, and the upper bound leaves room for time passing during the
			// call.
			Assert.InRange(tm.DiffSeconds(tm.Now().AddSeconds(-30)), 30f, 31f);
		}

		/// <summary>
		/// Each row gives the minutes away, droppings per penguin, the fewest large products per
		/// penguin, a ceiling on large products for the whole group, and the exact small count. For
		/// three penguins, 30 minutes means 3 droppings, 0 to 2 large products and 10 small ones,
		/// while 2000 minutes means 9 droppings and exactly 6 large products.
		/// </summary>
		[Theory]
		[InlineData(10, 0, 0, 0, 0)]
		[InlineData(30, 1, 0, 2, 10)]
		[InlineData(120, 2, 1, 1, 20)]
		[InlineData(2000, 3, 2, 2, 30)]
		public void TimeAwaySetsTheDroppingsAndProductsScattered(double away, int droppingsEach, int productsEach, int productsMaxEach, int small)
		{
			start(before: () =>
			{
				population(pen(0), pen(1), pen(2));
				save.SaveString(SaveKeyDefine.KEY_PLAYER_LAST_LOGIN_DATETIME, ago(away));
			});
			Assert.Equal(3 * droppingsEach, live<Unchi>().Length);
			// The upper bound is the larger of the per-penguin floor times three and the group
			// ceiling. At 120 minutes this is Max(3, 1) = 3, so the count must be exactly 3; at 30
			// minutes it is Max(0, 2) = 2, so anywhere from 0 to 2.
			Assert.InRange(live<Product>().Count(p => !(p is ProductSmall)), 3 * productsEach, Math.Max(3 * productsEach, productsMaxEach));
			Assert.Equal(small, live<ProductSmall>().Length);
		}

		[Fact]
		public void TutorialShowsUntilConfirmedThenGivesControl()
		{
			start(tutorialDone: false);
			Run.Wait(5);
			Assert.Contains("button Canvas/ButtonTutorialConfirm", Host.Screen());
			Assert.DoesNotContain("button Footer/ButtonMeal", Host.Screen());

			// Confirming writes the flag to the save and swaps the confirm button for the footer.
			Assert.True(Host.Tap("ButtonTutorialConfirm"));
			Assert.True(save.LoadBool(SaveKeyDefine.KEY_PLAYER_CONFIRM_TUTORIAL, false));
			Assert.Contains("button Footer/ButtonMeal", Host.Screen());
			Assert.DoesNotContain("button Canvas/ButtonTutorialConfirm", Host.Screen());
		}

		[Fact]
		public void TutorialLanguageButtonGoesBackToTheLanguageSelect()
		{
			start(tutorialDone: false);
			Run.Wait(5);
			Assert.True(Host.Tap("ButtonTutorialLanguage"));
			Run.Wait(1);
			// The language button leaves the home for the LanguageSelect scene within a second.
			Assert.Equal(SceneName.LanguageSelect, Run.Scene);
		}

		[Fact]
		public void MealCostsACoinAboveFiftyAndAHungryPenguinEatsIt()
		{
			home(() => { population(pen(0), pen(1), pen(2)); save.SaveInt(SaveKeyDefine.KEY_NORMAL_MONEY, 51); });
			// Starting from 51 coins the first meal brings the label to 50. The second tap at 50
			// leaves the label unchanged.
			Assert.True(Host.Tap("ButtonMeal"));
			Assert.Equal("50", money());
			var meal = Assert.Single(live<Meal>());
			// Penguins notice a meal within 16 of them: they are brought near where it lands.
			Run.Wait(3);
			// Places the penguins at x offsets -4, 0 and 4 and 6 further in z from the meal, so
			// the farthest is about 7.2 away, well inside 16.
			for (int i = 0; i < 3; i++) pens[i].transform.position = meal.transform.position + new Vector3(i * 4 - 4, 0, 6);
			// Eating shows up as the meal object being deactivated, which is how pooled objects
			// are freed; the Paku sound in the log confirms a penguin ate it.
			Assert.True(waitFor(() => !meal.gameObject.activeSelf, 40));
			Assert.Contains("[Audio] Paku", Run.Log);

			Assert.True(Host.Tap("ButtonMeal"));
			Assert.Equal("50", money());
		}

		[Fact]
		public void TouchingProductsRaisesTheCoinsOnScreenAndSavesThem()
		{
			var dir = home(() => population(pen(0, product: 1), pen(1, product: 1)), away: 120);
			Assert.Equal("180", money());
			// Only a large product that Run.Hits accepts is chosen, so the touch below lands on
			// it.
			var product = live<Product>().First(p => !(p is ProductSmall) && Run.Hits(p));
			Host.Touch(onScreen(product), 0.1f);
			Assert.False(product.gameObject.activeSelf);
			// One large product raises the label from 180 to 182. Two seconds later
			// PlayerPrefs.json on disk holds 182, so the gain is written out as well as shown.
			Assert.Equal("182", money());
			Run.Wait(2);
			Assert.Contains("\"key_normal_money\": 182", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
		}

		[Theory]
		[InlineData(Product.ProductType.Blue, 3, 1)]
		[InlineData(Product.ProductType.Red, 4, 2)]
		[InlineData(Product.ProductType.Purple, 5, 2)]
		[InlineData(Product.ProductType.Yellow, 6, 3)]
		public void ProductsGiveCoinsByColourAndOriginAndEveryThirdSmallOneACoin(Product.ProductType type, int dropped, int scattered)
		{
			home(() => population(pen(0, product: (float)type)), away: 120);
			var mm = MoneyManager.Instance;
			int coins() => mm.CurrNormalMoney.Value;
			int before = coins();
			// Touched is called directly, so the coins are credited without going through screen
			// input.
			live<Product>().First(p => !(p is ProductSmall)).Touched();
			Assert.Equal(before + scattered, coins());

			var old = live<Product>();
			// CreateProduct at the penguin's transform makes a dropped product; Except(old)
			// isolates the one it made.
			ProductManager.Instance.CreateProduct(type, pens[0].transform, Vector3.forward);
			live<Product>().Except(old).Single().Touched();
			Assert.Equal(before + scattered + dropped, coins());

			var small = live<ProductSmall>();
			// Small products pay one coin on every third touch: the first two add nothing and the
			// third adds 1.
			small[0].Touched();
			small[1].Touched();
			Assert.Equal(before + scattered + dropped, coins());
			small[2].Touched();
			Assert.Equal(before + scattered + dropped + 1, coins());
		}

		[Fact]
		public void SmallGainsAfterALargeOneAreSavedToo()
		{
			var dir = home(() => population(pen(0, product: (float)Product.ProductType.Yellow), pen(1)), away: 120);
			var small = live<ProductSmall>();
			// Three small touches earn one coin, then a large product pays, then three more small
			// touches follow. The saved amount has to equal the live total, so the gains made
			// after the large one must be saved too.
			foreach (var s in small.Take(3)) s.Touched();
			var old = live<Product>();
			ProductManager.Instance.CreateProduct(Product.ProductType.Yellow, pens[0].transform, Vector3.forward);
			live<Product>().Except(old).Single().Touched();
			foreach (var s in small.Skip(3).Take(3)) s.Touched();
			Run.Wait(2);
			Assert.Contains($"\"key_normal_money\": {MoneyManager.Instance.CurrNormalMoney.Value}", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
		}

		[Fact]
		public void WashButtonWashesTheDroppingsAway()
		{
			home(() => population(pen(0), pen(1)), away: 120);
			// Two penguins away for two hours leave 4 droppings, two each. Washing clears them
			// within three seconds and leaves the wash button disabled.
			Assert.Equal(4, live<Unchi>().Length);
			Assert.True(Host.Tap("ButtonWash"));
			Run.Wait(3);
			Assert.Empty(live<Unchi>());
			Assert.Contains("button Footer/ButtonWash (disabled)", Host.Screen());
		}

		[Fact]
		public void PenguinsGrowByAgeGainALevelAndItIsSaved()
		{
			var tm = TimeManager.Instance;
			var egg = pen(0, age: 2);
			double age = (tm.Now() - egg.CreatedTime()).TotalSeconds;
			// Sets the egg's child duration to its present age plus three seconds, in minutes, so
			// it grows shortly after the run starts. For an age of 120.4 seconds that is 123.4 /
			// 60 ≈ 2.06 minutes.
			egg.DnaFloatList[(int)PenguinDnaElement.Def.E15_durataionToChild] = (float)((age + 3) / 60);
			// Growth follows the wall clock, so this stopwatch caps the real-time wait below at 15
			// seconds.
			var clock = Stopwatch.StartNew();
			start(before: () => population(egg, pen(1)));
			var first = pens[0];
			// The new egg is Penguin01 at level 1, while a two-day-old penguin is already
			// Penguin03.
			Assert.Equal((PoolType.Penguin01, 1), (first.MyType, first.Lv));
			Assert.Equal(PoolType.Penguin03, pens[1].MyType);

			// Age is measured on the wall clock, so this waits real seconds.
			while (pens.All(p => p.OwnData.Id != 0 || p.MyType == PoolType.Penguin01) && clock.Elapsed.TotalSeconds < 15) Run.Wait(0.5f);
			var child = pens.Single(p => p.OwnData.Id == 0);
			Assert.Equal((PoolType.Penguin02, 2), (child.MyType, child.Lv));
			// The grown penguin is a new object and the egg's object is deactivated. The level
			// table records penguin 0 at level 2, and the penguin stays in the saved population.
			Assert.False(first.gameObject.activeSelf);
			Assert.Contains("{\"penId\":0,\"lv\":2,\"penType\":1}", save.LoadString(SaveKeyDefine.KEY_POPULATION_LV_TABLE));
			Assert.Contains(0, saved().Select(p => p.Id));
		}

		[Fact]
		public void PenguinsDeadOfAgeOrHungerLeaveGhostsThatMayComeBackAsEggs()
		{
			start(before: () =>
			{
				// Penguin 0 is 20000 minutes old, past the ten days (14400 minutes) its DNA
				// allows, and penguin 1 was last fed 11580 minutes ago. Both have level-3 entries
				// in the level table.
				population(pen(0, age: 20000), pen(1, fed: 8 * 1440 + 60), pen(2));
				save.SaveString(SaveKeyDefine.KEY_POPULATION_LV_TABLE, JsonUtility.ToJson(new PopulationLvData(new[] { new PenguinLvData(0, 3, 2), new PenguinLvData(1, 3, 2) })));
			});
			// Only penguin 2 survives the load. Each dead penguin leaves a DeadPen and is dropped
			// from the saved population.
			Assert.Equal(2, pens.Single().OwnData.Id);
			Assert.Equal(2, live<DeadPen>().Length);
			Assert.Equal(new[] { 2 }, saved().Select(p => p.Id));

			// Twenty seconds later every ghost is gone. Each one has either hatched again as a
			// Penguin01 egg with its old name and level 3, or its level entry has been removed; in
			// both cases the saved ids match the living penguins.
			Run.Wait(20);
			Assert.Empty(live<DeadPen>());
			var lvTable = save.LoadString(SaveKeyDefine.KEY_POPULATION_LV_TABLE);
			foreach (int id in new[] { 0, 1 })
			{
				var back = pens.FirstOrDefault(p => p.OwnData.Id == id);
				if (back == null)
					Assert.DoesNotContain("\"penId\":" + id + ",", lvTable);
				else
					Assert.Equal((PoolType.Penguin01, "P" + id, 3), (back.MyType, back.OwnData.Name, back.Lv));
			}
			Assert.Equal(pens.Select(p => p.OwnData.Id).OrderBy(i => i), saved().Select(p => p.Id).OrderBy(i => i));
		}

		[Fact]
		public void BreedingLaysAnEggWithGenesFromBothParentsBehindTheFather()
		{
			// The mother carries product 3 and body scale 0.9 and the father the defaults, so each
			// gene checked below must come from one parent or the other.
			var mother = pen(1, product: 3);
			mother.DnaFloatList[(int)PenguinDnaElement.Def.E11_bodyScale] = 0.9f;
			start(before: () => population(pen(0), mother));
			var father = pens[0];
			// What the behaviour does when a penguin reaches the one it went to: it hands its DNA to the other.
			Engine.SendMessageToComponent(father, "onReproduction", pens[1]);
			var egg = pens[2];
			// The egg takes the next free id, 2, and starts as Penguin01.
			Assert.Equal((2, PoolType.Penguin01), (egg.OwnData.Id, egg.MyType));
			var dna = egg.OwnDna.DnaElement;
			Assert.Contains(dna.ProductType, new[] { Product.ProductType.Blue, Product.ProductType.Yellow });
			Assert.Contains(dna.BodyScale, new[] { 1f, 0.9f });
			Assert.Equal((60f, 1440f), (dna.DurationToChild, dna.DurationToAdult));
			var laid = egg.transform.position - father.transform.position;
			// The egg lies 2 units from the father in the ground plane, to two decimal places;
			// height is ignored.
			Assert.Equal(2f, new Vector2(laid.x, laid.z).magnitude, 2);
			Assert.Contains(2, saved().Select(p => p.Id));
		}

		/// <summary>
		/// Each row gives the minutes since feeding, the hour of day, and whether any of three
		/// penguins falls asleep within 60 seconds. Fed a minute ago they sleep even at noon, while
		/// fed an hour ago they sleep only at 23:00.
		/// </summary>
		[Theory]
		[InlineData(1, 12, true)]
		[InlineData(60, 23, true)]
		[InlineData(60, 12, false)]
		public void PenguinsSleepWhenFullOrAtNight(double fed, int hour, bool sleeps) => Run.AtHour(hour, () =>
		{
			home(() => population(pen(0, fed: fed), pen(1, fed: fed), pen(2, fed: fed)));
			Assert.Equal(sleeps, waitFor(() => pens.Any(p => p.CurBehaviorType == PenguinBehavior.BehaviorType.Sleep), 60));
		});

		[Fact]
		public void LongPressOnTheGroundShowsTheAttractorAndPenguinsGather()
		{
			home(() => population(pen(0), pen(1), pen(2)));
			var ground = new Vector3(0, 0, -8);
			// The penguins start at x -5, 0 and 5 with z 4, which puts them 13, 12 and 13 from the
			// ground point, about 12.7 on average.
			for (int i = 0; i < 3; i++) pens[i].transform.position = new Vector3(i * 5 - 5, 0, 4);
			var attractor = Run.Find<Attractor>();
			float spread() => pens.Average(p => (p.transform.position - attractor.transform.position).magnitude);

			Input.SetMouse(onScreen(ground), true);
			Run.Wait(1);
			// After a second of holding, the attractor is drawn on its own layer and stands within
			// 0.1 of the pressed point.
			Assert.True((attractor.GetComponent<MeshRenderer>().enabled, attractor.gameObject.layer) == (true, (int)HomeSetting.ObjectLayer.Attractor));
			Assert.True((attractor.transform.position - ground).magnitude < 0.1f);
			float before = spread();
			Run.Wait(8);
			// Eight seconds later the mean distance must have fallen by more than 3, so roughly
			// below 9.7.
			Assert.True(spread() < before - 3, "penguins gather at the attractor");
			Input.SetMouse(onScreen(ground), false);
			Run.Wait(0.1f);
			// Releasing the press hides the attractor again.
			Assert.False(attractor.GetComponent<MeshRenderer>().enabled);
		}

		[Fact]
		public void DoubleTapZoomsOnAPenguinAndTheZoomOutButtonOrTheGroundGoesBack()
		{
			home(() => population(pen(0, age: 10)));
			var cam = Camera.main.transform;
			var homePos = cam.position;
			var target = pens[0];
			void zoomOnPenguin()
			{
				var at = onScreen(target);
				Host.Touch(at, 0.05f);
				Host.Touch(at, 0.05f);
				Run.Wait(3);
				// Two quick touches zoom in until the camera sits 21 above and 36 behind the
				// penguin in z, within half a unit, and the zoom-out button appears.
				Assert.True((cam.position - target.transform.position - new Vector3(0, 21, -36)).magnitude < 0.5f);
				Assert.Contains("button ZoomOutGroup/ButtonZoomOut", Host.Screen());
			}
			zoomOnPenguin();
			Assert.True(Host.Tap("ButtonZoomOut"));
			Run.Wait(3);
			Assert.True((cam.position - homePos).magnitude < 0.1f);
			Assert.DoesNotContain("button ZoomOutGroup/ButtonZoomOut", Host.Screen());

			zoomOnPenguin();
			// A double tap on the ground 6 units nearer in z also returns the camera to where it
			// started.
			var ground = target.transform.position + new Vector3(0, 0, -6);
			Host.Touch(onScreen(ground), 0.05f);
			Host.Touch(onScreen(ground), 0.05f);
			Run.Wait(3);
			Assert.True((cam.position - homePos).magnitude < 0.1f);
		}

		[Theory]
		[InlineData(20, false)]
		[InlineData(40, true)]
		public void ResumeAfterHalfAnHourRestartsFromTheLogoAndSoonerScattersAndCountsTheLogin(double away, bool toLogo)
		{
			home(() => population(pen(0), pen(1)));
			int logins = loginCount(), droppings = live<Unchi>().Length, small = live<ProductSmall>().Length;
			Host.Command("pause");
			// The last login is rewritten while paused, so the resume measures the chosen absence.
			save.SaveString(SaveKeyDefine.KEY_PLAYER_LAST_LOGIN_DATETIME, ago(away));
			Host.Command("resume");
			if (toLogo)
			{
				Run.Wait(1);
				Assert.Equal(SceneName.Logo, Run.Scene);
				return;
			}
			Assert.Equal((droppings + 2, small + 10), (live<Unchi>().Length, live<ProductSmall>().Length));
			Assert.Equal(logins + 1, loginCount());
			Run.Wait(1);
			Assert.Equal(SceneName.Home, Run.Scene);
		}

		[Theory]
		[InlineData(5)]
		[InlineData(40)]
		public void AResumeWhileTheHomeLoadsLeavesTheLoginToTheLoad(double away)
		{
			Run.Start(beforeLogo: () =>
			{
				save.SaveInt(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, 1);
				save.SaveString(SaveKeyDefine.KEY_PLAYER_LAST_LOGIN_DATETIME, ago(away));
			});
			// Stops as soon as the home scene is current, at most 600 frames in, so the pause and
			// resume land while the home is still loading.
			for (int i = 0; i < 600 && Run.Scene != SceneName.Home; i++) Engine.Step();
			Host.Command("pause");
			Host.Command("resume");
			Run.Wait(10);
			Assert.Equal(SceneName.Home, Run.Scene);
			// Whether the absence is 5 or 40 minutes, the home stays and the login count is 2, as
			// after a plain first run, so this resume counts no extra login and throws nothing.
			Assert.Equal(2, loginCount());
			Assert.DoesNotContain(Run.Log, l => l.StartsWith("[Exception]"));
		}

		[Fact]
		public void AnEmotionIconBouncesUpAndShrinksBackStepByStep()
		{
			home(() => population(pen(0)));
			var emotion = pens[0].GetComponentInChildren<PenguinEmotion>();
			var icon = emotion.GetComponentInChildren<SpriteRenderer>(true).transform;
			emotion.ShowEmotion(PenguinEmotion.Type.Happy);
			// The icon must grow past 1.4 within two seconds.
			Assert.True(waitFor(() => icon.localScale.x > 1.4f, 2));
			var shrink = new List<float>();
			// Records the scale each frame until it is back to 1, for at most 60 frames. More than
			// two recorded steps, all above 0.9, show that it shrinks gradually and never drops
			// below its rest size.
			for (int i = 0; i < 60 && icon.localScale.x != 1f; i++) { Engine.Step(); shrink.Add(icon.localScale.x); }
			Assert.True(shrink.Count > 2 && shrink.Min() > 0.9f, string.Join(" ", shrink));
		}

		[Fact]
		public void LevelTableRaisesOncePerHigherStageAndForgetsPenguinsThatAreGone()
		{
			Run.Start();
			var table = SingletonBase<PenguinLvTable>.Instance;
			table.Init();
			// Penguin 7 seen first as Penguin01 gets level 1. Seen as Penguin03 it rises to 2, and
			// asking again at the same stage leaves it at 2. Penguin 8, seen first at Penguin02,
			// starts at 1.
			Assert.Equal(1, table.GetLv(7, (int)PoolType.Penguin01, true));
			Assert.Equal(2, table.GetLv(7, (int)PoolType.Penguin03, true));
			Assert.Equal(2, table.GetLv(7, (int)PoolType.Penguin03, true));
			Assert.Equal(1, table.GetLv(8, (int)PoolType.Penguin02, true));

			// Init runs again and reads the saved table, and penguin 7 is still level 2.
			table.Init();
			Assert.Equal(2, table.GetLv(7, (int)PoolType.Penguin03, false));
			// Only penguin 8 is listed as existing, so the entry for 7 is removed from the saved
			// table.
			table.CheckNotExistPenId(new List<PenguinData> { new PenguinData(8) });
			Assert.DoesNotContain("\"penId\":7", save.LoadString(SaveKeyDefine.KEY_POPULATION_LV_TABLE));
			table.RemoveData(8);
			// Removing 8 leaves the saved table holding an empty list.
			Assert.Equal("{\"penguinLvDatas\":[]}", save.LoadString(SaveKeyDefine.KEY_POPULATION_LV_TABLE));
		}
	}
}
