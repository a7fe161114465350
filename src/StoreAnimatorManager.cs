/*
 * Slides a store panel in or out via Animator triggers, or shows it once as a buy prompt when the
 * GameManager flag asks.
 */
using UnityEngine;

public class StoreAnimatorManager : MonoBehaviour
{
    public GameObject credits;
    private Animator anim;
    [SerializeField] private bool _state;

    public bool State
    {
        get
        {
            return _state;
        }
    }


    void Start()
    {
        // actAnim needs this Animator, so it must not run before Start.
        anim = GetComponent<Animator>();
    }

    public void actAnim()
    {
        _state = !_state;
        if (_state == true)
        {
            anim.SetTrigger("StoreIn");
        }
        else
        {
            anim.SetTrigger("StoreOut");
        }
    }

    public void showBuyAd() {
        if (Singleton<GameManager>.Instance.ShowBuyAd)
        {
            this.gameObject.SetActive(true);
            credits.SetActive(false);
            // Clearing the flag makes the next call load the main scene instead.
            Singleton<GameManager>.Instance.ShowBuyAd = false;
        }
        else
        {
            Singleton<GameManager>.Instance.changeToScene("main");
        }
    }


}
