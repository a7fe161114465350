/*
 * Destroys its object once its z position drops below desPosition, -50 by default.
 */
using UnityEngine;

public class DestroyByPosition : MonoBehaviour
{
  public float desPosition = -50;

  void Update ()
    {
     if(transform.position.z < desPosition) Destroy (gameObject);
    }
}
