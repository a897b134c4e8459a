using UnityEngine;

/// <summary>
/// Base of the managers reached as Singleton&lt;X&gt;.Instance. The instance is found lazily: the
/// live one in the scene, else a new one on a game object of its own. Subclasses keep their own
/// Awake, so nothing here depends on it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null) {
					GameObject singleton = new GameObject(typeof(T).Name);
					instance = singleton.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
