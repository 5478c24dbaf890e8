/*
 * Pop-up that switches its own GameObject on to show a reward number, and off again on Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardMessage : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before ShowRewardMessage is called.
    /// </summary>
    public Text txtReward;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowRewardMessage(int reward)
    {
        gameObject.SetActive(true);
        txtReward.text = reward.ToString();

    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
