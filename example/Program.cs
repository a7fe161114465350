// Starts the game at "Interfaz Main", then reads console commands until standard input ends.
using System;

Juego.Iniciar();
string linea;
while ((linea = Console.ReadLine()) != null)
{
	try
	{
		Juego.Ejecutar(linea);
	}
	catch (Exception e)
	{
		Console.WriteLine("Error: " + e.Message);
	}
}
