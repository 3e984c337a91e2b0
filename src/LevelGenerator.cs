using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Spawns platforms in batches that get sparser with height, and drops a random item at a fixed
/// interval with odds picked by height and by mode.
/// </summary>
public class LevelGenerator : MonoBehaviour {

    public GameObject[] platformPrefab;
    public Transform PlayerPos;
    public GameObject[] items;
    public GameObject doron;
    private string[,] nakami;
    private int maxPer;
    public float JumpSpeed;
    public GameObject[] BGS;
    public int spawnBGBool;
    private string SceneName;
    public float SpwanTime;
    private admob ad;
    int[] numbers = { 1, -1 };//X反転乱数
    /// <summary>
    /// Each batch is spawned once and this flag is then cleared, so another batch appears only
    /// after something sets it back to true.
    /// </summary>
    public bool canDo = true;//処理すり抜け防止
    int[] directionNumberArray = { 1, -1 };


    public float saveNumber;

    // levelWidth of the camera, minX and maxX of the platform x position
    public float levelWidth = 3f, minX = 0.2f,maxX = 1.5f;

    /// <summary>
    /// The item loop starts before SceneName is read, but its first check of SceneName comes only
    /// after the first SpwanTime wait.
    /// </summary>
    void Start () {
        StartCoroutine(SpawnItem());

        //シーン名取得
        SceneName = SceneManager.GetActiveScene().name;

        // This requires an object named ADMANAGER with an admob component in the scene; otherwise
        // the call throws and the ad request is skipped.
        ad = GameObject.Find("ADMANAGER").GetComponent<admob>();
        ad.RequestInterstitial();
    }
	
	// Update is called once per frame
	void Update () {
        //ダブルモードの処理
        if (SceneName == "DoubleGame")
        {
            //処理チェック
            if (canDo)
            {
                //ダブルモードの時はカメラの上に足場を生成する
                if (PlayerPos.position.y > 400) //400メートル以上
                {
                    // spawn 7(numberOfPlatform), 1.2f - 1.3f(minY - maxY) (yPosition) platform
                    SpawnFunction(7, 1.2f, 1.3f, platformPrefab[8]);
                }
                else if (PlayerPos.position.y > 281) //281メートル以上
                {
                    // spawn 7(numberOfPlatform), 1.2f - 1.2f(minY - maxY) (yPosition) platform
                    SpawnFunction(7, 1.2f, 1.2f, platformPrefab[7]);
                }
                else if (PlayerPos.position.y > 233) //233メートル以上
                {
                    // spawn 7(numberOfPlatform), 1.2f - 1.3f(minY - maxY) (yPosition) platform
                    SpawnFunction(7, 1.2f, 1.3f, platformPrefab[6]);
                }
                else if (PlayerPos.position.y > 165) //165メートル以上
                {
                    // spawn 7(numberOfPlatform), 1.2f - 1.3f(minY - maxY) (yPosition) platform
                    SpawnFunction(7, 1.2f, 1.3f, platformPrefab[5]);
                }
                else if (PlayerPos.position.y > 115) //115メートル以上
                {
                    // spawn 8(numberOfPlatform), 1.2f - 1.2f(minY - maxY) (yPosition) platform
                    SpawnFunction(8, 1.2f, 1.2f, platformPrefab[4]);
                }
                else if (PlayerPos.position.y > 71) //71メートル以上
                {
                    // spawn 8(numberOfPlatform), 1.3f - 1.3f(minY - maxY) (yPosition) platform
                    SpawnFunction(8, 1.3f, 1.3f, platformPrefab[3]);
                }
                else if (PlayerPos.position.y > 30) //30メートル以上
                {
                    // spawn 10(numberOfPlatform), 0.9f - 1.2f(minY - maxY) (yPosition) platform
                    SpawnFunction(10, 0.9f, 1.2f, platformPrefab[2]);
                }
                else if (PlayerPos.position.y > 13) //13メートル以上
                {
                    // spawn 10(numberOfPlatform), 0.7f - 1.1f(minY - maxY) (yPosition) platform
                    SpawnFunction(10, 0.7f, 1.1f, platformPrefab[1]);
                }
                else if (PlayerPos.position.y > 0) //0メートル以上
                {
                    // spawn 10(numberOfPlatform), 0.5f - 1.1f(minY - maxY) (yPosition) platform
                    SpawnFunction(10, 0.5f, 1.1f, platformPrefab[0]);
                }

                // The flag is cleared even when no branch matched (a height of zero or below), so
                // that batch is lost until the flag is set again.
                canDo = false;
            }
        }
        else
        {
            //シングルモードの時はカメラの上に足場を生成する
            if (canDo)
            {
                // The thresholds run from high to low, so only the first band that matches spawns,
                // for example y = 200 uses platformPrefab[5] in single mode.
                if (PlayerPos.position.y > 400) //400メートル以上
                {
                    // spawn 7(numberOfPlatform), 1.2f - 1.3f(minY - maxY) (yPosition) platform
                    SpawnFunction(7, 1.2f, 1.3f, platformPrefab[8]);
                }
                else if (PlayerPos.position.y > 320) //320メートル以上
                {
                    // spawn 7(numberOfPlatform), 1.2f - 1.2f(minY - maxY) (yPosition) platform
                    SpawnFunction(7, 1.2f, 1.2f, platformPrefab[7]);
                }
                else if (PlayerPos.position.y > 278) //278メートル以上
                {
                    // spawn 7(numberOfPlatform), 1.2f - 1.3f(minY - maxY) (yPosition) platform
                    SpawnFunction(7, 1.2f, 1.3f, platformPrefab[6]);
                }
                else if (PlayerPos.position.y > 190) //190メートル以上
                {
                    // spawn 7(numberOfPlatform), 1.2f - 1.3f(minY - maxY) (yPosition) platform
                    SpawnFunction(7, 1.2f, 1.3f, platformPrefab[5]);
                }
                else if (PlayerPos.position.y > 133) //133メートル以上
                {
                    // spawn 8(numberOfPlatform), 1.2f - 1.2f(minY - maxY) (yPosition) platform
                    SpawnFunction(8, 1.2f, 1.2f, platformPrefab[4]);
                }
                else if (PlayerPos.position.y > 75) //75メートル以上
                {
                    // spawn 8(numberOfPlatform), 1.3f - 1.3f(minY - maxY) (yPosition) platform
                    SpawnFunction(8, 1.3f, 1.3f, platformPrefab[3]);
                }
                else if (PlayerPos.position.y > 30) //30メートル以上
                {
                    // spawn 10(numberOfPlatform), 0.9f - 1.2f(minY - maxY) (yPosition) platform
                    SpawnFunction(10, 0.9f, 1.2f, platformPrefab[2]);
                }
                else if (PlayerPos.position.y > 13) //13メートル以上
                {
                    // spawn 10(numberOfPlatform), 0.7f - 1.1f(minY - maxY) (yPosition) platform
                    SpawnFunction(10, 0.7f, 1.1f, platformPrefab[1]);
                }
                else if (PlayerPos.position.y > 0) //0メートル以上
                {
                    // spawn 10(numberOfPlatform), 0.5f - 1.1f(minY - maxY) (yPosition) platform
                    SpawnFunction(10, 0.5f, 1.1f, platformPrefab[0]);
                }

                canDo = false;
            }
        }
    }

