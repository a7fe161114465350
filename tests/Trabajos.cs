/*
 * Plays the game as a player would, through send, click, key and touch console lines, and checks
 * startup, menus, the world map, level track pieces and their reuse, progression, endless
 * sections, sphere lanes and colours, reversing, pause, score, ads, Play Games sign-in with cloud
 * load, panels and sound. Frames measure time, mostly in multiples of 72.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the player does, driven as the player drives the console.</summary>
public class Trabajos : Base
{
	[Fact]
	public void Inicio_LogosTresSegundosYLuegoMusica_YLatidosAlVolverAlMenu()
	{
		// Logos stay through 170 frames with the music silent and are gone by 185, when clip16
		// starts.
		Frames(170);
		Assert.NotNull(Obj("Logos"));
		Assert.False(Musica().isPlaying);
		Frames(15);
		Assert.Null(Obj("Logos"));
		Assert.Equal("clip16", Musica().clip.name);
		Assert.True(Musica().isPlaying);
		Assert.False(Obj("BeatMov").activeSelf);
		Assert.Equal(1080 / 6, De<Text>("Titulo").fontSize);
		De<Text>("Titulo").text = "";
		Frames(1);
		Assert.Equal(1080 / 6, De<Text>("Titulo").fontSize);
		// m11 of an orthographic projection is 1 / size, so 2/36 means an orthographic size of 18.
		Assert.Equal(2 / 36f, Camera.main.projectionMatrix.m11, 5);

		// Back from options with lights off, the beat shows, the logos stay hidden and the menu
		// sphere swaps child 0 for child 1.
		GM.Options.lights = false;
		Cmd("send Canvas ChangeToScene options");
		Frames(1);
		Cmd("send Canvas ChangeToScene main");
		Frames(2);
		Assert.True(Obj("BeatMov").activeSelf);
		Assert.False(Obj("Logos").activeSelf);
		Assert.False(Obj("EsferaMenu").transform.GetChild(0).gameObject.activeSelf);
		Assert.True(Obj("EsferaMenu").transform.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void BotonesDelMenu_CarganCadaEscenaConSuMusica_YLosSingletonsSobreviven()
	{
		GameManager gm = GM;
		foreach ((string lugar, string escena) in new[] { ("mundos", "Interfaz SelectorMundos"), ("main", "Interfaz Main"), ("options", "Interfaz Options"),
			("main", "Interfaz Main"), ("credits", "Interfaz Credits"), ("main", "Interfaz Main") })
		{
			Cmd("send Canvas ChangeToScene " + lugar);
			Frames(1);
			Assert.Equal(escena, Escena);
		}
		Cmd("send Canvas ChangeToScene endless");
		Frames(2);
		Assert.Equal("InGame", Escena);
		Assert.Equal("endless", GM.Estado);
		Assert.True(Musica().isPlaying);
		// Range(5, 11) is 5 to 15; endless music is any of those clips but clip13.
		Assert.Contains(Musica().clip.name, Enumerable.Range(5, 11).Where(i => i != 13).Select(i => "clip" + i));
		Cmd("send Canvas ChangeToScene main");
		Frames(1);
		Assert.Equal("clip16", Musica().clip.name);
		Assert.True(Musica().isPlaying);
		Assert.Same(gm, GM);
		Assert.Single(Engine.Objects, o => o.name == "SoundUI");
		Assert.Single(Engine.Objects, o => o.name == "AdManager");

		// Read by another script before its own Awake, the scene's singleton is still the one kept.
		Engine.Reset();
		AdManager leido = null;
		Engine.RegisterScene("Lectura", () => { new GameObject("AdManager").AddComponent<AdManager>(); leido = AdManager.Instance; });
		Engine.LoadScene("Lectura");
		Frames(1);
		Engine.LoadScene("Interfaz Main");
		Frames(1);
		Assert.Same(leido, AdManager.Instance);
		Assert.Single(Engine.Objects, o => o.name == "AdManager");
	}

	[Fact]
	public void MapaDeMundos_UnMundoAbiertoHaceZoomYFundidoHastaSuSelector_UnoCerradoOConLaTiendaAbiertaNo()
	{
		Cmd("send Canvas ChangeToScene mundos");
		Frames(2);
		// Neither the click at y 1152 nor the one at y 1536 while the store is open leaves the
		// map, whose camera stays at size 10.
		Cmd("click 300 1152");
		Frames(40);
		Cmd("send Tienda actAnim", "click 300 1536");
		Frames(40);
		Assert.Equal("Interfaz SelectorMundos", Escena);
		Assert.Equal(10, Camera.main.orthographicSize);

		// With the store closed again the click hides the canvas and zooms and pans the camera
		// left; the level selector then fades in from 0.32 red and shows world 1.
		Cmd("send Tienda actAnim", "click 300 1536");
		Frames(15);
		Assert.False(Obj("Canvas").activeSelf);
		Assert.True(Camera.main.orthographicSize < 10);
		Assert.True(Camera.main.transform.position.x < 0);
		Frames(20);
		Assert.Equal("Interfaz SelectorNiveles", Escena);
		Assert.Equal(0.32f, De<Image>("AutoFade").color.r);
		Frames(40);
		Assert.Null(Obj("AutoFade"));
		Assert.Equal(1, GM.MundoAct);
		Assert.Equal("mundo1", De<Image>("Mundo").sprite.name);
	}

	[Fact]
	public void Nivel_AbreConSusTextos_SacaLasPiezasEnOrdenConObstaculos_YLasDevuelveASusColas()
	{
		Nivel(2);
		Assert.Equal("Interfaz Main", Escena);
		Nivel(1);
		Assert.Equal("InGame", Escena);
		Assert.Equal("Nivel 1", Texto("Titulo"));
		Assert.Equal("Primer viaje", Texto("Subtitulo"));
		Assert.Equal("dificultad1", De<Image>("Icono").sprite.name);
		Assert.Equal("NewLevel", Engine.LastTrigger(De<Animator>("Canvas")));
		Transform[] inicio = Pista();
		// The starting track is four pieces at positions -4 to -1, ahead of the level's first
		// piece at 0.
		Assert.Equal(new[] { -4, -3, -2, -1 }, inicio.Select(Posicion));

		Frames(72 * 4 + 2);
		Transform[] modulos = Pista().Where(p => Posicion(p) >= 0).ToArray();
		Assert.Equal(new[] { "Via2", "Via3", "Via5", "Via1" }, modulos.Select(p => p.gameObject.tag));
		Assert.Equal(new[] { 0, 1, 2, 3 }, modulos.Select(Posicion));
		// Pieces sit 36 apart on z; Via3 carries two obstacles mirrored across its centre, (-8, 1,
		// 7.2) and (8, 1, -7.2), and Via1 one at (0, 4, 0).
		Assert.Equal(36, modulos[1].position.z - modulos[0].position.z, 3);
		Assert.Equal(7, modulos[1].childCount);
		Assert.Equal(new Vector3(-8, 1, 7.2f), modulos[1].GetChild(5).localPosition);
		Assert.Equal(new Vector3(8, 1, -7.2f), modulos[1].GetChild(6).localPosition);
		Assert.Equal(new Vector3(0, 4, 0), modulos[3].GetChild(5).localPosition);
		// The first starting piece leaves the track inactive and unparented, and a starting piece
		// is reused as the fourth level piece.
		Assert.False(inicio[0].gameObject.activeSelf);
		Assert.Null(inicio[0].parent);
		Assert.Contains(modulos[3], inicio);
		Assert.Null(Obj("Escenario"));
	}

	[Fact]
	public void Progreso_CadaNivelSeGuardaYSigueElSiguiente_ElMundo2SigueAl1_YLosCreditosConLaOfertaAl2()
	{
		AdManager.Instance.Activa = false;
		Nivel(1);
		Frames(72 * 7 + 1);
		// Level 0 finishes at difficulty 0 and level 1 has no record yet (-1), while both the
		// current and last level move to 2.
		Assert.Equal(0, GM.diffLevel(0));
		Assert.Equal(-1, GM.diffLevel(1));
		Assert.Equal(2, GM.NivelAct);
		Assert.Equal(2, GM.UltimoNivel);
		Assert.Equal("Cruces", Texto("Subtitulo"));

		// Another 72 * 6 frames finish world 1 and open world 2 with clip5.
		Frames(72 * 6);
		Assert.Equal(2, GM.MundoAct);
		Assert.Equal(2, GM.UltimoMundo);
		Assert.Equal("Segundo mundo", Texto("Subtitulo"));
		Assert.Equal("clip5", Musica().clip.name);

		Frames(72 * 12);
		Assert.Equal("Interfaz Credits", Escena);
		// In the credits the first showBuyAd swaps the credits for the store and the second
		// returns to the main menu.
		Cmd("send Tienda showBuyAd");
		Assert.True(Obj("Tienda").activeSelf);
		Assert.False(Obj("Creditos").activeSelf);
		Cmd("send Tienda showBuyAd");
		Frames(1);
		Assert.Equal("Interfaz Main", Escena);
	}

	[Fact]
	public void Endless_PiezasDelPrimerTramoLuegoDelUltimo_YUnaMarcaDeVelocidadCada15()
	{
		Cmd("send Canvas ChangeToScene endless");
		Frames(2);
		Assert.Equal("ENDLESS", Texto("Titulo"));
		De<Movement>("Mover").speed = 180;
		// At speed 180 a piece passes every 12 frames, so 12 * 56 frames bring the last piece to
		// position 56; early pieces come from Via1 to Via3, those from 40 on from Via6 and Via2.
		Frames(12);
		Assert.Contains(Pista().Last().gameObject.tag, new[] { "Via1", "Via2", "Via3" });
		HashSet<GameObject> marcas = new HashSet<GameObject>();
		for (int i = 0; i < 12 * 56; i++)
		{
			Frames(1);
			// A set, so the one speed marker counts once however many frames it stays on screen.
			marcas.UnionWith(Engine.Objects.Where(o => o.name == "Obstaculo14(Clone)"));
		}
		Assert.Equal(56, Posicion(Pista().Last()));
		Assert.Single(marcas);
		Assert.All(Pista().Where(p => Posicion(p) >= 40), p => Assert.Contains(p.gameObject.tag, new[] { "Via6", "Via2" }));
	}

	[Fact]
	public void Direccion_TeclaOToqueLlevanLaEsferaAlOtroCarril_YSalirDeVia5CruzaLasEsferas()
	{
		Nivel(1);
		Frames(5);
		Transform izq = Obj("EsferaIzq").transform, der = Obj("EsferaDer").transform;
		// Lanes 0 to 3 sit at x -8, -3, 3 and 8; key Z moves the left sphere from lane 0 to 1, a
		// touch at x 900 the right one from 2 to 3.
		Assert.Equal(-8, izq.position.x, 3);
		Assert.Equal(3, der.position.x, 3);
		Cmd("key Z");
		Frames(12);
		Assert.Equal(-3, izq.position.x, 3);
		Assert.Equal(3, der.position.x, 3);
		Cmd("touch 900 500");
		Frames(12);
		Assert.Equal(8, der.position.x, 3);
		Assert.Equal(-3, izq.position.x, 3);

		// After Via5 the spheres cross: the left ends in lane 3 at x 8, the right in lane 1 at x
		// -3.
		Frames(500);
		Assert.Equal(3, izq.GetComponent<SphereMovement>().getViaActual());
		Assert.Equal(1, der.GetComponent<SphereMovement>().getViaActual());
		Assert.Equal(8, izq.position.x, 3);
		Assert.Equal(-3, der.position.x, 3);
	}

	[Fact]
	public void Colores_LosDelNivelLleganAlPrimerSpawn_CambioColorLosPoneBlancos_YSeCruzanTrasVia5()
	{
		Nivel(1);
		Frames(73);
		Color verde = new Color(71f / 255f, 240f / 255f, 82f / 255f, 1f), rojo = new Color(1f, 46f / 255f, 95f / 255f, 1f);
		// By frame 73 every piece glows the level's green on side 0 and red on side 1; CambioColor
		// turns them white 255 and 254.
		Assert.All(Pista(), p => Assert.Equal((verde, rojo), (Brillo(p, 0), Brillo(p, 1))));
		Cmd("send PieceManager CambioColor");
		Color blanco7 = new Color(1, 1, 1, 1), blanco8 = new Color(254f / 255f, 254f / 255f, 254f / 255f, 1f);
		Assert.All(Pista(), p => Assert.Equal((blanco7, blanco8), (Brillo(p, 0), Brillo(p, 1))));

		Frames(72 * 3);
		Transform via5 = Pista().Single(p => p.gameObject.tag == "Via5"), siguiente = Pista().Last();
		// A piece with color 1 swaps its two glows, as the one after Via5 does.
		Assert.Equal(0, via5.GetComponent<ViaColor>().color);
		Assert.Equal((blanco7, blanco8), (Brillo(via5, 0), Brillo(via5, 1)));
		Assert.Equal(1, siguiente.GetComponent<ViaColor>().color);
		Assert.Equal((blanco8, blanco7), (Brillo(siguiente, 0), Brillo(siguiente, 1)));
	}

	[Fact]
	public void MarchaAtras_SpawnInversoSigueDeLaPiezaMasCercana_YElLimiteNoAvanzaLaPosicion()
	{
		Nivel(1);
		Frames(260);
		Transform primera = Pista().First();
		PieceManager piezas = De<PieceManager>("PieceManager");
		int posicion = piezas.getPosition();
		// Reversing removes the first piece, but the spawn position does not move past its limit.
		Cmd("send Mover speed -30");
		Frames(100);
		Assert.False(primera.gameObject.activeSelf);
		Assert.Equal(posicion, piezas.getPosition());

		// Several level pieces remain; the nearest one gets glows of its own.
		Transform cercana = Pista().OrderBy(p => p.position.z).First();
		Assert.True(Pista().Count(p => Posicion(p) >= 0) > 1);
		Color azul = new Color(0, 0, 1, 1);
		cercana.GetChild(4).GetChild(0).GetComponent<Renderer>().material.SetColor("_EmisColor", azul);
		Frames(50);
		Transform nueva = Pista().Last();
		// The backward spawn copies the nearest piece's glows, sits 36 behind it one position
		// lower, and leaves the spawn position one below that: nearest at 3 gives a new piece at 2
		// and position 1.
		Assert.Equal(Posicion(cercana) - 1, Posicion(nueva));
		Assert.Equal(azul, Brillo(nueva, 0));
		Assert.Equal(Brillo(cercana, 1), Brillo(nueva, 1));
		Assert.Equal(cercana.position.z - 36, nueva.position.z, 3);
		Assert.Equal(Posicion(cercana) - 2, piezas.getPosition());
	}

	[Fact]
	public void Pausa_ParaLaPista_RespawnObstaculosLosRehace_YActivarEsferasLasDevuelveASuCarril()
	{
		Nivel(1);
		Frames(150);
		Cmd("send GameManager set_Pause true");
		float z = Obj("Mover").transform.position.z;
		Frames(30);
		Assert.Equal(z, Obj("Mover").transform.position.z);

		Transform via3 = Pista().Single(p => p.gameObject.tag == "Via3");
		GameObject antiguo = via3.GetChild(5).gameObject;
		Cmd("send PieceManager respawnObstaculos");
		Frames(1);
		// Unity's == null is true for a destroyed object; the old obstacle goes and Via3 again
		// gets seven children with the same layout.
		Assert.True(antiguo == null);
		Assert.Equal(7, via3.childCount);
		Assert.Equal(new Vector3(-8, 1, 7.2f), via3.GetChild(5).localPosition);

		Cmd("key Z");
		Frames(12);
		Obj("EsferaIzq").SetActive(false);
		// After key Z moved it to lane 1, activarEsferas reactivates the left sphere and puts it
		// back in lane 0.
		Cmd("send PieceManager activarEsferas");
		Assert.True(Obj("EsferaIzq").activeSelf);
		Assert.Equal(0, De<SphereMovement>("EsferaIzq").getViaActual());
	}

	[Fact]
	public void Puntuacion_DeLaDistancia_NuevoRecord_ReportadaAlIniciarSesion_YBotonesTrasMedioSegundo()
	{
		// The first press only signs in, so the score below is reported under a session.
		Cmd("send Canvas openAchievements");
		Nivel(1);
		Cmd("send GameManager set_Pause true");
		GM.Position = -60;
		Cmd("send ScoreInterface SetActive true");
		Frames(1);
		// Position -60 scores 6000, shown zero-padded to six digits; it becomes the high score and
		// stays under the ad threshold.
		Assert.Equal("006000", Texto("Score"));
		Assert.True(Obj("NuevoRecord").activeSelf);
		Assert.False(Obj("MejorScore").activeSelf);
		Assert.Equal(6000, GM.HighScore);
		Assert.Equal(6000, GM.MovTotal);
		Assert.False(Obj("AdsInterface").activeSelf);
		Assert.False(De<Button>("Reintentar").interactable);
		Frames(31);
		Assert.True(De<Button>("Reintentar").interactable);
		Assert.True(De<Button>("Salir").interactable);

		string listas = Salida(() => Cmd("send Canvas openLeaderbords", "send Canvas openAchievements"));
		Assert.Contains("Leaderboard LEADERBOARD_ID_PLACEHOLDER: 6000", listas);
		Assert.Contains("ACHIEVEMENT_ID_1 100%", listas);
		Assert.DoesNotContain("ACHIEVEMENT_ID_2", listas);
	}

	[Fact]
	public void Anuncios_TrasLvlSinMorirNivelesSeguidosElJuegoParaYSaleElPanel_ShowAdMuestraElRecompensado()
	{
		Nivel(1);
		Frames(72 * 13 + 1);
		// After 72 * 13 + 1 frames of finished levels without dying, time stops and the ad panel
		// opens.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Obj("AdsInterface").activeSelf);
		Assert.Contains("Ad shown: rewardedVideoZone", Salida(() => Cmd("send AdManager ShowAd")));
	}

	[Fact]
	public void PlayGames_LosBotonesInicianSesionYLuegoMuestran_OpcionesGuardaYElRankingLoCargaEnOtraPartida()
	{
		// The first press signs in and prints nothing; later presses list achievements and the
		// leaderboard.
		string primera = Salida(() => Cmd("send Canvas openAchievements"));
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("", primera);
		string segunda = Salida(() => Cmd("send Canvas openAchievements", "send Canvas openLeaderbords"));
		Assert.Contains("Achievements:", segunda);
		Assert.Contains("Leaderboard LEADERBOARD_ID_PLACEHOLDER:", segunda);

		GM.UltimoMundo = 2;
		GM.UltimoNivel = 2;
		GM.HighScore = 1234;
		GM.FinishLevel(0, 1, 2);
		// Signed in, leaving options saves progress; after a restart world 1 returns until the
		// leaderboard press signs in and loads it.
		Cmd("send Canvas ChangeToScene options");
		Frames(1);
		Cmd("send Canvas ChangeToScene main");
		Frames(1);

		Juego.Iniciar();
		Frames(1);
		Assert.Equal(1, GM.UltimoMundo);
		Cmd("send Canvas openLeaderbords");
		Assert.Equal((2, 2, 1234, 2), (GM.UltimoMundo, GM.UltimoNivel, GM.HighScore, GM.diffLevel(1)));
	}

	[Fact]
	public void Paneles_ActAnimMeteYSacaLaTiendaYLosLogros()
	{
		foreach ((string panel, string entra, string sale) in new[] { ("Tienda", "StoreIn", "StoreOut"), ("Logros", "AchievementsIn", "AchievementsOut") })
		{
			Cmd("send " + panel + " actAnim");
			// Each actAnim press toggles the panel, first In then Out, leaving the store state
			// false.
			Assert.Equal(entra, Engine.LastTrigger(De<Animator>(panel)));
			Cmd("send " + panel + " actAnim");
			Assert.Equal(sale, Engine.LastTrigger(De<Animator>(panel)));
		}
		Assert.False(De<StoreAnimatorManager>("Tienda").State);
	}

	[Fact]
	public void Sonido_MusicaYEfectosSoloConSusOpciones_YCambiarDeClipLoParaTodo()
	{
		AudioSource[] fuentes = Obj("SoundUI").GetComponents<AudioSource>();
		SoundUI.Instance.PlaySound();
		SoundUI.Instance.PlaySound2();
		SoundUI.Instance.PlayMusic();
		Assert.All(fuentes, f => Assert.True(f.isPlaying));
		SoundUI.Instance.ChangeMusicClip(3);
		Assert.All(fuentes, f => Assert.False(f.isPlaying));
		Assert.Equal("clip3", Musica().clip.name);

		GM.Options.music = false;
		GM.Options.sound = false;
		SoundUI.Instance.PlaySound();
		SoundUI.Instance.PlaySound2();
		SoundUI.Instance.PlayMusic();
		Assert.All(fuentes, f => Assert.False(f.isPlaying));
	}
}
