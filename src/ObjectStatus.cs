/*
 * Marks one target in the repair scenes: Start clones the scene object named ArrowMain one unit
 * above it, Update shows that clone only while ShowArrow is true, and Finish simply invokes the
 * given callback.
 */
using UnityEngine;

public class ObjectStatus : MonoBehaviour
{
    public bool ShowArrow { get; set; }
    public bool IsCompeleted { get; set; }

    GameObject clone;
    // Start is called before the first frame update
    void Start()
    {
        GameObject mainObjectArrow = GameObject.Find("ArrowMain");
        clone = Instantiate(mainObjectArrow);
        clone.SetActive(true);
        clone.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        if (ShowArrow)
            clone.SetActive(true);
        else
            clone.SetActive(false);
    }

    public void Finish(System.Action result)
    {
        result.Invoke();
    }
}
