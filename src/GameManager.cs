/*
 * Runs the sinking-ship clicker. Each frame the ship drifts down at a speed that grows with time
 * in the level, and each click lifts it, tilts it, counts a point and enlarges the sun. Ship depth
 * sets the mixer pitch, and reaching sunkenY ends the game, which stops both Update and clicks.
 * The click count also acts as money: buyUpgrade spends it and may swap the ship sprite, and the
 * upgrade menu is opened and closed here.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to wake. Upgrade item buttons reach buyUpgrade through it.
    /// </summary>
    public static GameManager instance;
    private float sunkenY = -1.08f;
    private long clickNumber;
    [SerializeField] private TMP_Text clickCounterText;
    [SerializeField] private GameObject ship;
    [SerializeField] private GameObject shipGfx;
    private int angle;
    private int sinkingPercent;
    private float startingY;
    private bool rising;
    [SerializeField]
    private float sinkRate = 0.02f;
    [SerializeField]
    private float riseRate = 0.02f;
    [SerializeField]
    private AudioMixer mixer;
    private bool gameOver;
    [SerializeField] private Animator gameOverAnimator;
    [SerializeField] private GameObject sea;
    [SerializeField] private GameObject splashPos;
    private Quaternion shipStartingTrans;
    private float speed = 0.05f;
    private bool bowWasInAir;
    [SerializeField] private GameObject splashParticle; 
    [SerializeField] private GameObject bubbleParticle;
    [SerializeField] private GameObject sunObject;
    [SerializeField] private GameObject upgradeMenuButton;
    [SerializeField] private Animator upgradeMenuAnimator;
    [SerializeField] private GameObject upgradeMenu;
    [SerializeField] private GameObject upgradeItemsContainer;

    private float floats;
    
    private void Awake()
    {
        // A later GameManager destroys its own object, so the first one stays the instance.
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            if(instance != null)
            {
                Destroy(gameObject);
            }
        }
        
        
    }
    
    // Start is called before the first frame update
    void Start()
    {
        shipStartingTrans = ship.transform.rotation;
        angle = 0;
        clickNumber = 0;
        clickCounterText.text = clickNumber.ToString();
        startingY = ship.transform.position.y;
    }

    private float timeCount;
    // Update is called once per frame
    void Update()
    {
        if (gameOver)
        {
            return;
        }
        
        float rateToSink = 0.0f;
        // A click lifts the ship once by the flat riseRate, not scaled by frame time. Clearing the
        // flag makes each click lift only one frame.
        if (rising)
        {
            rateToSink = riseRate;
            rising = false;
        }
        else
        {
            // Sinking speeds up over the level: with sinkRate 0.02, after 50 seconds the ship
            // drops 0.02*50*0.08 = 0.08 units per second.
            rateToSink = -sinkRate * Time.deltaTime * 
                               (Time.timeSinceLevelLoad * 0.08f);
        }
        
        
        // The step is clamped so the ship never rises above its start height or sinks below
        // sunkenY. Hitting the bottom ends the game.
        if (ship.transform.position.y + rateToSink > startingY)
        {
            rateToSink = startingY - ship.transform.position.y;
        }
        else if (ship.transform.position.y + rateToSink < sunkenY)
        {
            rateToSink = sunkenY - ship.transform.position.y;
            gameOver = true;
            gameOverAnimator.SetTrigger("GameOver");
        }
        
        ship.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y + rateToSink, ship.transform.position.z);

        // Pitch falls linearly with depth, from 1 at the start height to 0.7 at sunkenY. With
        // startingY 0, a ship at -0.54 gives 1 - 0.5*0.3 = 0.85.
        float soundPitch = 1 - ((startingY + ship.transform.position.y * (-1)) / (startingY - sunkenY) * 0.3f);
        
        mixer.SetFloat("Pitch", soundPitch);

        // The sea sways sideways with real time and bobs 0.01 around -4.4.
        sea.transform.position = new Vector3(Mathf.Sin(Time.realtimeSinceStartup),-4.4f + Mathf.Sin(Time.realtimeSinceStartup * 2) * 0.01f,
            sea.transform.position.z);
                
        // Quaternion.Lerp clamps its factor, so the negative timeCount set by a click holds the
        // tilt briefly. After that the ship eases back upright, faster as timeCount grows.
        ship.transform.rotation = Quaternion.Lerp(ship.transform.rotation, shipStartingTrans, timeCount * speed);
        timeCount += Time.deltaTime;
        
        shipGfx.transform.Rotate(new Vector3(0, 0, 1), Mathf.Sin(Time.realtimeSinceStartup) * 0.05f);

        // Past 20 degrees the bow counts as airborne and the splash check is skipped. Dropping
        // back under 10 degrees spawns one splash and clears the flag.
        if (ship.transform.rotation.eulerAngles.z > 20)
        {
            bowWasInAir = true;
            return;
        }

        
        if(bowWasInAir){
            if (ship.transform.rotation.eulerAngles.z < 10)
            {
                bowWasInAir = false;
                Instantiate(splashParticle, splashPos.transform.position, splashParticle.transform.rotation);
            }
        }
        
        
        
    }

    /// <summary>
    /// Does nothing after game over. Otherwise it adds a point, tilts the ship 3 degrees and marks
    /// it to rise on the next Update.
    /// </summary>
    public void RaiseClickCounter()
    {
        if (gameOver)
        {
            return;
        }
        Instantiate(bubbleParticle, ship.transform.position + Vector3.down * 2, bubbleParticle.transform.rotation);
        clickNumber++;
        angle++;
        clickCounterText.text = clickNumber.ToString();

        ship.transform.Rotate(new Vector3(0, 0, 1), 3);
        rising = true;
        timeCount = -Time.deltaTime / 0.3f;
        Debug.Log(ship.transform.rotation.eulerAngles);

        // Sun size follows the current count: 50 clicks scale it to 1.5.
        float newScale = 1 + clickNumber*0.01f;
        sunObject.transform.localScale = new Vector3(newScale, newScale, sunObject.transform.localScale.z);
    }

    public void RestartScene()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
    }

    public void buyUpgrade(UpgradeObject upgrade)
    {
        Debug.Log("Osto alkaa");
        int upgradePrice = upgrade.upgradePrice;

        // The count must exceed the price, so an equal count buys nothing. Only Ship upgrades
        // change anything besides the count.
        if (clickNumber > upgradePrice)
        {
            clickNumber -= upgradePrice;

            clickCounterText.text = clickNumber.ToString();
            Debug.Log("Tarpeeksi rahaa");
            
            if (upgrade.upgradeType == UpgradeType.Ship)
            {
                shipGfx.GetComponent<SpriteRenderer>().sprite = upgrade.sprite;
                Debug.Log("Laivan sprite vaihdettu");
            }
        }
    }

    public void OpenUpgradeMenu()
    {
        upgradeMenuButton.SetActive(false);
        upgradeMenuAnimator.SetTrigger("UpgradeRegionOn");
        upgradeMenu.GetComponent<UpgradePopulator>().PopulateUpgrades();
        
    }

    public void CloseUpgradeMenu()
    {
        upgradeMenuAnimator.SetTrigger("UpgradeRegionOff");
        upgradeMenuButton.SetActive(true);
        // PopulateUpgrades adds new items on each open, so leftover items here would pile up.
        foreach (Transform child in upgradeItemsContainer.transform)
        {
            Destroy(child.gameObject);
        }
        
    }
    
    
}
