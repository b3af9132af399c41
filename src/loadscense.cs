using UnityEngine;
using UnityEngine.SceneManagement; 
public class loadscense : MonoBehaviour
{
    

    // Start is called before the first frame update
    
    private int flag = 1;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // This schedules lazyload on every frame. Space or Return only restarts once the first
        // call lands, 1.5 s after start.
        Invoke("lazyload", 1.5f);
        if (flag == 0)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); //当前场景重新开始
            }
        }
    }
    private void lazyload()
    {
        flag = 0;
    }
}
