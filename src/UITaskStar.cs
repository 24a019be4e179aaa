/*
 * Shows the first count star objects and hides the rest; a count above the array length shows all
 * of them.
 */
using UnityEngine;

public class UITaskStar : MonoBehaviour {
    public GameObject[] stars;
    public void ShowStar(int count)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < count)
                stars[i].SetActive( true);
            else
                stars[i].SetActive(false);
        }
    }
}
