using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Scrolls its object to the right by a fixed step each physics tick until it reaches endX, then
/// raises Ended once.
/// </summary>
public class Mover : MonoBehaviour
{
    public float endX;
    public float speed;
    public bool ended = false;
    public bool canMove = true;

    public event UnityAction Ended;

    public void Awake()
    {
    }


    public void FixedUpdate()
    {
        if (ended) return;
        if(!canMove) return;
        if (transform.position.x < endX) //takes us to the end x
        {
            Vector3 temp = transform.position;
            // speed is world units per FixedUpdate tick, not per second. For example, 0.05 at the
            // default 50 Hz is 2.5 units/s.
            temp.x += speed;
            transform.position = temp;
        }
        else
        {
            if (!ended)
            {
                ended = true;
                Ended?.Invoke(); //when we reach the end the event is raised
            }
        }
    }
}
