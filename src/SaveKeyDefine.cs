/// <summary>
/// セーブキーデファイン
/// </summary>
public class SaveKeyDefine
{
	/// <summary>
	/// Each value is its constant's name in lower case. Code using these constants reaches
	/// previously stored data only while the value string stays unchanged, even if the constant is
	/// renamed.
	/// </summary>
	public const string KEY_IS_DONE_SET_LANGUAGE = "key_is_done_set_language";
	public const string KEY_SETTING_LANGUAGE = "key_setting_language";
	public const string KEY_PLAYER_REVIEW_REWARD_GET = "key_player_review_reward_get";
	public const string KEY_REVIEW_REWARD_DISPLAY_DATETIME = "key_review_reward_display_datetime";
	public const string KEY_POPULATION = "key_population";
	public const string KEY_POPULATION_LV_TABLE = "key_population_lv_table";
	public const string KEY_ITEM_LIST = "key_item_list";
	public const string KEY_NORMAL_MONEY = "key_normal_money";
	public const string KEY_RARE_MONEY = "key_rare_money";
	/// <summary>
	/// The A and S pairs differ only by that letter, in both the name and the value.
	/// </summary>
	public const string KEY_REWARD_A_EXPECTED_VAL = "key_reward_a_expected_val";
	public const string KEY_REWARD_S_EXPECTED_VAL = "key_reward_s_expected_val";
	/// <summary>
	/// This key and the next both carry the ad reward prefix. Keep that prefix in the value when
	/// adding related keys, so every key stays unique.
	/// </summary>
	public const string KEY_AD_REWARD_LAST_GET_DATE = "key_ad_reward_last_get_date";
	public const string KEY_AD_REWARD_GET_COUNT_ONEDAY = "key_ad_reward_get_count_oneday";
	public const string KEY_PLAYER_CHECKED_SHOP = "key_player_checked_shop";
	public const string KEY_PLAYER_LAST_LOGIN_DATETIME = "key_player_last_login_datetime";
	public const string KEY_PLAYER_LOGIN_COUNT = "key_player_login_count";
	public const string KEY_PLAYER_LOGIN_BONUS_GET_DATETIME = "key_player_login_bonus_get_datetime";
	public const string KEY_PLAYER_SS_SHARE_BONUS_GET_DATETIME = "key_player_ss_share_bonus_get_datetime";
	public const string KEY_PLAYER_CONFIRM_TUTORIAL = "key_player_confirm_tutorial";
	public const string KEY_PLAYER_WATCH_REVIEW_DIALOG = "key_player_watch_review_dialog";
	public const string KEY_PEN_NAME_LABEL_DISPLAY = "key_pen_name_label_display";
	public const string KEY_POST_EFFECT = "key_post_effect";
}
