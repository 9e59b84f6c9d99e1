/*
 * Instance lazily finds a scene object of type T or, failing that, creates one on a new GameObject
 * named after T, then caches it.
 */
using UnityEngine;


abstract public class Singleton< T > : MonoBehaviour where T : MonoBehaviour {
	protected Singleton() {}
	private static T kInstance = null;
	
	public static void Init() {
		if(kInstance == null) {
			kInstance = FindObjectOfType( typeof( T ) ) as T;
		}
		if(kInstance == null) {
			string name = typeof(T).Name;
			GameObject go = new GameObject( name );
			kInstance = go.AddComponent( typeof(T) ) as T;
		}

	}
	
	public static T Instance
	{
		get
		{
			if(kInstance == null) {
				Init();
			}
			return kInstance;
		}
	}
   
}
