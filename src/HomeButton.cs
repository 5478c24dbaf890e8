/*
 * Pause dialog: the home button shows a confirm panel and freezes time, Cancel hides it and
 * resumes, and Confirm loads the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeButton : MonoBehaviour
{

    public Image imgReturnMenu;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void HomeButtonClick()
    {
        imgReturnMenu.gameObject.SetActive(true);
        // A time scale of 0 stops physics and any motion scaled by deltaTime.
        Time.timeScale = 0;
    }

    public void Confirm()
    {
        SceneManager.LoadScene("Menu");
    }

    public void Cancel()
    {
        imgReturnMenu.gameObject.SetActive(false);
        Time.timeScale = 1;
    }
}
