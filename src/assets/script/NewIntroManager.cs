/*
 * Tracks progress through the new-player guide. Guide steps are grouped into areas, which are ID
 * ranges, and the progress of every area is packed into one integer, mNewIntro, on the character
 * info. AnalyseNewIntro unpacks that integer into each area's mValue, and FormatNewIntro packs the
 * values back. EndOneIntro and GoStep use an area's mValue and the step table to decide whether to
 * raise the completion-check or start events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CardGame;

namespace Assets.Script
{

	public class NewIntroInfo
	{
		public int mID;
		public int mJumpID;
		public int mServerAgree;
		public int mDoType;
		public int mDoValue;
		public int mHeadID;
		public int mHeadX;
		public int mHeadY;
		public String mSayName = string.Empty;
		public String mSayContent = string.Empty;
		
		public int mhotX;
		public int mhotY;
		public int mhotW;
		public int mhotH;
		
		public NewIntroInfo() { }
		
		//---对象拷贝---
		public void CopyTo(NewIntroInfo info)
		{
			info.mID = mID;
			info.mJumpID = mJumpID;
			info.mServerAgree = mServerAgree; 
			info.mDoType = mDoType;
			info.mDoValue = mDoValue;
			info.mHeadID = mHeadID;
			info.mHeadX = mHeadX;
			info.mHeadY = mHeadY;
			info.mSayName = mSayName;
			info.mSayContent = mSayContent;
			info.mhotX = mhotX;
			info.mhotY = mhotY;
			info.mhotW = mhotW;
			info.mhotH = mhotH;
		}
	}

	/// <summary>
	/// Covers guide steps mBeginID to mEndID inclusive. mValue is how many steps are done. m10 sets
	/// the digit base this area takes in the packed value, which is 10 * m10.
	/// </summary>
	public class NIOneArea
	{
		public int mIdx;
		public int mBeginID;
		public int mEndID;
		public int m10 = 1;
		public int mValue;
		
		public NIOneArea() { }
	}

	public class NewIntroMgr
	{
		public int mCurID;
		
		int mNowTmp;
		
		/// <summary>
		/// Maps int step IDs to NewIntroInfo rows. GetIntroTbl returns null for IDs not present.
		/// </summary>
		Hashtable mHtblIntro = new Hashtable();
		
		/// <summary>
		/// Keys must run 0 to Count - 1 with no gaps, because every loop indexes by counter and a
		/// missing key throws.
		/// </summary>
		Dictionary<byte,NIOneArea> mdictArea = new Dictionary<byte, NIOneArea>();
		
		public delegate void Delegate_NewIntroEnd(int endID);
		public static event Delegate_NewIntroEnd EvnNewIntroEnd;
		
		public delegate void Delegate_NewIntroEndCheck(int endID, int befInfo);
		public static event Delegate_NewIntroEndCheck EvnNewIntroEndCheck;
		
		public delegate void Delegate_NewIntroGoStep(int beginID );
		public static event Delegate_NewIntroGoStep EvnNewIntroGoStep;
		
		//-------------------
		// 单例
		//-------------------
		public NewIntroMgr()
		{
			mCurID = 0;
		}
		
		private static NewIntroMgr instance = new NewIntroMgr();
		
		public static NewIntroMgr GetInst()
		{
			return instance;
			
		}
		
		//请求新手引导
		public void RequestNewIntro(int nEndID)
		{
			Dictionary<byte, object> data = new Dictionary<byte, object>();
			data[(byte)16] = SanGuoLogin.UserName;
		}
		
		/// <summary>
		/// Stores the packed progress value directly, then raises EvnNewIntroEnd.
		/// </summary>
		public void SetValue(int iValue, int endID)
		{
			CharacterManager.GetInst().GetCharacterInfo().mNewIntro = iValue;
			
			if(EvnNewIntroEnd != null)
			{
				EvnNewIntroEnd(endID);
			}
		}
		
		
		// 设置该区间已完成
		public void EndOneIntro(int endID,int befID)
		{
			NIOneArea nOneArea = GetOneArea(endID);
			if(nOneArea == null)
			{
				return;
			}
			
			// nAreaMax is the ID of the last finished step. For example, begin 100 and mValue 3
			// give 102. An endID of 101 returns here, while 102 goes on to the check.
			int nAreaMax = nOneArea.mValue + nOneArea.mBeginID - 1;
			if(nAreaMax > endID)
			{
				return;
			}
			
			NewIntroInfo nInfo = GetIntroTbl(endID);
			if(nInfo == null)
			{
				return;
			}
			
			NewIntroInfo nInfoMax = GetIntroTbl(nAreaMax);
			// 当前已经是最后一步  或 该区间没做过任何事  或 要完成的指引的forID指向该指引(解决跳转bug)
			if(endID == nAreaMax || (nOneArea.mValue == 0 && endID == nOneArea.mBeginID) || (nInfoMax != null && nInfoMax.mJumpID == endID))
			{
				if(EvnNewIntroEndCheck != null)
				{
					EvnNewIntroEndCheck(endID,befID);
				}
			}
			
		}
		
		public void GoStep(int beginID)
		{
			NIOneArea nOneArea = GetOneArea(beginID);
			if(nOneArea == null)
			{
				return;
			}
			
			NewIntroInfo nInfo = GetIntroTbl(beginID);
			// Fires only for a step in the table whose area has not started (mValue 0).
			if(nInfo != null && nOneArea.mValue == 0 && EvnNewIntroGoStep != null)
			{
				EvnNewIntroGoStep(beginID);
			}
		}
		
		// 获取该ID对应的新手引导表
		public NewIntroInfo GetIntroTbl(int introID)
		{
			if(mHtblIntro.Contains(introID))
			{
				return mHtblIntro[introID] as NewIntroInfo;
			}
			
			return null;
		}
		
		
		// 分析下mNewIntro 
		public void AnalyseNewIntro()
		{
			int nNewIntro = CharacterManager.GetInst().GetCharacterInfo().mNewIntro;
			
			for(byte i=0; i<mdictArea.Count; i++)
			{
				NIOneArea nOneArea = mdictArea[i];
				if(nOneArea == null)
				{
					continue;
				}
				
				// Unpacks in mixed radix, lowest area first. For example, 47 with area 0 at m10 =
				// 1 gives mValue 7 and leaves 4. Area 1 at m10 = 2 then gets 4 % 20 = 4.
				nOneArea.mValue = nNewIntro % (10*nOneArea.m10);
				
				nNewIntro = nNewIntro / (10*nOneArea.m10);
			}
		}
		
		// 格式化分析完下mNewIntro 
		public void FormatNewIntro()
		{
			int nNewIntroV = 0;
			int bei = 1;
			// 好复杂。。。
			for(byte i=0; i<mdictArea.Count; i++)
			{
				NIOneArea nOneArea = mdictArea[i];
				if(nOneArea == null)
				{
					continue;
				}
				
				// 放进去2个数字
				// 放进们大数倍数，此时分析的这个数字的最小位是0，+ 大数 * 1 即 就是原值
				nNewIntroV += nOneArea.mValue*bei;
				// 下个数字右移2位，因为可取最大值 20 即 10*2数倍
				bei *= 10*nOneArea.m10;
			}
			
			CharacterManager.GetInst().GetCharacterInfo().mNewIntro = nNewIntroV;
		}
		
		public NIOneArea GetOneArea(int nStep)
		{
			for(byte i=0; i<mdictArea.Count; i++)
			{
				NIOneArea nOneArea = mdictArea[i];
				if(nOneArea == null)
				{
					continue;
				}
				
				// Returns the first area whose inclusive range contains the step, or null.
				if(nStep >= nOneArea.mBeginID && nStep <= nOneArea.mEndID)
				{
					return nOneArea;
				}
			}
			
			return null;
		}
		
	}
}
