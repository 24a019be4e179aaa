/*
 * Fills one goods entry's child widgets: name, price with a currency sprite, description text and
 * a dynamic head image. Each public setter first calls InitControl, which on its first run finds
 * the child labels, sprite and image by exact object name and caches them; later calls reuse the
 * cache. A setter whose widget was not found does nothing.
 */
using UnityEngine;

public class GoodsItem : MonoBehaviour
{
		public int goodsID = -1;
		
		private string mLabelName_Content = "Label_Goods_Content";
		private string mLabelName_Name = "Label_Goods_Name";
		private string mLabelName_RMB = "Label_GoodsItem_RMB";
		
		private string mSpriteName_MoneyType = "Sprite_GoodsIten_MoneyType";
		
		private UILabel mLabel_Content = null;
		private UILabel mLabel_Name = null;
		private UILabel mLabel_RMB = null;
		
		private UISprite mSprite_MoneyType = null;
		
		private ODynamicImage mDynHead = null;
		
		private bool mInit = false;
	
		/// <summary>
		/// The lookup runs only once, so children added after the first setter call are not picked
		/// up. If several children share a name, the last one found is kept.
		/// </summary>
		void InitControl()
		{
		if( mInit == false)
		{
			UILabel[] arrayLabels = GetComponentsInChildren<UILabel>();
			foreach( UILabel label in arrayLabels)
			{
					if( label != null && label.name.CompareTo(mLabelName_Content) == 0)
					{
							mLabel_Content = label;
					}
					if( label != null && label.name.CompareTo(mLabelName_Name) == 0)
					{
							mLabel_Name = label;
					}
					if( label != null && label.name.CompareTo(mLabelName_RMB) == 0)
					{
							mLabel_RMB = label;
					}
			}
			
			UISprite[] arraySprites = GetComponentsInChildren<UISprite>();
			foreach(UISprite sprite in arraySprites)
			{
					if( sprite != null && sprite.name.CompareTo(mSpriteName_MoneyType) == 0)
					{
							mSprite_MoneyType = sprite;
					}
			}
			
			mDynHead = GetComponentInChildren<ODynamicImage>();
			
			mInit = true;
		}
	}

		public void SetGoodsName(string name)
		{
				InitControl();
				if( mLabel_Name != null)
				{
						mLabel_Name.text = name;
				}
		}

		public void SetGoodsPrix(int type,int prix)
		{
				InitControl();
				// Both the price label and the currency sprite must exist, otherwise neither is
				// touched. Type 1 and 2 choose one of two sprite names; any other type keeps the
				// current sprite but still writes the price, so type 0 with 150 shows 150.
				if( mLabel_RMB != null && mSprite_MoneyType != null)
				{
				switch(type)
				{
						case 1:
						mSprite_MoneyType.spriteName = "图元_金币";
						break;
						
						case 2:
						mSprite_MoneyType.spriteName = "图元_元宝";
						break;
						
						default:break;
				}
						
						mLabel_RMB.text = System.Convert.ToString(prix);
				}
		}

		public void SetGoodsContent(string content)
		{
				InitControl();
				if( mLabel_Content != null)
				{
						mLabel_Content.text = content;
				}
		}
		
		public void SetGoodHead(string imageName)
		{
				InitControl();
				if( mDynHead != null)
				{
						mDynHead.SetTexture(imageName);
				}
		}
}
