/*
 * Controls one sphere that hops between the two lanes of its pair, 0 and 1 or 2 and 3, driven by a
 * key or by a touch on its side of the screen. While idle, it is pinned to the lane x that
 * PosDetection measures by raycast. While switching, it slides sideways until it reaches the
 * target lane's x, then snaps there and flashes sparks briefly. PosDetection may call setPosFinal
 * to renumber the current and target lanes when the track piece changes.
 */
using UnityEngine;
using System.Collections;

public class SphereMovement : MonoBehaviour {
	public float speed = 1f;
	public KeyCode key = KeyCode.Z;
	public int viaInicial;
	private bool cambiando;
	private bool movMovil;
	private int carrildestino;
	private GameObject disparador;
	private GameObject chispas;
	private Transform hijo1;
	private PosDetection posDetection;
	private int lineaActual;
	private int[] posFinal;
	private GameObject afterburner;
	
	public int ViaInicial{
		get{
			return viaInicial;
		}
		set{
			viaInicial = value;
		}
	}
		

	void Awake () {
		// PosDetection is fetched in Awake so it exists before any Update reads lane positions; an
		// object tagged Disparador must be in the scene.
		disparador = GameObject.FindGameObjectWithTag ("Disparador");
		posDetection = disparador.GetComponent<PosDetection>();
	}

	void Start () {
		lineaActual = viaInicial;
		posFinal = new int[]{0,1,2,3};
		for (int i = 0; i < 4; i++){
			posFinal[i] = i;
		}
		cambiando = false;
		movMovil = false;

		// Spark children are looked up by tag; if both tags are present, chispas ends up holding
		// the later child.
		foreach (Transform child in this.transform)
		{
			if(child.gameObject.CompareTag("Sparks"))
			{
				chispas = child.gameObject;
				chispas.GetComponent<ParticleSystem> ().enableEmission = false;
			}
			
			else if(child.gameObject.CompareTag("Sparks2"))
			{
				chispas = child.gameObject;
				chispas.GetComponent<ParticleSystem> ().enableEmission = false;
			}
		}
		// Child order is fixed: child 0 is the light and child 1 is the afterburner.
		afterburner = this.transform.GetChild (1).gameObject;
		if (!GameManager.Instance.Options.particles) {
			afterburner.SetActive(false);
		}
		if (!GameManager.Instance.Options.lights) {
			transform.GetChild (0).gameObject.SetActive(false);
		}

		// The Z key marks the sphere as the first one, and any other key as the second.
		if (key == KeyCode.Z) {
			GameManager.Instance.setEsfera1();
		}
		else {
			GameManager.Instance.setEsfera2();
		}
	}

	// Update is called once per frame
	void Update () {
		if (!movMovil) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
							// Only new touches in the lower four fifths of the screen count, and
							// not while paused; for example, on a screen 1920 high, y must be
							// below 1536. The left half drives spheres that start in lanes 0 or 1,
							// and the right half drives those in lanes 2 or 3.
							if (touch.position.y < (4f * Screen.height / 5f) && Time.timeScale != 0) {
									if (touch.position.x < (Screen.width / 2f) && viaInicial < 2) {
											movMovil = true;
									} else if (touch.position.x > (Screen.width / 2f) && viaInicial >= 2) {
											movMovil = true;
									}
							}
				}
			}
		}
		if (!cambiando) {
			if (Input.GetKeyDown (key) || movMovil == true) {
				cambiando = true;
				movMovil = false;

				// Lanes toggle within their pair: 0 goes to 1, 2 goes to 3, and 1 or 3 step back
				// down by one.
				if (lineaActual == 0 || lineaActual == 2) {
					carrildestino = lineaActual + 1;
				} else {
					carrildestino = lineaActual - 1;
				}
			} else {
				float posX = posDetection.posLinea (lineaActual); //Update position with raycast feedback
				transform.position = new Vector3(posX, 3, disparador.transform.position.z);
				
			}
		}
		
		if (cambiando) {
			float posFin = posDetection.posLinea (carrildestino);
			// The direction is chosen by comparing against the target x; the step is also scaled
			// by GameManager.Speed, and Translate moves in local space.
			if (transform.position.x <= posFin) {
				transform.Translate (Vector2.right * speed * Time.deltaTime * GameManager.Instance.Speed);
				if (transform.position.x >= posFin) {
					transform.position = new Vector3(posDetection.posLinea (carrildestino), 2, disparador.transform.position.z);
					cambiando = false;
					lineaActual = carrildestino;

					desactivarChispas ();

					// A move to the right ends by flashing the Sparks2 child, and a move to the
					// left by flashing the Sparks child.
					foreach (Transform child in this.transform) {
						if(child.CompareTag("Sparks2"))
						{
							chispas = child.gameObject;
							desactivarChispas ();
						}
					}
					// The coroutine is started by name so that this StopCoroutine by name can
					// cancel a flash still running before starting a new one.
					StopCoroutine("emitirChispas");
					if (GameManager.Instance.Options.particles) {
						StartCoroutine("emitirChispas");
					}
				}
	
			} else {
				transform.Translate (Vector2.left * speed * Time.deltaTime * GameManager.Instance.Speed);
				if(this.transform.position.x <= posFin){
					transform.position = new Vector3(posDetection.posLinea (carrildestino), 2, disparador.transform.position.z);
					cambiando = false;
					lineaActual = carrildestino;

					desactivarChispas ();

					foreach (Transform child in this.transform) {
						if(child.CompareTag("Sparks"))
						{
							chispas = child.gameObject;
							desactivarChispas ();
						}
					}
					StopCoroutine("emitirChispas");
					if (GameManager.Instance.Options.particles) {
						StartCoroutine("emitirChispas");
					}
				}
			}	
		}
	}
	public void setPosFinal(int[] pos) {
		posFinal = pos;
		// Both lanes are remapped through the array; for example, with {1,0,3,2}, lane 0 becomes 1
		// and target 1 becomes 0.
		lineaActual = posFinal [lineaActual];
		carrildestino = posFinal [carrildestino];
	}
	
	IEnumerator emitirChispas(){
		chispas.GetComponent<ParticleSystem> ().enableEmission = true;

		yield return new WaitForSeconds(0.25f);
		
		desactivarChispas ();
	}
	
	void desactivarChispas () {
		chispas.GetComponent<ParticleSystem> ().enableEmission = false;
	}
	
	public int getViaActual(){
		return lineaActual;
	}
	
	
	/// <summary>
	/// Returns to the starting lane and cancels any switch in progress; the position is corrected
	/// on the next idle Update.
	/// </summary>
	public void reiniciarVias() {
		lineaActual = viaInicial;
		cambiando = false;
	}

}
