/*
 * Turns the inspector-set begin and end fields into DateTime values for the event banner period.
 */
using UnityEngine;

namespace Common
{
    public class EventBannerSetting : SingletonMonoBehaviour<EventBannerSetting> {

        [SerializeField]
        private ItemDataBase.DateTimeElement begin;

        [SerializeField]
        private ItemDataBase.DateTimeElement end;


        public System.DateTime BeginDate() {
            return getDate(begin);
        }

        public System.DateTime EndDate() {
            return getDate(end);
        }

        private System.DateTime getDate(ItemDataBase.DateTimeElement dateTimeElem) {
            // Seconds are always zero, and invalid field values such as month 13 make the DateTime
            // constructor throw ArgumentOutOfRangeException.
            return new System.DateTime(
                dateTimeElem.year, dateTimeElem.month, dateTimeElem.day,
                dateTimeElem.hour, dateTimeElem.minute, 0);
        }


    }
}
