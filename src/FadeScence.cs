/*
 * Plays fade animations over a scene. On start it fades in and deactivates itself after 0.4 s, so
 * callers reactivate the object before FadeOutAndLoadGamePlay, whose coroutine loads GamePlay
 * after the same delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeScence : MonoBehaviour {
  
    Animator anim;
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        PlayFadeIn();
	}
	
    IEnumerator FadeIn()
    {
        anim.Play("FadeInAnim");
        yield return new WaitForSeconds(0.4f);
        gameObject.SetActive(false);
    }

    IEnumerator FadeOut()
    {
        anim.Play("FadeOutAnim");
        yield return new WaitForSeconds(0.4f);
        SceneManager.LoadScene("GamePlay");
    }

    public void FadeOutAndLoadGamePlay()
    {
        StartCoroutine("FadeOut");
    }
    public void PlayFadeIn()
    {
        StartCoroutine("FadeIn");
    }
}
