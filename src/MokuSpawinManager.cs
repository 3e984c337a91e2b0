/*
 * Spawns one prefab per frame under the canvas at a random x and a y that climbs by a fixed step,
 * pausing while exactly 20 objects tagged moku exist.
 */
using UnityEngine;

public class MokuSpawinManager : MonoBehaviour {

    public float MaxTime = 1f;
    public GameObject MokuPrefab;
    public GameObject CanvasObject;
    public int MaxYPointNumber;

    int Ynum;
    bool stop;

	// Use this for initialization
	void Start () {
        Ynum = -940;
	}
	
	// Update is called once per frame
	void Update () {
        if (!stop)
        {
            //x軸ランダム・Y軸アップでオブジェクト生成
            GameObject PrefabObject = Instantiate(MokuPrefab, transform.position, Quaternion.identity);
            // Prefabを子設定する。 
            PrefabObject.transform.SetParent(CanvasObject.transform,false);
            // 子設定したPrefabのローカル座標を設定する。 
            PrefabObject.transform.localPosition = new Vector2(Random.Range(-400, 400), Ynum += MaxYPointNumber);         
        }

        GameObject[] mokuList = GameObject.FindGameObjectsWithTag( "moku" );
        if( mokuList.Length == 20)
        {
            stop = true;
        }
        else
        {
            stop = false;
        }
	}
}
