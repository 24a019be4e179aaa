/*
 * Shows an error panel: ChildButtonClicked maps a button index to ChangeErrorLabel, which removes
 * the loading object by name, puts a new ErrorPrefab under Parent and takes a child label named
 * "Label" as ErrorLabel.
 */
using System.Collections;
using UnityEngine;

public class ErrorTextManager : MonoBehaviour
{
    public Transform Parent;
    public Transform ErrorPrefab;

    private UILabel ErrorLabel;

    /// <summary>
    /// GameObject.Find matches active objects by this exact name; "(Clone)" is the suffix Unity
    /// gives instantiated copies.
    /// </summary>
    private string DestroyObjectName = "LoadPre(Clone)";

    private Hashtable mErrorTextManagerInfo = new Hashtable();

    static private ErrorTextManager instance = new ErrorTextManager();

    public static ErrorTextManager GetInst()
    {
        return instance;
    }

    private void ChangeErrorLabel(int index)
    {
        if (index >= 0)
        {
            GameObject DestroyObject = GameObject.Find(DestroyObjectName);
            if (DestroyObject != null)
            {
                Object.Destroy(DestroyObject);
            }

            Transform tf = (Transform)Object.Instantiate(ErrorPrefab,
                        this.transform.localPosition, this.transform.localRotation);
            tf.parent = Parent.transform;
            // Reset after parenting so the panel sits at Parent's origin at unit scale.
            tf.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            tf.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

            UILabel[] LabelList = this.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in LabelList)
            {
                // Searches under this object, so the panel's label is found only if Parent lies
                // beneath it; the last match wins.
                if (label.name.CompareTo("Label") == 0)
                {
                    ErrorLabel = label;

                }
            }

        }
    }

    private void ChildButtonClicked(int index)
    {
        switch (index)
        {
            // Only these indices act: 50000 gives 3101, 50001 gives 3102.
            case 50000:
                ChangeErrorLabel(3101);
                break;
            case 50001:
                ChangeErrorLabel(3102);
                break;
            default:
                break;
        }
    }


    void Start()
    {
        ErrorLabel = this.GetComponentInChildren<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
