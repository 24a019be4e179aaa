/*
 * Shared fade effects for NGUI widgets, made by adding and setting up tween components on the
 * target objects. The FadeOut and DelFadeOut methods without a time use TweenColorFade. That tween
 * runs from "from" to "to" over the first half of its duration and back over the second, so a
 * two-second Loop pulses alpha from 1 to 0 and back every two seconds. The other FadeIn and
 * FadeOut overloads set single-run tweens. The GameObject overloads only affect direct children,
 * never deeper descendants.
 */
using System;
using UnityEngine;

namespace Assets.Script.Controls.NewUICode.UICoumon
{
    public class UIEffectHelper
    {
        public UIEffectHelper()
        {
        }

        /// <summary>
        /// The single shared instance returned by getInstance.
        /// </summary>
        public static UIEffectHelper uiEffectHelper = new UIEffectHelper();

        public static UIEffectHelper getInstance()
        {
            return uiEffectHelper;
        }

        public void FadeOut(UIWidget widget)
        {
            TweenColorFade af = widget.gameObject.GetComponent<TweenColorFade>();
            if (af != null)
            {
                // Removed at once so that the new component added next is the only fade on the
                // object.
                UnityEngine.Object.DestroyImmediate(af);
            }
            af = widget.gameObject.AddComponent<TweenColorFade>();
            // The colors keep the widget's RGB as it is at call time and change only the alpha.
            af.from = new Color(widget.color.r, widget.color.g, widget.color.b, 1);
            af.to = new Color(widget.color.r, widget.color.g, widget.color.b, 0);
            af.style = UITweener.Style.Loop;
            af.duration = 2;
        }

        public void DelFadeOut(UIWidget widget)
        {
            TweenColorFade af = widget.gameObject.GetComponent<TweenColorFade>();
            if (af != null)
            {
                af.enabled = false;
                UnityEngine.Object.DestroyImmediate(af);
            }
        }

        public void FadeIn(UIWidget widget)
        {
            // GetComponent<TweenColor> also matches a TweenColorFade, because that class derives
            // from TweenColor, so a fade left by FadeOut is reused and reset here.
            TweenColor af = widget.gameObject.GetComponent<TweenColor>();
            if (af == null)
            {
                af = widget.gameObject.AddComponent<TweenColor>();
            }

            af.from = new Color(widget.color.r, widget.color.g, widget.color.b, 0);
            af.to = new Color(widget.color.r, widget.color.g, widget.color.b, 1);
            af.style = UITweener.Style.Once;
            af.duration = 0.2f;
        }

        public TweenColor FadeOut(UIWidget widget, float fTime)
        {
            TweenColor af = widget.gameObject.GetComponent<TweenColor>();
            
            if (af == null)
            {
                af = widget.gameObject.AddComponent<TweenColor>();
            }

            af.from = new Color(widget.color.r, widget.color.g, widget.color.b, 1);
            af.to = new Color(widget.color.r, widget.color.g, widget.color.b, 0);
            af.style = UITweener.Style.Once;
            af.duration = fTime;

            // Returned so the caller can work with the tween it set up.
            return af;
        }

        public void FadeIn(GameObject obj)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject temper = obj.transform.GetChild(i).gameObject;

                UISprite s = temper.GetComponent<UISprite>();
                if (s == null)
                {
                    // Children without a UISprite are skipped.
                    continue;
                }

                TweenColorFade af = temper.GetComponent<TweenColorFade>();
                if (af == null)
                {
                    af = temper.gameObject.AddComponent<TweenColorFade>();
                }

                af.from = new Color(s.color.r, s.color.g, s.color.b, 0);
                af.to = new Color(s.color.r, s.color.g, s.color.b, 1);
                // With TweenColorFade set to Once, alpha goes from 0 to 1 by 0.1 s and back to 0
                // at 0.2 s.
                af.style = UITweener.Style.Once;
                af.duration = 0.2f;
            }
        }

        public void FadeOut(GameObject obj)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject temper = obj.transform.GetChild(i).gameObject;

                UISprite s = temper.GetComponent<UISprite>();
                if (s != null)
                {

                    TweenColorFade af = temper.GetComponent<TweenColorFade>();
                    if (af == null)
                    {
                        af = temper.gameObject.AddComponent<TweenColorFade>();
                    }

                    af.from = new Color(s.color.r, s.color.g, s.color.b, 1);
                    af.to = new Color(s.color.r, s.color.g, s.color.b, 0);
                    af.style = UITweener.Style.Loop;
                    af.duration = 2;
                }

                // A child with both a sprite and a label shares one TweenColorFade; this block
                // runs last, so the label's color sets "from" and "to".
                UILabel l = temper.GetComponent<UILabel>();
                if(l != null)
                {
                    TweenColorFade af = temper.GetComponent<TweenColorFade>();
                    if (af == null)
                    {
                        af = temper.gameObject.AddComponent<TweenColorFade>();
                    }

                    af.from = new Color(l.color.r, l.color.g, l.color.b, 1);
                    af.to = new Color(l.color.r, l.color.g, l.color.b, 0);
                    af.style = UITweener.Style.Loop;
                    af.duration = 2;
                }
            }
        }

        public void DelFadeOut(GameObject obj)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject temper = obj.transform.GetChild(i).gameObject;

                TweenColorFade af = temper.GetComponent<TweenColorFade>();
                if (af != null)
                {
                    // Destroy waits until the end of the frame, unlike the DestroyImmediate used
                    // in the widget overload.
                    UnityEngine.Object.Destroy(af);
                }

                UIHelper.FadeAllChild(temper, 1);

            }
        }
    }
}
