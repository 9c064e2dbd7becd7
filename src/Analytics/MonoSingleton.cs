namespace Analytics
{
	using UnityEngine;
	/// <summary>
	/// Lazily finds or creates one T. When the held instance is destroyed (its scene is left),
	/// Instance finds the next scene's object.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance;
		public Singleton()
		{
		}
		public static T Instance
		{
			get
			{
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
			if ((Object)s_Instance == (Object)this)
			{
				s_Instance = null;
			}
		}
	}
}
