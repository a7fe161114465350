/*
 * Drives the world-select camera. A click or tap is raycast against touchInputMask to find a world
 * button, and MundoAct is set from it. If that world may be entered and the store is closed, the
 * button is notified, the canvas is hidden, and the orthographic camera zooms onto the button over
 * half a second. The level selector scene is then loaded with a fade tinted by the button's light
 * color. enZoom and zoomPuesto together stop further taps once a zoom has started.
 */
using UnityEngine;

public class TouchCameraControlWORLDS : MonoBehaviour {
	public float moveSensitivityX = 1;
	public float moveSensitivityY = 1;
	public GameObject storeInterface;
	public float mapWidth = 60;
	public float mapHeight = 40;
	public GameObject canvas;
	Camera _camera;
	
	float scrollVelocity = 0;
	
	public LayerMask touchInputMask;

	//ZOOM WORLDS
	float tInicial;
	float tiempo;
	bool enZoom;
	bool zoomPuesto;
	float originalSize;
	Vector3 inicialPosicion;
	Vector3 nuevaPosicion;
	GameObject recipient;
	RaycastHit lasthit;

	
	// Use this for initialization
	void Start () {
		enZoom = false;
		zoomPuesto = false;
		_camera = Camera.main;
		originalSize = _camera.orthographicSize;
	}

	// Update is called once per frame
	void Update () {
		// Pan sensitivity follows the zoom level; an orthographic size of 10 gives 2.
		moveSensitivityX = _camera.orthographicSize/5;
		moveSensitivityY = _camera.orthographicSize/5;
		Touch[] touches = Input.touches;
		// Any single touch that begins stops leftover scrolling.
		if(touches.Length > 0 && touches.Length == 1 && touches[0].phase == TouchPhase.Began){
			scrollVelocity = 0;
		}

		if (Input.GetMouseButtonDown (0) && enZoom == false) {
			if(zoomPuesto == false){
				RaycastHit hit;
				//Get raycast from the screen position
				Ray cameraRay = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				//Casst the raycast for tapping only on specific 
				if (Physics.Raycast (cameraRay, out hit, Mathf.Infinity, touchInputMask)) {
					//get the gameobject that was hit
					recipient = hit.transform.gameObject; 
					// MundoAct is written before the checks below, so it stays changed even when
					// the world is refused.
					GameManager.Instance.MundoAct = recipient.GetComponent<ButtonSelectorMundos>().getMundo()+1;
					// The condition reduces to world 8, or worlds 1 or 2 when they are at most
					// UltimoMundo. For example, world 3 with UltimoMundo 5 is refused by the
					// second clause, while world 8 passes both. An open store also blocks entry.
					if ((GameManager.Instance.MundoAct <= GameManager.Instance.UltimoMundo || GameManager.Instance.MundoAct == 8) && !(GameManager.Instance.MundoAct > 2 && GameManager.Instance.MundoAct != 8) && !storeInterface.GetComponent<StoreAnimatorManager> ().State) {
						//send the "OnTouch" message to the GameObject with information about where the touch was
						recipient.SendMessage ("OnTouchDown", hit.point, SendMessageOptions.DontRequireReceiver);
						recipient.SendMessage ("setSeleccionandose", hit.point, SendMessageOptions.DontRequireReceiver);
						inicialPosicion = _camera.transform.position;
						originalSize = _camera.orthographicSize;
						
						tInicial = Time.time;
						
						nuevaPosicion = new Vector3 (hit.transform.gameObject.transform.position.x, hit.transform.gameObject.transform.position.y, _camera.transform.position.z);
						
						enZoom = true;
						// In the shown code, the map size only affects the editor gizmo.
						mapWidth = 100;
						mapHeight = 100;
						
						
						canvas.SetActive (false);
					}
				}
			}
		}else if (enZoom) {
						// Runs every frame while enZoom is set, shrinking the size toward 0.1 and
						// moving toward the button's x and y while keeping the camera's z.
						tiempo = (Time.time - tInicial) / 0.5f;
			
						_camera.orthographicSize = Mathf.Lerp (originalSize, 0.1f, tiempo);
						_camera.transform.position = Vector3.Lerp (inicialPosicion, nuevaPosicion, tiempo);
			
			
						if (tiempo > 1) {
								enZoom = false;
								inicialPosicion = _camera.transform.position;
								originalSize = _camera.orthographicSize;
								// Toggling zoomPuesto to true blocks the tap branch from then on,
								// so only one world can start loading.
								zoomPuesto = !zoomPuesto;
								recipient.SendMessage ("setSeleccionandose", lasthit.point, SendMessageOptions.DontRequireReceiver);
								AutoFade.LoadLevel ("Interfaz SelectorNiveles", 0.01f, 0.5f, recipient.transform.GetChild (0).gameObject.GetComponent<Light>().color);
			
						}
				}
	}

	void OnDrawGizmos () {
		// Draws the map bounds centered on the origin in the scene view.
		Gizmos.DrawWireCube(Vector3.zero, new Vector3 (mapWidth, mapHeight, 0));
	}
}
