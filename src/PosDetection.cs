/*
 * Casts four forward rays each frame, one per layer 8 to 11, and records the x where each one hits
 * into a lane slot that SphereMovement reads through posLinea. The object hit is resolved to a
 * piece two parents up. When that piece differs from the one hit just before, the earlier piece's
 * PiecePosition array is pushed to both spheres so they can remap their lanes. numHijo reports
 * which child of mover the current piece is.
 */
using UnityEngine;

public class PosDetection : MonoBehaviour {
	public GameObject esfera1;
	public GameObject esfera2;
	public GameObject mover;
	private float[] pos;
	private int[] posSphereFin;
	private GameObject piezaActual;
	private GameObject piezaAnt;
	private bool inicio = true;
	private int num;

	// Use this for initialization
	void Start () {
		pos = new float[4];
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		// Bit shift the index of the layer (8 to 11) to get a bit mask
		for (int i = 8; i < 12; i++) {
			int layerMask = 1 << i;
			
			if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.forward), out hit, Mathf.Infinity, layerMask)) {
				// The hit distance is added to this object's x, so the forward ray is taken to run
				// along +x; for example, x 2 and distance 3 give 5.1.
				float posFin = transform.position.x + hit.distance + 0.1f;


				// Slot index is the layer minus 8, so layer 10 fills lane 2; a lane whose ray
				// misses keeps its last value.
				pos[(i-8)] = posFin;

				
				piezaActual = hit.collider.transform.parent.transform.parent.gameObject;

				// The inicio flag skips the very first hit, when piezaAnt has not been set yet.
				if(piezaActual != piezaAnt && inicio == false){
					calculoNuevaPos();
				}
				
				if(inicio){
					inicio = false;
				}
				piezaAnt = piezaActual;
			}
		}	
	}

	void calculoNuevaPos () {
		PiecePosition piezaScript = piezaAnt.GetComponent<PiecePosition>();
		posSphereFin = piezaScript.getPosfinal();
	
		SphereMovement movEsfera1 = esfera1.GetComponent<SphereMovement> ();
		SphereMovement movEsfera2 = esfera2.GetComponent<SphereMovement> ();
		movEsfera1.setPosFinal (posSphereFin);
		movEsfera2.setPosFinal (posSphereFin);

	}
		
	public float posLinea (int num) {
		return pos [num];
	}

	public int numHijo () {
		// Returns -1 when no child matches; if several match, the last index wins.
		num = -1;
		for(int i = 0;i < mover.transform.childCount;i++){
			if(piezaActual == mover.transform.GetChild(i).gameObject){
				num = i;
			}
		}
		return num;
	}

}
