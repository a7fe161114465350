/*
 * Alternates each call between firing the in and out triggers on this object's Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatorManager : MonoBehaviour {

	private Animator anim;

	void Start(){
		// actAnim relies on Start having run first, since anim is still null before then.
		anim = GetComponent<Animator>();
	}

	bool _state = false;
	public bool State{
		get { return _state;}
	}

	public void actAnim(){
		_state = !_state;
		if(_state){
			anim.SetTrigger("AchievementsIn");
		}else{
			anim.SetTrigger("AchievementsOut");
		}
	}
}
