/*
 * Gives each test a freshly started game on an emptied save folder, plus helpers that drive it
 * with console lines and engine frames and read back objects, components, scene, music and
 * captured output. Parallel runs are off: the game singletons, the engine and Console.Out are
 * static, and each constructor resets them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game at "Interfaz Main" as the program does, with an empty cloud.</summary>
public abstract class Base
{
	protected static readonly string Partidas = Path.Combine(Path.GetTempPath(), "tests-partidas");

	protected Base()
	{
		if (Directory.Exists(Partidas)) Directory.Delete(Partidas, true);
		// Set before Juego.Iniciar, so the game started next saves into the emptied folder.
		Environment.SetEnvironmentVariable("PLAYGAMES_SAVES", Partidas);
		Juego.Iniciar();
		Frames(1);
	}

	protected static void Frames(int n)
	{
		for (; n > 0; n--) Engine.RunFrame();
	}

	protected static void Cmd(params string[] lineas)
	{
		foreach (string linea in lineas) Juego.Ejecutar(linea);
	}

	protected static GameObject Obj(string nombre) { return Juego.Buscar(nombre); }

	protected static T De<T>(string nombre) { return Obj(nombre).GetComponent<T>(); }

	protected static GameManager GM { get { return GameManager.Instance; } }

	protected static string Escena { get { return Application.loadedLevelName; } }

	/// <summary>
	/// Restores Console.Out in finally even if accion throws, and returns all text written
	/// meanwhile.
	/// </summary>
	protected static string Salida(Action accion)
	{
		TextWriter antes = Console.Out;
		StringWriter salida = new StringWriter();
		Console.SetOut(salida);
		try { accion(); }
		finally { Console.SetOut(antes); }
		return salida.ToString();
	}

	/// <summary>The level selector's buttons.</summary>
	protected static void Nivel(int n)
	{
		Cmd("send Canvas loadLevel " + n, "send Canvas ChangeToScene nivel");
		Frames(2);
	}

	protected static Transform[] Pista() { return Obj("Mover").transform.Cast<Transform>().ToArray(); }

	protected static int Posicion(Transform pieza) { return pieza.GetComponent<ViaColor>().position; }

	protected static Color Brillo(Transform pieza, int lado)
	{
		// Child 4 of a piece holds its two glows; lado 0 or 1 picks one, read as its emission
		// colour.
		return pieza.GetChild(4).GetChild(lado).GetComponent<Renderer>().material.GetColor("_EmisColor");
	}

	protected static AudioSource Musica() { return Obj("SoundUI").GetComponents<AudioSource>()[2]; }

	protected static string Texto(string nombre) { return De<UnityEngine.UI.Text>(nombre).text; }
}
