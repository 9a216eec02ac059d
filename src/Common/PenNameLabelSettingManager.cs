using UnityEngine;
using CommonBratalia;

namespace Common
{
	public class PenNameLabelSettingManager : SingletonBase<PenNameLabelSettingManager> {

		public void SaveSetting(int dispTypeIndex) {
			SaveManager.Instance.SaveInt("key_pen_name_label_display", dispTypeIndex);
		}

		public int LoadSetting() {
			// With nothing saved, display type 3 is used.
			int defaultTypeIndex = 3;
			return SaveManager.Instance.LoadInt("key_pen_name_label_display", defaultTypeIndex);
		}

	}
}
