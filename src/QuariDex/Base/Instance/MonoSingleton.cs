using UnityEngine;

namespace QuariDex.Base.Instance
{
    /// <summary>
    /// One shared component of type T. Instance finds the GameObject named after T, or creates
    /// it, and gets the component on it, or adds it.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject tempObj = GameObject.Find(typeof(T).Name);
                    if (tempObj == null)
                    {
                        tempObj = new GameObject(typeof(T).Name);
                    }
                    instance = tempObj.GetComponent<T>();
                    if (instance == null)
                    {
                        instance = tempObj.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
