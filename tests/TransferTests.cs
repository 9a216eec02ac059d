/*
 * Tests moving penguins between saves with an exported code, and the era text fetched at home
 * start. Each test begins with home(), which seeds the save before the logo, waits until the home
 * is up and confirms the tutorial. importCode walks the Box, Egg Transfer and Import buttons and
 * returns the error text that is shown. Every HTTP request goes through a proxy on a free loopback
 * port, set before any test runs, where NengoServer may listen.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using CommonBratalia;
using Example;
using HomeScene;
using ItemSlotScene;
using NengoCapture;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class TransferTests
	{
		/// <summary>HttpClient reads http_proxy once, so it is set before any test runs: every GET of the tests goes to
		/// this port on 127.0.0.1, where a test may start the nengo server; nothing else is ever called.</summary>
		static readonly int proxyPort = freePort();

		/// <summary>
		/// ModuleInitializer runs when the assembly loads, before any test creates an HttpClient.
		/// </summary>
		[ModuleInitializer]
		internal static void PointHttpProxyHere() => Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + proxyPort);

		static int freePort()
		{
			// Port 0 asks the OS for any free port; the listener is stopped at once so NengoServer
			// can bind that port later.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>A first run with the language set, these items owned and penguin 0's level saved as 3, up to the home
		/// with the tutorial confirmed.</summary>
		static void home(params ItemData[] items)
		{
			Run.Start(beforeLogo: () =>
			{
				SaveManager.Instance.SaveInt("key_is_done_set_language", 1);
				SaveManager.Instance.SaveString("key_item_list", JsonUtility.ToJson(new ItemListData(items)));
				// Penguin 0 starts at level 3 so the import test can see it drop to 1.
				SaveManager.Instance.SaveString("key_population_lv_table", "{\"penguinLvDatas\":[{\"penId\":0,\"lv\":3,\"penType\":0}]}");
			});
			// Twelve seconds covers the logo, the skipped language select and the home start-up,
			// after which the tutorial button can be tapped.
			Run.Wait(12);
			Assert.True(Host.Tap("ButtonTutorialConfirm"));
		}

		static PenguinData[] savedPenguins() =>
			JsonUtility.FromJson<PopulationData>(SaveManager.Instance.LoadString("key_population")).PenguinDatas;

		static ItemData item(int no, ItemDataManager.State state, int penId = -1) => new ItemData { No = no, Id = 0, State = (int)state, penId = penId };

		static string importCode(string code)
		{
			Host.Tap("ButtonBox");
			Host.Tap("ButtonEggTransfer");
			Host.Tap("ButtonImport");
			Host.Type("InputImportCode", code);
			Assert.True(Host.Tap("ButtonLoad"));
			// An empty text means the code was accepted; otherwise it holds an error code.
			return GameObject.Find("TextError").GetComponent<TMPro.TextMeshProUGUI>().text;
		}

		[Fact]
		public void ACodeFromOneFloeReplacesThePenguinsOfAnotherAndRestartsFromTheLogo()
		{
			home(item(1, ItemDataManager.State.Stock));
			// Names and sexes are derived from each penguin's Id, so the imported data can be
			// matched to the exported data by those values.
			foreach (var pen in Run.Find<Population>().PenguinList) (pen.OwnData.Name, pen.OwnData.IsMale) = ("Pen" + pen.OwnData.Id, pen.OwnData.Id % 2 == 0);
			var exported = Run.Find<Population>().GetPopulationData().PenguinDatas;
			Host.Tap("ButtonBox");
			Host.Tap("ButtonEggTransfer");
			Host.Tap("ButtonExport");
			Assert.True(Host.Tap("ButtonCopy"));
			string code = GUIUtility.systemCopyBuffer;
			Assert.Equal(code, GameObject.Find("InputExportCode").GetComponent<InputField>().text);

			// Another device, where penguin 0 wears a hat.
			home(item(1, ItemDataManager.State.Equip, 0));
			// A new run on a new temp folder decodes the code; ButtonDialogRight then confirms
			// that the penguins should be replaced.
			Assert.Equal("", importCode(code));
			Assert.True(Host.Tap("ButtonDialogRight"));
			Run.Wait(1);
			Assert.Equal("SceneBrataliaLogo", Run.Scene);

			var imported = savedPenguins();
			Assert.Equal(exported.Select(p => (p.Id, p.Name, p.LikePenId, p.HatePenId, p.IsMale, p.PartnerId)),
				imported.Select(p => (p.Id, p.Name, p.LikePenId, p.HatePenId, p.IsMale, p.PartnerId)));
			// The code keeps colours to 0.01, the body scale to 0.0001 and the rest whole.
			Assert.All(exported.Zip(imported), p => Assert.All(p.First.DnaFloatList.Zip(p.Second.DnaFloatList),
				d => Assert.InRange(d.First - d.Second, 0f, 0.01f)));
			// The game comes back through the logo to a home built from the imported penguins.
			Run.Wait(12);
			Assert.Subset(Run.Find<Population>().PenguinList.Select(p => p.OwnData.Name).ToHashSet(), imported.Select(p => p.Name).ToHashSet());
			var hat = ItemDataListManager.Instance.ItemList.Single();
			// The hat that penguin 0 wore returns to stock with no owner, and penguin 0's level is
			// reset from 3 to 1.
			Assert.Equal((-1, (int)ItemDataManager.State.Stock), (hat.penId, hat.State));
			var levels = JsonUtility.FromJson<PopulationLvData>(SaveManager.Instance.LoadString("key_population_lv_table"));
			Assert.Equal(1, levels.penguinLvDatas.Single(l => l.penId == 0).lv);
		}

		[Fact]
		public void ACodeThatDoesNotDecryptOrHoldsNoPopulationShowsItsErrorAndChangesNothing()
		{
			home(item(1, ItemDataManager.State.Stock));
			string population = SaveManager.Instance.LoadString("key_population");
			// A string that doesn't decrypt gives Error:001, while an encrypted text with no
			// population gives Error:002; neither opens the confirm dialog or changes
			// key_population.
			Assert.Equal("Error:001", importCode("hello"));
			SimpleEncryption.EncryptAesBase64("no penguins here", out string noPopulation);
			// The transfer panel is closed so that importCode can walk the buttons again from the
			// home.
			Host.Tap("ButtonCloseTransfer");
			Assert.Equal("Error:002", importCode(noPopulation));
			Assert.Null(GameObject.Find("ButtonDialogRight"));
			Assert.Equal(population, SaveManager.Instance.LoadString("key_population"));
		}

		[Fact]
		public void HomeStartPutsTheEraTextFromTheServerOnTheSakeFurniture()
		{
			// The server is disposed once home() returns, because the era text and texture are
			// fetched during start-up.
			using (new NengoServer(proxyPort, "令和"))
				home(item(4, ItemDataManager.State.Equip));
			Assert.Equal("令和", GameObject.Find("NengoText").GetComponent<Text>().text);
			var mat = MaterialHolder.Instance.PonshuMat;
			// After the capture the shared PonshuMat carries a 256-wide blend texture, and the
			// equipped sake furniture (item 4) renders with that same material.
			Assert.Equal(256, mat.GetTexture("_BlendTex").width);
			Assert.Same(mat, Run.Find<Equipment.FurnitE06_03_NengoPonsyu>().GetComponent<MeshRenderer>().sharedMaterial);
		}

		[Fact]
		public void WithoutTheServerTheCaptureFailsAndTheGameGoesOn()
		{
			home();
			// With nothing listening on the proxy port, the failure is logged, _BlendTex stays
			// unset, and the home still takes taps.
			Assert.Contains(Run.Log, l => l.Contains("サーバーとの通信失敗"));
			Assert.Null(MaterialHolder.Instance.PonshuMat.GetTexture("_BlendTex"));
			Assert.True(Host.Tap("ButtonMeal"));
		}
	}
}
