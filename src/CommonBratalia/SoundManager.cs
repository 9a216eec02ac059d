/*
 * Plays background music and sound effects through two AudioSources that Awake adds to this
 * persistent object. Update asks OneDayTimeManager each frame and loads the looping day or night
 * track only when the answer changes. PlaySe loads a clip from Resources the first time an SE is
 * asked for, keeps it in seClips, and plays it one-shot on the second source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonBratalia
{
	/// <summary>
	/// サウンドマネージャ(昼夜のBGMとSEを鳴らす)
	/// </summary>
	public class SoundManager : SingletonMonoBehaviorDontDestroy<SoundManager>
	{
		#region 変数

		private AudioSource bgmSource;
		private AudioSource seSource;

		/// <summary>
		/// 読み込み済みのSE
		/// </summary>
		private Dictionary<SoundSeDefine.SE, AudioClip> seClips = new Dictionary<SoundSeDefine.SE, AudioClip>();

		/// <summary>
		/// 再生中のBGMが昼のものか(未再生ならnull)
		/// </summary>
		private bool? isPlayingDayBgm = null;

		#endregion

		#region 関数

		/// <summary>
		/// SEを再生
		/// </summary>
		public void PlaySe(SoundSeDefine.SE se)
		{
			AudioClip clip;
			// After its first use an SE is read from the cache, so Resources.Load runs once per
			// SE.
			if (!seClips.TryGetValue(se, out clip))
			{
				clip = Resources.Load<AudioClip>(SoundSeDefine.GetResourcePath(se));
				seClips.Add(se, clip);
			}
			seSource.PlayOneShot(clip);
		}

		#endregion

		#region Unity

		private void Awake()
		{
			bgmSource = gameObject.AddComponent<AudioSource>();
			bgmSource.loop = true;
			seSource = gameObject.AddComponent<AudioSource>();
		}

		/// <summary>
		/// 昼夜が切り替わったらBGMを切り替える
		/// </summary>
		private void Update()
		{
			bool isDay = OneDayTimeManager.Instance.IsDay();
			// isPlayingDayBgm starts as null, which never equals a bool, so the first Update
			// always starts a track; later frames return here until day and night swap.
			if (isPlayingDayBgm == isDay)
			{
				return;
			}
			isPlayingDayBgm = isDay;

			string fileName = isDay ? SoundBgmDefine.DayBgm : SoundBgmDefine.NightBgm;
			bgmSource.clip = Resources.Load<AudioClip>(SoundBgmDefine.GetResourcePath(fileName));
			bgmSource.Play();
		}

		#endregion
	}
}
