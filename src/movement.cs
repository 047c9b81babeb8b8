/*
 * Drives the player: a countdown enables tilt movement and tap or Space jumps, and hitting the one
 * highlighted wall scores a point and highlights another. Touching any obs1 to obs4 obstacle
 * zeroes both speeds, saves the score through startGame.points and has gManager show the game-over
 * UI. A finished rewarded ad sets secondTimeLife, which the next Update turns back into play
 * through gManager.reLife. Pausing freezes time, pauses the music and shows an interstitial ad.
 * The Unity Ads listener is added in Start and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

public class movement : MonoBehaviour, IUnityAdsListener
{
    /// <summary>
    /// Start replaces this with the object's own Rigidbody, so an inspector value does not last.
    /// </summary>
    public Rigidbody rb;
    public int jumpCount;
    public bool onground;
    public GameObject textObject;
    public Text text;
    public Text stop;
    public Text gamestater;
    /// <summary>
    /// Start sets both speeds to zero, and they become 3 and 0.3 only when the countdown reaches
    /// "G0!" or a second life begins.
    /// </summary>
    public float jumpSpeed = 3;
    public float moveSpeed = 0.3f;
    public AudioSource jump, point, dead, gm;
    public bool isGameStarted;
    public bool secondTimeLife;
    public bool canMove;
    /// <summary>
    /// startFrom holds the countdown in seconds and drops by decre each second; Start sets them to
    /// 3 and 1.
    /// </summary>
    public float decre,startFrom;
    bool testMode;
    public GameObject[] wall;
    public Material[] material;
    /// <summary>
    /// This holds the tag of the wall that currently scores; changewallcolor sets it.
    /// </summary>
    public string placeTobeHit = "";
    string store_id = "YOUR_GAME_ID";
    string rewardVideoAd = "rewardedVideo";
    private Renderer retop, releft, reRight, reGround;
    /// <summary>
    /// This is the index of the last target wall; at -1, the first pick in Start never rerolls.
    /// </summary>
    int lstHit = -1;
    int points;
    int p;
    
    private void Start()
    {
        Advertisement.AddListener(this);
        Advertisement.Initialize(store_id, testMode);
        stop.text = "STOP";
        canMove = true;
        startFrom = 3;
        decre = 1;
        secondTimeLife = false;
        jumpSpeed = 0;
        moveSpeed = 0;
        isGameStarted = false;
        stop.text = "STOP";
        text.text = "0";
        gm.Play();
        gamestater.gameObject.SetActive(true);
        // The scene must have objects tagged lwall, topwall, rwall and ground, and material needs
        // at least two entries: index 0 for plain walls and index 1 for the target.
        releft = GameObject.FindGameObjectWithTag("lwall").GetComponent<Renderer>();
        releft.enabled = true;
        releft.sharedMaterial = material[0];
        retop = GameObject.FindGameObjectWithTag("topwall").GetComponent<Renderer>();
        retop.enabled = true;
        retop.sharedMaterial = material[0];
        reRight = GameObject.FindGameObjectWithTag("rwall").GetComponent<Renderer>();
        reRight.enabled = true;
        reRight.sharedMaterial = material[0];
        reGround = GameObject.FindGameObjectWithTag("ground").GetComponent<Renderer>();
        reGround.enabled = true;
        reGround.sharedMaterial = material[0];
        rb = GetComponent<Rigidbody>();
        // This runs last because it writes to all four renderers found above.
        changewallcolor();
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Leaving while paused must not carry the zero timeScale into the next game.
            Time.timeScale = 1;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        }       
        if (!isGameStarted)
        {
            // The label shows the integer part plus one: 2.5 shows "3" and 0.4 shows "1". The
            // first frame shows "4" because startFrom is still 3.
            gamestater.text = "" + ((int)startFrom + 1);
            startFrom -= decre * Time.deltaTime;
            // Between 0 and -1 seconds the label reads "G0!" and the speeds are already live, so
            // the player can move before isGameStarted turns true.
            if (startFrom >= -2 && startFrom <= 0)
            {
                gamestater.text = "G0!";
                jumpSpeed = 3;
                moveSpeed = 0.3f;
            }
            if(startFrom < -1)
            {
                isGameStarted = true;
                gamestater.gameObject.SetActive(false);
            }
        }
        // The flag is consumed here, one frame after the ad callback, so the revive runs on the
        // main loop. That frame skips jumpPlayer.
        if (secondTimeLife)
        {
            FindObjectOfType<gManager>().reLife();
            jumpSpeed = 3;
            moveSpeed = 0.3f;
            gm.Play();
            secondTimeLife = false;
        }
        else
        {
            // jumpPlayer also runs during the countdown, but the zero speeds make its forces zero
            // until "G0!".
            jumpPlayer();
        }       
    }
    public void OnCollisionEnter(Collision collision)
    {

        if (collision.gameObject.CompareTag(placeTobeHit))
        {
            // points counts hits on the highlighted wall; p keeps the value handed to startGame on
            // game over.
            p = ++points;
            point.Play();
            text.text = p.ToString();
            changewallcolor();
        }
        // Hitting a wall that is not the target does nothing; only these four obstacle tags end
        // the game.
        if(collision.gameObject.CompareTag("obs1") || collision.gameObject.CompareTag("obs2") || collision.gameObject.CompareTag("obs3") || collision.gameObject.CompareTag("obs4"))
        {
            gamestater.text = "GameOver";
            // This startGame instance has no highScore text, so only PlayerPrefs is updated.
            new startGame().points(p);
            FindObjectOfType<gManager>().EndGame();
            gm.Stop();
            jumpSpeed = 0;
            moveSpeed = 0;
            dead.Play();
        }
    }
    public void stopgame()
    {
        // The pause state lives in the label text itself, so the button must start as "STOP", as
        // Start sets it.
        if (stop.text.Equals("STOP"))
        {
            gm.Pause();
            // With timeScale at 0, deltaTime is 0, so the countdown, the mover scripts and physics
            // all stop until the second press.
            Time.timeScale = 0f;
            stop.text = "PLAY";
            ShowInterstitialAd();
            canMove = false;
        }
        else
        {
            gm.UnPause();
            Time.timeScale = 1;
            stop.text = ("STOP");
            canMove = true;
        }

    }
    /// <summary>
    /// This raycasts the mouse position against every UI raycaster; any hit counts, so pressing the
    /// pause button does not also move or jump the player.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
    public void jumpPlayer()
    {
        if (canMove && !IsPointerOverUIObject())
        {
            // The horizontal tilt becomes a per-frame impulse: acceleration.x 0.5 with moveSpeed
            // 0.3 pushes 0.15 sideways each frame.
            rb.AddForce(new Vector3(Input.acceleration.x, 0, 0) * moveSpeed, ForceMode.Impulse);
            // A jump needs a touch that began this frame, so holding a finger down gives one jump,
            // not one per frame.
            if ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetKeyDown(KeyCode.Space))
            {
                jump.Play();
                rb.AddForce(Vector3.up * jumpSpeed, ForceMode.Impulse);

            }
        }
    }
    public void secondLife()
    {
        ShowRewardedVideo();
    }
    public void ShowRewardedVideo()
    {
        if (Advertisement.IsReady(rewardVideoAd))
        {
            Advertisement.Show(rewardVideoAd);
        }
        else
        {
            Debug.Log("Rewarded video is not ready at the moment! Please try again later!");
            // When no rewarded video is ready, EndGame is called again; because justOnce is
            // already set, the game-over screen returns without the second-life option.
            FindObjectOfType<gManager>().EndGame();
        }
    }
    private void changewallcolor()
    {
        // A repeat of the last wall is redrawn up to three times, so the same wall comes back only
        // when all four draws match: 1 in 256.
        int j = Random.Range(0, 4);
        if (j == lstHit)
            j = Random.Range(0,4);
        if (j == lstHit)
            j = Random.Range(0, 4);
        if (j == lstHit)
            j = Random.Range(0, 4);
        lstHit = j;
        // Random.Range with integers excludes 4, so j is always 0 to 3 and exactly one branch
        // runs, giving material 1 to the target and material 0 to the rest.
        if (j == 0)
        {
            placeTobeHit = "topwall";
            retop.sharedMaterial = material[1];
            releft.sharedMaterial = material[0];
            reRight.sharedMaterial = material[0];
            reGround.sharedMaterial = material[0];
        }
        else if (j == 1)
        {
            placeTobeHit = "lwall";
            retop.sharedMaterial = material[0];
            releft.sharedMaterial = material[1];
            reRight.sharedMaterial = material[0];
            reGround.sharedMaterial = material[0];

        }
        else if (j == 2)
        {
            placeTobeHit = "rwall";
            retop.sharedMaterial = material[0];
            releft.sharedMaterial = material[0];
            reRight.sharedMaterial = material[1];
            reGround.sharedMaterial = material[0];

        }
        else if (j == 3)
        {
            placeTobeHit = "ground";
            retop.sharedMaterial = material[0];
            releft.sharedMaterial = material[0];
            reRight.sharedMaterial = material[0];
            reGround.sharedMaterial = material[1];
        }
    }
    private void OnDestroy()
    {
        Advertisement.RemoveListener(this);
    }
    public void OnUnityAdsReady(string placementId)
    {
    }

    public void ShowInterstitialAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            Debug.Log("Interstitial ad not ready at the moment! Please try again later!");
        }
    }
    public void OnUnityAdsDidError(string message)
    {
    }

    public void OnUnityAdsDidStart(string placementId)
    {
    }

    /// <summary>
    /// Only a finished rewarded video sets secondTimeLife; the interstitial shown on pause does not.
    /// </summary>
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        if (showResult == ShowResult.Finished && placementId == rewardVideoAd)
        {
            secondTimeLife = true;
        }
        else if (showResult == ShowResult.Skipped)
        {
           
        }
        else if (showResult == ShowResult.Failed)
        {
            Debug.LogWarning("The ad did not finish due to an error.");
        }
    }
}
