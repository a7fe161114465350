/*
 * Animates the beat objects two at a time. Each pair shrinks from scale 5 to 2 and turns about y
 * over 0.15 seconds, then waits timeBetweenBeats before the next pair starts. After the last pair,
 * the index wraps to 0 and the turn range alternates between 0 to 45 degrees and 45 to 90 degrees,
 * so the rotation carries on across cycles.
 */
using UnityEngine;

public class TheBeats : MonoBehaviour {
	public GameObject[] themBeats;
	public float timeBetweenBeats;
	float tInicial;
	float tiempo;
	bool resetTime = false;
	bool repeat;
	bool beatUp;
	bool reinicio;
	int beatActual;
	Vector3 scaleDown;
	Vector3 scaleUp;
	Vector3 rotActual;
	Vector3 rotNueva;
	
	void Start () {
		tInicial = Time.time;
		repeat = true;
		beatActual = 0;
		beatUp = true;
		scaleDown = new Vector3(2, 2, 1); //Vector small
		scaleUp = new Vector3(5, 5, 1); //Vector BIG
		rotActual = new Vector3(90, 0, 0);
		rotNueva = new Vector3(90, 45, 0);
		reinicio = true;
	}
	
	void Update () {
		if (repeat == true) {
			if (resetTime){
				tInicial = Time.time ;
				resetTime = false;
			}
			// Normalizes elapsed time to the 0.15 second animation; at 0.075 seconds, tiempo is
			// 0.5 and the scale is (3.5,3.5,1). Lerp clamps values past 1.
			tiempo = (Time.time - tInicial) / 0.15f;
			beatUp = false; //bombo
			if(beatUp){
				themBeats[beatActual].transform.localScale = Vector3.Lerp(scaleDown, scaleUp, tiempo);	
			}
			else{ //tambor
				// Elements beatActual and beatActual+1 move together, which is why the index
				// advances by two.
				themBeats[beatActual].transform.localScale = Vector3.Lerp(scaleUp, scaleDown, tiempo);
				themBeats[beatActual+1].transform.localScale = Vector3.Lerp(scaleUp, scaleDown, tiempo);
				themBeats[beatActual].transform.localRotation = Quaternion.Euler(Vector3.Lerp(rotActual, rotNueva, tiempo));
				themBeats[beatActual+1].transform.localRotation = Quaternion.Euler(Vector3.Lerp(rotActual, rotNueva, tiempo));
			}
			//Cuando termine tiempo
			if(tiempo > 1){
				// Because beatUp is false at this point, every finished animation turns beatUp on
				// and drops into the wait phase.
				resetTime = true;
				if(beatUp){ //Bombo
					beatUp = false;
				}
				else{ //Tambor
					beatUp = true; 
					repeat = false;
				}
				beatActual++;
				beatActual++;
				// The pairs are walked from index 0 in steps of two; the wrap happens when the
				// index lands exactly on the length.
				if(beatActual == themBeats.Length){
					beatActual = 0;
					if(reinicio){
						rotActual = new Vector3(90, 45, 0);
						rotNueva = new Vector3(90, 90, 0);
						reinicio = false;
					}
					else{
						rotActual = new Vector3(90, 0, 0);
						rotNueva = new Vector3(90, 45, 0);
						reinicio = true;
					}
				}
			}
		}else{
			if (resetTime){
				tInicial = Time.time ;
				resetTime = false;
			}
			// In the wait phase, tiempo uses timeBetweenBeats, so a value of 0.5 gives half a
			// second between pairs.
			tiempo = (Time.time - tInicial) / timeBetweenBeats;
			if(tiempo > 1){
				resetTime = true;
				repeat = true;
			}
		}
	}

	public void SetTimeBetweenBeats(float theTime){
		timeBetweenBeats = theTime;
		for(int i=0; i < themBeats.Length; i++){
			themBeats[i].transform.localScale = scaleDown;
		}
		tInicial = Time.time;
		repeat = true;
		beatActual = 0;
		beatUp = true;
		scaleDown = new Vector3(2, 2, 1); //Vector small
		scaleUp = new Vector3(5, 5, 1); //Vector BIG
		rotActual = new Vector3(90, 0, 0);
		rotNueva = new Vector3(90, 45, 0);
		reinicio = true;
	}
}
