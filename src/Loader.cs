using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	float timer=0;
	void Update () {
		timer += Time.deltaTime;
		if (timer >= 1.5f)
			SceneManager.LoadScene("Menu");
	}
}
