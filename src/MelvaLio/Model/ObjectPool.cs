/*
 * Recycles instances of one prefab for one pool type by walking a list of wrappers round-robin
 * with a cursor. GetObject advances the cursor and replaces a wrapper whose GameObject was
 * destroyed. If the object under the cursor still reports itself in use, it inserts a fresh
 * instance instead, so the list grows only when demand outlasts reuse. CreateOne picks the wrapper
 * class from the pool type.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MelvaLio.Model
{
    public class ObjectPool
    {
        /// <summary>
        /// 特效类型
        /// </summary>
        private ObjectPoolType type;

        /// <summary>
        /// 当前应该为活动状态的对象的位置ID
        /// </summary>
        private int CurrentActiveIndex;

        /// <summary>
        /// 管理的预设物体
        /// </summary>
        private GameObject prefab;

        /// <summary>
        /// 池子里能实例出来的对象的列表
        /// </summary>
        private List<BaseObject> objList = new List<BaseObject>();
        public ObjectPool(GameObject prefab, ObjectPoolType type)
        {
            objList = new List<BaseObject>();
            this.CurrentActiveIndex = 0;
            this.prefab = prefab;
            this.type = type;
        }

        /// <summary>
        /// Drops the wrappers only. The GameObjects they referenced are not destroyed here.
        /// </summary>
        public void ClearData()
        {
            for (int i = 0; i < this.objList.Count; i++)
            {
                this.objList[i] = null;
            }
            this.objList.Clear();
        }
        /// <summary>
        /// 取得一个游戏对象
        /// </summary>
        /// <returns></returns>
        public GameObject GetObject()
        {
            BaseObject label;
            // The first call creates an instance and stores it at the current cursor, index 0,
            // without advancing.
            if (this.objList.Count == 0)
            {
                label = this.CreateOne(type, GameObject.Instantiate(prefab) as GameObject);
                this.objList.Insert(CurrentActiveIndex, label);
                return label.gameObject;
            }
            // Wraps the cursor back to 0 after the last slot; with 3 entries it visits 0, 1, 2, 0.
            if (this.CurrentActiveIndex >= this.objList.Count - 1)
            {
                this.CurrentActiveIndex = 0;
            }
            else
            {
                this.CurrentActiveIndex += 1;
            }
            // Unity's overloaded null check is true for a destroyed GameObject, so a destroyed
            // instance is replaced in the same slot.
            if (this.objList[CurrentActiveIndex].gameObject == null) //防止对象被意外清空
            {
                label = this.CreateOne(type, GameObject.Instantiate(this.prefab) as GameObject);
                this.objList[CurrentActiveIndex] = label;
                return this.objList[CurrentActiveIndex].gameObject;
            }
            if (this.objList[CurrentActiveIndex].IsActive())//当前对象是活动状态，不能再次用。就在头部再加一个新的
            {
                label = this.CreateOne(type, GameObject.Instantiate(this.prefab) as GameObject);
                // Inserting at the cursor pushes the busy object one slot later, so the next call
                // advances onto it and checks it again.
                this.objList.Insert(CurrentActiveIndex, label);
            }
            else//当前对象能用
            {
                label = this.objList[CurrentActiveIndex];
                label.SetActive(true);
            }
            return label.gameObject;
        }

        /// <summary>
        /// Only SoundEffect has a wrapper class here; any other type leaves ret null.
        /// </summary>
        private BaseObject CreateOne(ObjectPoolType type, GameObject gameObject)
        {
            BaseObject ret = null;
            switch (type)
            {
                case ObjectPoolType.SoundEffect:
                    {
                        ret = new Object_SoundEffect(gameObject);
                        break;
                    }
            }
            return ret;
        }


    }
}
