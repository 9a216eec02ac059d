/*
 * Saves and loads the pen name label display setting as an int index through SaveManager.
 */
using UnityEngine;
using CommonBratalia;

namespace Common
{
	public class PenNameLabelSettingManager : SingletonBase<PenNameLabelSettingManager> {

		public void SaveSetting(int dispTypeIndex) {
			SaveManager.Instance.SaveInt(SaveKeyDefine.KEY_PEN_NAME_LABEL_DISPLAY, dispTypeIndex);
		}

		public int LoadSetting() {
			// Index 3 is returned when no setting has been saved.
			int defaultTypeIndex = 3;
			return SaveManager.Instance.LoadInt(SaveKeyDefine.KEY_PEN_NAME_LABEL_DISPLAY, defaultTypeIndex);
		}

	}
}
