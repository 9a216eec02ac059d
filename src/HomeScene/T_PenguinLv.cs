/*
 * Keeps a persisted list of per-penguin level records, each holding the penguin's Id, level and
 * last seen stage type, stored as one JSON string under a single save key. Init loads the list.
 * GetLv reads a level and raises it by one whenever the reported stage type is higher than the
 * stored one, creating a level-1 record for an unknown Id. CheckNotExistPenId and RemoveData drop
 * records for penguins that no longer exist. Save writes the whole list back; every changing
 * method calls it, except the existing-record path of GetLv when isSave is false.
 */
using Common;
using CommonBratalia;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace HomeScene
{
    /// <summary>
    /// レベルテーブル
    /// Key:ペンギンID Value:ペンギンレベル
    /// </summary>
    public class PenguinLvTable : SingletonBase<PenguinLvTable>
    {
        private List<PenguinLvData> penLvDataList = new List<PenguinLvData>() ;

        public void Init()
        {
            // Clearing first lets Init run again without duplicating records.
            penLvDataList.Clear() ;
            var json = SaveManager.Instance.LoadString(SaveKeyDefine.KEY_POPULATION_LV_TABLE) ;
            if( json != string.Empty )
            {
                var data = JsonUtility.FromJson<PopulationLvData>( json ) ;

                for( int i = 0; i < data.penguinLvDatas.Length; i++ )
                {
                    penLvDataList.Add( data.penguinLvDatas[i] ) ;
                }
            }
        }

        /// <summary>
        /// レベルテーブルのデータにあり、ペン情報になくなっている場合、テーブルのデータを削除する
        /// </summary>
        /// <param name="penDataList"></param>
        public void CheckNotExistPenId( List<PenguinData> penDataList )
        {
            // Runs only when the table holds more records than penDataList has penguins; with
            // equal or fewer records, nothing is removed or saved.
            if( penLvDataList.Count > penDataList.Count )
            {
                // Walks backward so that removing an entry does not shift the records still to be
                // visited.
                for( int i = penLvDataList.Count - 1; i >= 0; i-- )
                {
                    var lvData = penLvDataList[i] ;
                    var penData = penDataList.FirstOrDefault( r => r.Id == lvData.penId ) ;

                    if( penData == null )
                    {
                        Debug.LogWarning( $"ID{lvData.penId}のペンギンは存在しないので、レベルテーブルからデータ削除" ) ;
                        penLvDataList.Remove( lvData ) ;
                    }
                }

                Save() ;
            }
        }

        /// <summary>
        /// 指定したペンIdのレベルデータ削除
        /// </summary>
        /// <param name="penId"></param>
        public void RemoveData( int penId )
        {
            var lvData = penLvDataList.FirstOrDefault( l => l.penId == penId ) ;
            if( lvData != null )
            {
                Debug.LogWarning( $"ID{penId}のペンギンレベルデータをレベルテーブルからデータ削除" ) ;
                penLvDataList.Remove( lvData ) ;
                Save() ;
            }
        }

        /// <summary>
        /// 指定したIDのレベルを返す
        /// </summary>
        /// <param name="penId"></param>
        /// <returns></returns>
        public int GetLv( int penId, int penType, bool isSave )
        {
            var lvData = penLvDataList.FirstOrDefault( r => r.penId == penId ) ;
            if( lvData != null )
            {
                // ペン種別が上がっているかどうか
                if( penType > lvData.penType )
                {
                    lvData.lv++ ;
                    lvData.penType = penType ;
                    if( isSave )
                    {
                        Save() ;
                    }
                    return lvData.lv ;
                }
                else
                {
                    // The stored type is overwritten even when the reported one is lower, so a
                    // later rise from that lower value raises the level again.
                    lvData.penType = penType ;
                    if( isSave )
                    {
                        Save() ;
                    }
                    return lvData.lv ;
                }
            }
            else
            {
                Debug.Log( "penId:" + penId + " のレベルデータを取得しようとしたが、データが存在しないので生成:" + penId ) ;
                // Unknown Ids start at level 1 with the given type, and this path saves whatever
                // isSave says.
                int initLv = 1 ;
                addDataToList( penId, initLv, penType ) ;
                Save() ;
                return initLv ;
            }
        }

        private void addDataToList( int penId, int initLv, int penType )
        {
            var addData = new PenguinLvData( penId, initLv, penType ) ;
            penLvDataList.Add( addData ) ;
        }

        /// <summary>
        /// レベルテーブルを保存する
        /// </summary>
        public void Save()
        {
            var datas = penLvDataList.ToArray() ;

            // JsonUtility cannot serialize a bare array at the top level, so the list is wrapped
            // in PopulationLvData before being written.
            var saveData = new PopulationLvData( datas ) ;
            var jsonStr = JsonUtility.ToJson( saveData ) ;

            SaveManager.Instance.SaveString( SaveKeyDefine.KEY_POPULATION_LV_TABLE, jsonStr ) ;
            Debug.Log( "### ペンギンデータレベルテーブル Json saved: " + jsonStr ) ;
        }

        /// <summary>
        /// Writes an empty table to storage but leaves penLvDataList untouched, so the in-memory
        /// records remain until Init runs again.
        /// </summary>
        public void Reset()
        {
            var penDatas = new List<PenguinLvData>() ;
            var saveData = new PopulationLvData( penDatas.ToArray() ) ;
            var jsonStr = JsonUtility.ToJson( saveData ) ;
            SaveManager.Instance.SaveString( SaveKeyDefine.KEY_POPULATION_LV_TABLE, jsonStr ) ;
            Debug.Log( "@@@@@@@@@@@@@@@ レベルデータリセット" ) ;
        }
    }

    [System.Serializable]
    public class PopulationLvData
    {
        /// <summary>
        /// This field name is the JSON key in saved data, so renaming it would stop older saves
        /// from loading into it.
        /// </summary>
        public PenguinLvData[] penguinLvDatas ;

        public PopulationLvData( PenguinLvData[] penguinLvDatas )
        {
            this.penguinLvDatas = penguinLvDatas ;
        }
    }

    [System.Serializable]
    public class PenguinLvData
    {
        public int penId ;     //ペンID
        public int lv ;        //ペンレベル
        /// <summary>
        /// Holds the last stage value passed to GetLv, which is what later calls compare against to
        /// decide on a level-up.
        /// </summary>
        public int penType ;   //ペン種別

        public PenguinLvData( int penId, int lv, int penType )
        {
            this.penId = penId ;
            this.lv = lv ;
            this.penType = penType ;
        }
    }
}