    /// <summary>
    /// Each batch continues upward from saveNumber, the top of the last batch, so batches stack
    /// without gaps or overlaps.
    /// </summary>
    void SpawnFunction(int numberOfPlatform,float minY,float maxY,GameObject platformPrefab)
    {
        // find spawn location
        Vector3 spawnPos = new Vector3();
        spawnPos.y = saveNumber;
        // spawn the platforms
        for (int i = 0; i < numberOfPlatform; i++)
        {
            // The float Range includes both ends, so minY equal to maxY gives a fixed step, for
            // example ten steps of 0.5 to 1.1 raise the top by 5 to 11.
            spawnPos.y += UnityEngine.Random.Range(minY, maxY);
            // Platforms are only placed at x from minX to maxX; levelWidth is not used here.
            spawnPos.x = UnityEngine.Random.Range(minX, maxX);
            // The prefab must have a Platform component, or the next line throws.
            GameObject platform = Instantiate(platformPrefab, spawnPos, Quaternion.identity);
            //ジャンプの高さを反映
            platform.GetComponent<Platform>().jumpForce = JumpSpeed;
            // save the y position of platform
            if (i < numberOfPlatform)
            {
                // The highest platform so far is kept so that the next batch starts above it.
                saveNumber = spawnPos.y;
            }
        }
    }

