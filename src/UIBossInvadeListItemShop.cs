using UnityEngine;

public class UIBossInvadeListItemShop : MonoBehaviour
{
}
