using UnityEngine;

/// <summary>
/// Moves the track (its children are the pieces) toward the player and starts the next
/// PieceManager spawn each time it has moved one piece length.
/// </summary>
public class Movement : MonoBehaviour {

	public float speed;
	public GameObject pManObject;
	private PieceManager pieceManager;
	// Length of one piece, as in PieceManager.
	private const float largoPieza = 36f;
	private float recorrido;

	void Start () {
		pieceManager = pManObject.GetComponent<PieceManager>();
	}

	void Update () {
		if (GameManager.Instance.Pause) {
			return;
		}
		float distancia = speed * Time.deltaTime;
		transform.position -= new Vector3(0, 0, distancia);
		GameManager.Instance.Position -= distancia;
		recorrido += distancia;

		float separacion;
		if (recorrido >= largoPieza) {
			recorrido -= largoPieza;
			separacion = largoPieza;
		} else if (recorrido <= -largoPieza) {
			recorrido += largoPieza;
			separacion = -largoPieza;
		} else {
			return;
		}
		// The spawns continue from the mover's last child, so the piece the track grows from (the
		// furthest one, or with a negative speed the nearest one) is made the last child first.
		Transform referencia = transform.GetChild(0);
		foreach (Transform pieza in transform) {
			if ((pieza.position.z - referencia.position.z) * separacion > 0) referencia = pieza;
		}
		referencia.SetAsLastSibling();
		if (separacion < 0) {
			StartCoroutine(pieceManager.SpawnInverso());
		} else if (GameManager.Instance.Estado == "endless") {
			StartCoroutine(pieceManager.SpawnEndless());
		} else {
			StartCoroutine(pieceManager.Spawn());
		}
		// The spawns do not place the piece they add, so it is placed here.
		transform.GetChild(transform.childCount - 1).position = referencia.position + new Vector3(0, 0, separacion);
	}

	public float getSpeed () {
		return speed;
	}
}
