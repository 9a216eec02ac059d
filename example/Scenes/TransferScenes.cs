// Builders of the egg transfer and nengo capture scenes.
using EggTransferScene;
using NengoCapture;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Puts a stable title area and three panels, select, export and import, on one canvas
		/// under the manager, and hands each to the manager.
		/// </summary>
		static void EggTransfer()
		{
			var man = Obj<EggTransferManager>("EggTransferManager");
			var canvas = Canvas("Canvas", man.transform).transform;
			Set(man, "closeButton", Button("ButtonCloseTransfer", canvas));
			var stable = Ui("StableUI", canvas).AddComponent<EggTransferStableUI>();
			Set(stable, "textTitle", Tmp("TextTitle", stable.transform));
			Set(stable, "textExplanation", Tmp("TextExplanation", stable.transform));
			Set(man, "stableUI", stable);

			var select = Ui("SelectPanel", canvas).AddComponent<EggTransferSelectPanel>();
			Set(select, "exportButton", Button("ButtonExport", select.transform, ""));
			Set(select, "importButton", Button("ButtonImport", select.transform, ""));
			Set(man, "selectPanel", select);

			var export = Ui("ExportPanel", canvas).AddComponent<EggTransferExportPanel>();
			// The export code is shown in a legacy InputField.
			Set(export, "inputField", Ui("InputExportCode", export.transform).AddComponent<InputField>());
			Set(export, "copyButton", Button("ButtonCopy", export.transform, ""));
			Set(man, "exportPanel", export);

			var import = Ui("ImportPanel", canvas).AddComponent<EggTransferImportPanel>();
			var field = Ui("InputImportCode", import.transform).AddComponent<InputField>();
			// The import field's placeholder is a legacy Text child of the field.
			field.placeholder = Text("Placeholder", field.transform);
			Set(import, "inputField", field);
			Set(import, "importButton", Button("ButtonLoad", import.transform, ""));
			Set(import, "errorText", Tmp("TextError", import.transform));
			Set(man, "importPanel", import);

			Set(man, "eggImg", Sprite("Egg"));
			// FrontCover is an Image on the canvas that the manager keeps as a GameObject.
			Set(man, "frontCover", Image("FrontCover", canvas, false).gameObject);
		}

		static void NengoCapture()
		{
			var man = Obj<NengoCaptureManager>("NengoCaptureManager");
			// The capture canvas, its text and the capture camera all sit under the manager.
			var canvas = Canvas("CaptureCanvas", man.transform);
			Set(man, "nengoText", Text("NengoText", canvas.transform));
			Set(man, "capCam", Obj<Camera>("CaptureCamera", man.transform));
			// 256 by 128 with a depth of 0, meaning no depth buffer.
			Set(man, "renTexture", new RenderTexture(256, 128, 0) { name = "NengoRenderTexture" });
			Set(man, "canvas", canvas);
			// A Standard-shader material named "Ponshu" is the manager's sourceMat.
			Set(man, "sourceMat", new Material(Shader.Find("Standard")) { name = "Ponshu" });
		}
	}
}
