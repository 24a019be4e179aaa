/*
 * Has no behaviour of its own: it only holds lists of red and blue head textures, and of each
 * side's success and failure objects for a result view. Unity serializes these public fields, so
 * they can be filled in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Effect.Fight.FightEffect;

namespace Assets.Script.Effect.Fight.FightEffect
{
    class GhostEffect : MonoBehaviour
    {
        #region 战斗信息
        public List<UITexture> mRedHeadList = new List<UITexture>();
        public List<UITexture> mBlueHeadList = new List<UITexture>(); 
        #endregion

        #region 结果页面信息
        //成功
        public List<GameObject> mRedSucList = new List<GameObject>();
        public List<GameObject> mBlueSucList = new List<GameObject>();
        //失败
        public List<GameObject> mRedFaildList = new List<GameObject>();
        public List<GameObject> mBlueFaildList = new List<GameObject>(); 
        #endregion
    }
}
