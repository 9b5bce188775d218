using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneController : MonoBehaviour
{
    static LoadingSceneController instance;
    public static LoadingSceneController Instance {get{return instance;}}

    SavingScript savingScript;
    public bool openOnStart;
    void Awake()
    {
        savingScript = FindObjectOfType<SavingScript>();
        // The most recently awakened controller replaces any earlier instance.
        instance = this;
    }

    AsyncOperation async;
    public void StartLoading(int sceneNumber)
    {
        StartCoroutine(LoadLevel(sceneNumber));
    }

    IEnumerator LoadLevel(int sceneNumber)
    {
        // The 0.6 second pause runs in scaled time, so with Time.timeScale at zero the load never
        // starts.
        yield return new WaitForSeconds(0.6f);
        async = SceneManager.LoadSceneAsync(sceneNumber);
        yield return async;
    }
}
