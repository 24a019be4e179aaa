/*
 * Plays a buff's particle effect for one phase (add, update or delete) on a parent object and ends
 * the effect when that phase's duration is reached. SetParameters takes the parent, buff id and
 * phase from keys 2, 3 and 4. Once the base effect timer passes the shared update delay, Update
 * resolves the effect name and duration from BuffManager. It then instantiates the prefab under
 * the parent, with particle speed scaled by FightEffectSpeedScale. On each frame after that, it
 * compares elapsed time to the duration to destroy the instance and raise FightEffectDone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Script.Effect.Fight
{
    internal class BuffPlayEffect : FightEffectBase
    {
        public enum BuffPlayEffectParameters : byte
        {
            BuffPlayParent = 2,
            BuffPlayId = 3,
            BuffPlayType = 4,
            Unknown = 5,
        }

        private int mBuffPlayType;
        private int mBuffPlayId;
        private GameObject mParticleParent;
        private GameObject mEffectPrefab;
        private float mAddTime;
        private bool mParticleSwitch = true;
        private GameObject mParticleObj;
        private string mParticleName = string.Empty;
        /// <summary>
        /// Default duration of 1, kept when the buff id is unknown or the play type matches no
        /// phase.
        /// </summary>
        private float mParticleTime = 1f;
        private Vector3 mParticlePos = Vector3.zero;
        private Vector3 mParticleScale = new Vector3(1f, 1f, 1f);

        public GameObject ParticleParent
        {
            get { return mParticleParent; }
            set { mParticleParent = value; }
        }

        public string ParticleName
        {
            get { return mParticleName; }
            set { mParticleName = value; }
        }

        public float ParticleTime
        {
            get { return mParticleTime; }
            set { mParticleTime = value; }
        }

        public Vector3 ParticlePos
        {
            get { return mParticlePos; }
            set { mParticlePos = value; }
        }

        public Vector3 ParticleScale
        {
            get { return mParticleScale; }
            set { mParticleScale = value; }
        }

        public override void SetParameters(Dictionary<byte, object> parameters)
        {
            base.SetParameters(parameters);

            // Keys that are absent leave the previous values in place.
            if (parameters.ContainsKey((byte)BuffPlayEffectParameters.BuffPlayParent))
                mParticleParent = (GameObject)parameters[(byte)BuffPlayEffectParameters.BuffPlayParent];

            if (parameters.ContainsKey((byte)BuffPlayEffectParameters.BuffPlayId))
                mBuffPlayId = (int)parameters[(byte)BuffPlayEffectParameters.BuffPlayId];

            if (parameters.ContainsKey((byte)BuffPlayEffectParameters.BuffPlayType))
                mBuffPlayType = (int)parameters[(byte)BuffPlayEffectParameters.BuffPlayType];
        }

        private void initBuffInfo()
        {
            BuffEffectInfo buffEffectInfo = BuffManager.getInstance().GetBuffEffectInfo(mBuffPlayId);
            // An unknown buff id leaves ParticleName and ParticleTime unchanged.
            if (buffEffectInfo == null)
                return;

            switch (mBuffPlayType)
            {
                case (int)BuffEffectInfo.BuffEffectType.TypeAdd:
                    ParticleName = buffEffectInfo.sAddEffect;
                    ParticleTime = buffEffectInfo.fAddTime;
                    break;
                case (int)BuffEffectInfo.BuffEffectType.TypeUpdate:
                    ParticleName = buffEffectInfo.sUpdateEffect;
                    ParticleTime = buffEffectInfo.fUpdateTime;
                    break;
                case (int)BuffEffectInfo.BuffEffectType.TypeDelete:
                    ParticleName = buffEffectInfo.sDelEffect;
                    ParticleTime = buffEffectInfo.fDelTime;
                    break;
            }
        }

        private void Update()
        {
            if (!Active)
                return;

            UpdateEffectTimer();

            // Nothing below runs until the effect timer reaches the shared delay in
            // mEffectUpdateTime.
            if (mEffectTimer < FightEffectBase.mEffectUpdateTime)
                return;

            // mParticleSwitch is cleared only after a prefab loads, so a missing prefab is retried
            // on every later frame.
            if (mParticleSwitch)
            {
                initBuffInfo();
                mEffectPrefab = Resources.Load(ParticleName) as GameObject;
                if (mEffectPrefab != null)
                {
                    GameObject particleObj = (GameObject)Object.Instantiate(mEffectPrefab, transform.localPosition, transform.localRotation);
                    // ParticleParent must be set through the parameters before this runs. The
                    // object's name is built from the parent's name; it is removed later through
                    // the stored reference.
                    particleObj.transform.parent = ParticleParent.transform;
                    string parentName = particleObj.transform.parent.name;
                    particleObj.name = parentName + "_" + mParticleName;
                    mParticleObj = particleObj;
                    particleObj.transform.localPosition = ParticlePos;
                    particleObj.transform.localScale = ParticleScale;
                    mParticleSwitch = false;

                    ParticleSystem[] particleSystems = particleObj.GetComponentsInChildren<ParticleSystem>();
                    if (particleSystems != null)
                    {
                        foreach (ParticleSystem particleSystem in particleSystems)
                        {
                            if (particleSystem != null)
                                particleSystem.playbackSpeed = FightEffectManager.GetInst().FightEffectSpeedScale;
                        }
                    }
                }
            }

            // A duration of 9999 ends the effect at once but keeps the particle instance on the
            // parent.
            if (mParticleTime == 9999f)
            {
                Active = false;
                FightEffectDone(HashCode);
                if (mEffectTime <= 0f)
                    ActiveEventEffect(3);
                return;
            }

            // The stored instance is removed, not another object with the same parent and
            // effect name.
            if (mDeltaTime + mAddTime >= ParticleTime)
            {
                GameObject particleObj = mParticleObj;
                if (particleObj != null)
                    Object.DestroyImmediate(particleObj);

                Active = false;
                FightEffectDone(HashCode);
                // ActiveEventEffect(3) is raised on completion only when no mEffectTime was set.
                // Otherwise, ActiveEventEffect(2) below is raised while the effect runs.
                if (mEffectTime <= 0f)
                    ActiveEventEffect(3);
                return;
            }

            // Reached only while the particle is still running; the 0.0001 margin requires elapsed
            // time to be past mEffectTime.
            if (Active && mEffectTime > 0f && mDeltaTime - mEffectTime >= 0.0001f)
            {
                ActiveEventEffect(2);
            }
        }
    }
}
