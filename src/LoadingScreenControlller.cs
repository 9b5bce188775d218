using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenControlller : MonoBehaviour
{
    static LoadingScreenControlller instance;
    public static LoadingScreenControlller Instance {get{return instance;}}

    SavingScript savingScript;
    public bool openOnStart;
    void Awake()
    {
        savingScript = FindObjectOfType<SavingScript>();
        // The most recently awakened controller replaces any earlier instance.
        instance = this;
    }

    AsyncOperation async;
    /// <summary>
    /// With changeMusic the current music stops and, once the new scene has set
    /// SoundManager.musicToPlay, that music starts; the transition sounds play around the load.
    /// </summary>
    public void StartLoading(int sceneNumber, bool changeMusic)
    {
        StartCoroutine(LoadLevel(sceneNumber, changeMusic));
    }

    IEnumerator LoadLevel(int sceneNumber, bool changeMusic)
    {
        if (changeMusic)
        {
            SoundManager.Instance.StopMusic();
            SoundManager.Instance.SceneTransitionInSound();
        }
        // The 0.6 second pause runs in scaled time, so with Time.timeScale at zero the load never
        // starts.
        yield return new WaitForSeconds(0.6f);
        async = SceneManager.LoadSceneAsync(sceneNumber);
        yield return async;
        if (changeMusic)
        {
            SoundManager.Instance.SceneTransitionOutSound();
            yield return new WaitForSeconds(SoundManager.Instance.musicStartDelay);
            SoundManager.Instance.StartMusic();
        }
    }
}
