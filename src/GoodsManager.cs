/*
 * Keeps the list of goods GameObjects still in play, and its queries filter that list by Unity
 * tag. On removal it dispatches GOODS_HIT with the type, but only when the object was actually
 * listed. It then dispatches GOODS_CLEAR whenever no listed object remains other than those tagged
 * Enemy or Bomb and GameManager is not in reward mode.
 */
using System.Collections.Generic;
using UnityEngine;


    public class GoodsManager : IManager
    {

        private List<GameObject> totalObject = new List<GameObject>();

        public void Init()
        {

        }

        public void Terminate()
        {

        }

        public int Count
        {
            get
            {
                return totalObject.Count;
            }
        }

        public int GetObjectCount(string type)
        {
            int goodsCount = 0;
            for (int i = 0; i < totalObject.Count; i++)
            {
                if (totalObject[i].tag == type)
                {
                    goodsCount += 1;
                }
            }
            return goodsCount;
        }

        public void AddGoodsChild(GameObject obj,bool isReward)
        {

            // Reward objects are never tracked, so they never count toward clearing the scene.
            if(!isReward)
                totalObject.Add(obj);

        }

        public void RemoveGoodsChild(GameObject obj,string TYPE)
        {
            if (totalObject.Remove(obj))
                Manager.Get<EventSystem>().Dispatch(GameEvent.GOODS_HIT, TYPE, false);

            // The clear check runs on every call, even when obj was not in the list, so a later
            // removal can dispatch GOODS_CLEAR again.
            int sceneGoodsCount = GetSceneGoodsCount();

            if (sceneGoodsCount == 0&&!Manager.Get<GameManager>().isReward)
                Manager.Get<EventSystem>().Dispatch(GameEvent.GOODS_CLEAR, null, false);
        }

        public List<GameObject> GetObjects(string type)
        {
            List<GameObject> targetObjects = new List<GameObject>();
            for (int i = 0; i < totalObject.Count; i++)
            {
                if (totalObject[i].tag == type)
                {
                    targetObjects.Add(totalObject[i]);
                }
            }
            return targetObjects;
        }

        public void ClearAll()
        {
            // Empties the list without dispatching any event.
            totalObject.Clear();
        }

        private int GetSceneGoodsCount()
        {
            int count = 0;
            for(int i =0;i< totalObject.Count;i++)
            {
                // Enemy and Bomb objects do not block clearing: a list holding only one Enemy and
                // one Bomb counts 0.
                if (totalObject[i].tag != "Enemy"&&totalObject[i].tag !="Bomb")
                    count += 1;
            }

            return count;
        }
    }
