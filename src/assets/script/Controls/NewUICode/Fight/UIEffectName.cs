/*
 * Puts a named texture onto two lists of particle systems. For each non-null particle system it
 * copies the renderer's material, sets the named texture as _MainTex and its "_no" variant as
 * _AlphaTex when each one loads, and assigns the copy back to the renderer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Controls.NewUICode.Fight
{
    internal class UIEffectName:MonoBehaviour
    {
        public List<ParticleSystem> nameImageList1 = new List<ParticleSystem>();
        public List<ParticleSystem> nameImageList2 = new List<ParticleSystem>();

        public void setName1Image(string sNameImage)
        {
            setNameImage(nameImageList1, sNameImage);
        }

        public void setName2Image(string sNameImage)
        {
            setNameImage(nameImageList2,sNameImage);
        }

        private void setNameImage(List<ParticleSystem> nameImageList, string sNameImage)
        {
            foreach (var nameImage in nameImageList)
            {
                if (nameImage != null)
                {
                    // Textures are loaded again for each particle system; a failed load keeps the
                    // copied material's existing texture.
                    Texture2D nameImageTexture = UIHelper.LoadTextureByName(sNameImage,ResUse.EmNormal);
                    Material material = new Material(nameImage.renderer.material);
                    if (nameImageTexture != null)
                    {
                        material.SetTexture("_MainTex", nameImageTexture);
                    }
                    Texture2D nameImageTexture2 = UIHelper.LoadTextureByName(sNameImage + "_no",ResUse.EmNormal);
                    if (nameImageTexture2 != null)
                    {
                        material.SetTexture("_AlphaTex", nameImageTexture2);
                    }
                    nameImage.renderer.material = material;
                }
            }
        }
    }
}
