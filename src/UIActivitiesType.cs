/*
 * Holds an activity type set on the component and exposes it through a read-only property.
 */
using UnityEngine;

public class UIActivitiesType : MonoBehaviour
{
    public ActivitiesManager.E_ActicitiesType activitiesType;

    public ActivitiesManager.E_ActicitiesType ActivitiesType
    {
        get { return activitiesType; }
    }
}
