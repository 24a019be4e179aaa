using UnityEngine;

public class UITeamFormation : MonoBehaviour
{
}
