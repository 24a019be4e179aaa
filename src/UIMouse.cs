/*
 * Shows a particle trail under the first finger: Update spawns or moves a cursor effect while
 * touch 0 begins or moves, and releases it to a fade list in any other case. Every third frame
 * CheckVec lowers the emission of each released effect and destroys the ones that no longer emit.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMouse : MonoBehaviour
{

		private GameObject m_Cursor;
		///粒子创建频繁，池子
		private int nAddCount = 0;
		private int nRemoveCount = 0;
		private List<GameObject> vec = new List<GameObject> ();
		private UnityEngine.Object srcPrefab;
		private bool bMoving;

		// Use this for initialization
		private void Start ()
		{
				srcPrefab = Resources.Load ("Effect/TX_shouchu");
		}
	
		// Update is called once per frame
		private void Update ()
		{
				//如果手移动 
				if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began) {
						// A new touch starts a fresh effect, so the old one goes to the fade list
						// instead of being destroyed at once.
						if (m_Cursor != null) {
								PushToVec (m_Cursor);			
								m_Cursor = null;
						}
				
						//大概估算 目前每个需求100 每秒大概40次可以灭掉在屏幕上停留2s的
						m_Cursor = (GameObject)Instantiate (ResourceManager.GetIns ().LoadCacheRes ("Effect/TX_shouchu", ResUse.EmNormal, ResType.EmSrcouceRes));
						m_Cursor.transform.parent = this.transform;
						m_Cursor.transform.localPosition = Vector3.zero;
						// The screen point is mapped through the UI camera into world space and
						// then into local space; x and y are scaled by localScale and z is fixed
						// at -500.
						m_Cursor.transform.localScale = Vector3.one;
						//本地坐标？
						m_Cursor.transform.localPosition = m_Cursor.transform.worldToLocalMatrix *
								UICamera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
						//大小有时会读取错误
						m_Cursor.transform.localPosition = new Vector3 (m_Cursor.transform.localPosition.x * m_Cursor.transform.localScale.x,
								m_Cursor.transform.localPosition.y * m_Cursor.transform.localScale.y, -500);
				} else if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Moved) {
						if (m_Cursor == null) {
				
								//大概估算 目前每个需求100 每秒大概40次可以灭掉在屏幕上停留2s的
								m_Cursor = (GameObject)Instantiate 
										(ResourceManager.GetIns ().LoadCacheRes ("Effect/TX_shouchu", ResUse.EmNormal, ResType.EmSrcouceRes));
								m_Cursor.transform.parent = this.transform;
								m_Cursor.transform.localPosition = Vector3.zero;
								m_Cursor.transform.localScale = Vector3.one;
						}
						//			move
						m_Cursor.transform.localPosition = m_Cursor.transform.worldToLocalMatrix *
								UICamera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
						//大小有时会读取错误
						m_Cursor.transform.localPosition = new Vector3 (m_Cursor.transform.localPosition.x * m_Cursor.transform.localScale.x,
								m_Cursor.transform.localPosition.y * m_Cursor.transform.localScale.y, -500);
				} else if (m_Cursor != null) {
						// Any other phase, including Stationary and Ended, or having no touch at
						// all, releases the cursor to fade.
						PushToVec (m_Cursor);			
						m_Cursor = null;
				}
		
				// An effect emitting 100 per second needs ten checks, about 30 frames, to reach
				// zero.
				if (Time.frameCount % 3 == 0) {
						CheckVec ();
				}
		
		}
	
		//满足条件删除
		private void PushToVec (GameObject go)
		{
				vec.Add (go);
		}
	
		//检测是否销毁
		private void CheckVec ()
		{
		
				// Goes backwards so RemoveAt does not shift items still to be visited.
				for (int i = vec.Count - 1; i >= 0; i--) {
						GameObject go = vec [i];
						ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem> ();
						bool bLife = true;
						for (int j = 0; j < p.Length; j++) {
								p [j].emissionRate -= 10;
								// An effect is kept while any particle system still has a positive
								// rate; one with no particle systems is destroyed on its first
								// check.
								if (p [j].emissionRate > 0)
										bLife = false;	
						}
								
								
						if (bLife) {
								Destroy (go);
								vec.RemoveAt (i);
						}
			
				}
		}
	
		public void ClearParticle (MsgEventParam par)
		{
				if (vec.Count == 0) {
						List<GameObject> obj = UIHelper.GetChildListByName (this.gameObject, "TX_shouchu(Clone)");
			
						if (obj.Count != 0) {
								for (int i = obj.Count - 1; i >= 0; i--) {
										Destroy (obj [i]);
								}
						}
				} 
		}
	
}
