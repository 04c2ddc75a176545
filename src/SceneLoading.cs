/*
 * Keeps a single loader that survives scene changes. The first instance is marked
 * DontDestroyOnLoad, and any later copy destroys itself. LoadScene switches scenes by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour
{
    public static SceneLoading instance;
    void Awake(){
        if (instance == null){
            instance = this;
            // Without this call, the loader would be destroyed along with the scene it lives in.
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadScene(string scene){
        SceneManager.LoadScene(scene);
    }
}
