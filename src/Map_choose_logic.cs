using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each handler loads one scene by name; the names must match scenes in the build settings.
/// </summary>
public class Map_choose_logic : MonoBehaviour
{

    //要加载的随机地图关卡
    public void loadscense1()
    {
        SceneManager.LoadScene("Game");
    }

    public void loadscense2()
    {
        SceneManager.LoadScene("Game2");
    }

    public void loadscense3()
    {
        SceneManager.LoadScene("Game3");
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
