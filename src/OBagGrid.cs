/*
 * Lays out a grid of bag slots under a parent object and manages the item and border objects
 * placed in them. RefreshPos computes each slot's local position from GridCount_h by GridCount_v
 * and the cell size, adds borders to empty slots when AddBorderSwitch is on, then moves every
 * border and item to its slot; it runs on Start, on scale changes and every frame in EditMode.
 * Items and borders are cloned from InstanceObject and InstanceBorder and kept in hashtables keyed
 * by slot index, while equip and relation items are tracked by object name. Border presses arrive
 * through ChildButtonClicked, which records the slot and raises EvnBagGridPressed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OBagGrid : MonoBehaviour {

		public  Vector3          PosOffset = Vector3.zero;
    	public delegate void 	DelegateBagGridPressed( OBagGrid bg );
		public static DelegateBagGridPressed 	EvnBagGridPressed;
		public  GameObject  	parent;
		public  Transform    	InstanceObject = null ;
		public 	Transform 		InstanceBorder = null;
		public  Vector3         mScale = new Vector3(1, 1, 1);
		public  UIDraggablePanel parentDraggablePanel = null;
		public 	float			GridWidth = 0;
		public 	float			GridHeight = 0;
		public 	int				GridCount_h = 0;
		public 	int				GridCount_v = 0;
		
		public 	bool			EditMode = false;
		public 	bool			AddBorderSwitch = false;
		
		private bool 			mCheckable = false;
		
		/// <summary>
		/// Keyed by slot index: mHtblPos holds Vector2 positions, mHtblItem the AddItem objects,
		/// mHtblBorder the AddBorder objects, and mHtblEqBorder and mHtblRelationBorder the borders
		/// from AddOtherBorder.
		/// </summary>
		private Hashtable mHtblPos =  new Hashtable();
		private Hashtable mHtblItem = new Hashtable();
		private Hashtable mHtblEqItem = new Hashtable();
		private Hashtable mHtblEqBorder = new Hashtable();
		private Hashtable mHtblBorder =  new Hashtable();
		private Hashtable mHtblRelation = new Hashtable();
		private Hashtable mHtblRelationBorder = new Hashtable();
		
		/// <summary>
		/// Names of equip and relation items, which the clear methods use to find the objects with
		/// GameObject.Find.
		/// </summary>
		private List<string> mRelationItemNameList = new List<string>();
		private List<string> mEquipItemNameList = new List<string> ();
		
		private string mBagGridItemBorderTag = "BagGridItemBorder";		// for label border
		private string mBagGridEquipBorderTag = string.Empty;			// for equip border
		private string mBagGridRelationItemTag = string.Empty;
		private string mBagGridRelationBorderTag = string.Empty;
		private string mBagBorder = string.Empty;
		
		private string mBagGridEqItemTag = string.Empty;
		
		private int mCurrentPressedIndex = -1;
		/// <summary>
		/// Added to a slot index to form a border's button index and subtracted again in
		/// ChildButtonClicked; slot 7 sends 1007.
		/// </summary>
		public  int mBagGridItemBorderBaseIndex = 1000;
		
		public SanGuo.Common.BagType mCurrentBagType = SanGuo.Common.BagType	.Unknown;
		/// <summary>
		/// Ignored ids that GetBagIndex skips over when turning a visible slot into a bag index.
		/// </summary>
		private List<int> mArrayIgoneIDs = new List<int>();

		public SanGuo.Common.BagType CurrentBagType{
			get{
				 return mCurrentBagType;
			}
		}

    	public int CurrentPressedIndex
		{
			get{
					return mCurrentPressedIndex;
			}
		}
		
		public bool Checkable{
			get{ return mCheckable;}
			set{
				mCheckable = value;
			}
		}
		
		/// <summary>
		/// Returns the keys of items whose OBagGridItem is checked, in hashtable order rather than
		/// slot order.
		/// </summary>
		public List<int> GetCheckedIndexArray()
		{
				IDictionaryEnumerator idEnume = mHtblItem.GetEnumerator();
				List<int> arrayIndex = new List<int>();
				while( idEnume.MoveNext())
				{
						Transform tf = idEnume.Value as Transform;
						if( tf != null)
						{
								OBagGridItem bagItem = tf.GetComponent<OBagGridItem>();
								if( bagItem != null && bagItem.Checked)
								{
										arrayIndex.Add((int)idEnume.Key);
								}
						}
				}
				return arrayIndex;
		}
		
		/// <summary>
		/// Clears Selected, not Checked, on every item that has an OBagGridItem.
		/// </summary>
		public void UnSelectAllItems()
		{
				IDictionaryEnumerator idEnume = mHtblItem.GetEnumerator();
				List<int> arrayIndex = new List<int>();
				while( idEnume.MoveNext())
				{
						Transform tf = idEnume.Value as Transform;
						if( tf != null)
						{
								OBagGridItem bagItem = tf.GetComponent<OBagGridItem>();
								if( bagItem != null)
								{
										bagItem.Selected = false;
								}
						}
				}
		}
		
		public void AddIgoneID(int id)
		{
				mArrayIgoneIDs.Add(id);
		}
		
		public void ClearIgoneIDs()
		{
				mArrayIgoneIDs.Clear();
		}
		
		public bool IsIgoneID(int id)
		{
				foreach( int i in mArrayIgoneIDs) {
						if( i == id){
								return true;
						}
				}
				return false;
		}

		/// <summary>
		/// A slot is empty only if it is below the border count and holds no item; at or past the
		/// border count it reports not empty. With 10 borders, index 3 without an item is empty and
		/// index 12 is not.
		/// </summary>
		public bool IsEmpty(int index){
			if(mHtblBorder.Count > index) {
				if(mHtblItem.Contains(index)){
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps a visible slot to a bag index by adding one for every ignored id at or below it;
		/// with ignored {2, 5}, slot 4 gives 6. Ids are compared against the growing result, so
		/// slot 3 with {2, 3} gives 5.
		/// </summary>
		public int GetBagIndex(int idx){
				// Sorting the stored list ascending in place is what lets one pass count the
				// shifts; unsorted {5, 2} with slot 4 would test 5 first and give 5 instead of 6.
				mArrayIgoneIDs.Sort();
				int inc = 0;
				for( int i = 0; i < mArrayIgoneIDs.Count; i++)
				{
						int val = mArrayIgoneIDs[i];
						if( idx + inc >= val){
								inc++;
						}
				}
				return inc + idx;
		}
		
		// Use this for initialization
		void Start () {
			Refresh();
		}
		
		/// <summary>
		/// In EditMode the layout is rebuilt every frame, so changes to the public layout fields
		/// take effect on the next frame.
		/// </summary>
		void Update () {
			if(EditMode)
			{
					Refresh();
			}
		}
		
		public void SetCurrentBagType(SanGuo.Common.BagType bt){
				mCurrentBagType = bt;
		}
		
		public void Refresh(){
				RefreshPos();
		}
		
		public void SetItemScale(Vector3 scale)
		{
				mScale = scale;
				Refresh();
		}
		
		/// <summary>
		/// An existing index returns its object unchanged. New objects are named tag plus the item
		/// count at creation.
		/// </summary>
		public Transform AddItem( int index, string tag)
		{
				Transform instObj = null;
				// The tag is remembered for border names when AddBorder runs afterward.
				mBagGridItemBorderTag = tag;
				// Because the name uses the count, names follow creation order, not slots: adding
				// slot 5 and then slot 2 names them tag0 and tag1.
				if( mHtblItem.Contains(index)){
						instObj = mHtblItem[index] as Transform;
				} else {
						// The clone starts at the grid's local position, then is reparented and
						// moved to its slot plus PosOffset, with the offset's z as depth.
						instObj = Instantiate( InstanceObject,transform.localPosition,transform.rotation) as Transform;
						if( instObj != null)
						{
								instObj.name = tag + Convert.ToString(mHtblItem.Count);
								instObj.parent = parent.transform;
							Vector3 curPos = new Vector3(GetPos(index).x + PosOffset.x,GetPos(index).y + PosOffset.y , PosOffset.z);
							instObj.localPosition = curPos;
							instObj.localScale = mScale;
							mHtblItem.Add(index,instObj);
						}
				}
				return instObj;
		}
		
		/// <summary>
		/// Unlike AddItem, every call makes a new object even for a used index; it is named tag
		/// plus index and kept only in the equip name list for ClearEqItem.
		/// </summary>
		public Transform AddEquipItem( int index,string tag)
	{
		Transform instObj = null;

		mBagGridEqItemTag = tag;
		instObj = Instantiate(InstanceObject,transform.localPosition, transform.localRotation) as Transform;
		instObj.parent = parent.transform;
		instObj.name = tag + index;
		Vector3 curPos = new Vector3(GetPos(index).x + PosOffset.x,GetPos(index).y + PosOffset.y, PosOffset.z);
		instObj.localPosition = curPos;
		instObj.localScale = mScale;
		mEquipItemNameList.Add(instObj.name);
		return instObj;
	}
	/// <summary>
	/// Same steps as AddEquipItem, but the name goes into the relation name list.
	/// </summary>
	public Transform AddRelationItem( int index ,string tag)
	{
		Transform instObj = null;

		mBagGridRelationItemTag = tag;
		instObj = Instantiate(InstanceObject,transform.localPosition, transform.localRotation) as Transform;
		instObj.parent = parent.transform;
		instObj.name = tag + index;
		Vector3 curPos = new Vector3(GetPos(index).x + PosOffset.x,GetPos(index).y + PosOffset.y, PosOffset.z);
		instObj.localPosition = curPos;
		instObj.localScale = mScale;
		mRelationItemNameList.Add(instObj.name);
		return instObj;
	}
		/// <summary>
		/// Objects are destroyed through the item table rather than found by name.
		/// </summary>
		public void ClearItems()
	{
		foreach( DictionaryEntry entry in mHtblItem)
		{
			Transform instObj = entry.Value as Transform;
			if( instObj != null)
			{
				DestroyImmediate(instObj.gameObject);
			}
		}
		mHtblItem.Clear();
	}
	/// <summary>
	/// GameObject.Find only sees active objects and returns the first match, so an inactive or
	/// same-named object decides what gets destroyed.
	/// </summary>
	public void ClearEqItem()
	{
		for(int i = 0;i < mEquipItemNameList.Count; i++)
		{
			string goName = mEquipItemNameList[i];
			GameObject instObj = GameObject.Find(goName);
			if(instObj != null)
			{
				DestroyImmediate(instObj);
			}
		}
		// Clears the equip name list so names do not build up over repeated calls.
		mEquipItemNameList.Clear();
	}
	public void ClearEqBorder()
	{
		foreach( DictionaryEntry entry in mHtblEqBorder)
		{
			Transform instObj = entry.Value as Transform;
			if( instObj != null)
			{
				DestroyImmediate(instObj.gameObject);
			}
		}
		mHtblEqBorder.Clear();
	}
	public void ClearRelationItems()
	{
		for( int i = 0; i < mRelationItemNameList.Count; i++)
		{
			string goName = mRelationItemNameList[i];
			GameObject instObj = GameObject.Find(goName);
			if( instObj != null)
			{
				DestroyImmediate(instObj);
			}
		}
		mHtblRelation.Clear();
	}
	/// <summary>
	/// Border names are rebuilt as the relation tag plus 0 up to the table count minus one, so
	/// three borders give tag0, tag1 and tag2; Destroy removes them at the end of the frame, unlike
	/// DestroyImmediate elsewhere.
	/// </summary>
	public void ClearRelationBorder()
	{
		for( int i = 0;  i < mHtblRelationBorder.Count; i++)
		{
			string borderName = mBagGridRelationBorderTag + Convert.ToString(i);
			GameObject instObj = GameObject.Find(borderName);
			if( instObj != null)
			{
				Destroy(instObj);
			}
		}
		mHtblRelationBorder.Clear();
	}
		
		public Transform GetItem(int key)
		{
		if(mHtblItem.Contains(key))
		{
			return mHtblItem[key] as Transform;
		}
		return null;
		}

		/// <summary>
		/// Returns null without creating anything if the slot already has a border. The name uses
		/// the tag from the last AddItem call, or the default tag before any.
		/// </summary>
		public Transform AddBorder(int index) {
				Transform gridTf = null;
				if( !mHtblBorder.Contains(index))
				{
					gridTf = Instantiate(InstanceBorder, transform.localPosition, transform.rotation) as Transform;
					if( gridTf != null)
					{
						gridTf.name = mBagGridItemBorderTag + Convert.ToString(index);
						gridTf.parent = parent.transform;
						gridTf.localScale = new Vector3(1,1,1);
						Vector3 curPos = new Vector3(GetPos(index).x + PosOffset.x,GetPos(index).y + PosOffset.y, PosOffset.z);
						gridTf.localPosition = curPos;
						gridTf.localScale = mScale;
						mHtblBorder.Add(index,gridTf);
						
						// The SendCommandUpward button index comes back as the argument of
						// ChildButtonClicked.
						SendCommandUpward sendUpward = gridTf.GetComponent<SendCommandUpward>();
						if( sendUpward != null){
								sendUpward.buttonIndex = index + mBagGridItemBorderBaseIndex;
						}
					}
				}
				return gridTf;
		}
		
		/// <summary>
		/// Only the tags EquipBorder and RelationBorder name and store the border. The existence
		/// check looks at mHtblBorder, so a slot that already has a normal border gets nothing and
		/// null is returned.
		/// </summary>
		public Transform AddOtherBorder(int index,string tag)
	{
		Transform gridTf = null;
				if(tag == "EquipBorder")
				{
			mBagGridEquipBorderTag = tag;
				}
		if(tag == "RelationBorder")
		{
			mBagGridRelationBorderTag = tag;
		}

		if( !mHtblBorder.Contains(index))
		{
			gridTf = Instantiate(InstanceBorder,transform.localPosition,transform.rotation) as Transform;
			if( gridTf != null)
			{
						if(tag == "EquipBorder")
						{
							gridTf.name = mBagGridEquipBorderTag + Convert.ToString(index);
						}
						if(tag == "RelationBorder")
						{
							gridTf.name = mBagGridRelationBorderTag + Convert.ToString(index);
						}

				gridTf.parent = parent.transform;
				gridTf.localScale = new Vector3(1,1,1);
				Vector3 curPos = new Vector3(GetPos(index).x + PosOffset.x ,GetPos(index).y + PosOffset.y,PosOffset.z);
				gridTf.localPosition = curPos;
				gridTf.localScale = mScale;
						if(tag == "EquipBorder")
						{
								mHtblEqBorder.Add(index,gridTf);
						}
						if(tag == "RelationBorder")
						{
								mHtblRelationBorder.Add(index,gridTf);
						}
				
						SendCommandUpward sendUpward = gridTf.GetComponent<SendCommandUpward>();
						if( sendUpward != null){
								sendUpward.buttonIndex = index + mBagGridItemBorderBaseIndex;
						}
			}
		}
			
		return gridTf;
	}

		/// <summary>
		/// Destroys the border object found by its name but leaves its entry in mHtblBorder.
		/// </summary>
		private void DeleteBorder(int index)
		{
				Transform gridTf = null;
				if( mHtblBorder.Contains(index)){
						gridTf = mHtblBorder[index] as Transform;
						GameObject go = GameObject.Find(gridTf.name);
						if( go != null)
						{
								Destroy(go);
						}
				}
		}
		
		private void RefreshPos()
		{
				int idx = 0;
				Vector2 curPos = Vector2.zero;
				// Row k, column i gets position (i * GridWidth, -k * GridHeight) at index k *
				// GridCount_h + i; with 4 columns and 80 by 90 cells, index 6 is (160, -90).
				for( int k = 0; k < GridCount_v; k++ )
				{	
						for( int i = 0; i < GridCount_h; ++i ) {
								curPos.x = (float)i * (float)GridWidth;
								curPos.y = (float)k * (float)-GridHeight;
								
								// Positions are overwritten, never removed, so shrinking the grid
								// keeps old entries and the table count.
								if( !mHtblPos.Contains(idx) ) {
										mHtblPos.Add(idx++, curPos);
								} else {
										mHtblPos[idx++] = curPos;
								}
						}
				}
				
				// Stops at the first empty slot when borders are off. When on, every empty slot
				// gets a border.
				for( int k = 0; k < mHtblPos.Count; k++)
				{
						if( !mHtblItem.Contains(k))
						{
								if( AddBorderSwitch)
								{
										AddBorder(k);
								} else {
										break;
								}
						}
				}
				
		// Hashtable order is not the key order, so borders and items get positions by their own
		// index.
		IDictionaryEnumerator idEnume = mHtblBorder.GetEnumerator();
		while( idEnume.MoveNext())
		{
			Transform  bgTf = idEnume.Value as Transform;
			if( bgTf != null)
			{
								// Here z is the grid's own local z plus PosOffset.z, unlike
								// AddItem, which uses PosOffset.z alone.
								Vector3 curPosition = new Vector3(GetPos((int)idEnume.Key).x + PosOffset.x,GetPos((int)idEnume.Key).y + PosOffset.y, transform.localPosition.z + PosOffset.z);
								bgTf.localPosition = curPosition;
				bgTf.localScale = mScale;
						}
				}
				
				IDictionaryEnumerator idEnumeItem = mHtblItem.GetEnumerator();
				while( idEnumeItem.MoveNext())
				{
						Transform tf = idEnumeItem.Value as Transform;
						if( tf != null)
						{
								Vector3 curPosition = new Vector3(GetPos((int)idEnumeItem.Key).x + PosOffset.x,GetPos((int)idEnumeItem.Key).y + PosOffset.y,transform.localPosition.z + PosOffset.z);
								tf.localPosition = curPosition;
				tf.localScale = mScale;
						}
				}
		}
		
		private void RefreshBagItem()
		{}
		
		public Vector2 GetPos(int index)
		{
				// Indexes past the position table give (0, 0), so objects added before RefreshPos
				// first runs sit at the origin plus PosOffset until the next refresh.
				if( index >= mHtblPos.Count)
				{
						return Vector2.zero;
				}
				return (Vector2)mHtblPos[index];
		}
		
		void ChildButtonClicked(int idx)
		{
				// Subtracts the base back out, so button 1007 becomes slot 7; listeners read it
				// through CurrentPressedIndex.
				mCurrentPressedIndex = idx - mBagGridItemBorderBaseIndex;
        if ( EvnBagGridPressed != null)
        {
            EvnBagGridPressed(this);
        }
				
				// In checkable mode a press toggles Checked on the item at that slot; an empty
				// slot gives null from the hashtable and nothing changes.
				if( mCheckable)
				{
						Transform instObj = mHtblItem[mCurrentPressedIndex] as Transform;
						if( instObj != null)
						{
								OBagGridItem bagGridItem = instObj.GetComponent<OBagGridItem>();
								if( bagGridItem != null)
								{
										bagGridItem.Checked = !bagGridItem.Checked;
								}
						}
				}
		}
}
