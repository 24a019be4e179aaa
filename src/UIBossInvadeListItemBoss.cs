using UnityEngine;

public class UIBossInvadeListItemBoss : MonoBehaviour
{
}
