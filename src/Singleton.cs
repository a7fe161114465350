using UnityEngine;

/// <summary>
/// Lazy singleton: finds an existing instance or creates a host object named after T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	//Variable privada
	private static T _instance;
	//Esto es una propiedad
	public static T Instance
	{
	    get
	    {
	        // Unity's overloaded null check also treats a destroyed instance as null, so a new one
	        // is looked up.
	        if (_instance == null)
	        {
		        //Intentamos conseguir la instancia
				_instance = FindObjectOfType<T>(); 
		        //En caso de que la instancia continue sin existir creamos un objeto vacio que contenga esta instancia
	            if (_instance == null)
	            {
		            GameObject singleton = new GameObject(typeof(T).Name);
		            _instance = singleton.AddComponent<T>();
	            }
	        }
	        return _instance;
	    }
	}
	
	/// <summary>
	/// The first instance survives scene loads; later duplicates destroy their whole GameObject.
	/// </summary>
	public virtual void Awake()
	{
		//Llamado al awake, para que si la instancia ya ha sido asignada se destruya
		//la duplicada y continue estando la primera, el motivo por el que se hace esto
		//se debe a que al cambiar de escena hubo ocasiones que se crearon computArmsManagers
		//en cada escena, luego de esta linea no se ha tenido este problema
		if (_instance == null || _instance == this)
		{
			_instance = this as T;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
