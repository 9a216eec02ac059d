/*
 * Tells day from night using TimeManager's clock, with night starting later from April to
 * September.
 */
using System;
using UnityEngine;
using CommonBratalia;

/// <summary>
/// 1日のシステムを動的に司る
/// </summary>
public class OneDayTimeManager {

    private static OneDayTimeManager instance;

    public static OneDayTimeManager Instance{
        get{
            if(instance == null){
                instance = new OneDayTimeManager();
            }
            return instance;
        }
    }

    private const int NightStartHourSummer = 20;
    private const int NightStartHourWinter = 18;
    private const int NightEndHour = 6;

    /// <summary>
    /// 昼か夜かを返す
    /// </summary>
    /// <returns><c>true</c>, if day was ised, <c>false</c> otherwise.</returns>
    public bool IsDay() {
        var tm = TimeManager.Instance;

        DateTime now = tm.Now();

        // Months 4 through 9 count as summer, with night from 20:00; other months use 18:00, and
        // night ends at 06:00 all year.
        bool isSummer = now.Month < 10 &&
            now.Month >= 4;

        int nightHour = isSummer ? NightStartHourSummer : NightStartHourWinter;

        //夜時間である条件を満たしているかを返却
        if (now.Hour >= nightHour || now.Hour < NightEndHour) {
            return false;
        }

        return true;
    }
}
