using UnityEngine;
using System.Linq;

/// <summary>
/// One object of type T: Instance finds the scene's object, inactive ones too, or makes one.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T _instance;

	public MonoSingleton() {}

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();
				if (_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
