/*
 * Moves an object from StartPos toward StopPos in discrete steps and spawns two effect prefabs
 * where it lands. Setting Open to true starts the motion, and Start clears Open first. Once the
 * object lands, the spawned number effect is pulled toward ObjectTf on each frame while its
 * LinesInAir emitter grows. parController finds two named child emitters by name and resizes
 * either one by index.
 */
using UnityEngine;


public class move : IgnoreTimeScale
{
    public Vector3 StartPos = Vector3.zero;
    public Vector3 StopPos = Vector3.zero;

    public float SpeedScale;

    public Vector3 Speed = Vector3.zero;

    public bool Open;

    public GameObject DownEffect;

    public GameObject NumberEffect;

    public GameObject Label;

    public GameObject Audio;

    public bool initialize;

    public int Curr;

    public Vector3 ObjectTf = Vector3.zero;

    private float dx;

    private float dy;

    private float StopSpeed;

    private float Corry;

    public float AnimSpeed = 0.5f;

    private parController Effect_No;

    public float effectTime;//特效时间

    public float mEffectTimer;

    // Use this for initialization
    void Start()
    {
        Open = false;
    }


    public void Reset()
    {
        this.transform.localPosition = StartPos;
    }

    // Update is called once per frame
    void Update()
    {
        if (Open == true)
        {
            mEffectTimer += this.UpdateRealTimeDelta();

            // Steps are paced by unscaled time. With AnimSpeed 0.5, a step happens once more than
            // 0.55 s has built up, and the timer then resets to 0.
            if(mEffectTimer - AnimSpeed > 0.05f)
            {
                mEffectTimer = 0f;

                // Snaps to StartPos only on the first step. Once initialize is true, later runs
                // continue from the current position.
                if (initialize == false)
                {
                    this.transform.localPosition = StartPos;

                    initialize = true;
                }

                // Each step adds Speed*SpeedScale. For example, Speed (0,-10,0) with SpeedScale 2
                // moves the object 20 units down. Only y is tested against StopPos, so stopping
                // requires a y component that decreases.
                Vector3 Temp = this.transform.localPosition + Speed * SpeedScale;

                this.transform.localPosition = Temp;

                if (Temp.y <= StopPos.y)
                {
                    this.transform.localPosition = StopPos;

                    Open = false;

                    // World z is forced to -1 before the two prefabs are instantiated at this
                    // position.
                    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -1f);

                    GameObject mg = (GameObject)Instantiate(NumberEffect, this.transform.position, this.transform.rotation);
                    // If the spawned prefab has no parController, Effect_No is null and the follow
                    // block below is skipped.
                    Effect_No = mg.GetComponent<parController>();

                    Instantiate(DownEffect, this.transform.position, this.transform.rotation);
                }
            }

        }
       

        if (Effect_No != null)
        {
            // effectTime serves as the Lerp factor and rises by 0.01 per frame. Starting from 0,
            // the first frame leaves the effect in place, and by 1 the effect lands on ObjectTf.
            // Index 1 grows the LinesInAir emitter, whose max size is 0.05+effectTime.
            if (Vector3.Distance(ObjectTf, Effect_No.transform.localPosition) > 0.05)
            {
                Effect_No.transform.localPosition = Vector3.Lerp(Effect_No.transform.localPosition, ObjectTf, effectTime);
                Effect_No.SetEmitterScale(1, 0.05f + effectTime * 0.001f, 0.05f + effectTime);
                effectTime = effectTime + 0.01f;
            }
        }
    }
}

public class parController : MonoBehaviour
{
    ParticleEmitter mP1;
    ParticleEmitter mP2;

    // Use this for initialization
    void Start()
    {
        ParticleEmitter[] ArrayParticleEmitter = GetComponentsInChildren<ParticleEmitter>();

        foreach (ParticleEmitter part in ArrayParticleEmitter)
        {
            if (part != null)
            {
                // Names must match exactly, and when a name appears more than once the last
                // matching emitter is kept.
                if (part.name.CompareTo("HalfcirclesOnGround") == 0)
                {
                    mP1 = part;
                }

                if (part.name.CompareTo("LinesInAir") == 0)
                {
                    mP2 = part;
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Index 0 sizes HalfcirclesOnGround and index 1 sizes LinesInAir. Any other index, or an
    /// emitter that was not found, changes nothing.
    /// </summary>
    public void SetEmitterScale(int index, float sizeMin, float sizeMax)
    {
        switch (index)
        {
            case 0:
                if (mP1 != null)
                {
                    mP1.minSize = sizeMin;
                    mP1.maxSize = sizeMax;
                }
                break;

            case 1:
                if (mP2 != null)
                {
                    mP2.minSize = sizeMin;
                    mP2.maxSize = sizeMax;
                }
                break;
        }
    }
}
