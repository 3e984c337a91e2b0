/*
 * Drives the player: input builds a horizontal speed, the body wraps at the screen edges, sprites
 * follow rising or falling, and trigger pickups start timed power-ups. Each power-up is a flag
 * that FixedUpdate acts on every physics step, queuing an Invoke of its matching ToFalse method,
 * which resets the state and cancels the other queued calls. Dropping 6 units below the camera
 * leads, one second later, to DieFunction, which saves the score to PlayerPrefs and may show an
 * interstitial ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

    public class Player : MonoBehaviour {
    
    /// <summary>
    /// Bound on the size of movement; input only adds to it while movement is inside ±Max.
    /// </summary>
    public float Max;
    public Text GameOver;
    public float TimeKamen = 7f;
    public float TimeJump = 7f;
    public float TimeRocket = 2f;
    public float TimeTime = 8f;
    public AudioClip JumpSound;
    public GameObject Muteki;
    public float movementSpeed = 0.1f;

    Sprite[] currentCharacterImages;
    public Sprite[] CharacterImages;
    public bool BalloonBool;
    bool RocketBool;
    /// <summary>
    /// Delay before the balloon state ends: 10 s normally, 0.7 s when a rocket ends in its
    /// hand-driven phase so the player drifts down briefly.
    /// </summary>
    float BalloonBoolPower = 10f;
    public bool KutuBool;
    /// <summary>
    /// Multiplier that Platform reads for bounce height: 1 normally, 1.5 under kutu,
    /// HenSinKutuPower under Kamen.
    /// </summary>
    public float KutuPower = 1f;
    /// <summary>
    /// Width factor for the foot collider during Kamen: 0.7 × 1.5 gives 1.05.
    /// </summary>
    public float beishu = 1.5f;
    public GameObject CoolDownImage;
    public GameObject CoolDownObject;
    public GameObject[] ItemEffect;
    public GameObject[] itemObjects;

    Image coolImg;

    bool TimeStopBool;

    /// <summary>
    /// Y saved at the end of each FixedUpdate; Update and the balloon logic compare the current y
    /// with it to tell rising from falling.
    /// </summary>
    float beforePosY;
    public float movement = 0f;
    public GameObject[] Walls;

    Rigidbody2D rb;
    /// <summary>
    /// Foot collider, enabled by Update only while falling and disabled while rising.
    /// </summary>
    public BoxCollider2D c2d;
    public BoxCollider2D c2d2;
    public CircleCollider2D cc2d;
    /// <summary>
    /// Becomes true when a ChangeSprite run ends and is cleared once the player rises, so
    /// ChangeSprite is not restarted for the rest of that descent.
    /// </summary>
    bool downBool = false;
    /// <summary>
    /// True once StopGravity's 0.1 s pause is over; from then FixedUpdate moves the rocket by hand.
    /// Only BalloonBoolToFalse clears it.
    /// </summary>
    bool gravityBool = false;
    public bool KamenBool;
    public float GravityScale;

    public GameObject StopButton;
    public GameObject pauseButton;
    public GameObject KamenEffect;
    public GameObject OverEffect;

    public AudioSource SE;
    public AudioClip DownSound;

    public PointController pointController;

    public GameObject HighScoreImage;

    public float roketMoveSpeed;
    public float HenSinKutuPower;

    public bool KamenLowSpeed = false;

    public GameObject ReviewWindowObj;

    /// <summary>
    /// Set after the Kamen collider pulse finishes and cleared when Kamen ends, so the next Kamen
    /// pulses again.
    /// </summary>
    bool katamari;
    /// <summary>
    /// Best scores for the two modes, loaded once in Start; DieFunction compares against these
    /// cached values.
    /// </summary>
    int highScore2;
    int highScore;
    /// <summary>
    /// Set when the death sequence starts so it runs only once.
    /// </summary>
    bool die;

    bool playDieSE;
    /// <summary>
    /// Turns true 120 s after Start and nothing in this class sets it back, so from then on each
    /// loss without a record shows an ad.
    /// </summary>
    bool canShowAd;

    // Use this for initialization
    void Start () {
        StartCoroutine(AdWait());
        SE.volume = 0.35f;
        playDieSE = false;

        rb = GetComponent<Rigidbody2D>();
        coolImg = CoolDownImage.GetComponent<Image>();
        CoolDownObject.SetActive(false);
        // Active sprite set: [0] falling, [1] start of a fall, [2] rising or rocket. Entries 0–2
        // are the normal look and 3–5 the Kamen look, so CharacterImages needs six entries.
        currentCharacterImages = new Sprite[] { CharacterImages[0], CharacterImages[1], CharacterImages[2] };

        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with best scores
        // of 0.
        highScore = PlayerPrefs.GetInt("highscore");
        highScore2 = PlayerPrefs.GetInt("highscore2");
    }

    IEnumerator AdWait()
    {
        yield return new WaitForSeconds(120f);
        canShowAd = true;
    }
    
    // Update is called once per frame
    void Update () {
        // Neither branch runs when y is unchanged, so sprite and foot collider keep their last
        // state while the player is level.
        if (transform.position.y < beforePosY)
        {
            c2d.enabled = true;

            if(!downBool && !RocketBool)
            {
                StartCoroutine(ChangeSprite());
            }
        }
        if (transform.position.y > beforePosY)
        {
            c2d.enabled = false;
            if (downBool)
            {
                downBool = false;
            }
            if (!RocketBool)
            {
                GetComponent<SpriteRenderer>().sprite = currentCharacterImages[2];
            }
        }

    }



    /// <summary>
    /// Shows the fall-start frame for 0.1 s, then the falling frame, and only then marks the
    /// descent as handled.
    /// </summary>
    IEnumerator ChangeSprite()
    {
        GetComponent<SpriteRenderer>().sprite = currentCharacterImages[1];
        yield return new WaitForSeconds(0.1f);
        GetComponent<SpriteRenderer>().sprite = currentCharacterImages[0];
        downBool = true;
    }

    void FixedUpdate()
    {
        // Keeps the cool-down gauge over the player by converting a point 0.7 units above it to
        // screen coordinates.
        CoolDownObject.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(transform.localPosition + new Vector3(0, 0.7f, 0));
        //10秒間耐えられる風船
        Vector2 velocity = rb.velocity;
        if (BalloonBool)
        {
            // Every step queues another call; the first to fire clears the flag and cancels the
            // rest.
            Invoke("BalloonBoolToFalse", BalloonBoolPower);
            // While the balloon is on, falling uses gravity 0.05 for a slow descent and rising
            // keeps the normal scale.
            if(transform.position.y < beforePosY)
            {
                rb.gravityScale = 0.05f;
            }
            else
            {
                rb.gravityScale = GravityScale;
            }
        }
        else
        {
            rb.gravityScale = GravityScale;
        }

        // Kutu sets its power every step; when Kamen is also on, the Kamen block runs later in the
        // step and its HenSinKutuPower wins.
        if (KutuBool)
        {
            KutuPower = 1.5f;
            CoolDownFunction(TimeJump);
            Invoke("KutuBoolToFalse", TimeJump);
        }

        //ロケット処理
        if (RocketBool)
        {
            GetComponent<SpriteRenderer>().sprite = currentCharacterImages[2];
            CoolDownFunction(TimeRocket);
            Invoke("RocketBoolToFalse", TimeRocket);

            // For the first 0.1 s StopGravity is started, freezing physics; after that the
            // transform moves by hand. Time.deltaTime here is the fixed step, so with 0.02 s the
            // player climbs 0.2 units a step, 10 units a second, and drifts sideways at movement ×
            // roketMoveSpeed per second.
            if (!gravityBool)
            {
                StartCoroutine(StopGravity());
            }
            else
            {
                transform.position += new Vector3(movement * Time.deltaTime * roketMoveSpeed, Time.deltaTime * 10, 0);
            }
        }

        //かまたん
        if (KamenBool)
        {
            CoolDownFunction(TimeKamen);

            // KamenLowSpeed makes Kamen also start a 10 s balloon, which ends on its own timer and
            // not with Kamen.
            if (KamenLowSpeed)
            {
                BalloonBoolPower = 10f;
                BalloonBool = true;
            }
            KutuPower = HenSinKutuPower;

            currentCharacterImages = new Sprite[] { CharacterImages[3], CharacterImages[4], CharacterImages[5] };
            if (!katamari)//かまたん初回時無敵
            {
                StartCoroutine("AddKatamariIn1S");
            }

            // Widens and lowers the foot collider and grows the circle collider for the Kamen
            // shape; KamenBoolToFalse writes fixed base values back, so editor settings on these
            // colliders are replaced when Kamen ends.
            c2d.size = new Vector2(0.7f * beishu, c2d.size.y);
            c2d.offset = new Vector2(0, -0.7f);

            cc2d.offset = new Vector2(0, -0.1f);
            cc2d.radius = 0.7f; 

            Invoke("KamenBoolToFalse", TimeKamen);
        }

        if (TimeStopBool)
        {
            CoolDownFunction(TimeTime);
            Invoke("TimeStopBoolToFalse", TimeTime);

            // The search repeats every step, so objects spawned during the time stop are frozen
            // too.
            GameObject[] objects = GameObject.FindGameObjectsWithTag("moku");
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i].GetComponent<Move>())
                {
                    objects[i].GetComponent<Move>().speed = 0;
                }
                if (objects[i].GetComponent<KireruAuto>())
                {
                    objects[i].GetComponent<KireruAuto>().TimeStop = true;
                }
            }

        }
        
        //移動処理
        if (ETCInput.GetButton("Left") && movement > -Max)
        {
            transform.rotation = Quaternion.Euler(transform.rotation.x, 0, 0);
            // Touch buttons and arrow keys add separately, so both at once step twice per physics
            // step; the bound is checked before adding, so movement can pass Max by the last
            // increment.
            movement -= movementSpeed;
        }

        if (ETCInput.GetButton("Right") && movement < Max)
        {
            
            transform.rotation = Quaternion.Euler(transform.rotation.x, -180, 0);
            movement += movementSpeed;
        }
       
        
        if (Input.GetKey(KeyCode.LeftArrow) && movement > -Max)
        {
            transform.rotation = Quaternion.Euler(transform.rotation.x, 0, 0);
            movement -= movementSpeed;
        }

        if (Input.GetKey(KeyCode.RightArrow) && movement < Max)
        {
            transform.rotation = Quaternion.Euler(transform.rotation.x, -180, 0);

            movement += movementSpeed;
        }



        // Only the horizontal part is replaced; nothing in this class moves movement back toward
        // zero, so sideways speed holds after input stops until the other direction is pressed.
        velocity.x = movement;
        rb.velocity = velocity;

        // Wraps at ±2.7: passing 2.7 jumps to -2.7 and the reverse, and z is reset to 0.
        if (transform.position.x > 2.7f)
        {
            transform.position = new Vector3(-2.7f, transform.position.y);
        }
        else if (transform.position.x < -2.7f)
        {
            transform.position = new Vector3(2.7f, transform.position.y);
        }

        // Measured from the camera: with the camera at y = 10 the fall sound plays below 5 and
        // death starts below 4.
        if (transform.position.y < Camera.main.transform.position.y - 5f && !die && !playDieSE)
        {
            SE.volume = 1f;
            SE.PlayOneShot(DownSound);
            playDieSE = true;
        }
        if (transform.position.y < Camera.main.transform.position.y - 6f && !die)
        {
            Walls[0].SetActive(false);
            Walls[1].SetActive(false);
            pauseButton.SetActive(false);
            // DieFunction runs one second later; die is set now so later steps do not start it
            // again.
            StartCoroutine(Checking(() =>
            {
                DieFunction();//待っててアニメーションアップ
            }));
            die = true;
        }

        // Stored last so the next Update and FixedUpdate compare against this step's final
        // position.
        beforePosY = transform.position.y;
    }

    

    public delegate void functionType();
    /// <summary>
    /// Waits one second, then runs the callback.
    /// </summary>
    IEnumerator Checking(functionType callback)
    {
        yield return new WaitForSeconds(1f);


        callback();
    }

    /// <summary>
    /// Picks the best score by PointController.num (0 uses highscore, any other value highscore2)
    /// and compares it with the floored height reached. A higher score is saved and shown with the
    /// record image; an equal or lower one counts as a loss, advances the review counter, may show
    /// an ad, and brings up the stop button with empty text.
    /// </summary>
    void DieFunction()
    {
        GameObject.Find("BGMManager").GetComponent<AudioSource>().volume = 0.5f;

        if (GameObject.Find("PointText").GetComponent<PointController>().num == 0)
        {
            if (Mathf.FloorToInt(GameObject.Find("PointText").GetComponent<PointController>().playerPosY) > highScore)
            {
                PlayerPrefs.SetInt("highscore", Mathf.FloorToInt(GameObject.Find("PointText").GetComponent<PointController>().playerPosY));
                GameOver.text = PlayerPrefs.GetInt("highscore").ToString();
                HighScoreImage.SetActive(true);
            }
            else
            {
                // The review counter runs 1 to 5 and wraps: a stored 5 becomes 6 and is reset to 0
                // at once.
                if (PlayerPrefs.GetInt("reviewloseCounter") <= 5)
                {
                    int loseCount = PlayerPrefs.GetInt("reviewloseCounter");
                    loseCount++;
                    PlayerPrefs.SetInt("reviewloseCounter", loseCount);
                    if (loseCount > 5)
                    {
                        PlayerPrefs.SetInt("reviewloseCounter", 0);
                    }
                }
                ShowAdAfterLoss();

                StopButton.SetActive(true);
                GameOver.text = string.Empty;
            }
        }
        else
        {

            if (Mathf.FloorToInt(GameObject.Find("PointText").GetComponent<PointController>().playerPosY) > highScore2)
            {
                PlayerPrefs.SetInt("highscore2", Mathf.FloorToInt(GameObject.Find("PointText").GetComponent<PointController>().playerPosY));
                GameOver.text = PlayerPrefs.GetInt("highscore2").ToString();
                HighScoreImage.SetActive(true);
            }
            else
            {
                if (PlayerPrefs.GetInt("reviewloseCounter") <= 5)
                {
                    int loseCount = PlayerPrefs.GetInt("reviewloseCounter");
                    loseCount++;
                    PlayerPrefs.SetInt("reviewloseCounter", loseCount);
                    if (loseCount > 5)
                    {
                        PlayerPrefs.SetInt("reviewloseCounter", 0);
                    }
                }
                ShowAdAfterLoss();

                StopButton.SetActive(true);
                GameOver.text = string.Empty;
            }
        }
    }

    void ShowAdAfterLoss()
    {
        // Without an object named ADMANAGER no ad shows and loseCounter is left as it is.
        if (GameObject.Find("ADMANAGER") == null) return;
        int count = PlayerPrefs.GetInt("loseCounter");
        // A stored count of 0 to 3 is incremented; the loss after it reaches 4 shows an ad and
        // resets it, giving one ad per five losses until canShowAd turns true.
        if (count > 3 || canShowAd)
        {
            GameObject.Find("ADMANAGER").GetComponent<admob>().displayInterstitial();
            GameObject.Find("ADMANAGER").GetComponent<admob>().ShowInterstitial();
            PlayerPrefs.SetInt("loseCounter", 0);
            print("5sshowad Test^^^^^^^^^");
        }
        else
        {
            PlayerPrefs.SetInt("loseCounter", count + 1);
        }
    }

    

    void OnTriggerEnter2D(Collider2D col)
    {
        // A flag trigger moves the object named butu under the camera so it follows the view, then
        // removes the flag.
        if(col.gameObject.tag == "flag")
        {
            GameObject.Find("butu").transform.parent = Camera.main.transform;//仮
            Destroy(col.gameObject);//仮
        }

        if (col.gameObject.tag == "muteki")
        {
            Instantiate(ItemEffect[0], col.transform.position, Quaternion.identity);
            Muteki.SetActive(true);
            Destroy(col.gameObject);
        }

        // A balloon-tagged item sets KamenBool, not BalloonBool; the balloon state only comes
        // through Kamen when KamenLowSpeed is on.
        if (col.gameObject.tag == "balloon")
        {
            Instantiate(ItemEffect[0], col.transform.position, Quaternion.identity);
            var balloon = Instantiate(ItemEffect[1], transform.position, Quaternion.identity);
            balloon.transform.parent = this.transform;
            // itemObjects slots: 0 timestop, 1 balloon, 2 kutu, 3 rocket. ItemEffect 0 is the
            // pickup burst, 1–4 the effects attached to the player, 5 the Kamen end effect.
            ResetItemSprite(itemObjects[1]);
            KamenBool = true;
            Destroy(col.gameObject);
        }
        if (col.gameObject.tag == "roket")
        {
            ResetItemSprite(itemObjects[3]);
            Instantiate(ItemEffect[0], col.transform.position, Quaternion.identity);
            var rocket = Instantiate(ItemEffect[4], transform.position, Quaternion.identity);
            rocket.transform.parent = this.transform;
            // The rocket effect is tilted -90° on x relative to the player.
            rocket.transform.localRotation = Quaternion.Euler(-90, 0f, 0);
            RocketBool = true;
            Destroy(col.gameObject);
        }

        if (col.gameObject.tag == "kutu")
        {
            ResetItemSprite(itemObjects[2]);
            Instantiate(ItemEffect[0], col.transform.position, Quaternion.identity);
            var kutu = Instantiate(ItemEffect[3], transform.position, Quaternion.identity);
            kutu.transform.parent = this.transform;
            KutuBool = true;
            Destroy(col.gameObject);
        }

        if (col.gameObject.tag == "timestop")
        {
            ResetItemSprite(itemObjects[0]);
            Instantiate(ItemEffect[0], col.transform.position, Quaternion.identity);
            var timestop = Instantiate(ItemEffect[2], transform.position, Quaternion.identity);
            timestop.transform.parent = this.transform;
            TimeStopBool = true;
            Destroy(col.gameObject);
        }
    }

    /// <summary>
    /// As in every ToFalse method, the flag check makes the remaining queued calls do nothing, and
    /// since the earliest queued call fires first, picking an item up again while it is active does
    /// not extend it. Ending the balloon also clears gravityBool, so the next rocket pauses physics
    /// again.
    /// </summary>
    void BalloonBoolToFalse()
    {
        if (BalloonBool)
        {
            CancelInvoke("BalloonBoolToFalse");
            CoolDownObject.SetActive(false);
            coolImg.fillAmount = 1f;
            BalloonBool = false;
            gravityBool = false;
        }
    }

    void KamenBoolToFalse()
    {
        if (KamenBool)
        {
            CancelInvoke("KamenBoolToFalse");
            //effectのインスタンス化
            Instantiate(ItemEffect[5], transform.position, Quaternion.identity);

            //パワー戻す
            KutuPower = 1f;
            coolImg.fillAmount = 1f;
            CoolDownObject.SetActive(false);
            //当たり判定直す
            c2d.size = new Vector2(0.7f, c2d.size.y);
            c2d.offset = new Vector2(0, -0.38f);
            cc2d.offset = new Vector2(0, 0f);
            cc2d.radius = 0.52f;

            currentCharacterImages = new Sprite[] { CharacterImages[0], CharacterImages[1], CharacterImages[2] };
            KamenBool = false;
            katamari = false;
        }
    }

    void RocketBoolToFalse()
    {
        if (RocketBool)
        {
            CancelInvoke("RocketBoolToFalse");
            // Turns physics back on after StopGravity switched it off.
            rb.simulated = true;
            CoolDownObject.SetActive(false);
            coolImg.fillAmount = 1f;
            RocketBool = false;
        }
        // Checked outside the rocket guard: if the rocket reached its hand-driven phase, a 0.7 s
        // balloon eases the fall, unless a balloon is already running.
        if (gravityBool)
        {
            if (!BalloonBool)
            {
                BalloonBoolPower = 0.7f;
                BalloonBool = true;
            }
        }

    }

    void KutuBoolToFalse()
    {
        if (KutuBool)
        {
            CancelInvoke("KutuBoolToFalse");
            coolImg.fillAmount = 1f;
            CoolDownObject.SetActive(false);
            KutuPower = 1.0f;
            KutuBool = false;
        }
    }

    void TimeStopBoolToFalse()
    {
        if (TimeStopBool)
        {
            CancelInvoke("TimeStopBoolToFalse");
            CoolDownObject.SetActive(false);
            coolImg.fillAmount = 1f;
            GameObject[] objects = GameObject.FindGameObjectsWithTag("moku");
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i].GetComponent<Move>())
                {
                    // Restores speed to 1, not to the value the object had before the stop.
                    objects[i].GetComponent<Move>().speed = 1;
                }
                if (objects[i].GetComponent<KireruAuto>())
                {
                    objects[i].GetComponent<KireruAuto>().TimeStop = false;
                }
            }
            TimeStopBool = false;
        }

    }

    IEnumerator AddKatamariIn1S()
    {
        // Enables the extra collider for 0.1 s on the first Kamen step.
        c2d2.enabled = true;
        yield return new WaitForSeconds(0.1f);
        c2d2.enabled = false;
        katamari = true;
    }

    /// <summary>
    /// Drains the one shared gauge by 1/duration per second: with 7 s and a 0.02 s step it loses
    /// about 0.00286 a step and empties in 350 steps. Two active items drain it twice as fast; each
    /// ToFalse refills it to 1 and hides it.
    /// </summary>
    void CoolDownFunction(float coolDownTimes)
    {
        CoolDownObject.SetActive(true);
        if (coolImg.fillAmount > 0)
        {
            coolImg.fillAmount -= 1 / coolDownTimes * Time.deltaTime;
        }
    }

    void ResetItemSprite(GameObject o)
    {
        // Hides every item icon, then shows o.
        for (int i = 0; i < itemObjects.Length; i++)
        {
            itemObjects[i].SetActive(false);
        }
        o.SetActive(true);
    }

    /// <summary>
    /// Sets velocity to (1, 1), stops the physics simulation, and after 0.1 s lets FixedUpdate move
    /// the rocket by hand.
    /// </summary>
    IEnumerator StopGravity()
    {
        rb.velocity = Vector3.one;
        rb.simulated = false;
        yield return new WaitForSeconds(0.1f);
        gravityBool = true;
    }
}
