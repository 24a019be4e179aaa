/*
 * Animates two head icons along a horizontal track, red on the left and blue on the right, and
 * handles the battle-skip button. moveHead takes new positions and speeds, sends back to its side
 * any head sitting in the middle, computes a duration and arms Update. On the first armed frame
 * the start and end points are recorded; on later frames both heads are moved by real time until
 * the duration is reached. endMove then snaps one head to the centre. Positions are local x
 * values, with the sides at ±320 and the nearest track points at ±90.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using UnityEngine;

namespace Assets.Script.Controls.NewUICode.Fight
{

    public class UIFightSpeed : IgnoreTimeScale{
        public const float fBlueSidePos = 320f;
        public const float fBlueEndPos = 90f;
        public const float fRedSidePos = -320f;
        public const float fRedEndPos = -90f;
        /// <summary>
        /// Duration in seconds of the current move. calMoveTime sets it to at most 0.5, and
        /// moveHead returns it.
        /// </summary>
        private float mMoveTime = 0.5f;
        /// <summary>
        /// True when the red head is the one sent to the centre. moveHead sets it from nRedPos ==
        /// 100, and resetHead clears it.
        /// </summary>
        protected bool bRedInEnd = true;
        public int nRedInitSpeed;
        public int nBlueInitSpeed;
        public GameObject mBlueHead;
        public UISprite mBlueHeadTexture;
        public GameObject mBlueHeadKuang;
        public GameObject mRedHead;
        public UISprite mRedHeadTexture;
        public GameObject mRedHeadKuang;
        private float mBlueMoveDis;
        private float mRedMoveDis;
        public GameObject mRedEffectPos;
        public GameObject mBlueEffectPos;
        /// <summary>
        /// Per-side time factors from calEndTime. The side with the higher initial speed gets 0.5,
        /// and the slower side a proportionally larger value.
        /// </summary>
        private float mRedMoveEndTime;
        private float mBlueMoveEndTime;
        private const float nMidSize = 74f;
        private const float mMidY = 19f;
        private const float mOtherSize = 40f;
        private const float mOtherY = 8f;
        private const float fDefaultTime = 0.5f;
        private bool bFirstExe = true;
        protected float nRedStartPos;
        protected float nRedEndPos;
        protected float nBlueStartPos;
        protected float nBlueEndPos;
        private float fExeTime;
        /// <summary>
        /// Set to true when moveHead receives a position of 100. Nothing in this class sets them
        /// back to false.
        /// </summary>
        protected bool bRedGoingHome;
        protected bool bBlueGoingHome;
        private bool bExe;
        public List<GameObject> mBlueStarList = new List<GameObject>();
        public List<float> mBlueStarPosList = new List<float>();
        public List<float> mBlueDefaultPosList = new List<float>();
        public List<GameObject> mRedStarList = new List<GameObject>();
        public List<float> mRedStarPosList = new List<float>();
        public List<float> mRedDefaultPosList = new List<float>();
        /// <summary>
        /// Positions on the 0 to 100 scale that startMove uses. They are also the inputs for the
        /// StartTest path in Update.
        /// </summary>
        public int nRedPos = -1;
        public int nBluePos = -1;
        public bool StartTest;

        public GameObject mClickPanel;
        public GameObject mClickSkipBtn;
        public UILock mLockSkipBtn;
        /// <summary>
        /// Set through SetCanShowSkipBtn. While it is false, clicks on mClickPanel do nothing.
        /// </summary>
        private bool bCanShowSkipBtn;

        private void Start()
        {
            // Records the star positions. The red lists are read over the blue list's index range,
            // so mRedStarList must hold at least as many entries as mBlueStarList.
            for (int i = 0; i < mBlueStarList.Count; i++)
            {
                mBlueStarPosList.Add(mBlueStarList[i].transform.localPosition.x);
                mBlueDefaultPosList.Add(mBlueStarList[i].transform.localPosition.x);
                mRedStarPosList.Add(mRedStarList[i].transform.localPosition.x);
                mRedDefaultPosList.Add(mRedStarList[i].transform.localPosition.x);
            }

            if (mClickPanel != null)
            {
                UIEventListener.Get(mClickPanel).onClick = this.OnClickPanel;
            }
            if (mClickSkipBtn != null)
            {
                UIEventListener.Get(mClickSkipBtn).onClick = this.OnClickSkipBtn;
            }
        }

        private void Update(){
            // Setting StartTest replays moveHead once with the serialized field values.
            if (this.StartTest){
                this.moveHead(this.nRedPos,this.nBluePos,this.nRedInitSpeed,this.nBlueInitSpeed);
                this.StartTest = false;
            }
            if (!this.bExe){
                return;
            }
            // The first armed frame only captures start and end points. Its real-time delta is
            // read and dropped, so fExeTime counts from this frame on.
            if (this.bFirstExe){
                this.startMove();
                this.UpdateRealTimeDelta();
                this.bFirstExe = false;
            }
            else{
                this.fExeTime += this.UpdateRealTimeDelta();
                this.setHeadPos();
                if (this.fExeTime >= this.mMoveTime){
                    // endMove also clears bExe, which stops this branch from the next frame on.
                    this.endMove();
                }
            }
        }

        private void startMove(){
            this.nBlueStartPos = this.mBlueHead.transform.localPosition.x;
            this.nRedStartPos = this.mRedHead.transform.localPosition.x;
            for (int i = 0; i < this.mBlueStarList.Count; i++){
                this.mBlueStarPosList[i] = this.mBlueStarList[i].transform.localPosition.x;
                this.mRedStarPosList[i] = this.mRedStarList[i].transform.localPosition.x;
            }

            // Only the head bound for its own side gets a computed end. The head bound for the
            // centre aims at ±90 here and endMove snaps it to 0. For blue, nBluePos 50 gives 90 +
            // 230 × 50 / 100 = 205, 100 gives 90, and 0 or less clamps to 320.
            if (this.bRedInEnd){
                this.nRedEndPos = fRedEndPos;
                this.nBlueEndPos = 90f + 230f * (float)(100 - this.nBluePos) / 100f;
                this.nBlueEndPos = Math.Min(320f, Math.Max(90f, this.nBlueEndPos));
            }
            else{
                this.nBlueEndPos = 90f;
                // The red mirror of the blue formula: nRedPos 60 gives -90 - 230 × 40 / 100 =
                // -182, clamped to the range -320 to -90.
                this.nRedEndPos = -90f + -230f * (float)(100 - this.nRedPos) / 100f;
                this.nRedEndPos = Math.Max(-320f, Math.Min(-90f, this.nRedEndPos));
            }

            // These distances are kept for setStarPos, which shifts the stars by the same fraction
            // of the move.
            this.mRedMoveDis = this.nRedEndPos - this.nRedStartPos;
            this.mBlueMoveDis = this.nBlueEndPos - this.nBlueStartPos;
            this.UpdateRealTimeDelta();
        }

        public void setRedTexture(int sRoleIcon){
            this.setRoleIcon(this.mRedHeadTexture.gameObject, sRoleIcon);
        }

        public void setBlueTexture(int sRoleIcon){
            this.setRoleIcon(this.mBlueHeadTexture.gameObject, sRoleIcon);
        }

        public void resetHead(){
            // Puts both heads back at their sides at the small size with the frame objects shown.
            // Both heads take the red head's z.
            this.bRedInEnd = false;
            Vector3 localPosition = this.mRedHead.transform.localPosition;
            this.mRedHead.transform.localPosition = new Vector3(-320f, 8f, localPosition.z);
            // Dividing by the icon's own scale cancels it in the parent, so the icon's combined
            // scale is 40 on x and y. endMove uses 74 at the centre.
            this.mRedHeadTexture.gameObject.transform.parent.localScale = new Vector3(40f / this.mRedHeadTexture.gameObject.transform.localScale.x, 40f / this.mRedHeadTexture.gameObject.transform.localScale.y, 1f);
            this.mRedHeadKuang.SetActive(true);
            this.mBlueHeadTexture.gameObject.transform.parent.localScale = new Vector3(40f / this.mBlueHeadTexture.gameObject.transform.localScale.x, 40f / this.mBlueHeadTexture.gameObject.transform.localScale.y, 1f);
            this.mBlueHead.transform.localPosition = new Vector3(320f, 8f, localPosition.z);
            this.mBlueHeadKuang.SetActive(true);
        }

        protected void setSpeed(int nRedSpeed, int nBlueSpeed){
            this.nRedPos = nRedSpeed;
            this.nBluePos = nBlueSpeed;
        }

        public void start(){
            this.bExe = true;
            this.bFirstExe = true;
            this.fExeTime = 0f;
        }

        protected void checkPosition(){
            // A head within one unit of x = 0 is the one the last endMove left in the centre. It
            // is sent back to its side before the next move is timed.
            if (Math.Abs(this.mBlueHead.transform.localPosition.x) < 1f){
                Vector3 localPosition = this.mBlueHead.transform.localPosition;
                this.mBlueHead.transform.localPosition = new Vector3(320f, 8f, localPosition.z);
                this.mBlueHeadTexture.gameObject.transform.parent.localScale = new Vector3(40f / this.mBlueHeadTexture.gameObject.transform.localScale.x, 40f / this.mBlueHeadTexture.gameObject.transform.localScale.y, 1f);
                this.mBlueHeadKuang.SetActive(true);
            }

            if (Math.Abs(this.mRedHead.transform.localPosition.x) < 1f){
                Vector3 localPosition2 = this.mRedHead.transform.localPosition;
                this.mRedHead.transform.localPosition = new Vector3(-320f, 8f, localPosition2.z);
                this.mRedHeadTexture.gameObject.transform.parent.localScale = new Vector3(40f / this.mRedHeadTexture.gameObject.transform.localScale.x, 40f / this.mRedHeadTexture.gameObject.transform.localScale.y, 1f);
                this.mRedHeadKuang.SetActive(true);
            }
        }

        public float moveHead(int nRedPos, int nBluePos, int nRedInitSpeed, int nBlueInitSpeed){
            // Only nRedPos decides the direction. A value of 100 sends red to the centre, and any
            // other value sends blue there, whatever nBluePos is.
            this.bRedInEnd = (nRedPos == 100);
            if (!this.bRedGoingHome){
                this.bRedGoingHome = (nRedPos == 100);
            }
            if (!this.bBlueGoingHome){
                this.bBlueGoingHome = (nBluePos == 100);
            }
            this.setSpeed(nRedPos, nBluePos);
            this.checkPosition();
            // checkPosition must run first, because calMoveTime reads the head's current x to size
            // the duration.
            this.calEndTime(nRedInitSpeed, nBlueInitSpeed);
            this.calMoveTime();
            this.start();
            return this.mMoveTime;
        }

        protected void calEndTime(int nRedInitSpeed, int nBlueInitSpeed){
            // For example, red 200 and blue 100 give red 0.5 and blue 0.5 × 200 / 100 = 1.0. A
            // slower side with speed 0 falls back to 0.5.
            if (nRedInitSpeed == nBlueInitSpeed){
                this.mRedMoveEndTime = 0.5f;
                this.mBlueMoveEndTime = 0.5f;
            }
            else if (nRedInitSpeed > nBlueInitSpeed){
                this.mRedMoveEndTime = 0.5f;
                if (nBlueInitSpeed != 0){
                    this.mBlueMoveEndTime = 0.5f * (float)nRedInitSpeed / (float)nBlueInitSpeed;
                }
                else{
                    this.mBlueMoveEndTime = 0.5f;
                }
            }
            else{
                this.mBlueMoveEndTime = 0.5f;
                if (nRedInitSpeed != 0){
                    this.mRedMoveEndTime = 0.5f * (float)nBlueInitSpeed / (float)nRedInitSpeed;
                }
                else{
                    this.mRedMoveEndTime = 0.5f;
                }
            }
        }

        protected void calMoveTime(){
            float num = (!this.bRedInEnd) ? this.mBlueMoveEndTime : this.mRedMoveEndTime;
            float num2 = (!this.bRedInEnd) ? Math.Abs(this.mBlueHead.transform.localPosition.x) : Math.Abs(this.mRedHead.transform.localPosition.x);
            // The duration scales with the centre-bound head's distance from x = 0 over 230 units.
            // Red at -184 with a factor of 0.5 gives 0.5 × 184 / 230 = 0.4. A head at ±320 gives
            // about 0.696, which is clamped to 0.5.
            this.mMoveTime = num * num2 / Math.Abs(230f);
            this.mMoveTime = Math.Max(0f, Math.Min(0.5f, this.mMoveTime));
        }

        private void setRoleIcon(GameObject head, int sRoleIcon){
            UIHelper.SetHeadIconSprite(head, sRoleIcon);
        }

        private void setHeadPos(){
            // Linear interpolation from start to end by fExeTime / mMoveTime. Red only moves
            // rightward: if the new x would be less than the current one, the move ends at once.
            // Blue below mirrors this and only moves leftward.
            float num = this.nRedStartPos + (this.nRedEndPos - this.nRedStartPos) * this.fExeTime / this.mMoveTime;
            if (num >= this.mRedHead.transform.localPosition.x){
                this.mRedHead.transform.localPosition = new Vector3(num, this.mRedHead.transform.localPosition.y, this.mRedHead.transform.localPosition.z);
            }
            else{
                this.endMove();
            }

            num = this.nBlueStartPos + (this.nBlueEndPos - this.nBlueStartPos) * this.fExeTime / this.mMoveTime;
            if (num <= this.mBlueHead.transform.localPosition.x){
                this.mBlueHead.transform.localPosition = new Vector3(num, this.mBlueHead.transform.localPosition.y, this.mBlueHead.transform.localPosition.z);
            }
            else{
                this.endMove();
            }
        }

        private void setStarPos(){
            // Stars shift by the same fraction of the head's distance. A blue star whose x reaches
            // 0 or more is pushed a further 320: a recorded -20 plus an offset of 50 gives 30,
            // then 350. Red does the reverse for x at or below 0.
            float num = this.mBlueMoveDis * this.fExeTime / this.mMoveTime;
            float num2 = 0f;
            Vector3 localPosition = Vector3.zero;
            for (int i = 0; i < this.mBlueStarList.Count; i++)
            {
                num2 = this.mBlueStarPosList[i];
                num2 += num;
                if (num2 >= 0f)
                {
                    num2 += 320f;
                }
                localPosition = this.mBlueStarList[i].transform.localPosition;
                this.mBlueStarList[i].transform.localPosition = new Vector3(num2, localPosition.y, localPosition.z);
            }
            num = this.mRedMoveDis * this.fExeTime / this.mMoveTime;
            num2 = 0f;
            for (int j = 0; j < this.mRedStarList.Count; j++)
            {
                num2 = this.mRedStarPosList[j];
                num2 += num;
                if (num2 <= 0f)
                {
                    num2 += -320f;
                }
                localPosition = this.mRedStarList[j].transform.localPosition;
                this.mRedStarList[j].transform.localPosition = new Vector3(num2, localPosition.y, localPosition.z);
            }
        }


        public void endMove() {
            // The centre-bound head is snapped to (0, 19) at size 74 with its frame hidden. The
            // other head is placed at its computed end x on y = 8.
            if (this.bRedInEnd){
                var units = this.mRedHead.transform.position;
                this.mRedHead.transform.localPosition = new Vector3(0f, 19f,units.z);
                this.mRedHeadTexture.gameObject.transform.parent.localScale = new Vector3(74f / this.mRedHeadTexture.gameObject.transform.localScale.x, 74f / this.mRedHeadTexture.gameObject.transform.localScale.y, 1f);
                this.mRedHeadKuang.SetActive(false);
                this.mBlueHead.transform.localPosition = new Vector3(this.nBlueEndPos, 8f, units.z);
            }
            else{
                var units = this.mBlueHead.transform.position;

                this.mBlueHead.transform.localPosition = new Vector3(0f, 19f, units.z);
                this.mBlueHeadTexture.gameObject.transform.parent.localScale = new Vector3(74f / this.mBlueHeadTexture.gameObject.transform.localScale.x, 74f / this.mBlueHeadTexture.gameObject.transform.localScale.y, 1f);
                this.mBlueHeadKuang.SetActive(false);
                this.mRedHead.transform.localPosition = new Vector3(this.nRedEndPos, 8f, units.z);
            }
            // Resetting these lets the next start() begin again with a fresh startMove.
            this.bExe = false;
            this.bFirstExe = true;
            this.fExeTime = 0f;
        }

        protected void OnClickPanel(GameObject mObj)
        {
            // The skip button is toggled on each panel click, but only after
            // SetCanShowSkipBtn(true).
            if (!bCanShowSkipBtn)
            {
                return;
            }
            mClickSkipBtn.SetActive(!mClickSkipBtn.activeSelf);
        }

        protected void OnClickSkipBtn(GameObject mObj)
        {
            // Task and PVP battles get extra checks, while other battle reasons skip at once. A
            // locked button passes the click to the lock and stops.
            if (BattleManager.GetInst().GetBattleReason() == BattleReason.Battle_ForTask || BattleManager.GetInst().GetBattleReason() == BattleReason.Battle_ForPVP)
            {
                if (mLockSkipBtn.IsLockTool())
                {
                    mLockSkipBtn.ClickLockSprite(null);
                    return;
                }

                // Below 3 stars at fight start, a skip needs CurrentZhen of at least 2 and equal
                // GetZhenResult values for 0 and 1. Otherwise a CanNotSkipBattle error is shown.
                if (BattleManager.GetInst().StarLevOnFightStart < 3)
                {
                    if (FightManager.GetInst().CurrentZhen >= 2)
                    {
                        if (BattleManager.GetInst().GetCurrentBattle().GetZhenResult(0) !=
                            BattleManager.GetInst().GetCurrentBattle().GetZhenResult(1))
                        {
                            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CanNotSkipBattle, DialogType.Error);
                            return;
                        }
                    }
                    else
                    {
                        UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CanNotSkipBattle, DialogType.Error);
                        return;
                    }
                }
            }

            // The skip button is hidden before FightSimulator.OnSkip runs.
            mClickSkipBtn.SetActive(false);
            FightSimulator.GetInstance().OnSkip();
        }

        public void SetCanShowSkipBtn(bool bCanShowSkipBtn)
        {
            this.bCanShowSkipBtn = bCanShowSkipBtn;
        }
    }
}
