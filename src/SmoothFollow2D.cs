/*
 * Keeps the camera on the chosen car along x while its height stays fixed, and drags a ground
 * object along with it. Start finds the car object using the number saved in Profile, and Update
 * recomputes the camera position every frame.
 */
using UnityEngine; using System.Collections;
 
public class SmoothFollow2D : MonoBehaviour { 
 
 
    public Transform target; 
    Vector3 velocity = Vector3.zero;
    public GameObject ground;
    private string car;
      
    // Use this for initialization 
    void Start () { 
        car = Profile.Instance.Car.ToString();
        target = GameObject.Find("CarBody"+car).transform; 
    } 
 
 
 
    // Update is called once per frame 
    void Update () { 
 
        if (target) { 
 
            var point = new Vector3(target .position.x, 0, -1); 
 
            var point2 = Camera.main.WorldToViewportPoint(point); 
             

            // delta is how far the car's x lies from the point 30% across and halfway up the view;
            // moving by it keeps the car at that spot on screen.
            var delta = point - Camera.main.ViewportToWorldPoint(new Vector3(0.3f, 0.5f,point2.z));

            var destination = transform.position + delta;


            transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, 0.0f);

            ground.transform.position = new Vector3(transform.position.x, ground.transform.position.y, 0);
      
        } 


    
    }

}
