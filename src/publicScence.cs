/*
 * On start, a coroutine asynchronously loads the scene whose name is in Globe.loadName, so that
 * name must be set beforehand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class publicScence : MonoBehaviour
{
    private AsyncOperation async;

    
    private void Start()
    {
        StartCoroutine(loadScene());
    }
    private IEnumerator loadScene()
    {
        async = SceneManager.LoadSceneAsync(Globe.loadName);
        yield return async;
    }
}
