/*
 * Loads the prefab named by szPrefab from Resources/NewUIPrefab and instantiates it once each time
 * bStartLoad is set, then clears the flag.
 */
using UnityEngine;

//Prefab加载测试器，验证单个Prefab资源所用内存大小
public class UILoadTester : MonoBehaviour
{
    public string szPrefab;
    public bool bStartLoad = false;

	void Start () 
    {
	
	}
	
	void Update () 
    {
        if (bStartLoad)
        {
            GameObject goPreLoad = (GameObject)Resources.Load("NewUIPrefab/" + szPrefab);
            GameObject goTarget = (GameObject)Instantiate(goPreLoad);
            bStartLoad = false;
        }
	}
}
