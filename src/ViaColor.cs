/*
 * Stores an inspector-serialized color and position, each an integer, behind plain get and set
 * properties.
 */
using UnityEngine;

public class ViaColor : MonoBehaviour {
	[SerializeField]
	private int _color;
	[SerializeField]
	private int _position;

	public int color{
		get{
			return _color;
		}
		set{ 
			_color = value;
		}
	}

	public int position{
		get{
			return _position;
		}
		set{ 
			_position = value;
		}
	}
}
