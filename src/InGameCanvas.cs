using UnityEngine;
using UnityEngine.UI;

public class InGameCanvas : MonoBehaviour
{
    private static InGameCanvas inGameCanvas;


    void Awake()
    {
        if (inGameCanvas == null)
        {
            DontDestroyOnLoad(gameObject);            
            inGameCanvas = this;
        }
        else if (inGameCanvas != this)
        {
            Destroy(gameObject);
            Debug.Log(this + " is destroyed");
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
