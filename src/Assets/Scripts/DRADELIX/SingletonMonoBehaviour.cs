/*
 * Base class whose Awake stores the awoken component as the static Instance; a later Awake of
 * another object replaces it.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 单例：对象唤醒时设置 Instance
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance;

        protected virtual void Awake()
        {
            Instance = this as T;
        }
    }
}
