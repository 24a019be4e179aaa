/*
 * Error popup that shows a message in mLabelErrorText and hides its own GameObject when the
 * confirm button is clicked.
 */
using UnityEngine;

public class UIPopupErrorConfirm : MonoBehaviour {

	// 确认按钮
    public GameObject mBtnConfirm;
    public UILabel mLabelTitle;
    public UILabel mLabelErrorText;
    
    // Use this for initialization
    void Start()
    {
        UIEventListener listener = UIEventListener.Get(mBtnConfirm);
        // Clicking confirm only deactivates this object, so the popup can be shown again later.
        listener.onClick = OnClickConfirm;
    }

    public void SetText(string errorText)
    {
        // A missing label is skipped without error.
        if (mLabelErrorText != null)
        {
            mLabelErrorText.text = errorText;
        }
    }

    private void OnClickConfirm(GameObject go)
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
