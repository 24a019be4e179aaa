/*
 * Unity component that, on Start, hands partEnemy and true to UIHelper.ChangeGameObjectDisable.
 */
using UnityEngine;

public class CompareBattle : MonoBehaviour {

    public GameObject partOur;
    public GameObject partEnemy;

	// Use this for initialization
	void Start () {
        UIHelper.ChangeGameObjectDisable(partEnemy, true);
    }
}
