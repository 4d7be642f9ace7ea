/*
 * Gives each T a static Instance, which Awake sets or, if Instance is read first, is found in the
 * loaded scene.
 */
using UnityEngine;

namespace NORSAREL.Utils
{
    /// Singleton class for finding singletons in scenes
    /// <typeparam name="T">Type of singleton object</typeparam>
    public class Singleton<T> : MonoBehaviour where T : UnityEngine.Object
    {
        private static T _instance;
        private static bool _isInstanceSet = false;

        public static T Instance
        {
            get
            {
                if (!_isInstanceSet)
                {
                    _instance = FindObjectOfType<T>();
                    // The lookup result is cached only when an object was found, so a null result
                    // is retried on the next access.
                    _isInstanceSet = _instance != null;
                }

                return _instance;
            }
        }

        protected virtual void Awake()
        {
            _isInstanceSet = true;
            _instance = this as T;
        }
    }
}
