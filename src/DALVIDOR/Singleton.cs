/*
 * Creates the instance lazily: the first read of Instance with none set makes a new GameObject
 * named after T and adds a T component to it.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 泛型单例类，可以实例化任意的对象，提供了一个公开的实例
    /// 用来管理负责程序的切换，场景的隔离
    /// 以及对象的重复初始化的问题
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        /// <summary>
        /// Static fields are per closed generic type, so each T keeps its own instance.
        /// </summary>
        private static Singleton<T> _instance;

        /// <summary>
        /// 提供一个公开的实例
        /// </summary>
        public static Singleton<T> Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed component as null, so a fresh
                // object is then created.
                if (_instance == null)
                {
                    GameObject m_Go = new GameObject(typeof(T).Name);
                    _instance = m_Go.AddComponent<T>();
                }

                return _instance;
            }
        }
    }
}
