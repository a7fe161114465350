// The host's part: builds in code what each Unity scene of the game holds (objects, names, child
// orders, tags, layers and field values that the scripts look up). Art, sounds and prefabs are
// blank placeholders; the world and endless level files come from src/Levels.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Escenas
{
	// Layer of the world buttons on the map; 8 to 11 are the lanes and 12 the pieces in InGame.
	public const int CapaMundos = 5;
	/// <summary>
	/// X positions of the four lanes, indexed 0..3 by lane. Pieza places each lane's detection box
	/// at these points, and Esfera starts a sphere on the lane it is given.
	/// </summary>
	static readonly float[] carriles = { -8, -3, 3, 8 };

	/// <summary>
	/// Maps each scene name to the builder for its contents. The Options scene holds only a Canvas,
	/// which carries ChangeScene.
	/// </summary>
	public static void Registrar()
	{
		Engine.RegisterScene("Interfaz Main", Menu);
		Engine.RegisterScene("Interfaz SelectorMundos", Mundos);
		Engine.RegisterScene("Interfaz SelectorNiveles", Niveles);
		Engine.RegisterScene("InGame", EnJuego);
		Engine.RegisterScene("Interfaz Options", () => Canvas());
		Engine.RegisterScene("Interfaz Credits", Creditos);
	}

	/// <summary>
	/// The parent is assigned before localPosition, so posicion ends up relative to the parent.
	/// With no parent it is a world position.
	/// </summary>
	static GameObject Nuevo(string nombre, GameObject padre = null, Vector3 posicion = default)
	{
		GameObject go = new GameObject(nombre);
		go.transform.parent = padre?.transform;
		go.transform.localPosition = posicion;
		return go;
	}

	/// <summary>
	/// UI objects get a RectTransform and no position.
	/// </summary>
	static GameObject Ui(string nombre, GameObject padre = null)
	{
		GameObject go = new GameObject(nombre, typeof(RectTransform));
		go.transform.parent = padre?.transform;
		return go;
	}

	static Text Texto(string nombre, GameObject padre, string texto)
	{
		Text t = Ui(nombre, padre).AddComponent<Text>();
		t.text = texto;
		return t;
	}

	/// <summary>
	/// Names count from 1: Sprites("mundo", 8) gives mundo1 to mundo8.
	/// </summary>
	static Sprite[] Sprites(string nombre, int cuantos)
	{
		return Enumerable.Range(1, cuantos).Select(i => new Sprite { name = nombre + i }).ToArray();
	}

	static GameObject Canvas()
	{
		GameObject canvas = Ui("Canvas");
		canvas.AddComponent<ChangeScene>();
		return canvas;
	}

	static GameObject Tienda(GameObject padre)
	{
		GameObject tienda = Ui("Tienda", padre);
		tienda.AddComponent<Animator>();
		tienda.AddComponent<StoreAnimatorManager>();
		return tienda;
	}

	static GameObject Camara(Vector3 posicion, float tamaño)
	{
		GameObject camara = Nuevo("Main Camera", null, posicion);
		camara.tag = "MainCamera";
		camara.AddComponent<Camera>().orthographicSize = tamaño;
		return camara;
	}

	/// <summary>
	/// Builds BeatMov with two children, Beats1 and Beats2. Each holds four Beat children and the
	/// given time between beats. EnJuego reads the two TheBeats holders back by child index 0 and
	/// 1, so they must be created in this order.
	/// </summary>
	static GameObject Beats(float tiempo)
	{
		GameObject beatMov = Nuevo("BeatMov");
		for (int i = 1; i <= 2; i++)
		{
			GameObject beats = Nuevo("Beats" + i, beatMov);
			TheBeats theBeats = beats.AddComponent<TheBeats>();
			theBeats.themBeats = Enumerable.Range(1, 4).Select(j => Nuevo("Beat" + j, beats)).ToArray();
			theBeats.timeBetweenBeats = tiempo;
		}
		// The whole group is returned inactive.
		beatMov.SetActive(false);
		return beatMov;
	}

	static void Luz(GameObject padre, Color color)
	{
		Nuevo("Luz", padre).AddComponent<Light>().color = color;
	}

	static void Menu()
	{
		Camara(new Vector3(0, 0, -10), 18).AddComponent<aspectRatio>();
		// Seventeen placeholder clips, named clip0 to clip16.
		Nuevo("SoundUI").AddComponent<SoundUI>().audioClip = Enumerable.Range(0, 17).Select(i => new AudioClip { name = "clip" + i }).ToArray();
		AdManager anuncios = Nuevo("AdManager").AddComponent<AdManager>();
		anuncios.Activa = true;
		anuncios.LvlSinMorir = 2;
		Nuevo("Logos").AddComponent<ShowLogos>();
		GameObject beatMov = Beats(0.4f);
		Nuevo("Menu").AddComponent<StartMusicMain>().beatMov = beatMov;
		GameObject esfera = Nuevo("EsferaMenu");
		esfera.AddComponent<EsferaMenu>();
		Luz(esfera, new Color(1, 1, 1, 1));
		Nuevo("Afterburner", esfera).AddComponent<ParticleSystem>();
		GameObject canvas = Canvas();
		Texto("Titulo", canvas, "TITULO").gameObject.AddComponent<actSize>().percent = 10;
		GameObject logros = Ui("Logros", canvas);
		logros.AddComponent<Animator>();
		logros.AddComponent<AnimatorManager>();
		Tienda(canvas);
	}

	/// <summary>World i (0..7) stands at column i % 2, row i / 2; the README lists its screen point.</summary>
	static void Mundos()
	{
		GameObject camara = Camara(new Vector3(0, 0, -10), 10);
		GameObject canvas = Canvas();
		TouchCameraControlWORLDS control = camara.AddComponent<TouchCameraControlWORLDS>();
		control.storeInterface = Tienda(canvas);
		control.canvas = canvas;
		// Bit 5 gives the mask 32, so touch input is limited to the world buttons on layer
		// CapaMundos.
		control.touchInputMask = 1 << CapaMundos;
		Color[] colores = {
			new Color(0.32f, 0.77f, 1, 1), new Color(0.28f, 0.94f, 0.32f, 1), new Color(0.99f, 0.99f, 0.29f, 1), new Color(1, 0.18f, 0.37f, 1),
			new Color(1, 0.56f, 0.23f, 1), new Color(0.78f, 0.33f, 1, 1), new Color(1, 0.3f, 0.77f, 1), new Color(1, 1, 1, 1) };
		for (int i = 0; i < 8; i++)
		{
			// Even worlds stand at x -2.5 and odd ones at x 2.5. Each pair moves 4 down from y 6.
			// For example, i = 4 (Mundo5) gives (-2.5, -2, 0), and i = 7 gives (2.5, -6, 0).
			GameObject mundo = Nuevo("Mundo" + (i + 1), null, new Vector3(i % 2 == 0 ? -2.5f : 2.5f, 6 - 4 * (i / 2), 0));
			mundo.layer = CapaMundos;
			mundo.AddComponent<BoxCollider>().size = new Vector3(3, 3, 1);
			// The object name counts from 1 but the stored index from 0, so Mundo1 carries 0.
			mundo.AddComponent<ButtonSelectorMundos>().mundo = i;
			Luz(mundo, colores[i]);
		}
	}

	static void Niveles()
	{
		GameObject mundo = Ui("Mundo", Canvas());
		mundo.AddComponent<Image>();
		// One Image, given the eight world sprites mundo1 to mundo8.
		mundo.AddComponent<SelectorImage>().worlds = Sprites("mundo", 8);
	}

	static void Creditos()
	{
		GameObject canvas = Canvas();
		GameObject creditos = Texto("Creditos", canvas, "Creditos").gameObject;
		GameObject tienda = Tienda(canvas);
		// The credits text is handed to the store's manager, and the store starts inactive.
		tienda.GetComponent<StoreAnimatorManager>().credits = creditos;
		tienda.SetActive(false);
	}

	static TextAsset Nivel(string archivo)
	{
		// A null name gives a TextAsset without reading any file. Otherwise the file is read from
		// a Levels folder under the program's base directory, and a missing file makes
		// File.ReadAllText throw.
		return new TextAsset(archivo == null ? "" : File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Levels", archivo)));
	}

	/// <summary>Piece i carries tag Via(i+1): children 0..3 the lanes, child 4 the two glows; obstacles go from child 5 up.</summary>
	static GameObject Pieza(int tipo, GameObject prefabs)
	{
		GameObject pieza = Nuevo("Via" + (tipo + 1), prefabs);
		pieza.tag = pieza.name;
		pieza.layer = 12;
		// The collider is 36 deep along z, the same piece length that Movement uses for its spawn
		// step.
		pieza.AddComponent<BoxCollider>().size = new Vector3(20, 2, 36);
		pieza.AddComponent<ViaColor>();
		// Via5 and Via6 cross the colours, and the spheres' lanes with them.
		pieza.AddComponent<PiecePosition>().posFinal = tipo >= 4 ? new[] { 2, 3, 0, 1 } : new[] { 0, 1, 2, 3 };
		for (int c = 0; c < 4; c++)
		{
			// PosDetection reads the lane's x as the box's near side plus 0.1.
			GameObject deteccion = Nuevo("Deteccion", Nuevo("Carril" + c, pieza), new Vector3(carriles[c], 0, 0));
			// Lane c gets layer 8 + c, so Carril0's detection box is on layer 8 and Carril3's is
			// on layer 11.
			deteccion.layer = 8 + c;
			deteccion.AddComponent<BoxCollider>().size = new Vector3(0.2f, 4, 36);
		}
		// Brillos is added after the four lanes so that it lands at child index 4. Any child
		// inserted earlier would shift it and the indices where obstacles start.
		GameObject brillos = Nuevo("Brillos", pieza);
		Nuevo("BrilloIzq", brillos).AddComponent<Renderer>();
		Nuevo("BrilloDer", brillos).AddComponent<Renderer>();
		return pieza;
	}

	static GameObject Esfera(string nombre, KeyCode tecla, int via)
	{
		// Spheres start at their lane's x, 3 up, at z -10, the same z as the Disparador. EsferaIzq
		// (lane 0) stands at x -8 and EsferaDer (lane 2) at x 3.
		GameObject esfera = Nuevo(nombre, null, new Vector3(carriles[via], 3, -10));
		SphereMovement movimiento = esfera.AddComponent<SphereMovement>();
		movimiento.key = tecla;
		movimiento.viaInicial = via;
		movimiento.speed = 40;
		esfera.AddComponent<CambioColor>();
		Luz(esfera, new Color(1, 1, 1, 1));
		Nuevo("Afterburner", esfera).AddComponent<ParticleSystem>();
		// Each spark child is tagged with its own name.
		foreach (string chispas in new[] { "Sparks", "Sparks2" })
		{
			GameObject hijo = Nuevo(chispas, esfera);
			hijo.tag = chispas;
			hijo.AddComponent<ParticleSystem>();
		}
		return esfera;
	}

	static void EnJuego()
	{
		GameObject prefabs = Nuevo("Prefabs");
		// Six pieces (Via1 to Via6), sixteen obstacles and eight backgrounds are made under one
		// parent. That parent is deactivated after all are built, so the templates stay inactive.
		GameObject[] piezas = Enumerable.Range(0, 6).Select(i => Pieza(i, prefabs)).ToArray();
		GameObject[] obstaculos = Enumerable.Range(0, 16).Select(i => Nuevo("Obstaculo" + i, prefabs)).ToArray();
		GameObject[] fondos = Enumerable.Range(1, 8).Select(i => Nuevo("Fondo" + i, prefabs)).ToArray();
		prefabs.SetActive(false);

		GameObject mover = Nuevo("Mover");
		Movement movimiento = mover.AddComponent<Movement>();
		movimiento.speed = 30;
		PieceColor pieceColor = mover.AddComponent<PieceColor>();
		// Left of the lanes at the spheres' z, its forward along +x.
		GameObject disparador = Nuevo("Disparador", null, new Vector3(-20, 1, -10));
		disparador.tag = "Disparador";
		disparador.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		pieceColor.disparador = disparador;
		GameObject esferaIzq = Esfera("EsferaIzq", KeyCode.Z, 0);
		GameObject esferaDer = Esfera("EsferaDer", KeyCode.M, 2);
		PosDetection deteccion = disparador.AddComponent<PosDetection>();
		deteccion.esfera1 = esferaIzq;
		deteccion.esfera2 = esferaDer;
		deteccion.mover = mover;

		// The limit lies 30 units behind the spheres (z -40 against -10). It is a 40 wide, 10 high
		// trigger that the pieces reach as the mover carries them toward -z.
		GameObject limite = Nuevo("Limite", null, new Vector3(0, 1, -40));
		BoxCollider caja = limite.AddComponent<BoxCollider>();
		caja.isTrigger = true;
		caja.size = new Vector3(40, 10, 2);
		DestroyByBoundary limiteVia = limite.AddComponent<DestroyByBoundary>();
		limiteVia.mover = mover;

		GameObject backElements = Nuevo("BackElements");
		Nuevo("Atras1", backElements);
		Nuevo("Atras2", backElements);
		GameObject escenario = Nuevo("Escenario", null, new Vector3(15, 0, -40));
		escenario.AddComponent<PieceMovement>();
		escenario.AddComponent<DestroyByPosition>();
		GameObject beatMov = Beats(0.4f);

		GameObject canvas = Canvas();
		canvas.AddComponent<Animator>();
		canvas.AddComponent<NewLevelManager>();
		Ui("Pausa", canvas);
		Ui("Puntos", canvas);
		// The Icono image sits inside Dificultad.
		Ui("Icono", Ui("Dificultad", canvas)).AddComponent<Image>();
		Texto("Titulo", canvas, "");
		Texto("Subtitulo", canvas, "");

		// AdsInterface and ScoreInterface are root objects outside the canvas, and both start
		// inactive.
		GameObject anuncios = Ui("AdsInterface");
		anuncios.SetActive(false);
		GameObject puntuacion = Ui("ScoreInterface");
		puntuacion.AddComponent<ScoreManager>().adsInterface = anuncios;
		Texto("TituloScore", puntuacion, "SCORE");
		Texto("Score", puntuacion, "");
		Ui("NuevoRecord", puntuacion);
		Texto("MejorScore", puntuacion, "");
		// Both score buttons share the ButtonsScore tag and start non-interactable.
		foreach (string boton in new[] { "Reintentar", "Salir" })
		{
			GameObject b = Ui(boton, puntuacion);
			b.tag = "ButtonsScore";
			b.AddComponent<Button>().interactable = false;
		}
		puntuacion.SetActive(false);

		GameObject manager = Nuevo("PieceManager");
		PieceManager piezasManager = manager.AddComponent<PieceManager>();
		piezasManager.mover = mover.transform;
		// The world index 0..7 selects the file: index 7 loads mundo8.json, and worlds 3 to 7 get
		// TextAssets with no file behind them.
		piezasManager.mundos = new[] { "mundo1.json", "mundo2.json", null, null, null, null, null, "mundo8.json" }.Select(Nivel).ToArray();
		piezasManager.endless = Nivel("endless.json");
		piezasManager.pieces = piezas;
		piezasManager.obstaculos = obstaculos;
		piezasManager.backgrounds = fondos;
		piezasManager.materialIndex = new Material[0];
		piezasManager.esferaIzq = esferaIzq;
		piezasManager.esferaDer = esferaDer;
		piezasManager.beatMov = beatMov;
		// These rely on Beats creating Beats1 before Beats2.
		piezasManager.beatManager1 = beatMov.transform.GetChild(0).gameObject;
		piezasManager.beatManager2 = beatMov.transform.GetChild(1).gameObject;
		piezasManager.dificultades = Sprites("dificultad", 3);
		piezasManager.backElements = backElements;
		piezasManager.canvas = canvas;
		piezasManager.adsInterface = anuncios;
		// Movement and DestroyByBoundary both reach the PieceManager through this object. Movement
		// looks it up in its Start.
		movimiento.pManObject = manager;
		limiteVia.pManObject = manager;
	}
}
