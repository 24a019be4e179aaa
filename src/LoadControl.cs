/*
 * Spins a loading icon one degree per frame beside a waiting label, and hides itself when Escape
 * or Space is pressed.
 */
using UnityEngine;

public class LoadControl : MonoBehaviour
{
    public Transform trans;
    public UILabel label;

    void OnEnable()
    {
        label.text = "授权中...";
    }

    void Update()
    {
        trans.Rotate(0,0,-1);

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            gameObject.SetActive(false);
        }
    }
}
