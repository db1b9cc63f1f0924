using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public GameObject LoadingPanel;
    public float LoadingTime = 3f;
    // Start is called before the first frame update
    void Start()
    {
        LoadingPanel.SetActive(true);
        // After LoadingTime seconds (3 by default), moves to the next scene.
        Invoke("Load", LoadingTime);
    }

    void Load()
    {

        // A scene must exist at buildIndex + 1 in the build settings.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);

    }

    // Update is called once per frame
    void Update()
    {


    }
}
