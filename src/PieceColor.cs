/*
 * Recolors the emissive material of this object's child pieces from a fixed palette. setColor
 * reads the current emission color from the child chosen by PosDetection on disparador. It then
 * paints each child's matching slot with the chosen palette entry. Start must run first, since the
 * palette is built there.
 */
using UnityEngine;

public class PieceColor : MonoBehaviour {

	public GameObject disparador;
	public Material matViaIzq;
	public Material matViaDer;
	private Renderer rend;
	private Material mat;
	/// <summary>
	/// Palette filled in Start, so valid color arguments are 0 to 8.
	/// </summary>
	private Color[] arrayColores;


	
	// Use this for initialization
	void Start () {
	
		arrayColores = new Color[9];

		//LIGHT BLUE
		arrayColores [0] = new Color (81f / 255f, 197f / 255f, 255f / 255f, 1f);

		//LIGHT GREEN
		arrayColores [1] = new Color (71f / 255f, 240f / 255f, 82f / 255f, 1f);

		//YELLOW
		arrayColores [2] = new Color (253f / 255f, 253f / 255f, 75f / 255f, 1f);

		//RED
		arrayColores [3] = new Color (1f, 46f / 255f,95f/ 255f, 1f);

		//ORANGE
		arrayColores [4] = new Color (255f / 255f, 143f / 255f, 58f/ 255f, 1f);

		//PURPLE
		arrayColores [5] = new Color (198f / 255f, 83f/255f, 1f, 1f);

		//PINK
		arrayColores [6] = new Color (1f, 77f /255f, 196f/ 255f, 1f);

        //WHITE
        arrayColores[7] = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);

        //WHITE
        arrayColores[8] = new Color(254f / 255f, 254f / 255f, 254f / 255f, 1f);
    }
	

	public void setColor(int viaAct, int color){
		Color encValue;
		int numHijo = disparador.GetComponent<PosDetection>().numHijo();
		// A result of -1 falls back to the first child.
		if (numHijo == -1) {
			numHijo = 0;
		}
		// viaAct 0 or 1 reads slot 0 under child 4, otherwise slot 1.
		if (viaAct < 2) {    
			encValue = this.transform.GetChild(numHijo).GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>().material.GetColor("_EmisColor");
		} else {
			encValue = this.transform.GetChild(numHijo).GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>().material.GetColor("_EmisColor");
		}
		for (int i = 0; i < this.transform.childCount; i++) {
			// Exactly one slot per child changes: slot 0 if it already holds the reference color,
			// else slot 1.
			if(this.transform.GetChild(i).GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>().material.GetColor("_EmisColor") == encValue){
				this.transform.GetChild(i).GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>().material.SetColor("_EmisColor", arrayColores[color]);
			}else{
				this.transform.GetChild(i).GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>().material.SetColor("_EmisColor", arrayColores[color]);
			}
		}
		
	}
}
