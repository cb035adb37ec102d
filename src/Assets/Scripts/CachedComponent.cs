using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Finds the scene's active T once and keeps it until that object is destroyed, so a new
    /// scene's object is found again.
    /// </summary>
    public static class CachedComponent<T> where T : Object
    {
        private static T _instance;

        public static T Instance(MonoBehaviour caller)
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
