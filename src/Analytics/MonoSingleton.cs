namespace Analytics
{
	using UnityEngine;
	/// <summary>
	/// Lazily finds or creates one T. Once any instance is destroyed, Instance returns null for the
	/// rest of the run.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance;
		private static bool s_IsDestroyed;
		public Singleton()
		{
		}
		public static T Instance
		{
			get
			{
				if (s_IsDestroyed)
				{
					return (T)null;
				}
				if ((Object)s_Instance == (Object)null)
				{
					// An instance already in the scene wins; a new persistent object is made only
					// if none exists.
					s_Instance = FindObjectOfType(typeof(T)) as T;
					if ((Object)s_Instance == (Object)null)
					{
						GameObject gameObject = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(gameObject);
						s_Instance = gameObject.AddComponent(typeof(T)) as T;
					}
				}
				return s_Instance;
			}
		}
		protected virtual void OnDestroy()
		{
			if ((bool)s_Instance)
			{
				Destroy(s_Instance);
			}
			s_Instance = null;
			s_IsDestroyed = true;
		}
	}
}
