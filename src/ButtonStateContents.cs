/*
 * Switches a group of child buttons between states. Start collects, by name prefix plus index,
 * either UISlicedSprites (SpriteNum 1) or whole child objects (SpriteNum 2), along with
 * BoxColliders, and then shows index 0. The public switch methods show one entry, hide the rest
 * and disable only the chosen entry's collider. They therefore need Start to have filled the
 * lists, and an index that is valid in both lists.
 */
using UnityEngine;
using System.Collections.Generic;
using SanGuo.Common;

public class ButtonStateContents : MonoBehaviour {
	//按钮切换容器b
	public	string				UISlicedSpriteName;
	public	string				ButtonName;
	/// <summary>
	/// Number of indexes tried; with Count 3 and prefix "Btn", the names looked for are "Btn0",
	/// "Btn1" and "Btn2".
	/// </summary>
	public	int					Count;

	//把每个状态的按钮保存在数组中
	private	List<UISlicedSprite> mArraySprites = new List<UISlicedSprite>();
	//把每个状态的按钮碰撞器保存在数组中
	private List<BoxCollider> mArrayBoxColliders = new List<BoxCollider>();

	//2013 - 3 - 5 临时模拟道具问题
	private	List<Component>		mArrayComponents = new List<Component>();
	/// <summary>
	/// Any value other than 1 or 2 leaves every list empty, so later switch calls throw.
	/// </summary>
	public	float				SpriteNum = 1;



	//刷新数组状态
	private void RefreshImage()
	{
		for (int i = 0; i < Count; i++) {
			
			string ImageName = UISlicedSpriteName + System.Convert.ToString(i);
			
			// Entries are appended in index order, and children that are inactive at Start are not
			// found. A missing name adds nothing and shifts later entries down, and a repeated
			// name adds extra entries, so list positions equal name suffixes only when each name
			// occurs once.
			UISlicedSprite[] childSprite = gameObject.GetComponentsInChildren<UISlicedSprite>();
			
			foreach(UISlicedSprite obj in childSprite)
			{
				if(null!=obj && obj.name.CompareTo(ImageName) == 0)
				{
					mArraySprites.Add(obj);
				}
			}
		}

	}
	private void RefreshImageItem()
	{
		for (int i = 0; i < Count; i++) {
			
			string ImageName = UISlicedSpriteName + System.Convert.ToString(i);
			
			// Only the Transform of each matching object is taken, so each object is added once.
			// Indexes then count objects.
			Component[] childSprite = gameObject.GetComponentsInChildren<Transform>();
			
			foreach(Component obj in childSprite)
			{
				if(null!=obj && obj.name.CompareTo(ImageName) == 0)
				{
					mArrayComponents.Add(obj);
				}
			}
		}
		
	}
	//刷新数组状态
	private void RefreshBoxCollider()
	{
		for (int i = 0; i < Count; i++) {

			string ButtonsName = ButtonName + System.Convert.ToString(i);
			
			BoxCollider[] boxcollider = gameObject.GetComponentsInChildren<BoxCollider>();
			
			foreach(BoxCollider obj in boxcollider)
			{
				if (null!=obj&&obj.name.CompareTo(ButtonsName) == 0) 
				{
					mArrayBoxColliders.Add(obj);
				}
			}
		}
		
	}
	//切换按钮状态　
	public void ChangeItemButton(int index)
	{
		foreach (Component obj in mArrayComponents)
		{
			if(obj != null)
			{
				obj.gameObject.SetActive(false);
			}
		}
		Component tempSprite = mArrayComponents[index];
		if (tempSprite!=null) {
			
			tempSprite.gameObject.SetActive(true);
		}

		//刷新碰撞器
		foreach (BoxCollider obj in mArrayBoxColliders) 
		{
			if(obj != null)
			{
				obj.enabled = true;
			}
			
			// The chosen collider is disabled inside the loop, so the net result is every collider
			// on except the one at index; with no colliders, no index is read.
			BoxCollider tempBoxCollider = mArrayBoxColliders[index];
			
			if (tempBoxCollider!=null) {
				
				tempBoxCollider.enabled = false;
			}
		}
		
	}

	public void	ChangeButton(int index)
	{

		foreach (UISlicedSprite obj in mArraySprites) 
		{
			if(obj != null)
			{
				obj.enabled = false;
			}
			
		}
		
		// Indexing throws if index is out of range, so indexes must stay below both the sprite
		// count and the collider count.
		UISlicedSprite tempSprite = mArraySprites[index];
		if (tempSprite!=null) {
			
			tempSprite.enabled = true;
		}

		//刷新碰撞器
		foreach (BoxCollider obj in mArrayBoxColliders) 
		{
			if(obj != null)
			{
				obj.enabled = true;
			}
			
		}
		
		BoxCollider tempBoxCollider = mArrayBoxColliders[index];
		
		if (tempBoxCollider!=null) {
			
			tempBoxCollider.enabled = false;
		}
	}

	//刷新状态
	public void RefreshAllState()
	{	

		foreach (UISlicedSprite obj in mArraySprites) 
		{
			if(obj != null)
			{
				obj.enabled = false;
			}
		}
		
		foreach (BoxCollider obj in mArrayBoxColliders) 
		{
			if(obj != null)
			{
				obj.enabled = true;
			}
		}

		// Same outcome as ChangeButton(0), but requires both lists to be non-empty.
		UISlicedSprite tempSprite = mArraySprites[0];
		tempSprite.enabled = true;

		BoxCollider tempBoxCollider = mArrayBoxColliders[0];
		tempBoxCollider.enabled = false;
		
	}
	//刷新状态
	public void RefreshItemCollider()
	{	
		
		foreach (BoxCollider obj in mArrayBoxColliders) 
		{
			if(obj != null)
			{
				obj.enabled = true;
			}
			
		}
		foreach (Component obj in mArrayComponents) 
		{
			if(obj != null)
			{
				obj.gameObject.SetActive(false);
			}
			
		}		
		BoxCollider tempBoxCollider = mArrayBoxColliders[0];
		tempBoxCollider.enabled = false;

		Component tempSprite = mArrayComponents[0];
		tempSprite.gameObject.SetActive(true);
		
	}

	// Main Entry
	void Start () {
		// Filling the lists must come before the reset, which reads entry 0 of each list.
		if(SpriteNum == 1){

			RefreshImage();
			RefreshBoxCollider();
			RefreshAllState();
			
		}
		if(SpriteNum == 2){
			
			RefreshImageItem();
			RefreshBoxCollider();
			RefreshItemCollider();
		}
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
