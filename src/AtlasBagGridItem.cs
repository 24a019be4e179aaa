using UnityEngine;

/// <summary>
/// Raises the shared static click event with Index, the card ID.
/// </summary>
public class AtlasBagGridItem : MonoBehaviour {
    public int Index;
    public UIDraggablePanel UIDP;

    public delegate void Delegate_AtlasBagGridItemClick(int index);
    public static event Delegate_AtlasBagGridItemClick EvnAtlasBagGridItemClick;
	///Start is only called once in the lifetime of the behaviour.
	void Start () {
	
	}
    void OnPress(bool bPress)
    {
        // The event fires on release only, not on press.
        if (!bPress)
        {
            if (EvnAtlasBagGridItemClick != null)
                EvnAtlasBagGridItemClick(Index);
        }

    }
	///Update is called once per frame
	void Update () {
	
	}
}
