/*
 * Gives an object one horizontal drift chosen at start by a weighted draw, tints it if it moves,
 * and wraps it between x = -3 and 3. Start builds the weight table and its total before getCupsel
 * reads them.
 */
using UnityEngine;

public class Move : MonoBehaviour {
	public float speed = 1.0f;
    int randomNumber;
    public string CanM = "25";
    public string CantM = "50";
    public Color c;

    string[,] nakami;
    int maxPer;

    /// <summary>
    /// Adds each weight to a running total and picks the first row whose total exceeds the draw.
    /// With weights 25, 25, 50 (total 100), a draw of 0–24 gives Plus (+1), 25–49 Mainus (-1) and
    /// 50–99 Normal (0).
    /// </summary>
    public void getCupsel()
    {
        int Per = Random.Range(0, maxPer);
        int selectNum = 0;
        int counter = 0;

        for (int i = 0; i < nakami.GetLength(0); i++)
        {
            if (Per < int.Parse(nakami[i, 1]) + counter)
            {
                selectNum = i;
                break;
            }
            counter += int.Parse(nakami[i, 1]);
        }

        if(nakami[selectNum, 0] != "Normal")
        {
            GetComponent<SpriteRenderer>().color = c;
            if (nakami[selectNum, 0] == "Plus")
            {
                randomNumber = 1;
            }
            else
            {
                randomNumber = -1;
            }
        }
        else
        {
            randomNumber = 0;
        }
    }

    void Start()
    {
        // The weights are inspector strings read with int.Parse, so a non-numeric value throws
        // here in Start.
        nakami = new string[,]{{
            "Plus" , CanM},
            {"Mainus", CanM },
            { "Normal", CantM }
            };
        
        for (int i = 0; i < nakami.GetLength(0); i++)
        {
            maxPer += int.Parse(nakami[i, 1]);
        }

        getCupsel();
    }

	void Update () {
        transform.position += new Vector3(randomNumber * Time.deltaTime * speed, 0, 0);//(1,-1,移動速度)
        //左右の壁に行ったら
        if (transform.position.x > 3f)
        {
            transform.position = new Vector3(-3f, transform.position.y);
        }
        else if (transform.position.x < -3f)
        {
            transform.position = new Vector3(3f, transform.position.y);
        }
    }

}
