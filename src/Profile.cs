using UnityEngine;

public class Profile : MonoBehaviour
{
    private static Profile _instance;
    public static Profile Instance { get { return _instance; } }
    public int Car { get; set; }

    private void Awake()
    {
        _instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
