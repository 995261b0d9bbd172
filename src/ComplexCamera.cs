using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

public class ComplexCamera : MonoBehaviour
{   
    [Space(5)]
    [HeaderAttribute("Zoom Distance")]
        public float minZoomDistance = 60;
        public float maxZoomDistance = 950;
    [Space(5)]
    [HeaderAttribute("Distance Until Zoom Multiplier")]
        public float widthZoomDistance = 0.95f;
        public float heightZoomDistance = 1f;
    [Space(5)]
    [HeaderAttribute("Shake Settings")]
        public bool shake;
        public float shakeDuration = 1.5f, shakeStrength = 7f;
    
    public bool isBossRoom;

    Transform maleCharacter;
    Transform femaleCharacter;

    MaleDataModel maleDM;
    FemaleDataModel femaleDM;

    float minSizeX, camSizeX;
    public float cameraOffsetY = 100, maxHeight = 375, characterDistanceY;
    Vector3 midPoint;
    bool froze;
    float midPointY;
    float cameraOffsetYVelocity;

    float originalShakeDuration;

    private GameObject controlledAnimal;

    private static ComplexCamera cCamera;

    private GameObject roomCenterX;

    private void Awake()
    {
        if(cCamera == null)
        {
            DontDestroyOnLoad(gameObject);
            cCamera = this;
        }
        else if (cCamera != this)
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    private void Start()
    {   
        maleCharacter = GameController.gController.male.GetComponent<Transform>();
        femaleCharacter = GameController.gController.female.GetComponent<Transform>();
        originalShakeDuration = shakeDuration;

        maleDM = maleCharacter.gameObject.GetComponent<MaleDataModel>();
        femaleDM = femaleCharacter.gameObject.GetComponent<FemaleDataModel>();
    }

    // Update is called once per frame
    private void Update()
    {        
        if (SceneManager.GetActiveScene().name != "MainMenu" && SceneManager.GetActiveScene().name != "Credits")
        {
            characterDistanceY = maleCharacter.position.y - femaleCharacter.position.y;

            if (!femaleDM.isWhisper)
            {
                CameraZoom();
                SetCameraPosition();
                KeepCharactersOnScreen();
            }
            else
            {
                controlledAnimal = AnimalWhisper.controlledAnimal;

                Camera.main.transform.position = new Vector3(controlledAnimal.transform.position.x, controlledAnimal.transform.position.y, -1000);
            }
        }
    }

    void LateUpdate()
    {
        if (shake)
        {            
            CameraShake();
        }
    }

    void CameraZoom()
    {
        minSizeX = (minZoomDistance * Screen.width) / Screen.height;
        float distanceX = Mathf.Abs(maleCharacter.position.x - femaleCharacter.position.x) * widthZoomDistance;
        float distanceY = Mathf.Abs(maleCharacter.position.y - femaleCharacter.position.y) * heightZoomDistance;

        camSizeX = Mathf.Max(distanceX, minSizeX);

        Camera.main.orthographicSize = Mathf.Clamp(
            Mathf.Max(distanceY,
            camSizeX * Screen.height / Screen.width,
            minZoomDistance)
            , minZoomDistance, maxZoomDistance);
    }
    void SetCameraPosition()
    {                                
        if(!froze && !isBossRoom)
        {
        midPoint = (maleCharacter.position + femaleCharacter.position) * 0.5f;
        Camera.main.transform.position = new Vector3(midPoint.x, midPointY, Camera.main.transform.position.z);                             
        }
        
        if(isBossRoom)
        {
            roomCenterX = GameObject.Find("RoomCenterX");

            midPoint = (maleCharacter.position + femaleCharacter.position) * 0.5f;

            Vector3 vec = new Vector3(roomCenterX.transform.position.x, midPointY, -1000);
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, vec, 1 * Time.deltaTime);
        }        
    }
    void KeepCharactersOnScreen()         //putting this script on the main camera and attaching the two characters to it will
    {                                    //make it so that their x positions will rely on the camera's x position (0-Screen.width) essentially
        Vector2 maleSize = maleCharacter.GetComponent<CapsuleCollider2D>().size;     //making it so that the boundaries are to the left and right of the screen
        Vector2 femaleSize = femaleCharacter.GetComponent<CapsuleCollider2D>().size;

        Vector3 minXandY = Camera.main.ScreenToWorldPoint(Vector3.zero);     //but these boundaries only move in local space towards the characters, and not the camera
        Vector3 maxXandY = Camera.main.ScreenToWorldPoint(new Vector3
            (Camera.main.pixelWidth, Camera.main.pixelHeight));

        Rect cameraRect = new Rect(minXandY.x, minXandY.y, maxXandY.x - minXandY.x, maxXandY.y - minXandY.y);

        maleCharacter.transform.position = new Vector3(
            Mathf.Clamp(maleCharacter.transform.position.x, cameraRect.xMin + maleSize.x / 2, cameraRect.xMax - maleSize.x / 2),
            maleCharacter.transform.position.y,
            0);

        femaleCharacter.transform.position = new Vector3(
                    Mathf.Clamp(femaleCharacter.transform.position.x, cameraRect.xMin + femaleSize.x / 2, cameraRect.xMax - femaleSize.x / 2),
                    femaleCharacter.transform.position.y,
                    0);
        //if male is on the left border and female is on the right, stop because they have reached the end of the screen
        if (maleCharacter.transform.position.x == cameraRect.xMin + maleSize.x / 2 && femaleCharacter.transform.position.x == cameraRect.xMax - femaleSize.x / 2)
        {
            froze = true;
        }
        //if male is NOT on the left border, but female is still on the right, they're free to move
        else if (maleCharacter.transform.position.x > cameraRect.xMin + maleSize.x / 2 || femaleCharacter.transform.position.x < cameraRect.xMax - femaleSize.x / 2)
        {
            froze = false;
        }

        //if male is on the right border and female is on the left, stop because they have reached the end of the screen
        if (maleCharacter.transform.position.x == cameraRect.xMax - maleSize.x / 2 && femaleCharacter.transform.position.x == cameraRect.xMin + femaleSize.x / 2)
        {            
            froze = true;
        }
        //if male is NOT on the right border, but female is still on the left, they're free to move
        else if (maleCharacter.transform.position.x < cameraRect.xMin - maleSize.x / 2 || femaleCharacter.transform.position.x > cameraRect.xMax + femaleSize.x / 2)
        {            
            froze = false;
        }

        float heightMult1 = midPoint.y + cameraOffsetY;    //this code block deals with the camera's vertical bounds, which makes
        heightMult1 += Screen.height;                       //sure the camera doesn't 'bunch up together and follow greatly' when the y position
        float heightMult2 = midPoint.y - cameraOffsetY;     //of the two characters are too different       
        heightMult2 -= Screen.height;       

        float minY = Mathf.Min(maleCharacter.position.y, femaleCharacter.position.y);
        float maxY = Mathf.Max(maleCharacter.position.y, femaleCharacter.position.y);

        midPointY = minY + Mathf.Min(maxHeight, (maxY - minY) * 0.5f) + cameraOffsetY;

        if (maleCharacter.transform.position.y >= heightMult1 || femaleCharacter.transform.position.y >= heightMult1)
        {            
            cameraOffsetY = Mathf.SmoothDamp(cameraOffsetY, 100, ref cameraOffsetYVelocity, 5 * Time.deltaTime);
        }

        else if (maleCharacter.transform.position.y < heightMult1)
        {
            if (femaleCharacter.transform.position.y < heightMult1)
            {                
                cameraOffsetY = Mathf.SmoothDamp(cameraOffsetY, 200, ref cameraOffsetYVelocity, 5 * Time.deltaTime);
            }                     
        }         
    }

    private void OnDrawGizmos()
    {
        float cameraHeight = Camera.main.orthographicSize * 2;
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position, new Vector3(cameraHeight * Camera.main.aspect, cameraHeight, 0));
    }
    
    void CameraShake()
    {
        shakeDuration -= Time.deltaTime;

        if (shakeDuration > 0)
        {
            Vector3 shakeAmount = new Vector3(Random.Range(-shakeStrength, shakeStrength) * shakeDuration, Random.Range(-shakeStrength, shakeStrength) * shakeDuration);

            transform.position -= shakeAmount;
        }

        else
        {
            shake = false;
            shakeDuration = originalShakeDuration;
        }
    }
}
