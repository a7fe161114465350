// The host's console: starts the game at "Interfaz Main" and runs the commands that stand for
// the player's frames, keys, touches, clicks and UI buttons (see the README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Juego
{
	public static void Iniciar()
	{
		Engine.Reset();
		Escenas.Registrar();
		Engine.LoadScene("Interfaz Main");
	}

	/// <summary>The first object of that name, active or not.</summary>
	public static GameObject Buscar(string nombre)
	{
		return Engine.Objects.FirstOrDefault(o => o.name == nombre);
	}

	public static void Ejecutar(string linea)
	{
		string[] partes = linea.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		switch (partes.FirstOrDefault())
		{
			case null:
				break;
			case "frames":
				for (int i = int.Parse(partes[1]); i > 0; i--) Engine.RunFrame();
				break;
			case "key":
				Engine.SetKey(Enum.Parse<KeyCode>(partes[1], true));
				break;
			case "touch":
				Engine.SetTouch(float.Parse(partes[1], CultureInfo.InvariantCulture), float.Parse(partes[2], CultureInfo.InvariantCulture));
				break;
			case "click":
				Engine.SetClick(float.Parse(partes[1], CultureInfo.InvariantCulture), float.Parse(partes[2], CultureInfo.InvariantCulture));
				break;
			case "send":
				Enviar(partes[1], partes[2], partes.Length > 3 ? partes[3] : null);
				break;
			case "show":
				Console.WriteLine("Scene: " + Application.loadedLevelName);
				foreach (GameObject raiz in Engine.Objects.Where(o => o.transform.parent == null).ToList()) Mostrar(raiz, "");
				break;
			default:
				Console.WriteLine("Commands: frames N | key K | touch X Y | click X Y | send OBJECT METHOD [ARG] | send OBJECT FIELD VALUE | show");
				break;
		}
	}

	/// <summary>What a UI button does: calls the method on the object itself or on one of its components.
	/// An inspector value (a public field) is set the same way.</summary>
	static void Enviar(string objeto, string metodo, string argumento)
	{
		GameObject go = Buscar(objeto);
		if (go == null)
		{
			Console.WriteLine("No object named " + objeto);
			return;
		}
		foreach (object destino in new object[] { go }.Concat(go.GetComponents<Component>()))
		{
			MethodInfo m = destino.GetType().GetMethods().FirstOrDefault(x => x.Name == metodo && x.GetParameters().Length == (argumento == null ? 0 : 1));
			if (m != null)
			{
				object[] valores = argumento == null ? null : new[] { Convert.ChangeType(argumento, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
				m.Invoke(destino, BindingFlags.DoNotWrapExceptions, null, valores, null);
				return;
			}
		}
		// Else an inspector value: a public field of one of its components, set to ARG.
		foreach (Component componente in go.GetComponents<Component>())
		{
			FieldInfo f = componente.GetType().GetField(metodo);
			if (f != null && argumento != null)
			{
				f.SetValue(componente, Convert.ChangeType(argumento, f.FieldType, CultureInfo.InvariantCulture));
				return;
			}
		}
		Console.WriteLine("No method " + metodo + " on " + objeto);
	}

	static void Mostrar(GameObject go, string sangria)
	{
		if (!go.activeInHierarchy) return;
		string linea = sangria + go.name + " " + go.transform.position;
		Text texto = go.GetComponent<Text>();
		if (texto != null) linea += " text=\"" + texto.text + "\"";
		Image imagen = go.GetComponent<Image>();
		if (imagen != null && imagen.sprite != null) linea += " sprite=" + imagen.sprite.name;
		Animator animator = go.GetComponent<Animator>();
		if (animator != null && Engine.LastTrigger(animator) != null) linea += " trigger=" + Engine.LastTrigger(animator);
		foreach (AudioSource fuente in go.GetComponents<AudioSource>().Where(a => a.isPlaying)) linea += " playing=" + fuente.clip.name;
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null) linea += " _EmisColor=" + renderer.material.GetColor("_EmisColor");
		Console.WriteLine(linea);
		foreach (Transform hijo in go.transform) Mostrar(hijo.gameObject, sangria + "  ");
	}
}
