/*
 * Moves the object right at a speed in units per second that grows by 0.07 on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingGroundEndGame : MonoBehaviour
{
    float accelerate = 0.2f;

    void Start()
    {
    }

    void Update()
    {
		transform.Translate(accelerate * Time.deltaTime, 0f, 0f);
        accelerate += 0.07f;
    }
}