    /// <summary>
    /// This runs for the life of the object and drops one item every SpwanTime seconds, or every
    /// frame if SpwanTime is zero or less.
    /// </summary>
    IEnumerator SpawnItem()
    {
        while (true)
        {
            // wait for SpwanTime seconds
            yield return new WaitForSeconds(SpwanTime);
            
            //ダブルモードとそれ以外で処理を変更
            if (SceneName == "DoubleGame")
            {
                //モードがダブルの時
                if (PlayerPos.position.y > 370)
                { //370メートル
                    // The five weights are in the order set by SetItemWeights; each row here adds up to
                    // 100, but only their ratio matters.
                    SetItemWeights("10", "30", "30", "20", "10");
                }
                else if (PlayerPos.position.y > 290)
                { //290メートル
                    SetItemWeights("10", "30", "30", "20", "10");
                }
                else if (PlayerPos.position.y > 255)
                { //255メートル
                    SetItemWeights("10", "30", "30", "20", "10");
                }
                else if (PlayerPos.position.y > 215)
                { //215メートル
                    // A weight of zero means that item never drops in this band.
                    SetItemWeights("20", "40", "0", "40", "0");
                }
                else if (PlayerPos.position.y > 170)
                { //170メートル
                    SetItemWeights("10", "20", "60", "10", "10");
                }
                else if (PlayerPos.position.y > 100)
                { //100メートル
                    SetItemWeights("20", "30", "0", "30", "20");
                }
                else if (PlayerPos.position.y > 50)
                { //50メートル
                    SetItemWeights("20", "0", "60", "20", "0");
                }
                else if (PlayerPos.position.y > 25)
                { //25メートル
                    SetItemWeights("0", "50", "0", "40", "30");
                }
                else
                { //0メートル
                    // Heights of zero or below use this lowest band too, so nakami is always set
                    // before MadeItem.
                    SetItemWeights("0", "20", "0", "30", "50");
                }
            }
            else
            {
                //モードがシングルの時
                if (PlayerPos.position.y > 420)
                {  //420メートル
                    SetItemWeights("10", "30", "30", "20", "10");
                }
                else if (PlayerPos.position.y > 350)
                {
                    SetItemWeights("10", "30", "30", "20", "10");
                }
                else if (PlayerPos.position.y > 290)
                {
                    SetItemWeights("10", "30", "30", "20", "10");
                }
                else if (PlayerPos.position.y > 205)
                {
                    SetItemWeights("20", "40", "0", "40", "0");
                }
                else if (PlayerPos.position.y > 155)
                {
                    SetItemWeights("10", "20", "60", "10", "10");
                }
                else if (PlayerPos.position.y > 95)
                {
                    SetItemWeights("20", "30", "0", "30", "20");
                }
                else if (PlayerPos.position.y > 50)
                {
                    SetItemWeights("20", "0", "60", "20", "0");
                }
                else if (PlayerPos.position.y > 25)
                {
                    SetItemWeights("0", "50", "0", "40", "30");
                }
                else
                {
                    SetItemWeights("0", "20", "0", "30", "50");
                }
            }


            // カメラ外側にゲームオブジェクトを生成
            GameObject doronObj = Instantiate(doron, Camera.main.transform.position + new Vector3(UnityEngine.Random.Range(-2.0f, 2.0f), 6, 10), Quaternion.identity);
            // カメラを親に指定
            doronObj.transform.parent = Camera.main.transform;

            // The item is spawned at this generator's position, and the next lines parent it and
            // move it just below the carrier object.
            GameObject item = Instantiate(MadeItem(), transform.position, Quaternion.identity);

            // 生成したゲームオブジェクトを親に指定
            item.transform.parent = doronObj.transform;
            //親を中心に移動
            item.transform.localPosition = new Vector3(0,-0.5f, 0);

            // 30秒後に破棄
            Destroy(doronObj, 30f);

        }
    }

    //確率取得
    public void SetItemWeights(string a,string b,string c,string d,string e)
    {
        // The row order must match the items array: row i picks items[i].
        nakami = new string[,] { { "無敵", a }, { "風船", b }, {"タイマー", c},{"無慣性", d}, {"Roket", e}};
    }

    /// <summary>
    /// This is a weighted pick: with weights 0, 20, 0, 30, 50, a roll of 0 to 19 gives items[1], 20
    /// to 49 gives items[3] and 50 to 99 gives items[4].
    /// </summary>
    public GameObject MadeItem()
    {
        //最大確率の取得
        maxPer = 0;
        for (int i = 0; i < nakami.GetLength(0); i++)
        {
            // The weights must be integer strings, or int.Parse throws.
            maxPer += int.Parse(nakami[i, 1]);
        }
        //出現する乱数決め
        int pIn = UnityEngine.Random.Range(0, maxPer);
        //出現するアイテムの決め
        int nIn = 0;
        int nPer = 0;

        for (int i = 0; i < nakami.GetLength(0); i++)
        {
            // nPer is the running total of the earlier weights, so each row covers the range
            // [nPer, nPer + weight).
            if (pIn < int.Parse(nakami[i, 1]) + nPer)
            {
                nIn = i;
                break;
            }
            nPer += int.Parse(nakami[i, 1]);
        }
        // If every weight is zero, maxPer is zero, the roll is 0 and no row matches, so items[0]
        // is returned.
        return items[nIn];
    }

}
