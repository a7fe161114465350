/*
 * When a layer-12 object leaves this trigger, its extra children are trimmed, it is detached, and
 * it goes to PieceManager.addInstancia under an index from its tag (Via1 to 0 through Via6 to 5).
 * The piece position then advances unless the mover's speed is negative. Start must cache both
 * components before any trigger fires.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
  public GameObject pManObject;
  private PieceManager pieceManager;
  public GameObject mover;
  private Movement movement;


  void Start ()
  {
    pieceManager = pManObject.GetComponent<PieceManager>();
    movement = mover.GetComponent<Movement>();
  }
  void OnTriggerExit(Collider other)
  {
    if(other.gameObject.layer == 12)
    {
    	// Keeps the first five children, indices 0 to 4: with eight children, indices 7, 6 and 5
    	// are destroyed, counting down from the last.
    	if (other.gameObject.transform.childCount > 5){
    		for(int i = (other.gameObject.transform.childCount) - 1; i >= 5; i--){
    			Destroy(other.gameObject.transform.GetChild(i).gameObject);
    		}
    	}
	  	switch(other.gameObject.tag)
  		{
  		    case "Via1":
  		    other.gameObject.transform.parent = null;
    		pieceManager.addInstancia(0, other.gameObject);
    		break;
    		case "Via2":
    		other.gameObject.transform.parent = null;
    		pieceManager.addInstancia(1, other.gameObject);
    		break;
    		case "Via3":
    		other.gameObject.transform.parent = null;
    		pieceManager.addInstancia(2, other.gameObject);
    		break;
    		case "Via4":
    		other.gameObject.transform.parent = null;
    		pieceManager.addInstancia(3, other.gameObject);
    		break;
    		case "Via5":
    		other.gameObject.transform.parent = null;
    		pieceManager.addInstancia(4, other.gameObject);
    		break;
    		case "Via6":
    		other.gameObject.transform.parent = null;
    		pieceManager.addInstancia(5, other.gameObject);
    		break;
  		}
  		// This runs for any layer-12 object, including ones whose tag matched no case.
  		if(movement.getSpeed() >= 0f) pieceManager.actPosition();
	 }
  }
}
