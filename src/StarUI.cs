/*
 * Shows the first sx + 1 and kx + 1 star objects of two rows and hides the rest.
 */
using UnityEngine;


public class StarUI : MonoBehaviour
{

    public GameObject[] kxObjs;

    public GameObject[] sxObjs;

    void Start()
    {

    }

    //初始化星星个数
    public void InitStar(int sx, int kx)
    {
        // Both counts are raised by one, so sx = 0 shows one star and sx = 2 shows the first
        // three.
        sx++;
        kx++;
        for (int i = 0; i < sxObjs.Length; i++)
        {

            if (i < sx)
            {
                sxObjs[i].SetActive(true);
            }
            else
            {
                sxObjs[i].SetActive(false);
            }
        }

        for (int j = 0; j < kxObjs.Length; j++)
        {
            if (j < kx)
            {
                kxObjs[j].SetActive(true);
            }
            else
            {
                kxObjs[j].SetActive(false);
            }
        }

    }
}
