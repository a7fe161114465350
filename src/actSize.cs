using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class actSize : MonoBehaviour {
    Text text;
    public float percent;
    float altura;

	// Use this for initialization
	void Start () {

        text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        RectTransform rect = GetComponent<RectTransform>();
        altura = Screen.height * (percent / 100);
        rect.offsetMax = new Vector2(0, altura);

        // Integer division: 1080 wide over 12 characters gives 90; empty text keeps its size.
        if (text.text.Length == 0) return;
        float size = (Screen.width / text.text.Length) * 1;
        text.fontSize = (int)size;

	}
}
