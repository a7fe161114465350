/*
 * Turns off the sphere's light (first child) and afterburner (second child) when GameManager
 * options disable lights or particles.
 */
using UnityEngine;

public class EsferaMenu : MonoBehaviour{
	private GameObject afterburner;
	private GameObject lightEsfera;


	void Start(){
		lightEsfera = transform.GetChild(0).gameObject;
		afterburner = transform.GetChild(1).gameObject;
		if(!Singleton<GameManager>.Instance.Options.particles) afterburner.SetActive(false);
		if(!Singleton<GameManager>.Instance.Options.lights) lightEsfera.SetActive(false);
	}
}
