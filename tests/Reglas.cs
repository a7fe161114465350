/*
 * Checks the edge rules behind the screens and track with the shared console and frame helpers: a
 * bad scene name, the level lock, kept difficulty, world achievements, score ties and the ad
 * threshold, ad time scale, ignored touches, endless respawn and cloud saves without a session.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the screens and the track rest on.</summary>
public class Reglas : Base
{
	[Fact]
	public void CambioDeEscena_UnNombreDesconocidoDaErrorYNoCarga_PeroQuitaLaPausa()
	{
		// The unknown name prints Error and loads nothing, yet time scale returns to 1 and Pause
		// clears.
		Time.timeScale = 0;
		GM.Pause = true;
		string salida = Salida(() =>
		{
			Cmd("send Canvas ChangeToScene ninguna");
			Frames(1);
		});
		Assert.Contains("Error", salida);
		Assert.Equal("Interfaz Main", Escena);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GM.Pause);
	}

	[Fact]
	public void CandadoDeNiveles_SoloAtaAlUltimoMundo_YNuncaAlMundo8()
	{
		// Last world 2 opens level 2; with last world 1 but current world 8, level 2 still opens,
		// as world 8's final one.
		GM.UltimoMundo = 2;
		Nivel(2);
		Assert.Equal("Cruces", Texto("Subtitulo"));
		Cmd("send Canvas ChangeToScene main");
		Frames(1);
		GM.UltimoMundo = 1;
		GM.MundoAct = 8;
		Nivel(2);
		Assert.Equal("InGame", Escena);
		Assert.Equal("El final", Texto("Subtitulo"));
		Assert.Equal("clip11", Musica().clip.name);
	}

	[Fact]
	public void Dificultad_SeGuardaLaMayor_UnNivelAcabadoEnCeroLaBajaA1_YUnoSinAcabarA0()
	{
		AdManager.Instance.Activa = false;
		// As the asserts read it, FinishLevel's second argument is the level and the third the
		// difficulty.
		GM.FinishLevel(0, 1, 0);
		Cmd("send GameManager set_Difficulty 2");
		Nivel(1);
		// The icon is numbered one above the difficulty: 2 shows dificultad3, 1 shows dificultad2.
		Assert.Equal("dificultad3", De<UnityEngine.UI.Image>("Icono").sprite.name);
		Frames(72 * 7);
		Assert.Equal(2, GM.diffLevel(0));
		Assert.Equal(1, GM.Difficulty);
		Assert.Equal("dificultad2", De<UnityEngine.UI.Image>("Icono").sprite.name);
		// A lower finish keeps the larger recorded difficulty, 2.
		GM.FinishLevel(0, 0, 1);
		Assert.Equal(2, GM.diffLevel(0));

		Frames(72 * 6);
		Assert.Equal(2, GM.MundoAct);
		Assert.Equal(-1, GM.diffLevel(0));
		Assert.Equal(0, GM.Difficulty);
	}

	[Fact]
	public void Logros_ElDeUnMundoSoloConTodosSusNivelesALaDificultad_YSoloConSesion()
	{
		GM.FinishLevel(0, 0, 1);
		GM.FinishLevel(0, 1, 2);
		// Before any sign-in this reports nothing; the first openAchievements press only signs in.
		GM.compruebaLogros(0, 1);
		Cmd("send Canvas openAchievements");
		GM.FinishLevel(1, 0, 1);
		GM.compruebaLogros(1, 1);
		GM.compruebaLogros(0, 2);
		Assert.Equal("Achievements: \n", Salida(() => Cmd("send Canvas openAchievements")));
		// Level 0 at 1 and level 1 at 2 both reach difficulty 1, so world 0 reports MUNDO1_DIF1.
		GM.compruebaLogros(0, 1);
		Assert.Contains("ACHIEVEMENT_ID_MUNDO1_DIF1 100%", Salida(() => Cmd("send Canvas openAchievements")));
	}

	[Fact]
	public void Puntuacion_UnEmpateMuestraTuMejor_YPasar300000AbreLosAnuncios()
	{
		Nivel(1);
		Cmd("send GameManager set_Pause true");
		// Position -60 scores 6000, a tie, so no record; 295000 + 6000 = 301000 passes 300000 and
		// opens the ads.
		GM.HighScore = 6000;
		GM.MovTotal = 295000;
		GM.Position = -60;
		Cmd("send ScoreInterface SetActive true");
		Frames(1);
		Assert.False(Obj("NuevoRecord").activeSelf);
		Assert.Equal("Your Best: 006000", Texto("MejorScore"));
		Assert.True(Obj("AdsInterface").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, GM.MovTotal);
		Assert.Equal("rewardedVideoZone", AdManager.Instance.IdAdvertisment);
	}

	[Fact]
	public void Anuncios_ShowAdParaElTiempoMientrasDuraYVuelveASuEscala_SinServicioNoMuestraNada()
	{
		Time.timeScale = 0.5f;
		Assert.Contains("Ad shown: defaultZone", Salida(() => Cmd("send AdManager ShowAd")));
		Assert.Equal(0, Time.timeScale);
		Frames(1);
		Assert.Equal(0.5f, Time.timeScale);

		// Restarted without a frame, ShowAd prints nothing and leaves time scale at 1.
		Juego.Iniciar();
		Assert.Equal("", Salida(() => Cmd("send AdManager ShowAd")));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Direccion_SeIgnoranLosToquesArribaYConElJuegoParado()
	{
		Nivel(1);
		Frames(5);
		Cmd("touch 100 1800");
		Frames(12);
		Time.timeScale = 0;
		Cmd("touch 100 500");
		Frames(12);
		Assert.Equal(0, De<SphereMovement>("EsferaIzq").getViaActual());
		Assert.Equal(-8, Obj("EsferaIzq").transform.position.x, 3);
	}

	[Fact]
	public void Endless_RespawnObstaculosNoEncuentraModulosYNoCambiaNada()
	{
		Cmd("send Canvas ChangeToScene endless");
		Frames(80 * 3);
		int hijos = Pista().Sum(p => p.childCount);
		Cmd("send PieceManager respawnObstaculos");
		Frames(1);
		Assert.Equal(hijos, Pista().Sum(p => p.childCount));
	}

	[Fact]
	public void Nube_SinSesionNoSeGuarda_YSinPartidaGuardadaLaCargaNoCambiaNada()
	{
		GM.HighScore = 50;
		Cmd("send Canvas ChangeToScene options");
		Frames(1);
		Cmd("send Canvas ChangeToScene main");
		Frames(1);
		Assert.False(Directory.Exists(Partidas) && Directory.EnumerateFiles(Partidas).Any());
		Cmd("send Canvas openLeaderbords");
		Assert.True(Social.localUser.authenticated);
		Assert.Equal((50, 1, 1), (GM.HighScore, GM.UltimoMundo, GM.UltimoNivel));
	}
}
