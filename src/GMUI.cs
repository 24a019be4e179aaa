/*
 * Toggles the GM panel with the Home key, only in the Windows editor or Windows player, and clears
 * the input label when the clear button is pressed. isOpenGM starts false, so the first press
 * shows the panel.
 */
using UnityEngine;


/// <summary>
/// GM命令界面
/// </summary>
public class GMUI : MonoBehaviour
{
	public GameObject gmPanel;			//GM面板
	public UILabel labInput;			//GM编辑框
	public GameObject btnClear;			//清除命令按钮

    private bool isStart;
    private bool isOpenGM;

	// Use this for initialization
    void Start()
    {
        UIEventListener.Get(btnClear).onClick = BtnClear;
    }
	
	// Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (Input.GetKeyDown(KeyCode.Home))
            {
                OpenGM("GMUI Update1");
            }
        }

    }
    /// <summary>
    /// Each call flips the panel state and logs the tag passed in by the caller.
    /// </summary>
    public void OpenGM(string szDbug)
    {
        isOpenGM = !isOpenGM;
        gmPanel.SetActive(isOpenGM);
        UIDebug.LogForce(szDbug);
    }

    void BtnClear(GameObject obj)
    {
        labInput.text = string.Empty;
    }
}
