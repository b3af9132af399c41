/*
 * Homes a thrown object onto the opposing player once it comes within distance. Start finds the
 * opponent by name from Throw_logic.host. On the first close approach, LateUpdate latches
 * isMagnet, clears throw_flag and starts the opponent's AimedByBullet coroutine once. From then
 * on, it moves the object each frame toward a point 0.5 above the opponent.
 */
using UnityEngine;

public class liziMove : MonoBehaviour
{
    public float speed = 10;
    public float distance = 2f;
    GameObject enemy;
    bool isMagnet=false;
    string enemyName;

    void Start()
    {
        enemyName = GetComponent<Throw_logic>().host == Charactor.Left ? "PlayerRight": "PlayerLeft";
        enemy = GameObject.Find(enemyName);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (!isMagnet && Vector3.Distance(transform.position, enemy.transform.position) < distance)
        {
            isMagnet = true;
            GetComponent<Throw_logic>().throw_flag = 0;
            if (enemyName == "PlayerLeft")
            {
                StartCoroutine(enemy.GetComponent<CharactorA>().AimedByBullet());
            }
               
            else
            {
                StartCoroutine(enemy.GetComponent<CharactorB>().AimedByBullet());
            }
        }
        if (isMagnet)
        {
            transform.position = Vector3.MoveTowards(transform.position, enemy.transform.position+new Vector3(0,0.5f,0) , Time.deltaTime * speed);

           
        }
    }
}
