/*
 * Drives the alpha of a particle system's material from a curve for a set time after each enable:
 * OnEnable stamps the start time and fetches the material that Update then writes to.
 */
using UnityEngine;

public class CEffectAlpha :MonoBehaviour {
    public float PlayTime
    {
        get { return m_iPlayTime; }
        set { m_iPlayTime = value; }
    }
    public AnimationCurve Curve
    {
        get { return m_Curve; }
        set { m_Curve = value; }
    }
    
    public float m_iPlayTime;
    public AnimationCurve m_Curve;
    public ParticleSystem m_objectMaterial;
    
    Material m_MatEffect;

    float m_fCurrentTime;
	void OnEnable () {
        m_fCurrentTime = Time.time;
        
        m_MatEffect = m_objectMaterial.renderer.material;
        UIDebug.LogError("m_MatEffect:::" + m_MatEffect);
	}
    
	void Update () {
        // Progress is elapsed time over PlayTime; e.g. 1 s into a 2 s PlayTime gives 0.5 as the
        // curve input, and past 1.0 the writes stop, so the last color stays.
        if (((Time.time - m_fCurrentTime)) / m_iPlayTime <= 1.0f)
        {
            if(m_MatEffect != null)
            {
                m_MatEffect.SetColor("_TweenColor",new Color(1,1,1,m_Curve.Evaluate((Time.time - m_fCurrentTime) / m_iPlayTime)));
            UIDebug.LogError("_TweenColor:::" + m_MatEffect.GetColor("_TweenColor"));
            }
        }
	}
}
