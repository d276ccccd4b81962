/*
 * A MonoBehaviour whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Menu : MonoBehaviour

{
    void Start()
    {
        
    }

    void Update()
    {

    }
}
