/*
 * A spawned figure that calls back through the handler given to TriggerEnter when a car collider
 * touches it, and that, after GoOut, rises and then walks left every frame.
 */
using System;
using UnityEngine;

public class Body : MonoBehaviour
{
    /// <summary>
    /// Drive sets this to 1 or 2 to pick which scream plays on a hit.
    /// </summary>
    public int Sex;
    Action<bool> Result;

    float timer = 0f;
    bool goOut;

    float addToY;
    bool walk;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (goOut)
        {
            timer += Time.deltaTime;
            timer = 0;

            addToY += 0.3f;
            // addToY grows by 0.3 each frame and is added to y, so the climb speeds up: steps of
            // 0.3, 0.6 and 0.9 lift it 1.8 in three frames.
            transform.position = new Vector3(transform.position.x, transform.position.y + addToY, transform.position.z);

            if (transform.position.y > -0.15f)
            {
                goOut = false;
                walk = true;

            }
        }

        if (walk)
        {
            transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
            Invoke(nameof(DestroyEnemy), 5);
        }

    }

    void DestroyEnemy()
    {
        Destroy(gameObject);
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.StartsWith("CarBody"))
        {
            // Result stays null until TriggerEnter has been called.
            Result(true);
        }
    }

    public void TriggerEnter(Action<bool> result)
    {
        Result = result;
    }

    public void GoOut()
    {
        GetComponent<Animator>().SetInteger("Status", 1);
        goOut = true;
    }
}
